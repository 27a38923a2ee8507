/*
 * A scene component whose static methods show video, wall, icon and interstitial ads. Awake stores
 * the instance, resets the icon counter and name map, starts Unity Ads and registers this
 * gameObject for movie reward messages, so it must run before the static methods are called. Icon
 * ads get sequential indices, optionally under a name. A video mutes the AudioListener until
 * VideoAdEnd. An interstitial raises a top shield that its close or not-displayed handlers lower
 * before running the stored callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour {
	private const string ADFURIKUN_ICON_APPID = "YOUR_ADFURIKUN_ICON_APPID";
	private const string UNITY_AD_ID = "YOUR_UNITY_AD_ID";

	[SerializeField] private AdfurikunUtility adfurikun = null;
	[SerializeField] private AdfurikunMovieRewardUtility adfurikunMovie = null;
	/// <summary>
	/// Set in Awake; most static methods return quietly while it or its banner utility is null.
	/// </summary>
	private static AdManager _instance = null;

	public static int IconAdCount {
		get {
			return _iconAdCount;
		}
	}
	private static int _iconAdCount = 0;
	private static Dictionary<string, int> _namedAds = null;

	/// <summary>
	/// A one-shot handler: it is cleared after it fires in MovieRewardCallback and is also reset in
	/// Awake.
	/// </summary>
	public static System.Action<ArrayList> MovieAdCallback = null;

	/// <summary>
	/// True from a shown video until VideoAdEnd; it keeps the saved volume from being overwritten
	/// by the muted value of 0.
	/// </summary>
	private static bool _videoAdShowing = false;
	private static float _unityVolumeBackup = 1f;

    private void Awake() {
		_instance = this;
		_iconAdCount = 0;
		_namedAds = new Dictionary<string, int>();
		Advertisement.Initialize(UNITY_AD_ID, false);

		// アドふりくんムービー再生初期化
		adfurikunMovie.setMovieRewardSrcObject (gameObject);
		MovieAdCallback = null;
    }

	/// <summary>
	/// Returns an empty string when the ad was shown and a message when it was not ready.
	/// </summary>
	public static string ShowVideoAd() {
		if (Advertisement.IsReady()) {
			Advertisement.Show();

			// Saves the volume and mutes; a second call before VideoAdEnd keeps the volume saved
			// first, which VideoAdEnd restores.
			if (!_videoAdShowing) _unityVolumeBackup = AudioListener.volume;
			_videoAdShowing = true;
			AudioListener.volume = 0;

			return string.Empty;
		} else {
			return "Movie is not ready yet.";
		}
	}

	// アドウォール
	public static void ShowWallAd() {
		if (_instance != null && _instance.adfurikun != null) {
			_instance.adfurikun.showWallAd(_instance.adfurikun.gameObject);
		}
	}

	// アイコン広告
	public static int AddIconAd(float x, float y, float scale, string name) {
		// A known name returns its stored id and adds no second ad; a -1 result is never stored,
		// so a later call with that name tries again.
		if (_namedAds.ContainsKey(name)) {
			return _namedAds[name];
		}
		int id = AddIconAd(x, y, scale);
		if (id >= 0) {
			_namedAds.Add(name, id);
		}
		return id;
	}
	/// <summary>
	/// Scales a 70x50 size, so scale 1.5 gives 105x75. The id is the count before the increment:
	/// the first ad gets 0 and the second gets 1. Returns -1 when no instance or utility is set.
	/// </summary>
	public static int AddIconAd(float x, float y, float scale = 1f) {
		if (_instance != null && _instance.adfurikun != null) {			
			_instance.adfurikun.addCustomSizeAd(ADFURIKUN_ICON_APPID,
			                                    x, y, 70f*scale, 50f*scale, 
			                                    AdfurikunBannerAd.AndroidTransition.NONE, 
			                                    true);
			_iconAdCount ++;
			return _iconAdCount-1;
		}
		return -1;
	}

	public static void RemoveAllIconAd() {
		if (_instance != null && _instance.adfurikun != null) {
		}
	}
	
	public static void ShowIconAd() {
		if (_instance != null && _instance.adfurikun != null) {
			// Visits every index from 0 up to _iconAdCount - 1, which are all the ids AddIconAd
			// has handed out.
			for (int i=0; i<_iconAdCount; i++) {
				_instance.adfurikun.showCustomSizeAd(i);
			}
		}
	}

	public static void ShowIconAd(int index) {
		if (_instance != null && _instance.adfurikun != null) {
			_instance.adfurikun.showCustomSizeAd(index);
		}
	}

	public static void ShowIconAd(string name) {
		// Names never registered through AddIconAd are ignored.
		if (!_namedAds.ContainsKey(name)) return;
		
		if (_instance != null && _instance.adfurikun != null) {
			_instance.adfurikun.showCustomSizeAd(_namedAds[name]);
		}
	}

	public static void HideIconAd() {
		if (_instance != null && _instance.adfurikun != null) {
			for (int i=0; i<_iconAdCount; i++) {
				_instance.adfurikun.hideCustomSizeAd(i);	
			}			
		}
	}

	public static void HideIconAd(string name) {
		if (!_namedAds.ContainsKey(name)) return;
		
		if (_instance != null && _instance.adfurikun != null) {
			_instance.adfurikun.hideCustomSizeAd(_namedAds[name]);
		}
	}

	public static void HideIconAd(int index) {
		if (_instance != null && _instance.adfurikun != null) {
			_instance.adfurikun.hideCustomSizeAd(index);
		}
	}

// インタースティシャル広告
	// interstitial
	private static System.Action intersAdCloseCallback = null;
	/// <summary>
	/// Replaces any earlier pending callback. _instance is used here without a check, so Awake must
	/// have run.
	/// </summary>
	public static void ShowIntersAd(System.Action callback=null) {
		intersAdCloseCallback = callback;
 		_instance.adfurikun.showIntersAd(_instance.gameObject, 0);

		// Lowered by one of the three handlers below.
		SSSceneManager.Instance.ShieldTopOn(0.0f);
	}
	
	public void AdfurikunIntersAdClose() {
		SSSceneManager.Instance.ShieldTopOff();
		if (intersAdCloseCallback != null)
			intersAdCloseCallback();
	}
	
	/// <summary>
	/// Lowers the shield but, unlike the other two handlers, does not run the stored callback.
	/// </summary>
	public void AdfurikunIntersAdCustomClose() {
		SSSceneManager.Instance.ShieldTopOff();
	}
	
	/// <summary>
	/// The caller's follow-up still runs when no ad could be shown.
	/// </summary>
	public void AdfurikunIntersAdNotDisplayed() {
		SSSceneManager.Instance.ShieldTopOff();
		if (intersAdCloseCallback != null)
			intersAdCloseCallback();
	}
	
	public static void WaitThenShowIntersAd(System.Action callback=null) {
		// Uses a fixed two-second delay; the coroutine runs on the stored instance.
		_instance.StartWaitAndShowIntersAd(2.0f, callback);
	}
	
	public void StartWaitAndShowIntersAd(float time, System.Action callback=null) {
		StartCoroutine(WaitAndShowIntersAd(time, callback));			
	}
	
	public IEnumerator WaitAndShowIntersAd(float time, System.Action callback=null) {
		yield return new WaitForSeconds(time);
		ShowIntersAd(callback);					
	}

	// ムービー
	public void MovieReward_isNotPrepared(string app_id) {
	}
	/// <summary>
	/// Fires the handler and then clears it, so each registration gets at most one reward result.
	/// </summary>
	public void MovieRewardCallback(ArrayList arr) {
		if (MovieAdCallback != null) {
			MovieAdCallback (arr);
		}
		MovieAdCallback = null;
	}

	/// <summary>
	/// Only restores the volume when ShowVideoAd muted it; calling it again does nothing.
	/// </summary>
	public static void VideoAdEnd() {
		if (_videoAdShowing) {
			_videoAdShowing = false;
			AudioListener.volume = _unityVolumeBackup;
		}
	}
}
