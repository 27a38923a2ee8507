using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes the game's scenes: one screen, one sub screen inside it, a stack of popups
/// above them, and the menu that stays loaded over the screens.
/// Requests run one at a time in call order. A request made while another runs (from OnSet or a
/// callback) waits in the queue until the running one has finished.
/// A scene is loaded additively; its root object carries the scene's name and its controller.
/// </summary>
public class SSSceneManager : MonoBehaviour
{
#region Variables

	public delegate void OnSceneStartChangeDelegate(string sceneName);

	/// <summary>
	/// Raised when a screen change starts, before the old screen is hidden.
	/// </summary>
	public OnSceneStartChangeDelegate onScreenStartChange;
	public OnSceneStartChangeDelegate onSubScreenStartChange;

	protected static SSSceneManager m_Instance;

	private class SceneEntry
	{
		public string Name;
		public SSController Ctrl;
		public SSCallBackDelegate OnDeactive;
	}

	private class Request
	{
		public string Name;
		public Action Run;

		public Request(string name, Action run)
		{
			Name = name;
			Run = run;
		}
	}

	private SceneEntry m_Screen;
	private SceneEntry m_SubScreen;
	private List<SceneEntry> m_PopUps = new List<SceneEntry>();

	// Closed scenes with IsCache, deactivated and kept by name.
	private Dictionary<string, SSController> m_Cache = new Dictionary<string, SSController>();

	private List<Request> m_Queue = new List<Request>();
	private Request m_Running;
	// Popups asked for while the same popup is open; each opens once that one has closed.
	private List<Request> m_Waiting = new List<Request>();

	private SSController m_Menu;
	private GameObject m_Res;
	private string m_GlobalBgm;

#endregion

#region Properties

	public static SSSceneManager Instance
	{
		get
		{
			return m_Instance;
		}
	}

	/// <summary>
	/// The open scenes, top first: the popups, the menu, the sub screen, the screen.
	/// </summary>
	public List<SSController> OpenScenes
	{
		get
		{
			List<SSController> scenes = new List<SSController>();
			for (int i = m_PopUps.Count - 1; i >= 0; i--) scenes.Add(m_PopUps[i].Ctrl);
			if (m_Menu != null && m_Menu.gameObject.activeSelf) scenes.Add(m_Menu);
			if (m_SubScreen != null) scenes.Add(m_SubScreen.Ctrl);
			if (m_Screen != null) scenes.Add(m_Screen.Ctrl);
			return scenes;
		}
	}

#endregion

#region Methods
#region Unity

	protected virtual void Awake()
	{
		m_Instance = this;
	}

	protected virtual void Start()
	{
		OnFirstSceneLoad();
	}

	protected virtual void OnDestroy()
	{
		if (m_Instance == this) m_Instance = null;
	}

#endregion

#region Virtual

	protected virtual void PlayBGM(string bgmName)
	{
	}

	protected virtual void StopBGM()
	{
	}

	protected virtual void OnFirstSceneLoad()
	{
	}

	/// <summary>
	/// Whether a popup stays open when a screen change closes the popups.
	/// </summary>
	protected virtual bool KeepOnScreenChange(string sceneName)
	{
		return false;
	}

#endregion

#region Public

	/// <summary>
	/// Replaces the current screen; closes the sub screen and the popups first.
	/// onActive gets the new screen's controller once it is shown, onDeactive when it is closed.
	/// </summary>
	public void Screen(string name, object data = null, SSCallBackDelegate onActive = null, SSCallBackDelegate onDeactive = null)
	{
		Enqueue(name, () => DoScreen(name, data, onActive, onDeactive));
	}

	/// <summary>
	/// Replaces the sub screen inside the current screen. Popups stay open.
	/// </summary>
	public void SubScreen(string name, object data = null, SSCallBackDelegate onActive = null, SSCallBackDelegate onDeactive = null)
	{
		Enqueue(name, () => DoSubScreen(name, data, onActive, onDeactive));
	}

	/// <summary>
	/// Opens a popup over the top scene. A popup that is already open is not opened twice:
	/// PopUpData.IsAdding hands the data to its OnSetAdding, otherwise the request opens after it closes.
	/// </summary>
	public void PopUp(string name, object data = null, SSCallBackDelegate onActive = null, SSCallBackDelegate onDeactive = null)
	{
		Enqueue(name, () => DoPopUp(name, data, onActive, onDeactive));
	}

	/// <summary>
	/// Closes the top popup; nothing when none is open. There is no close animation, so
	/// immediately changes nothing.
	/// </summary>
	public void Close(bool immediately = false)
	{
		Enqueue(null, DoClose);
	}

	public void CloseSubScene()
	{
		Enqueue(null, DoCloseSubScene);
	}

