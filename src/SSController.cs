using System.Collections;
using UnityEngine;

/// <summary>
/// Base of every scene controller; the controller sits on the scene's root object.
/// Per opening the scene manager calls OnSet, then OnShow; per closing OnHide, after which the
/// root is deactivated (IsCache) or destroyed. BgmType and BgmName are read by the manager when a
/// screen or popup comes to the top.
/// </summary>
public class SSController : MonoBehaviour
{
#region Variables

	public Bgm BgmType = Bgm.SAME;
	public string BgmName = string.Empty;
	public bool IsCache = false;

#endregion

#region Methods
#region Unity

	public virtual void Awake()
	{
	}

	/// <summary>
	/// A scene started without a scene manager (run on its own) feeds itself dummy data.
	/// </summary>
	public virtual void Start()
	{
		if (SSSceneManager.Instance == null)
		{
			StartCoroutine(OnStartWithoutSceneManager());
		}
	}

	public virtual void OnEnable()
	{
	}

	public virtual void OnDisable()
	{
	}

#endregion

#region Scene manager

	public virtual void OnSet(object data)
	{
	}

	/// <summary>
	/// Instead of OnSet when the popup is already open and is asked for again with PopUpData.IsAdding.
	/// </summary>
	public virtual void OnSetAdding(object data)
	{
	}

	public virtual void OnShow()
	{
	}

	public virtual void OnHide()
	{
	}

	/// <summary>
	/// A popup was opened over this scene.
	/// </summary>
	public virtual void OnFocusLost()
	{
	}

	/// <summary>
	/// The popup over this scene was closed.
	/// </summary>
	public virtual void OnFocusBack()
	{
	}

	public virtual IEnumerator OnStartWithoutSceneManager()
	{
		yield break;
	}

#endregion
#endregion
}
