/*
 * Wraps the Lobi account and ranking bridges in a component whose calls chain asynchronously.
 * Request signs up once, remembered by the lobi_initted preference. If the bridge is ready, it
 * then sends a score of 0 once, remembered by lobi_sent_score, and only after that fetches the
 * ranking. Each bridge call is given this GameObject's name and a callback method name, and the
 * reply arrives as a string in that method. Caller callbacks sit in static fields with one slot
 * per operation, so a second call before the reply replaces the first caller's callback.
 */
using UnityEngine;
using LitJson;
using System;
using Kayac.Lobi.SDK;
using MM;

/// <summary>
/// ランキング
/// </summary>

public class RankingManager : MonoBehaviour
{
	/// <summary>ランキング取得成功時のコールバック</summary>
	public delegate void OnGetRankingSuccessDelegate(RankingData data);

	/// <summary>エラー通知時のコールバック</summary>
	public delegate void OnGetRankingFailDelegate();

	/// <summary>ランダムのデータ取得</summary>
	public delegate void OnGetRandomUserDelegate(MM.Order order);

	/// <summary>ユーザー名更新時のコールバック</summary>
	private static Action<string> _updateUsernameCallback;
	
	/// <summary>アバター更新時のコールバック</summary>
	private static Action<string> _updateAvatarCallback;
	
	/// <summary>スコア送信時のコールバック</summary>
	private static Action<string> _sendScoreCallback;

	/// <summary>ランキング取得成功時のコールバック</summary>
	private static OnGetRankingSuccessDelegate _onGetRankingSuccess;

	/// <summary>エラー通知時のコールバック</summary>
	private static OnGetRankingFailDelegate _onGetRankingFail;

	/// <summary>ランダムに取得したコールバック</summary>
	private static OnGetRandomUserDelegate _onGetRandomUser;
	
	/// <summary>ランキングID</summary>
	public const string RANKING_ID = "kochineko2-ranking";

	/// <summary>ランキングデータ</summary>
	public RankingData Data { get; protected set; }

	/// <summary>インスタンス</summary>
	private static RankingManager _instance;
	
	/// <summary>インスタンス</summary>
	public static RankingManager instance { get { return _instance; } }

	/// <summary>インスタンス初期化</summary>
	private void Awake() {
		// Only the first instance to wake is kept, and the static methods call through it, so one
		// must have woken before they are used.
		if(_instance == null){
			_instance = this;
		}
	}

	/// <summary>
	/// ランキング情報を取得
	/// </summary>
	/// <param name="onGetRankingSuccess">Ranking取得成功</param>
	/// <param name="onGetRankingFail">Ranking取得失敗</param>
	public void Request(
		OnGetRankingSuccessDelegate onGetRankingSuccess = null,
		OnGetRankingFailDelegate onGetRankingFail = null)
	{
		// Stored before any branch so that GetRankingCallback can call them when the chain
		// finishes.
		_onGetRankingSuccess = onGetRankingSuccess;
		_onGetRankingFail = onGetRankingFail;
		var signUp = PlayerPrefs.GetInt("lobi_initted", 0);
		if (signUp == 1) {
			RequestIfInited();
			return;
		}
		
		// First run only: SignupWithBaseNameCallback sets the flag and resumes the chain.
		LobiCoreBridge.SetAccountBaseName(" ");
		LobiCoreAPIBridge.SignupWithBaseName(name, "SignupWithBaseNameCallback", " ");
	}

	/// <summary>
	/// ランダムのunit参照データ取得
	/// </summary>
	/// <param name="onGetRandomUser">選ばれたデータ</param>
	public void RequestARandomUser(OnGetRandomUserDelegate onGetRandomUser)
	{
		_onGetRandomUser = onGetRandomUser;
		// Reuses data from an earlier successful fetch; otherwise it fetches first and makes the
		// pick on success.
		if (Data != null) {
			RequestARandomUserIfHasData();
			return;
		}
		
		// No failure callback is passed, so a failed fetch never calls the random-user callback.
		Request(delegate(RankingData data) {
			RequestARandomUserIfHasData();
		}, null);
	}
	
	/// <summary>
	/// RankingData取得済み後の処理
	/// </summary>
	private void RequestARandomUserIfHasData() {
		int orderCount = Data.result.orders.Count;
		// Without a non-self entry the loop below could not end, so it returns without calling
		// back.
		if (!Data.result.orders.Exists(o => !o.is_self))
			return;
		MM.Order order = null;
		while (order == null) {
			// The integer Range excludes its upper bound, so the index runs from 0 to orderCount -
			// 1. With 3 entries and self at index 1, draws of 1 are redrawn.
			int index = UnityEngine.Random.Range(0, orderCount);
			if (!(Data.result.orders[index].is_self))
				order = Data.result.orders[index];
		}
		
		if (_onGetRandomUser != null) {
			_onGetRandomUser(order);
		}
	}
	
