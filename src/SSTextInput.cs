using UnityEngine;

/// <summary>
/// Asks the native side for a text input dialog (up to limit characters, with an image to post).
/// The native side (the host here) shows Dialog, its title and text, until the player answers; the
/// answer comes back through SSManager (OnTextInputOK / OnTextInputCancel).
/// </summary>
public static class SSTextInput
{
	public static string[] Dialog { get; set; }

	public static void ShowTextInput(string title, string text, int limit, string cancelLabel, string okLabel, bool isFacebook, byte[] image = null)
	{
		Debug.Log("SSTextInput: " + title + " / " + text + " (" + (isFacebook ? "facebook" : "twitter") + ", image " + (image != null ? image.Length : 0) + " bytes)");
		Dialog = new string[] { title, text };
	}
}
