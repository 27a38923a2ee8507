using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene manager with a tutorial mode: while it is on, the "Tutorial" guide popup stays open
/// when a screen change closes the other popups (a menu tab pressed during a guide), and taps
/// reach only the guide popup and what the current step points at. The mode ends when the
/// tutorial manager has run all states.
/// </summary>
public class SSTutorialSceneManager : SSSceneManager
{
#region Variables

	private const string TUTORIAL = "Tutorial";

	private bool m_IsTutorial = false;

	// Colliders switched off by the tutorial, to be switched on again.
	private HashSet<Collider> m_Blocked = new HashSet<Collider>();

#endregion

#region Methods

	public void TutorialOn()
	{
		if (m_IsTutorial) return;
		m_IsTutorial = true;
		SSTutorialManager.Instance.onFinishAllStates += OnFinishAllStates;
	}

	private void OnFinishAllStates(string stateGroupName)
	{
		m_IsTutorial = false;
		SSTutorialManager.Instance.onFinishAllStates -= OnFinishAllStates;
		foreach (Collider c in m_Blocked)
		{
			if (c != null) c.enabled = true;
		}
		m_Blocked.Clear();
	}

	/// <summary>
	/// Each frame, as scenes and objects come and go: in every open scene but the guide popup, a
	/// collider is on only when its object carries the name the current step waits for.
	/// </summary>
	void LateUpdate()
	{
		if (!m_IsTutorial) return;

		string target = SSTutorialManager.Instance.Target;
		foreach (SSController scene in OpenScenes)
		{
			if (scene.name == TUTORIAL) continue;
			foreach (Collider c in scene.GetComponentsInChildren<Collider>())
			{
				bool isTarget = (c.name == target);
				if (!isTarget && c.enabled)
				{
					c.enabled = false;
					m_Blocked.Add(c);
				}
				else if (isTarget && m_Blocked.Remove(c))
				{
					c.enabled = true;
				}
			}
		}
	}

	protected override bool KeepOnScreenChange(string sceneName)
	{
		return m_IsTutorial && sceneName == TUTORIAL;
	}

#endregion
}
