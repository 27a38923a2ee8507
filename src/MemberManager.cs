/*
 * Logs a member in by posting id and password to a web endpoint and parsing the JSON reply with
 * LitJson. A "0000" status stores premium state, the login time in Unix seconds, and the
 * credentials. The other listed statuses show an error popup and clear the state. CheckLoginState
 * treats a premium login older than 29 days as expired and starts a re-login whose success
 * callback is CheckBonusTime. CheckBonusTime grants a gem bonus once per calendar day to a
 * logged-in premium member.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Shape of the JSON reply; field names must match its keys for JsonMapper to fill them.
/// </summary>
public class MemberLoginData
{
	public string retstatus;
	public string mlsid;
	public int 	  expires;
	public string encuserid;
}

public class MemberManager : MonoBehaviour
{
	private static MemberManager _instance;

	public static MemberManager Instance
	{
		get { return _instance; }
	}

	void Awake ()
	{
		_instance = this;
	}

	public const string LogInUrl = "https://c.mapfan.com/api/v1/common/mfidlink/auth";

	public const string LOGIN_STATE_KEY = "loginState";
	public const string LOGIN_STATE_PREMIUM = "premium";

	public const string LOGIN_BONUS_TIME_KEY = "lastLoginBonusGetTime";
	public const string LAST_LOGIN_TIME_KEY = "lastLoginTime";

	public const string USERNAME_KEY = "test";
	public const string PASSWORD_KEY = "session";

	public const int PREMIUM_MEM_BONUS = 5;

	/// <summary>
	/// 29 days in seconds: 60*60*24*29 = 2505600.
	/// </summary>
	public const long EXPIRE_TIME = 60*60*24*29;

	public const string FAILED_TEXT = "しっぱい・・・\nもう一度確認してほしいのら!\n";

	public void HandleLogin (string username, string password, Action successCallback = null)
	{
		StartCoroutine(LogIn(username, password, successCallback));
	}

	IEnumerator LogIn (string username, string password, Action successCallback = null)
	{
		WWWForm form = new WWWForm();
		form.AddField("loginid", username);
		form.AddField("password", password);
		WWW www = new WWW(LogInUrl, form);
		yield return www;
		// A null error means a reply arrived; the status code decides the outcome.
		if (www.error == null)
		{
			MemberLoginData mem_data = JsonMapper.ToObject<MemberLoginData>(www.text);
			switch(mem_data.retstatus)
			{
				case "0000": 
					PlayerPrefs.SetString(LOGIN_STATE_KEY, LOGIN_STATE_PREMIUM);
					// Seconds since 1970-01-01 UTC, stored as a string because PlayerPrefs has no
					// long type.
					PlayerPrefs.SetString(LAST_LOGIN_TIME_KEY, ((long)DateTime.UtcNow.Subtract(new DateTime(1970,1,1)).TotalSeconds).ToString());
					PlayerPrefs.SetString(USERNAME_KEY, username);
					PlayerPrefs.SetString(PASSWORD_KEY, password);
					PlayerPrefs.Save();

					if (successCallback != null)
					{
						successCallback();
					}
				break;

				// Each failure code appends its code and a description to FAILED_TEXT and clears
				// the login state. Codes not listed here change nothing.
				case "1001": 
					PopUp.Notify(FAILED_TEXT + mem_data.retstatus + ": 入力パラメータエラー", "img-error");
					PlayerPrefs.SetString(LOGIN_STATE_KEY, "");
					PlayerPrefs.Save();
				break;

				case "5001": 
					PopUp.Notify(FAILED_TEXT + mem_data.retstatus + ": MapFan Web会員認証・認証失敗", "img-error");
					PlayerPrefs.SetString(LOGIN_STATE_KEY, "");
					PlayerPrefs.Save();
				break;

				case "5002": 
					PopUp.Notify(FAILED_TEXT + mem_data.retstatus + ": MapFan Web会員認証・認証ロック中", "img-error");
					PlayerPrefs.SetString(LOGIN_STATE_KEY, "");
					PlayerPrefs.Save();
				break;

				case "5102": 
					PopUp.Notify(FAILED_TEXT + mem_data.retstatus + ": MapFan Web会員認証・無料会員", "img-error");
					PlayerPrefs.SetString(LOGIN_STATE_KEY, "");
					PlayerPrefs.Save();
				break;

				case "9001": 
					PopUp.Notify(FAILED_TEXT + mem_data.retstatus + ": 予期せぬエラー", "img-error");
					PlayerPrefs.SetString(LOGIN_STATE_KEY, "");
					PlayerPrefs.Save();
				break;

				case "9002": 
					PopUp.Notify(FAILED_TEXT + mem_data.retstatus + ": DB接続エラー", "img-error");
					PlayerPrefs.SetString(LOGIN_STATE_KEY, "");
					PlayerPrefs.Save();
				break;
			}
			Debug.Log("Login success: " + mem_data.retstatus );
		}
		else
		{
			Debug.Log("Login Error: " + www.error);
		}
	}

	/// <summary>
	/// Returns true only for a premium state younger than EXPIRE_TIME. An expired session with a
	/// stored username returns false now and re-logs in asynchronously. Without a stored username,
	/// the state is cleared.
	/// </summary>
	public bool CheckLoginState()
	{
		if (PlayerPrefs.GetString(LOGIN_STATE_KEY, "") == LOGIN_STATE_PREMIUM)
		{
			long epoch_time = (long)DateTime.UtcNow.Subtract(new DateTime(1970,1,1)).TotalSeconds;
			// A missing time parses as 0, so a premium state without one counts as expired.
			long last_login_epoch_time = long.Parse(PlayerPrefs.GetString(LAST_LOGIN_TIME_KEY, "0"));
			if ((epoch_time - last_login_epoch_time) >= EXPIRE_TIME)
			{
				Debug.Log("Member Login: has passed 29 days from last login. Check login again.");
				if (!string.IsNullOrEmpty(PlayerPrefs.GetString(USERNAME_KEY, "")))
				{
					//ログインし直せば良いよね、きっと
					StartCoroutine(LogIn(
						PlayerPrefs.GetString(USERNAME_KEY, ""), 
						PlayerPrefs.GetString(PASSWORD_KEY, ""),
						CheckBonusTime
					));
					// Once the re-login succeeds, CheckBonusTime calls back in and sees a fresh
					// login time.
					return false;
				}
				else
				{
					Debug.LogError("Member Login: stored data is invalid!");
					PlayerPrefs.SetString(LOGIN_STATE_KEY, "");
					return false;
				}
			}
		}
		else 
		{
			return false;
		}

		return true;
	}

	public void CheckBonusTime()
	{
		if (!CheckLoginState()) return;
		// Defaults to -1, which no DayOfYear equals, so the first check after install qualifies.
		int last_login_bonus_time = PlayerPrefs.GetInt(LOGIN_BONUS_TIME_KEY, -1);
		DateTime today = DateTime.Now;
		// Days are compared by DayOfYear only.
		if (today.DayOfYear != last_login_bonus_time)
		{
			if (PlayerPrefs.GetString(LOGIN_STATE_KEY) == LOGIN_STATE_PREMIUM)
			{
				SelfCommonLogic.UpdateGem(PREMIUM_MEM_BONUS);
				PlayerPrefs.SetInt(LOGIN_BONUS_TIME_KEY, DateTime.Now.DayOfYear);
				PopUp.Notify(Global.L("login_bonus_text", PREMIUM_MEM_BONUS), "img-note-jem-get");
			}
			// The save runs whenever the day differs, even when the premium check below fails.
			SelfCommonLogic.Save();
			PlayerPrefs.Save();
		}
	}

}
