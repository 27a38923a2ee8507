/*
 * Note screen controller with tabbed sub-screens and NEW markers. Each time the screen is set it
 * refreshes the markers and opens the NoteMat sub-screen, clearing its new flag. Tab taps switch
 * the sub-screen and clear that tab's flag, and sub-screen changes made elsewhere move the tab
 * selection to match.
 */
using UnityEngine;

public class NoteController : SSController
{
	#region Editor

	[SerializeField]
	private SSTabController				m_TabMenu;

	[SerializeField]
	private GameObject[]				m_New;

	#endregion

	#region override

	public override void Awake ()
	{
		BgmType		= Bgm.PLAY;
		BgmName		= "bgmNote";
		IsCache		= true;
	}

	public override void OnSet (object data)
	{
		// NEW?
		SetNew ();
		
		// メニュー反映
		SetDefault ();

		GoogleAnalyticsBridge.SendView (Localization.instance.Get ("ga_note"));
	}

	private void SetNew()
	{
		// Assumes m_New and ListNew each hold at least six entries, one per tab.
		for (int i=0; i<6; i++) {
			m_New[i].SetActive(SelfNoteLogic.Note.ListNew[i]);
		}
	}

	// メニュー反映
	private void SetDefault()
	{
		SceneManager.Instance.SubScreen ("NoteMat");
		SelfNoteLogic.SetMat (false);
	}

	#endregion

	#region virtual

	public override void OnEnable ()
	{
		SceneManager.Instance.onSubScreenStartChange	+= OnSubScreenStartChange;
		m_TabMenu.onTap 								+= OnMenuTab;
	}

	public override void OnDisable ()
	{
		SceneManager.Instance.onSubScreenStartChange	-= OnSubScreenStartChange;
		m_TabMenu.onTap 								-= OnMenuTab;
	}

	private void OnSubScreenStartChange(string sceneName)
	{
		m_TabMenu.Select (sceneName);
	}

	private void OnMenuTab(SSTab tab)
	{
		SoundManager.Instance.PlaySE ("seBtn");
		SceneManager.Instance.SubScreen (tab.TabName);
		CheckNew (tab.TabName);	// NEWチェック
	}

	// 新着チェック
	private void CheckNew(string tabName)
	{
		switch (tabName) {
		case "NoteFood":
			SelfNoteLogic.SetFood (false);
			break;
		case "NoteProc":
			SelfNoteLogic.SetProc (false);
			break;
		case "NoteCar":
			SelfNoteLogic.SetCar (false);
			break;
		case "NoteLog":
			SelfNoteLogic.SetLog (false);
			break;
		case "NoteAchi":
			SelfNoteLogic.SetAchi (false);
			break;
		default:
			break;
		}
		// Markers are refreshed even for tabs with no case, such as NoteMat, whose flag is cleared
		// in SetDefault.
		SetNew ();
	}

	#endregion
}
