using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a named group of tutorial states one after another. Each state is a component added to
/// this object; its scene is opened first, or awaited when IsWaitSceneActive is set.
/// NextState outside a running group does nothing, so the game may call it at any time.
/// </summary>
public class SSTutorialManager : MonoBehaviour
{
#region Variables

	public delegate void OnFinishAllStatesDelegate(string stateGroupName);
	public OnFinishAllStatesDelegate onFinishAllStates;

	[SerializeField] private GuideArrow m_Arrow;

	private static SSTutorialManager m_Instance;

	private Dictionary<string, SSStateData[]> m_Groups = new Dictionary<string, SSStateData[]>();
	private string m_GroupName;
	private SSStateData[] m_States;
	private int m_Index = -1;
	private SSTutorialState m_State;

#endregion

#region Properties

	public static SSTutorialManager Instance
	{
		get
		{
			return m_Instance;
		}
	}

	/// <summary>
	/// The name of the objects the current step waits for; null while a guide talks or no group runs.
	/// </summary>
	public string Target
	{
		get
		{
			WaitState wait = m_State as WaitState;
			return (wait != null) ? wait.Target : null;
		}
	}

#endregion

#region Methods
#region Unity

	void Awake()
	{
		m_Instance = this;
		HideArrow();
	}

	void OnDestroy()
	{
		if (m_Instance == this) m_Instance = null;
	}

#endregion

#region Public

	public void SetStateData(Dictionary<string, SSStateData[]> groups)
	{
		m_Groups = groups;
	}

	public void StartState(string groupName)
	{
		SSStateData[] states;
		if (m_Groups == null || !m_Groups.TryGetValue(groupName, out states)) return;

		m_GroupName = groupName;
		m_States = states;
		Begin(0);
	}

	/// <summary>
	/// Goes through the current state, so a guide closes its popup before the next step.
	/// </summary>
	public void NextState()
	{
		if (m_State != null) m_State.NextState();
	}

	/// <summary>
	/// Only forward: a step at or before the current one is ignored.
	/// </summary>
	public void NextState(int step)
	{
		if (m_State != null && step > m_Index) m_State.NextState(step);
	}

	/// <summary>
	/// Called by the state itself; step -1 is the following one. A state that has already been
	/// replaced cannot move the group.
	/// </summary>
	public void GoTo(SSTutorialState from, int step)
	{
		if (from == null || from != m_State) return;
		Begin(step < 0 ? m_Index + 1 : step);
	}

	public void ShowArrow(Transform parent, Vector3 pos, ArrowDirection dir = ArrowDirection.DOWN)
	{
		m_Arrow.gameObject.SetActive(true);
		m_Arrow.SetArrow(parent, pos, dir);
	}

	public void ShowArrow(Transform parent, GameObject go = null, ArrowDirection dir = ArrowDirection.DOWN)
	{
		m_Arrow.gameObject.SetActive(true);
		m_Arrow.SetArrow(parent, go, dir);
	}

	/// <summary>
	/// The arrow comes back under this object, so it does not go with a destroyed scene.
	/// </summary>
	public void HideArrow()
	{
		m_Arrow.transform.parent = transform;
		m_Arrow.gameObject.SetActive(false);
	}

#endregion

#region Private

	private void Begin(int index)
	{
		StopAllCoroutines();
		HideArrow();
		if (m_State != null) Destroy(m_State);
		m_State = null;

		if (index >= m_States.Length)
		{
			m_States = null;
			m_Index = -1;
			if (onFinishAllStates != null) onFinishAllStates(m_GroupName);
			return;
		}

		m_Index = index;
		SSStateData data = m_States[index];
		m_State = (SSTutorialState)gameObject.AddComponent(data.Type);
		StartCoroutine(IEBegin(m_State, data));
	}

	/// <summary>
	/// Starts on the next frame, once the tap or call that ended the last step has run its course
	/// (a slot's press ends a step before its click opens a popup).
	/// </summary>
	private IEnumerator IEBegin(SSTutorialState state, SSStateData data)
	{
		yield return null;
		if (data.Scene != null)
		{
			if (data.IsWaitSceneActive)
			{
				while (!SSSceneManager.Instance.IsSceneActive(data.Scene)) yield return null;
			}
			else
			{
				Open(data);
			}
		}
		state.Set(gameObject, data.Data);
	}

	private static void Open(SSStateData data)
	{
		switch (data.SceneType)
		{
			case SceneType.SCREEN:
				SSSceneManager.Instance.Screen(data.Scene, data.Data);
				break;
			case SceneType.SUB_SCREEN:
				SSSceneManager.Instance.SubScreen(data.Scene, data.Data);
				break;
			default:
				SSSceneManager.Instance.PopUp(data.Scene, data.Data);
				break;
		}
	}

#endregion
#endregion
}
