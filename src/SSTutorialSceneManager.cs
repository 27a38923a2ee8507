/// <summary>
/// Scene manager with a tutorial mode: while it is on, the "Tutorial" guide popup stays open
/// when a screen change closes the other popups (a menu tab pressed during a guide). The mode
/// ends when the tutorial manager has run all states.
/// </summary>
public class SSTutorialSceneManager : SSSceneManager
{
#region Variables

	private const string TUTORIAL = "Tutorial";

	private bool m_IsTutorial = false;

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
	}

	protected override bool KeepOnScreenChange(string sceneName)
	{
		return m_IsTutorial && sceneName == TUTORIAL;
	}

#endregion
}
