using UnityEngine;

/// <summary>
/// Receives the native side's answers (UnitySendMessage to the "SSManager" object) and raises
/// them as events: OnTextInputOK(text) and OnTextInputCancel from the text input dialog.
/// </summary>
public class SSManager : MonoBehaviour
{
#region Variables

	public delegate void OnTextInputOKClickDelegate(string text);
	public OnTextInputOKClickDelegate onTextInputOKClick;
	public NoParamCallback onTextInputCancelClick;

	private static SSManager m_Instance;

#endregion

#region Properties

	/// <summary>
	/// Created on first use, so the native side always has a receiver.
	/// </summary>
	public static SSManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				GameObject go = new GameObject("SSManager");
				DontDestroyOnLoad(go);
				m_Instance = go.AddComponent<SSManager>();
			}
			return m_Instance;
		}
	}

#endregion

#region Methods

	void Awake()
	{
		if (m_Instance == null) m_Instance = this;
	}

	void OnTextInputOK(string text)
	{
		if (onTextInputOKClick != null) onTextInputOKClick(text);
	}

	void OnTextInputCancel(string message)
	{
		if (onTextInputCancelClick != null) onTextInputCancelClick();
	}

#endregion
}
