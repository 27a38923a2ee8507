/*
 * Acts as the game's central singleton and drives the session lifecycle. Awake wipes saved
 * preferences for a player who has not finished the tutorial. Start settles pending gold, requests
 * billing, installs the tutorial states and cancels leftover notifications. Pausing saves every
 * logic module and schedules local notifications, and resuming cancels them. LateUpdate compares
 * consecutive clock samples to spot the moment the current move ends. Coroutines handle the
 * delayed special-order popup, the avatar download and short-lived effect instances.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
	#region Variables
	/// <summary>
	/// Delay before a special order is created and its phone popup may open.
	/// </summary>
	const float DELAY_SPECIAL_APPEAR = 15; // 15 seconds
	
	/// <summary>
	/// PlayerPrefs flag that keeps the profile popup to a single showing.
	/// </summary>
	const string KEY_SHOWED_AVATAR_POPUP = "showed_avatar_popup";
	#endregion

	[SerializeField] AdfurikunUtility m_Adfurikun;

	/*****************************************************/
	// Properties
	/*****************************************************/
	public GameState State { get; set; }

	/// <summary>
	/// Clock samples taken once per LateUpdate; the previous and current values bracket each frame
	/// so that a finish time can be caught exactly once.
	/// </summary>
	DateTime m_TimeNow;
	DateTime m_TimePrev;

	public Texture2D UserAvatar
	{
		get
		{
			return m_UserAvatar;
		}
	}
	Texture2D m_UserAvatar;

	/*****************************************************/
	// Methods
	/*****************************************************/
	protected static GameManager m_Instance;
	public static GameManager Instance
	{
		get
		{
			return m_Instance;
		}
	}

	/// <summary>
	/// Registers the singleton before any other component's Start can read Instance.
	/// </summary>
	void Awake()
	{
		m_Instance = this;
		// Until the tutorial is marked played, every launch starts from empty preferences, so an
		// interrupted first session leaves no partial data.
		if(!PlayedTutorial)
		{
			Debug.Log("delete player prefs");
			PlayerPrefs.DeleteAll();
		}
		// Seeds the current sample so that the first LateUpdate has a meaningful previous time.
		m_TimeNow = DateTime.Now;
		State = GameState.AFTER_LAUNCH;
		LitJsonSupport.Register();
	}

	void Start()
	{
		SelfShopLogic.TakeAllGold();
		SelfCommonLogic.TakeAllFromWaitingGold();

		BillingLoader.Instance.Request();
		
		SetupTutorial();

		// Cancels notifications left scheduled by the previous session.
		ClearNotify();
	}

	void OnEnable()
	{
		SelfOrderLogic.onSpecialWillAppear += ShowPhoneSpecialPopUp;
	}
	void OnDisable()
	{
		SelfOrderLogic.onSpecialWillAppear -= ShowPhoneSpecialPopUp;
	}

	/*****************************************************/
	// Notification Local for iOS
	/*****************************************************/
	void OnLocalNotificationWasReceivedAtLaunchEvent (System.Collections.IDictionary notification) {
		// Routing is skipped while the anime scene is shown or queued, or right after launch.
		var animeActive = SceneManager.Instance.IsSceneActiveOrInQueue(SceneName.ANIME);
		var justLaunched = State == GameState.AFTER_LAUNCH;
		if(!animeActive && !justLaunched && notification.Contains("alertBody"))
		{
			var contentFull = Localization.instance.Get("notify_bag_full");
			var contentProc = Localization.instance.Get("notify_all_procs_done");
			var contentSell = Localization.instance.Get("notify_all_foods_sold");

			// The body is matched against the same localized texts that Notify schedules, so a
			// tapped "bag full" notification opens the map, and so on; unmatched text does
			// nothing.
			var contentSend = notification["alertBody"].ToString();

			if(contentSend == contentFull)
				SceneManager.Instance.Screen(SceneName.MAP);
			else if(contentSend == contentProc)
				SceneManager.Instance.Screen(SceneName.PROC);
			else if(contentSend == contentSell)
				SceneManager.Instance.Screen(SceneName.SHOP);
		}
	}

	/// <summary>
	/// With a stored user image, fetches the ranking and downloads the avatar; otherwise it starts
	/// a new user.
	/// </summary>
	void GetLobi()
	{
		if(!string.IsNullOrEmpty(SelfMapLogic.Map.Gifts.UserImage))
		{
			RankingManager.instance.Request();
			LoadAvatar();
		}
		else
		{
			SelfMapLogic.StartNewLobiUser();
		}
	}

	public void ResetAvatar()
	{
		m_UserAvatar = null;
	}

	public void LoadAvatar(System.Action onLoaded = null)
	{
		StartCoroutine(IELoadAvatar(SelfMapLogic.Map.Gifts.UserImage, onLoaded));
	}

	IEnumerator IELoadAvatar(string path, System.Action onLoaded)
	{
		WWW www = new WWW(path);
		yield return www;
		// On a failed download the previous avatar is kept.
		if(string.IsNullOrEmpty(www.error) && www.texture != null)
		{
			m_UserAvatar = www.texture;
		}
		// The callback runs whether or not the download succeeded.
		if(onLoaded != null)
			onLoaded();
	}

	public void ShowPhoneSpecialPopUp()
	{
		StartCoroutine(IEShowPhoneSpecialPopUp());
	}

	IEnumerator IEShowPhoneSpecialPopUp()
	{
		yield return new WaitForSeconds(DELAY_SPECIAL_APPEAR);
		// The special is created after the wait even when the popup is then suppressed.
		var newSpecial = SelfOrderLogic.CreateSpecial();
		if(newSpecial == DataError.NO_ERROR && !SceneManager.Instance.IsSceneActiveOrInQueue(SceneName.ANIME))
		{
			SceneManager.Instance.PopUp(SceneName.SPECIAL_PHONE);
		}
	}

	void LateUpdate()
	{
		m_TimePrev = m_TimeNow;
		m_TimeNow = DateTime.Now;
		var end = SelfMoveLogic.Moving.FinishTime;
		
		// Fires only on the frame in which the finish time is crossed. For example, a finish at
		// 12:00:01 with samples at 12:00:00.98 and 12:00:01.01 triggers once. After a pause that
		// spans the finish, it triggers on the first resumed frame.
		if(m_TimePrev < end && m_TimeNow >= end && SelfMoveLogic.IsFeverType())
		{
			SceneManager.Instance.Screen(SceneName.ANIME, new AnimeData(AnimeType.BACK, SelfMoveLogic.Moving.Type));
		}
	}

	/// <summary>
	/// Returns the time captured by the latest LateUpdate (or by Awake), not a fresh clock read.
	/// </summary>
	public DateTime TimeNow()
	{
		return m_TimeNow;
	}

	/// <summary>
	/// Saving and scheduling happen on pause; resuming cancels whatever was scheduled.
	/// </summary>
	void OnApplicationPause(bool isPause)
	{
		if(isPause)
		{
			Save();
			Notify();
		}
		else
		{
			ClearNotify();
		}
	}


	/// <summary>
	/// Notification ids scheduled during the current pause, kept so ClearNotify can cancel them.
	/// </summary>
	List<int> _notificationIds;
	
	/// <summary>
	/// Does nothing when push is disabled in settings.
	/// </summary>
	void Notify()
	{
		if(SelfSettingLogic.IsPush())
		{
			_notificationIds = new List<int>();
			SetNotifications(Localization.instance.Get("notify_bag_full"), SelfMapLogic.TotalRemainTime());
			SetNotifications(Localization.instance.Get("notify_all_procs_done"), SelfProcLogic.TotalRemainTime());
			SetNotifications(Localization.instance.Get("notify_all_foods_sold"), SelfShopLogic.TotalRemainTime());
			SetNotificationsWeekly(2);
			SetNotificationsWeekly(5);
		}
	}

	void ClearNotify()
	{
		// Start calls this before any Notify has created the list.
		if(_notificationIds == null)
			_notificationIds = new List<int>();
		foreach(var id in _notificationIds)
		{
			EtceteraAndroid.cancelNotification(id);
		}
		// A blanket cancel also runs after the per-id cancels, and the list is then emptied.
		EtceteraAndroid.cancelAllNotifications();
		_notificationIds = new List<int>();
	}

	void OnApplicationQuit()
	{
		Save();
	}
	
	void SetNotifications(string content, int seconds)
	{
		// A non-positive remaining time means nothing is pending, so no notification is scheduled.
		if(seconds <= 0) return;
		var title = Localization.instance.Get("app_name");
		var id = EtceteraAndroid.scheduleNotification(seconds, title, content, content, string.Empty, -1);
		// id -1: auto generate
		_notificationIds.Add(id);
	}

	// day: 2 and 5
	void SetNotificationsWeekly(double days)
	{
		var content = Localization.instance.Get("notify_regular");
		var title = Localization.instance.Get("app_name");

		// Schedules ten notifications a week apart. Ids are days*10+i; for days=2 the ids are
		// 20–29.
		for(var i = 0; i < 10; i++)
		{
			var idExtra = (int)days * 10 + i;
			_notificationIds.Add(idExtra);
			
			// For days=2 and i=3: 2*86400 + 3*604800 = 1987200 seconds.
			var seconds = days * 24 * 60 * 60 + i * 7 * 24 * 60 * 60;
			EtceteraAndroid.scheduleNotification((long)seconds, title, content, content, string.Empty, idExtra);
		}
	}

	void SetupTutorial()
	{
		if(PlayedTutorial)
			return;

		var dict = new Dictionary<string, SSStateData[]>();

		// Guide talks alternate with waits for specific UI actions; some waits also name the scene
		// they expect (Confirm, ProcMake).
		var tutorial = new SSStateData[]
		{
			Guide("m1", "m2"),
			Wait(typeof(WaitButtonCollect)), Guide("m3"),
			Wait(typeof(WaitButtonInstant)), Wait(typeof(WaitConfirmOk), SceneName.CONFIRM), Guide("m4"),
			Wait(typeof(WaitCollectAll)), Guide("m5"),
			Wait(typeof(WaitButtonMenuProc)), Guide("p1"),
			Wait(typeof(WaitButtonProc1)), Guide("p2"),
			Wait(typeof(WaitButtonMake), SceneName.PROC_MAKE), Guide("p3"),
			Wait(typeof(WaitButtonInstant)), Wait(typeof(WaitConfirmOk), SceneName.CONFIRM), Guide("p4"),
			Wait(typeof(WaitButtonClose)), Guide("p5"),
			Wait(typeof(WaitCollectAllFood)), Guide("p6"),
			Wait(typeof(WaitButtonMenuShop)), Guide("s1"),
			Wait(typeof(WaitShopSlot)), Guide("s2"),
			Wait(typeof(WaitLineUpFood)), Guide("s3", "s4")
		};
		
		dict.Add("tutorial", tutorial);
		
		SSTutorialManager.Instance.SetStateData(dict);
		// Completion marks the tutorial played, saves and offers the profile popup.
		SSTutorialManager.Instance.onFinishAllStates += OnFinishedTutorial;
	}

	void OnFinishedTutorial(string stateGroupName)
	{
		// The setter writes and flushes the flag, which stops Awake's preference wipe on later
		// launches.
		PlayedTutorial = true;
		Save();

		ShowAvatarPopUp();
	}

	void ShowAvatarPopUp()
	{
		int showed = PlayerPrefs.GetInt(KEY_SHOWED_AVATAR_POPUP, 0);
		// The flag is set before the popup opens, so the popup appears only once.
		if(showed == 0)
		{
			PlayerPrefs.SetInt(KEY_SHOWED_AVATAR_POPUP, 1);
			SceneManager.Instance.PopUp(SceneName.PROFILE_SETTING);
		}
	}

	static GuideStateData Guide(params string[] talks)
	{
		return new GuideStateData(talks);
	}

	/// <summary>
	/// Every wait state is built with SceneType.POPUP and a null third argument.
	/// </summary>
	static SSStateData Wait(Type type, string sceneName = null)
	{
		return new SSStateData(type, sceneName, null, true, SceneType.POPUP);
	}

	public bool PlayedTutorial
	{
		get
		{
			var played = PlayerPrefs.GetInt("played_tutorial", 0);
			return (played == 0) ? false : true;
		}
		// Only true is stored; assigning false leaves the saved flag unchanged.
		set
		{
			if(value)
			{
				PlayerPrefs.SetInt("played_tutorial", 1);
				PlayerPrefs.Save();
			}
		}
	}

	public void PlayEffect(GameObject prefab, Transform parent, float liveTime, float delayTime = 0)
	{
		StartCoroutine(IEPlayEffect(prefab, parent, liveTime, Vector3.zero, delayTime));
	}

	public void PlayEffect(GameObject prefab, Transform parent, float liveTime, Vector3 pos, float delayTime = 0)
	{
		StartCoroutine(IEPlayEffect(prefab, parent, liveTime, pos, delayTime));
	}

	IEnumerator IEPlayEffect(GameObject prefab, Transform parent, float liveTime, Vector3 pos, float delayTime)
	{
		// A zero delay skips the wait, so the instance appears in the same frame.
		if(delayTime != 0f)
			yield return new WaitForSeconds(delayTime);
			
		var go = Instantiate(prefab) as GameObject;
		go.transform.parent = parent;
		go.transform.localPosition = pos;
		// Scale is forced to one after parenting, and localPosition places the effect relative to
		// the parent.
		go.transform.localScale = Vector3.one;
		yield return new WaitForSeconds(liveTime);
		Destroy(go);
	}

	/// <summary>
	/// Each TimeManager entry records its last time first, then every logic module saves.
	/// </summary>
	public void Save()
	{
		foreach (var item in TimeManager.ListManager) 
		{
			item.SaveLastTime();
		}
		SelfMapLogic.Save();
		SelfShopLogic.Save();
		SelfProcLogic.Save();
		SelfMoveLogic.Save();
		SelfTruckLogic.Save();
		SelfCommonLogic.Save();
		SelfOrderLogic.Save();
		SelfNoteLogic.Save();
		SelfSettingLogic.Save();

		// The final flush comes after all module saves.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Unity's UnloadUnusedAssets frees only assets that nothing references.
	/// </summary>
	public void UnloadResources()
	{
		Resources.UnloadUnusedAssets();
	}
}