	/// <summary>
	/// Loads the menu once; it stays over the screens until HideMenu.
	/// </summary>
	public void LoadMenu(string name)
	{
		Enqueue(name, () =>
		{
			if (m_Menu != null) return;
			m_Menu = LoadRoot(name).GetComponent<SSController>();
			m_Menu.OnSet(null);
			FadeIn(m_Menu);
			m_Menu.OnShow();
		});
	}

	public void ShowMenu()
	{
		if (m_Menu != null) m_Menu.gameObject.SetActive(true);
	}

	public void HideMenu()
	{
		if (m_Menu != null) m_Menu.gameObject.SetActive(false);
	}

	/// <summary>
	/// Loads the shared resources scene once. It is never shown as a screen.
	/// </summary>
	public void LoadRes(string name)
	{
		Enqueue(name, () =>
		{
			if (m_Res == null) m_Res = LoadRoot(name);
		});
	}

	/// <summary>
	/// The loading cover and the top shield are art over the scenes; here they show nothing.
	/// </summary>
	public void ShowLoading(float alpha = 0.5f, float second = 0f)
	{
	}

	public void HideLoading(bool immediately = false)
	{
	}

	public void ShieldTopOn(float alpha)
	{
	}

	public void ShieldTopOff()
	{
	}

	/// <summary>
	/// True for the current screen, the sub screen and every open popup.
	/// </summary>
	public bool IsSceneActive(string name)
	{
		return (m_Screen != null && m_Screen.Name == name)
			|| (m_SubScreen != null && m_SubScreen.Name == name)
			|| m_PopUps.Exists(p => p.Name == name);
	}

	public bool IsSceneActiveOrInQueue(string name)
	{
		return IsSceneActive(name)
			|| (m_Running != null && m_Running.Name == name)
			|| m_Queue.Exists(r => r.Name == name)
			|| m_Waiting.Exists(r => r.Name == name);
	}

	/// <summary>
	/// While set, a scene with Bgm.PLAY plays this track instead of its own.
	/// </summary>
	public void SetGlobalBgm(string bgmName)
	{
		m_GlobalBgm = bgmName;
	}

	public void ClearGlobalBgm()
	{
		m_GlobalBgm = null;
	}

#endregion

#region Requests

	private void Enqueue(string name, Action run)
	{
		m_Queue.Add(new Request(name, run));
		if (m_Running != null) return;

		while (m_Queue.Count > 0)
		{
			m_Running = m_Queue[0];
			m_Queue.RemoveAt(0);
			// A failing scene is reported like a failing Unity message; the next requests still run.
			try
			{
				m_Running.Run();
			}
			catch (Exception e)
			{
				Debug.LogError("SSSceneManager: " + m_Running.Name + ": " + e);
			}
		}
		m_Running = null;
	}

	private void DoScreen(string name, object data, SSCallBackDelegate onActive, SSCallBackDelegate onDeactive)
	{
		if (onScreenStartChange != null) onScreenStartChange(name);

		DoCloseSubScene();
		for (int i = m_PopUps.Count - 1; i >= 0; i--)
		{
			SceneEntry popUp = m_PopUps[i];
			if (KeepOnScreenChange(popUp.Name)) continue;
			m_PopUps.RemoveAt(i);
			Hide(popUp);
		}

		if (m_Screen != null)
		{
			SceneEntry old = m_Screen;
			m_Screen = null;
			Hide(old);
		}

		m_Screen = Open(name, onDeactive);
		Show(m_Screen, data, onActive);
	}

	private void DoSubScreen(string name, object data, SSCallBackDelegate onActive, SSCallBackDelegate onDeactive)
	{
		if (onSubScreenStartChange != null) onSubScreenStartChange(name);

		DoCloseSubScene();
		m_SubScreen = Open(name, onDeactive);
		Show(m_SubScreen, data, onActive);
	}

	private void DoPopUp(string name, object data, SSCallBackDelegate onActive, SSCallBackDelegate onDeactive)
	{
		SceneEntry open = m_PopUps.Find(p => p.Name == name);
		if (open != null)
		{
			PopUpData popUpData = data as PopUpData;
			if (popUpData != null && popUpData.IsAdding)
			{
				// Merged into the open popup, which keeps its own single onDeactive.
				open.Ctrl.OnSetAdding(data);
			}
			else
			{
				m_Waiting.Add(new Request(name, () => DoPopUp(name, data, onActive, onDeactive)));
			}
			return;
		}

		SceneEntry entry = Open(name, onDeactive);
		if (entry == null) return;

		Focus(false);
		m_PopUps.Add(entry);
		Show(entry, data, onActive);
	}

