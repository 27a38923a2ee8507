/*
 * Shares to Facebook and Twitter through the Prime31 Android plugins, and to LINE by opening a
 * URL. A Facebook or Twitter click stores a pending ShareInfo with a type (1 Facebook, 2 Twitter),
 * the text and an image path. It then either asks the plugin to log in or opens a composer
 * straight away. A successful login event replays the pending share into the composer, and the OK
 * handler posts it and clears it. Subclasses supply the texts and image path by overriding the
 * virtual hooks, and event subscriptions follow OnEnable and OnDisable, which need
 * SSManager.Instance to exist.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class ShareController : MonoBehaviour {

	/// <summary>
	/// Image URLs that getShareURL chooses between, depending on the fever state.
	/// </summary>
	public const string URL_SHARE_IMG_NORMAL = "http://www.share-images.example/kochineko/images/kn1/img-tweet.png";
	public const string URL_SHARE_IMG_FEVER = "http://www.share-images.example/kochineko/images/kn1/img-fever-tweet-rpg.png";
	public const string URL_SHARE_IMG_SPECIAL_FEVER = "http://www.share-images.example/kochineko/images/kn1/img-fever-tweet-moon.png";

	/// <summary>
	/// Set in Awake, so the most recently awakened controller is the one isActive reports on.
	/// </summary>
	static ShareController _instance;
	const string IMAGE_NAME = "screen_shot.png";
	const string IMAGE_NAME_SHARE = "share_screen_shot.png";

	/// <summary>
	/// Pending share carried from the click, through login, to the OK click; cleared on cancel, on
	/// login failure and after posting.
	/// </summary>
	ShareInfo shareInfo = null;

	protected string TW_KEY = "YOUR_TWITTER_CONSUMER_KEY";
	protected string TW_SECRET = "YOUR_TWITTER_CONSUMER_SECRET";
	
	/// <summary>
	/// False when no controller has awoken or its GameObject is gone; otherwise whether it is
	/// active in the hierarchy.
	/// </summary>
	public static bool isActive () {
		if (_instance == null  || _instance.gameObject == null) {
			return false;
		}
		return _instance.gameObject.activeInHierarchy;
	}

	/// <summary>
	/// Hooks return empty text by default; subclasses override them to give each network its
	/// message and the image to attach.
	/// </summary>
	protected virtual string MessageFb() {
		return string.Empty;
	}

	protected virtual string MessageTw() {
		return string.Empty;
	}

	protected virtual string MessageLine() {
		return string.Empty;
	}

	protected virtual string ImagePath() {
		return string.Empty;
	}

	/// <summary>
	/// Path under persistentDataPath named by IMAGE_NAME_SHARE; this method only builds the path
	/// and does not create the file.
	/// </summary>
	protected string ScreenShotImagePath() {
		string path = Application.persistentDataPath + "/" + IMAGE_NAME_SHARE;
		return path;
	}

	/// <summary>
	/// Dropping the pending share means a later login event has nothing to replay.
	/// </summary>
	protected virtual void OnTextInputCancelClick() {
		Debug.Log("OnTextInputCancelClick");
		shareInfo = null;
	}

	protected virtual void FBPostImgOk(string str, object obj) {
		Debug.Log("PostImgOk: " + str);
	}	

	protected virtual void twRequestSucceededEvent(object obj) {
		Debug.Log("twRequestSucceededEvent: ");
	}

	protected virtual void twRequestFailedEvent(string er) {
		Debug.Log("twRequestFailedEvent: " + er);
	}

	void Awake() {
		_instance = this;
	}

	/// <summary>
	/// Every handler added here is removed in OnDisable, so re-enabling does not stack duplicate
	/// handlers; overrides should call base.
	/// </summary>
	protected virtual void OnEnable() {
		SSManager.Instance.onTextInputOKClick +=  OnTextInputOKClick;
		SSManager.Instance.onTextInputCancelClick += OnTextInputCancelClick;

		FacebookManager.sessionOpenedEvent += sessionOpenedEvent;
		FacebookManager.loginFailedEvent += loginFailedEvent;

		TwitterManager.loginSucceededEvent += loginDidSucceedEvent;
		TwitterManager.loginFailedEvent += loginDidFailEvent;

		TwitterManager.requestDidFinishEvent += twRequestSucceededEvent;
		TwitterManager.requestDidFailEvent += twRequestFailedEvent;
	}
	
	protected virtual void OnDisable() {
		SSManager.Instance.onTextInputOKClick -=  OnTextInputOKClick;
		SSManager.Instance.onTextInputCancelClick -= OnTextInputCancelClick;

		FacebookManager.sessionOpenedEvent -= sessionOpenedEvent;
		FacebookManager.loginFailedEvent -= loginFailedEvent;

		TwitterManager.loginSucceededEvent -= loginDidSucceedEvent;
		TwitterManager.loginFailedEvent -= loginDidFailEvent;

		TwitterManager.requestDidFinishEvent -= twRequestSucceededEvent;
		TwitterManager.requestDidFailEvent -= twRequestFailedEvent;
	}

	void Start () {
		FacebookAndroid.init(true);
		TwitterAndroid.init(TW_KEY, TW_SECRET, "twitterplugin");
	}
	
	protected virtual void OnFbClick() {
		HandleFbClick();
	}

	/// <summary>
	/// The image path is always stored here. With no session, the plugin login runs and
	/// sessionOpenedEvent continues through LoginSuccess; otherwise the share dialog opens at once.
	/// </summary>
	protected void HandleFbClick(bool attachImage = false) {

		string imgPath = ImagePath();
		string message = MessageFb();
		shareInfo = new ShareInfo(1, message, imgPath);

		if (!FacebookAndroid.isSessionValid()) {
			FacebookAndroid.login();
		} else {
			ShowAndroidComposer(message, imgPath, true);
		}
	}

	protected virtual void OnTwClick() {
		HandleTwClick();
	}

	protected void HandleTwClick(bool attachImage = false) {

		string imgPath = ImagePath();
		string message = MessageTw();
		// Keeps the image path only when attachImage is true, so LoginSuccess replays the same
		// choice after a login.
		shareInfo = new ShareInfo(2, message, attachImage ? imgPath : string.Empty);
		
		if (!TwitterAndroid.isLoggedIn()) {
			TwitterAndroid.showLoginDialog(false);
		} else {
			if (attachImage) {
				ShowAndroidComposer(message, imgPath, false);
			} else {
				ShowAndroidComposer(message, string.Empty, false);
			}
		}
	}

	/// <summary>
	/// LINE needs no login or ShareInfo: the text is URL-escaped as UTF-8 and passed in a LINE
	/// message URL for the OS to open.
	/// </summary>
	protected virtual void OnLineClick() {

		string message = WWW.EscapeURL(MessageLine(), System.Text.Encoding.UTF8);

		string url = string.Format("http://line.naver.jp/R/msg/{0}/?{1}", "text", message);
		Application.OpenURL(url);
	}

	/// <summary>
	/// The image keys are added only for a non-empty imageUrl, and both get the same value.
	/// </summary>
	protected Dictionary<string, object> GetFacebookShareDict(string text, string imageUrl)
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("title", Global.L("app_name"));
		dict.Add("description", text);
		if (!string.IsNullOrEmpty(imageUrl)) {
			dict.Add("contentURL", imageUrl);
			dict.Add("imageURL", imageUrl);
		}

		return dict;
	}

	/// <summary>
	/// Facebook uses the plugin's share dialog directly; Twitter goes through a coroutine because
	/// the image may first have to be loaded.
	/// </summary>
	protected void ShowAndroidComposer(string text, string pathToImage, bool isFacebook) {
		if (isFacebook)
		{			
			FacebookAndroid.showFacebookShareDialog(GetFacebookShareDict(text, pathToImage));
		} else {
			StartCoroutine(ShowAndroidTwitterComposer(text, pathToImage, isFacebook));			
		}
	}   

   /// <summary>
   /// With an image path, waits for the WWW load and hands the bytes to the text input; otherwise
   /// the input opens with text only. Posting happens afterwards in OnTextInputOKClick, which is
   /// subscribed in OnEnable.
   /// </summary>
   IEnumerator ShowAndroidTwitterComposer(string text, string pathToImage, bool isFacebook) {
		string title = Localization.instance.Get(isFacebook ? "facebook" : "twitter");
		string cancel = Localization.instance.Get("cancel");
		string post = Localization.instance.Get("post");   

		if (!string.IsNullOrEmpty(pathToImage)) {
			WWW www = new WWW(pathToImage);
			yield return www;
			
			byte[] imgBytes = www.bytes;

			Debug.Log("Byte downloaded: " + www.bytesDownloaded);
			Debug.Log("ShowAndroidComposer: 1 " + pathToImage);			
			SSTextInput.ShowTextInput(title, text, 420, cancel, post, isFacebook, imgBytes);
		} else {
			Debug.Log("ShowAndroidComposer: 2 " + pathToImage);
			SSTextInput.ShowTextInput(title, text, 420, cancel, post, isFacebook);
		}
		yield return 1;
    }

	/// <summary>
	/// Normal fever is checked first: while moving, a normal fever gives the RPG image and a
	/// special fever the moon image. When not moving, the plain image is used whatever the fever
	/// state.
	/// </summary>
	protected string getShareURL ()
	{
		if (SelfMoveLogic.IsMovingNow () && SelfMoveLogic.IsFeverNormal ()) {
			return URL_SHARE_IMG_FEVER;
		} else if (SelfMoveLogic.IsMovingNow () && SelfMoveLogic.IsFeverSpecial ()) {
			return URL_SHARE_IMG_SPECIAL_FEVER;
		} else {
			return URL_SHARE_IMG_NORMAL;
		}
	}

	protected void OnTextInputOKClick(string text) {
		Debug.Log("OnTextInputOKClick: " + text);
		PostImage(text);
	}

	/// <summary>
	/// Does nothing but log when no share is pending, for example after a cancel or a login
	/// failure.
	/// </summary>
	protected void PostImage(string text) {
		if (shareInfo != null) {
			WWW www = new WWW(shareInfo.imgPath);
			while (!www.isDone);
			byte[] img = www.bytes;

			if (shareInfo.type == 1) {
				// Null or empty bytes fall back to a text-only post.
				if (img != null && img.Length > 0) {					
					Facebook.instance.postImage(img, text, FBPostImgOk);
				} else {
					Facebook.instance.postMessage(text, FBPostImgOk);
				}
				
			} else if (shareInfo.type == 2) {
				if (img != null && img.Length > 0) {
					TwitterAndroid.postStatusUpdate(text, img);
				} else {
					TwitterAndroid.postStatusUpdate(text);
				}
			}

			shareInfo = null;
		} else {
			Debug.Log("shareInfo == NULL!!");
		}
	}

	protected void loginDidSucceedEvent(string e) {
		LoginSuccess();
	}

	protected void sessionOpenedEvent() {
		LoginSuccess();
	}
	
	/// <summary>
	/// Both login success events end here, and nothing happens if the pending share was cleared in
	/// the meantime.
	/// </summary>
	protected void LoginSuccess() {
		if (shareInfo != null) {
			if (shareInfo.type == 1) {
				ShowAndroidComposer(shareInfo.text, shareInfo.imgPath, true);
			} else if (shareInfo.type == 2) {
				ShowAndroidComposer(shareInfo.text, shareInfo.imgPath, false);
			}
		}
	}

	protected void loginDidFailEvent(string error) {
		Debug.Log("loginDidFailEvent: " + error);
		shareInfo = null;
	}
	
	protected void loginFailedEvent(P31Error error) {
		shareInfo = null;
	}

}
