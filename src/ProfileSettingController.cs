/*
 * Lets the player set the nickname and avatar of their ranking profile. Each OnSet requests the
 * ranking data to prefill the name and load the server icon. The avatar can instead come from a
 * built-in list item, the photo album or the camera, each of which sets _avatarPath and marks the
 * avatar as changed. OK uploads only what changed: name and avatar requests run side by side, the
 * second callback to finish closes the screen, and a 10-second timer closes it anyway. The
 * PlayerPrefs key "inited_profile" is 0 before the first open, 1 after it, and 2 once ranking data
 * has arrived.
 */
using System.Collections;
using System;
using System.IO;
using UnityEngine;

public class ProfileSettingController : SSController
{
	[SerializeField]
	GameObject btnCameraShot;

    public ListController listController;

	public UITexture avata;

	public UIInput input;

	public GameObject okButton;

	public GameObject cancelButton;

	/// <summary>
	/// Path or URL of the avatar to upload. It is set by the server load, the list pick, the album
	/// or the camera. An empty value makes OK show the AVATAR_BLANK alert.
	/// </summary>
	string _avatarPath;

	string _currentName;

	/// <summary>
	/// Becomes true once the player picks an avatar in this session. It stops the server icon from
	/// overwriting the pick and makes OK upload the avatar.
	/// </summary>
	bool _isAvatarChanged;

	Vector3 _okButtonBasePos;

	/// <summary>
	/// True when the avatar is one of the built-in streaming-assets images. Those are copied to
	/// persistent storage before upload.
	/// </summary>
	bool _avatarFromStream;

	/// <summary>
	/// Makes sure the screen closes only once, even though two upload callbacks and the timer may
	/// each try.
	/// </summary>
	bool _hasClose;

	public override void Awake ()
	{
        BgmType = Bgm.SAME;
        BgmName = string.Empty;

        IsCache = false;

		// The base position is saved before Start can move the button, so later opens can restore
		// it.
		_okButtonBasePos = okButton.transform.localPosition;

		btnCameraShot.SetActive (true);
	}

	public override void Start ()
	{
		base.Start ();

		listController.onItemTap = delegate(int index, GameObject go) {
			_isAvatarChanged = true;
			SetAvata (index, go);
		};

		var profileState = PlayerPrefs.GetInt ("inited_profile", 0);
		// On the very first open the name starts blank and cancel is hidden, so the player must
		// confirm. OK is centred at x 0.
		if (profileState == 0) {
			PlayerPrefs.SetInt ("inited_profile", 1);

            input.value = string.Empty;
			cancelButton.SetActive (false);
			okButton.transform.localPosition = new Vector3 (0, _okButtonBasePos.y, _okButtonBasePos.z);
		} else {
			okButton.transform.localPosition = _okButtonBasePos;
		}
	}

	public override void OnSet (object data)
	{
		base.OnSet (data);

		_hasClose = false;
		_avatarFromStream = false;
		_isAvatarChanged = false;

        if (RankingManager.instance != null)
        {
		    RankingManager.instance.Request (SetNameAndAvatar);
        }
	}

	void SetNameAndAvatar (MM.RankingData data)
	{
		if (data.result != null)
		if (data.result.self_order != null)
		{
		    Debug.Log (data.result.self_order.name);

		    _currentName = data.result.self_order.name;

		    var profileState = PlayerPrefs.GetInt ("inited_profile", 0);
		    // Only a value above 1 fills the name. So the first response after setup only raises
		    // the state to 2, and later opens prefill the server name.
		    if (profileState > 1)
            {
                input.value = data.result.self_order.name;
            }
            else
            {
                PlayerPrefs.SetInt ("inited_profile", 2);
            }

            // An avatar the player already chose is not replaced by the server's icon.
            if (!_isAvatarChanged) StartCoroutine (LoadAvatar (data.result.self_order.icon));
        }
	}

	IEnumerator LoadAvatar (string path)
	{
		Debug.Log ("Load icon from: " + path);
		_avatarPath = path;
		WWW www = new WWW (path);
		yield return www;
		// _isAvatarChanged is checked again after the download because the player may have picked
		// an avatar while it was loading.
		if (!_isAvatarChanged && string.IsNullOrEmpty (www.error) && www.texture != null) {
			avata.mainTexture = www.texture;
		}
	}

	void SetAvata (int index, GameObject go)
	{
		_avatarFromStream = true;
		// Reuses the texture the list item already loaded instead of reading the file again.
		avata.mainTexture = go.transform.FindChild ("Texture").GetComponent<UITexture> ().mainTexture;
		// List index 0 maps to avatar1.png, the same mapping ProfileSettingListItem uses to load
		// its image.
		var avatarIndex = index + 1;
		_avatarPath = Path.Combine (Application.streamingAssetsPath, "avatar" + avatarIndex + ".png");
	}

