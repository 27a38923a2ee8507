/*
 * Grants gem bonuses when the game is opened through its URL scheme and after social shares.
 * Callers set scheme, host, path and fragment through the setters; on resume, OnApplicationPause
 * waits 0.2 seconds and calls CheckOpenFromOtherApp. That method turns the host into the bonus
 * type, the first number in the path into the amount and the fragment into the source id, then
 * calls HandleBonus. HandleBonus checks a PlayerPrefs record per bonus type and source, pays and
 * records the claim, then clears the stored parameters. Share callbacks use the same method with a
 * fixed key and one gem.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using Prime31;
using System;
using System.Text.RegularExpressions;

public class SchemeManager : MonoBehaviour
{
	#region Constants

	private const string LAST_TIME_GET_BONUS = "last_get_";
	private const string BONUS_TEXT = "{0}にゃんコバンゲット！！！";
	private const string CAN_NOT_GET_TODAY_ONETIME = "このボーナスは1度しかもらえませんよ。";
	private const string CAN_NOT_GET_TODAY_EVERYDAY = "このボーナスは1日1度までです。";
	private const string CAN_NOT_GET_NOW_EACH_8_HOURS = "このボーナスは1日3度までです。（0時〜8時、8時〜16時、16時〜24時）";

	private const string SHARE_FB_KEY = "fb_share";
	private const string SHARE_TW_KEY = "tw_share";

	private const string BONUS_TYPE_ONE_TIME = "onetime";
	private const string BONUS_TYPE_EVERYDAY = "everyday";
	private const string BONUS_TYPE_EACH_8_HOURS = "each8hours";

	/// <summary>
	/// Upper bound on gems per grant; HandleBonus clamps larger amounts down to it.
	/// </summary>
	private const int MAX_BONUS = 20;

	#endregion

	#region Members

	private const string SCHEME = "kochineko2";
	private static SchemeManager _instance = null;
	/// <summary>
	/// Static, so values set through one instance survive until RefreshSchemeState empties them.
	/// </summary>
	private static string _parameterScheme = null;
	private static string _parameterHost = null;
	private static string _parameterPath = null;
	private static string _parameterFragment = null;
	/// <summary>
	/// Built once and reused on every resume, so no new delegate is made each time.
	/// </summary>
	private static Action _checkOpenCallback;

	#endregion

	#region Properties

	public static SchemeManager Instance
	{
		get
		{
			return _instance;
		}
	}

	#endregion

	#region Methods

	void Awake()
	{
		_instance = this;
	}

	public void SetScheme(string scheme)
	{
		_parameterScheme = scheme;
	}

	public void SetHost(string host)
	{
		_parameterHost = host;
	}

	public void SetPath(string path)
	{
		_parameterPath = path;
	}

	public void SetFragment(string fragment)
	{
		_parameterFragment = fragment;
	}

    public static void CheckOpenFromOtherApp()
    {
        // No bonus is given before the tutorial is done; the parameters stay set, so a later
        // resume can still pay them.
        if (!GameManager.Instance.PlayedTutorial)
        {
            return;
        }

        if (!string.IsNullOrEmpty(_parameterScheme) && _parameterScheme == SCHEME)
        {
            int bonus = 0;
            number = new StringBuilder(_parameterPath);
            // Takes the first run of digits in the path: "/15" gives 15 and "a3b7" gives 3. With
            // no digits the match value is empty, TryParse fails and bonus stays 0.
            int.TryParse(Regex.Match(number.ToString(), @"\d+").Value, out bonus);
            bonusType = new StringBuilder(_parameterHost);
            appName = new StringBuilder(_parameterFragment);
            // Nothing is paid without a fragment, and in that case the parameters are not cleared.
            if (!string.IsNullOrEmpty(appName.ToString()))
            {
                // The fragment serves both as the source id, which is part of the PlayerPrefs key,
                // and as the logged app name.
                HandleBonus(appName.ToString(), bonusType.ToString(), bonus, appName.ToString(), true);
            }
        }
    }
	
	public static void _unityLog(string str)
	{
		Debug.Log (str);
	}

    IEnumerator WaitAndCall(float time, Action callback)
    {
        yield return new WaitForSeconds(time);
        if (callback != null)
        {
            callback();
        }
    }

    private void OnApplicationPause(bool isPause)
    {
        if (!isPause)
        {
            var time = 0.2f;
            if (_checkOpenCallback == null)
            {
                _checkOpenCallback = () =>
                {
                    CheckOpenFromOtherApp();
                };
            }
            // Runs the check on a coroutine of this component 0.2 seconds after the app returns to
            // the foreground; nothing happens on pause.
            StartCoroutine(WaitAndCall(time, _checkOpenCallback));
        }
    }

    private static void RefreshSchemeState()
    {
        // Empty strings make the IsNullOrEmpty test fail, so the same link is not paid again on
        // the next resume.
        _parameterHost = string.Empty;
        _parameterPath = string.Empty;
        _parameterFragment = string.Empty;
        _parameterScheme = string.Empty;
    }

    private static StringBuilder bonusType = new StringBuilder(32);
    private static StringBuilder number = new StringBuilder(16);
    private static StringBuilder appName = new StringBuilder(256);
    private static void ReAllocString()
    {
        bonusType = new StringBuilder(32);
        number = new StringBuilder(16);
        appName = new StringBuilder(256);
    }

    public static void HandleBonus(string sourceAppBundleId, string bonusType, int _bonusNumber, string appName, bool showPopupIfFailed)
    {
        // Clamped to 0..MAX_BONUS: 35 becomes 20 and -3 becomes 0.
        var bonusNumber = _bonusNumber;

        if (bonusNumber < 0)
            bonusNumber = 0;
        if (bonusNumber > MAX_BONUS)
            bonusNumber = MAX_BONUS;

        _unityLog("Source app bundle id: " + sourceAppBundleId);
        _unityLog("Bonus type: " + bonusType);
        _unityLog("App name: " + appName);

        ReAllocString();

        // Each branch keys its record by bonusType + sourceAppBundleId, for example "everyday"
        // followed by the source, so every source has its own limit per type.
        if (bonusType == SchemeManager.BONUS_TYPE_EVERYDAY)
        {
            // The record is a day-of-year number from 1 to 366; the default -1 never matches, so
            // the first claim always pays. Only that number is compared, not the year.
            var lastBonusDay = PlayerPrefs.GetInt(bonusType + sourceAppBundleId, -1);
            if (DateTime.Now.DayOfYear != lastBonusDay)
            {
                // Grant order is notify, add gems, save game data, then write the record.
                PopUp.Notify(string.Format(BONUS_TEXT, bonusNumber), "img-note-jem-get");

                SelfCommonLogic.UpdateGem(bonusNumber);
                SelfCommonLogic.Save();

                _unityLog("***********Save Pref EVERY: " + sourceAppBundleId.ToString() + ", " + DateTime.Now.DayOfYear.ToString());
                PlayerPrefs.SetInt(bonusType + sourceAppBundleId, DateTime.Now.DayOfYear);
            }
            else
            {
                if (showPopupIfFailed)
                {
                    PopUp.Notify(SchemeManager.CAN_NOT_GET_TODAY_EVERYDAY, "img-error");
                }
            }
        }
        else if (bonusType == SchemeManager.BONUS_TYPE_ONE_TIME)
        {
            // Any stored value other than -1 blocks the bonus; the day written below serves only
            // as a marker.
            var lastBonusDay = PlayerPrefs.GetInt(bonusType + sourceAppBundleId, -1);
            if (lastBonusDay == -1)
            {
                PopUp.Notify(string.Format(BONUS_TEXT, bonusNumber), "img-note-jem-get");

                SelfCommonLogic.UpdateGem(bonusNumber);
                SelfCommonLogic.Save();

                _unityLog("***********Save Pref ONCE: " + sourceAppBundleId.ToString() + ", " + DateTime.Now.DayOfYear.ToString());
                PlayerPrefs.SetInt(bonusType + sourceAppBundleId, DateTime.Now.DayOfYear);
            }
            else
            {
                if (showPopupIfFailed)
                {
                    PopUp.Notify(SchemeManager.CAN_NOT_GET_TODAY_ONETIME, "img-error");
                }
            }
        }
        else if (bonusType == SchemeManager.BONUS_TYPE_EACH_8_HOURS)
        {
            // Holds DateTime ticks, written as a string by the grant branch below.
            var lastTime = new DateTime(long.Parse(PlayerPrefs.GetString(bonusType + sourceAppBundleId, "0")));
            // Refused when both times fall on the same day-of-year and in the same window of 0-8,
            // 8-16 or 16-24 hours. For example, last 09:30 and now 15:59 is refused, while now
            // 16:00 pays.
            if (DateTime.Now.DayOfYear == lastTime.DayOfYear &&
                (
                    (DateTime.Now.Hour < 8 && lastTime.Hour < 8) ||
                    (DateTime.Now.Hour >= 8 && DateTime.Now.Hour < 16 && lastTime.Hour >= 8 && lastTime.Hour < 16) || 
                    (DateTime.Now.Hour >= 16 && lastTime.Hour >= 16)
                ))
            {
                if (showPopupIfFailed)
                {
                    PopUp.Notify(SchemeManager.CAN_NOT_GET_NOW_EACH_8_HOURS, "img-error");
                }
            }
            else
            {
                PopUp.Notify(string.Format(BONUS_TEXT, bonusNumber), "img-note-jem-get");

                SelfCommonLogic.UpdateGem(bonusNumber);
                SelfCommonLogic.Save();

                _unityLog("***********Save Pref EACH: " + sourceAppBundleId.ToString() + ", " + DateTime.Now.DayOfYear.ToString());
                PlayerPrefs.SetString(bonusType + sourceAppBundleId, DateTime.Now.Ticks.ToString());
            }
        }

        // Runs on every path, paid or refused, and for any bonus type string.
        RefreshSchemeState();
    }

    public void SetSNSEvent()
    {
        // A click that never completed left its handlers; they are added once.
        UnsetSNSEvent();
        FacebookManager.shareDialogSucceededEvent += facebookShareComplete;
        FacebookManager.shareDialogFailedEvent += shareDialogFailed;
        TwitterManager.requestDidFinishEvent += twitterShareComplete;
    }

    public void UnsetSNSEvent()
    {
        FacebookManager.shareDialogSucceededEvent -= facebookShareComplete;
        FacebookManager.shareDialogFailedEvent -= shareDialogFailed;
        TwitterManager.requestDidFinishEvent -= twitterShareComplete;
    }

    private void facebookShareComplete(string postId)
    {
        // One gem through the 8-hour rule keyed "fb_share"; a refusal is silent because
        // showPopupIfFailed is false.
        HandleBonus(
            SchemeManager.SHARE_FB_KEY, 
            SchemeManager.BONUS_TYPE_EACH_8_HOURS, 
            1, 
            string.Empty,
            false
        );
        // Refreshes the share icon and unhooks the handlers whether or not the bonus was paid.
        MapSceneController.Instance.SetShareIcon();
        ShareComplete();
    }

    private void twitterShareComplete(object obj)
    {
        HandleBonus(
            SchemeManager.SHARE_TW_KEY, 
            SchemeManager.BONUS_TYPE_EACH_8_HOURS, 
            1, 
            string.Empty,
            false
        );
        MapSceneController.Instance.SetShareIcon();
        ShareComplete();
    }

    private void shareDialogFailed(P31Error err)
    {
        // Unhooks as well, so a retry must call SetSNSEvent again.
        PopUp.Notify("Failed." + err.message, "img-error");
        ShareComplete();
    }

	private void ComposerCallBack(string str)
	{
		// Pays only when the result text contains "post_id"; the icon refresh and unhook below run
		// in either case.
		if (str.Contains("post_id")) {
			HandleBonus(
				SchemeManager.SHARE_FB_KEY, 
				SchemeManager.BONUS_TYPE_EACH_8_HOURS, 
				1, 
				string.Empty, 
				false
			);
		}
		MapSceneController.Instance.SetShareIcon();
		ShareComplete();
	}

	public static bool FacebookShareBonusAvailable()
	{
		// Repeats HandleBonus's 8-hour window test on the same key, "each8hours" + "fb_share", so
		// true means a Facebook share now would pay.
		var lastTime = new DateTime(long.Parse(PlayerPrefs.GetString(SchemeManager.BONUS_TYPE_EACH_8_HOURS + SchemeManager.SHARE_FB_KEY, "0")));
		if (DateTime.Now.DayOfYear == lastTime.DayOfYear &&
			(
				(DateTime.Now.Hour < 8 && lastTime.Hour < 8) ||
				(DateTime.Now.Hour >= 8 && DateTime.Now.Hour < 16 && lastTime.Hour >= 8 && lastTime.Hour < 16) || 
				(DateTime.Now.Hour >= 16 && lastTime.Hour >= 16)
			))
		{
			return false;
		}
		return true;
	}

	public static bool TwitterShareBonusAvailable()
	{
		// Same window test on the Twitter share key.
		var lastTime = new DateTime(long.Parse(PlayerPrefs.GetString(SchemeManager.BONUS_TYPE_EACH_8_HOURS + SchemeManager.SHARE_TW_KEY, "0")));
		if (DateTime.Now.DayOfYear == lastTime.DayOfYear &&
			(
				(DateTime.Now.Hour < 8 && lastTime.Hour < 8) ||
				(DateTime.Now.Hour >= 8 && DateTime.Now.Hour < 16 && lastTime.Hour >= 8 && lastTime.Hour < 16) || 
				(DateTime.Now.Hour >= 16 && lastTime.Hour >= 16)
			))
		{
			return false;
		}
		return true;
	}

	private void ShareComplete()
	{
		UnsetSNSEvent();
	}

	#endregion
}
