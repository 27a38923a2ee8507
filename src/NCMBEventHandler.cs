/*
 * Logs push-notification events: it subscribes to the push manager's send, registration and
 * receive events while enabled and unsubscribes when disabled, so a disabled object gets no
 * callbacks. Each handler only writes to the Unity console.
 */
using UnityEngine.UI;
using UnityEngine;
using NCMB;

/// <summary>
/// Push通知用のサンプルスクリプトです。
/// </summary>
public class NCMBEventHandler : MonoBehaviour {

	void OnEnable () {
		NCMBManager.onSendPush += OnSendPush;
		NCMBManager.onRegistration += OnRegistration;
		NCMBManager.onNotificationReceived += OnNotificationReceived;
	}

	void OnDisable () {
		NCMBManager.onSendPush -= OnSendPush;
		NCMBManager.onRegistration -= OnRegistration;
		NCMBManager.onNotificationReceived -= OnNotificationReceived;
	}
	
	/// <summary>
	/// An empty error string is treated like null, so only a non-empty message reports failure.
	/// </summary>
	void OnRegistration (string errorMessage)
	{
		if (string.IsNullOrEmpty(errorMessage))
			errorMessage = null;
		
		if (errorMessage == null)
		{
			Log("OnRegistrationSucceeded");
		}
		else
		{
			Log("OnRegistrationFailed", errorMessage);
		}
	}

	void OnNotificationReceived (NCMBPushPayload payload)
	{
		Log("OnNotificationReceived");
		Log("PushId", payload.PushId);
		Log("Message", payload.Message);
		Log("Title", payload.Title);
	}

	/// <summary>
	/// Unlike OnRegistration, an empty string here counts as a failure.
	/// </summary>
	void OnSendPush (string errorMessage)
	{
		if (errorMessage == null)
		{
			Log("OnSendPushSucceeded");
		}
		else
		{
			Log("OnSendPushFailed", errorMessage);
		}
	}
	/// <summary>
	/// These location handlers are not attached in OnEnable.
	/// </summary>
	void OnGetLocationSucceeded(NCMBGeoPoint geo)
	{
		Log("OnGetLocationSucceeded");
		Log("Latitude", geo.Latitude);
		Log("Longitude", geo.Longitude);

	}
	void OnGetLocationFailed(string errorMessage)
	{
		Log("OnGetLocationFailed", errorMessage);
	}

	void CheckEditor()
	{

	}

	/// <summary>
	/// message must be non-null, since ToString is called on it.
	/// </summary>
	void Log (string title, object message)
	{
		Debug.Log(title + ": " + message.ToString());
	}

	void Log (string message)
	{
		Debug.Log(message);
	}
}