	void OkButtonTap ()
	{
		var nameDone = false;
		var avatarDone = false;
		var hasNickName = !string.IsNullOrEmpty (input.value);
		var hasAvatar = !string.IsNullOrEmpty (_avatarPath);
		if (hasNickName && hasAvatar) {
            // If neither the name nor the avatar changed, nothing is sent and the screen just
            // closes.
            if (input.value == _currentName && !_isAvatarChanged)
            {
                CloseButtonTap ();
            }
            else
            {
                SceneManager.Instance.ShowLoading (0.5f);

                    // The name request is sent only when the name differs. Otherwise it counts as
                    // done at once, so the avatar callback alone can close the screen.
                    if (input.value != _currentName)
                    {
                    	RankingManager.UpdateUsername (input.value, delegate(string message) {
				nameDone = true;
                        		if (avatarDone && !_hasClose)
                        		{
						_hasClose = true;
						CloseButtonTap ();
						SceneManager.Instance.HideLoading (false);
					}
			});
                    }
                    else
                    {
                        nameDone = true;
                    }

    			if (_isAvatarChanged) {
    				StartCoroutine (LogSizeOfPicture (_avatarPath));
    				// Built-in avatars are first copied to persistent storage, and the upload uses
    				// that copy's path.
    				if (_avatarFromStream) {
    					StartCoroutine (SaveImageToPath (_avatarPath, delegate(string newPath) {
    						RankingManager.UpdateAvatar (newPath, delegate(string message) {
    							Debug.Log ("Avatar from stream: " + message);

		    					avatarDone = true;
                        		if (nameDone && !_hasClose)
                        		{
		                            _hasClose = true;
				                    CloseButtonTap ();
				                    SceneManager.Instance.HideLoading (false);
		                        }
    						});
    					}));
    				} else {
    					RankingManager.UpdateAvatar (_avatarPath, delegate(string message) {
    						Debug.Log ("Avatar not from stream: " + message);

	    					avatarDone = true;
                    		if (nameDone && !_hasClose)
                    		{
	                            _hasClose = true;
			                    CloseButtonTap ();
			                    SceneManager.Instance.HideLoading (false);
	                        }
		    			});
            		}
                }
                else
                {
                    avatarDone = true;
                }
            }

    		// The timer is scheduled whenever both fields are present. CloseDelay closes the
    		// screen only if no callback has closed it yet.
    		Invoke ("CloseDelay", 10);
		} else {
			// The name is checked first, so at most one alert appears.
			if (!hasNickName) {
				EtceteraAndroid.showAlert (string.Empty, Localization.instance.Get ("NAME_BLANK"), "ok");
			} else if (!hasAvatar) {
				EtceteraAndroid.showAlert (string.Empty, Localization.instance.Get ("AVATAR_BLANK"), "ok"); 
			}
		}
	}

	IEnumerator LogSizeOfPicture (string filePath)
	{
		Debug.Log ("Read size of upload image");
		WWW www = new WWW ("file://" + filePath);
		yield return www;
		if (string.IsNullOrEmpty (www.error)) {
			Debug.Log ("Width: " + www.texture.width);
			Debug.Log ("Height: " + www.texture.height);
		} else {
			Debug.LogError (www.error);
		}
	}

	void CloseDelay ()
	{
		if (!_hasClose)
        {
			_hasClose = true;
			CloseButtonTap ();
			SceneManager.Instance.HideLoading (true);
		}
	}

	IEnumerator SaveImageToPath (string path, Action<string> callBack)
	{
		WWW www = new WWW (path);
		yield return www;
		// The callback runs only after a successful read. On failure avatarDone stays false and
		// only CloseDelay closes the screen.
		if (string.IsNullOrEmpty(www.error) && www.texture != null)
        {
            File.WriteAllBytes(Application.persistentDataPath + "/avatar.png", www.bytes);
			yield return new WaitForEndOfFrame ();
            callBack (Application.persistentDataPath + "/avatar.png");
		}
	}

	void CloseButtonTap ()
	{
		SceneManager.Instance.Close (false);
	}

	void SignupWithBaseNameCallback (string message)
	{
		Debug.LogError ("SignupWithBaseNameCallback");
		Debug.LogError (message);
	}

	protected virtual void ImagePickButtonTap ()
	{
		// The picker callback only records the path. The displayed texture is not updated here.
		GetComponent<ImagePicker> ().SelectPictureFromAlbum (delegate(string path) {
			_avatarFromStream = false;
			_isAvatarChanged = true;
			_avatarPath = path;
		});
	}

	protected virtual void ImageCreateButtonTap ()
	{
		GetComponent<ImagePicker> ().CreatePictureFromCamera (delegate(string path) {
			_avatarFromStream = false;
			_isAvatarChanged = true;
			_avatarPath = path;
		});
	}
}