	/// <summary>
	/// SignupWithBaseName許可コールバック
	/// </summary>
	/// <param name="message">message</param>
	private void SignupWithBaseNameCallback(string message) {
		Debug.Log("SignupWithBaseNameCallback");
		Debug.Log(message);
		PlayerPrefs.SetInt("lobi_initted", 1);
		RequestIfInited();
	}
	
	/// <summary>
	/// ランキング情報取得リクエスト
	/// </summary>
	private void RequestIfInited() {
		// If the bridge is not ready, nothing is sent and neither ranking callback fires.
		if (LobiCoreBridge.IsReady()) {
			var sentScore = PlayerPrefs.GetInt("lobi_sent_score", 0);
			if (sentScore == 1) {
				RequestIfSentScore();
				return;
			}
			
			// Save writes the flag out before the fetch, so later runs skip the zero score.
			SendScore(0, delegate(string message) {
				PlayerPrefs.SetInt("lobi_sent_score", 1);
				PlayerPrefs.Save();
				RequestIfSentScore();
			});
		}
	}
	
	/// <summary>
	/// ランキング情報取得リクエスト
	/// </summary>
	private void RequestIfSentScore() {
		LobiRankingAPIBridge.GetRanking(name, "GetRankingCallback", RANKING_ID, LobiRankingAPIBridge.RankingRange.All, LobiRankingAPIBridge.RankingCursorOrigin.Top, 1, 100);
	}
	
	/// <summary>
	/// ランキングデータ取得許可コールバック
	/// </summary>
	/// <param name="message">message</param>
	private void GetRankingCallback(string message) {
		// An empty reply calls neither callback.
		if (!string.IsNullOrEmpty(message)) {
			RankingData data = JsonMapper.ToObject<RankingData>(message);
			if(data.status_code == 0){
				// Data is replaced only on success, so a failed fetch keeps the previous ranking.
				Data = data;
				if(_onGetRankingSuccess != null) {
					_onGetRankingSuccess(data);
				}
			}else{
				if(_onGetRankingFail != null) {
					_onGetRankingFail();
				}
			}
		}
	}

	/// <summary>
	/// ユーザー名変更
	/// </summary>
	/// <param name="newUsername">新規データ</param>
	/// <param name="callBack">コールバック</param>
	public static void UpdateUsername(string newUsername, Action<string> callBack = null) {
		_updateUsernameCallback = callBack;
		LobiCoreAPIBridge.UpdateUserName(instance.name, "UpdateUsernameCallback", newUsername);
	}

	/// <summary>
	/// ユーザー名変更許可コールバック
	/// </summary>
	/// <param name="message">message</param>
	private void UpdateUsernameCallback(string message) {
		if (_updateUsernameCallback != null)
			_updateUsernameCallback(message);
	}

	/// <summary>
	/// アバター変更
	/// </summary>
	/// <param name="avatarPath">avatarPath</param>
	/// <param name="callBack">callBack</param>
	public static void UpdateAvatar(string avatarPath, Action<string> callBack = null) {
		_updateAvatarCallback = callBack;
		LobiCoreAPIBridge.UpdateUserIcon(instance.name, "UpdateAvatarCallback", avatarPath);
	}
	
	/// <summary>
	/// アバター変更許可コールバック
	/// </summary>
	/// <param name="message">message</param>
	private void UpdateAvatarCallback(string message) {
		if (_updateAvatarCallback != null)
			_updateAvatarCallback(message);
	}
	
	/// <summary>
	/// スコア送信
	/// </summary>
	/// <param name="score">送信するスコア</param>
	/// <param name="callBack">送信後のコールバック</param>
	public static void SendScore(long score, Action<string> callBack = null) {
		_sendScoreCallback = callBack;
		// RequestIfInited also calls this with a score of 0, which replaces any pending caller
		// callback.
		LobiRankingAPIBridge.SendRanking(instance.name, "SendScoreCallback", RANKING_ID, score);
	}

	/// <summary>
	/// スコア送信許可コールバック
	/// </summary>
	/// <param name="message">message</param>
	private void SendScoreCallback(string message) {
		Debug.LogError("message : " + message);
		if (_sendScoreCallback != null)
			_sendScoreCallback(message);
	}
}