	private void DoClose()
	{
		if (m_PopUps.Count == 0) return;

		SceneEntry entry = m_PopUps[m_PopUps.Count - 1];
		m_PopUps.RemoveAt(m_PopUps.Count - 1);
		Hide(entry);

		Focus(true);
		ApplyBgm();
	}

	private void DoCloseSubScene()
	{
		if (m_SubScreen == null) return;

		SceneEntry entry = m_SubScreen;
		m_SubScreen = null;
		Hide(entry);
	}

#endregion

#region Scenes

	private static GameObject LoadRoot(string name)
	{
		Application.LoadLevelAdditive(name);
		return GameObject.Find(name);
	}

	/// <summary>
	/// Re-activates the cached scene (OnEnable) or loads it (Awake, OnEnable).
	/// </summary>
	private SceneEntry Open(string name, SSCallBackDelegate onDeactive)
	{
		SSController ctrl;
		if (m_Cache.TryGetValue(name, out ctrl) && ctrl != null)
		{
			m_Cache.Remove(name);
			ctrl.gameObject.SetActive(true);
		}
		else
		{
			GameObject root = LoadRoot(name);
			ctrl = (root != null) ? root.GetComponent<SSController>() : null;
		}

		if (ctrl == null)
		{
			Debug.LogError("SSSceneManager: no scene " + name);
			return null;
		}

		SceneEntry entry = new SceneEntry();
		entry.Name = name;
		entry.Ctrl = ctrl;
		entry.OnDeactive = onDeactive;
		return entry;
	}

	private void Show(SceneEntry entry, object data, SSCallBackDelegate onActive)
	{
		if (entry == null) return;

		SSController ctrl = entry.Ctrl;
		ctrl.OnSet(data);
		ApplyBgm();
		FadeIn(ctrl);
		ctrl.OnShow();
		if (onActive != null) onActive(ctrl);
	}

	/// <summary>
	/// OnHide, then the root is deactivated and kept (IsCache) or destroyed, then onDeactive.
	/// Deactivated first so that a destroyed root is no longer found by name in the same frame.
	/// </summary>
	private void Hide(SceneEntry entry)
	{
		SSController ctrl = entry.Ctrl;
		ctrl.OnHide();

		GameObject root = ctrl.gameObject;
		root.SetActive(false);
		if (ctrl.IsCache)
		{
			m_Cache[entry.Name] = ctrl;
		}
		else
		{
			Destroy(root);
		}

		if (entry.OnDeactive != null) entry.OnDeactive(ctrl);

		// Popups that waited for this one are asked for again, after the running request.
		for (int i = 0; i < m_Waiting.Count; i++)
		{
			if (m_Waiting[i].Name != entry.Name) continue;
			m_Queue.Add(m_Waiting[i]);
			m_Waiting.RemoveAt(i);
			break;
		}
	}

	/// <summary>
	/// A scene may hide itself until shown (Top sets its panel alpha to 0): the show leaves the
	/// root panel fully visible.
	/// </summary>
	private static void FadeIn(SSController ctrl)
	{
		UIPanel panel = ctrl.GetComponentInChildren<UIPanel>();
		if (panel != null) panel.alpha = 1f;
	}

	/// <summary>
	/// The top-most scene, a popup or else the screen with its sub screen, loses or gets back focus.
	/// </summary>
	private void Focus(bool isBack)
	{
		if (m_PopUps.Count > 0)
		{
			SSController top = m_PopUps[m_PopUps.Count - 1].Ctrl;
			if (isBack) top.OnFocusBack(); else top.OnFocusLost();
			return;
		}

		foreach (SceneEntry entry in new SceneEntry[] { m_Screen, m_SubScreen })
		{
			if (entry == null) continue;
			if (isBack) entry.Ctrl.OnFocusBack(); else entry.Ctrl.OnFocusLost();
		}
	}

	/// <summary>
	/// Music follows the top-most popup or screen whose BgmType is not SAME:
	/// PLAY plays its BgmName (or the global BGM), NONE stops, CUSTOM leaves it to the scene.
	/// </summary>
	private void ApplyBgm()
	{
		for (int i = m_PopUps.Count - 1; i >= -1; i--)
		{
			SceneEntry entry = (i >= 0) ? m_PopUps[i] : m_Screen;
			if (entry == null || entry.Ctrl.BgmType == Bgm.SAME) continue;

			if (entry.Ctrl.BgmType == Bgm.PLAY)
			{
				PlayBGM(string.IsNullOrEmpty(m_GlobalBgm) ? entry.Ctrl.BgmName : m_GlobalBgm);
			}
			else if (entry.Ctrl.BgmType == Bgm.NONE)
			{
				StopBGM();
			}
			return;
		}
	}

#endregion
#endregion
}
