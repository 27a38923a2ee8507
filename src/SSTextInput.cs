using UnityEngine;

/// <summary>
/// Asks the native side for a text input dialog (up to limit characters, with an image to post).
/// The answer comes back through SSManager. No native dialog exists here: the request is logged.
/// </summary>
public static class SSTextInput
{
	public static void ShowTextInput(string title, string text, int limit, string cancelLabel, string okLabel, bool isFacebook, byte[] image = null)
	{
		Debug.Log("SSTextInput: " + title + " / " + text + " (" + (isFacebook ? "facebook" : "twitter") + ", image " + (image != null ? image.Length : 0) + " bytes)");
	}
}
