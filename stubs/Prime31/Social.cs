// Stand-in for Prime31's Twitter and Facebook plugins (TwitterAndroid, TwitterManager,
// FacebookAndroid, FacebookManager, Facebook, P31Error): not logged in until login is asked for,
// then login succeeds; posts are printed to stdout and reported as done.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public class P31Error
	{
		public string message;
	}

	public static class TwitterManager
	{
		public static Action<string> loginSucceededEvent;
		public static Action<string> loginFailedEvent;
		public static Action<object> requestDidFinishEvent;
		public static Action<string> requestDidFailEvent;
	}

	public static class TwitterAndroid
	{
		static bool s_LoggedIn;

		public static void init(string consumerKey, string consumerSecret, string callbackUrlScheme) { }

		public static bool isLoggedIn() { return s_LoggedIn; }

		public static void showLoginDialog(bool useExternalBrowser)
		{
			s_LoggedIn = true;
			if (TwitterManager.loginSucceededEvent != null) TwitterManager.loginSucceededEvent("player");
		}

		public static void logout() { s_LoggedIn = false; }

		public static void postStatusUpdate(string status) { postStatusUpdate(status, null); }

		public static void postStatusUpdate(string status, byte[] image)
		{
			if (!s_LoggedIn)
			{
				if (TwitterManager.requestDidFailEvent != null) TwitterManager.requestDidFailEvent("not logged in");
				return;
			}
			Console.WriteLine("[Twitter] post: " + status + (image != null ? " (image, " + image.Length + " bytes)" : ""));
			if (TwitterManager.requestDidFinishEvent != null) TwitterManager.requestDidFinishEvent(status);
		}
	}

	public static class FacebookManager
	{
		public static Action sessionOpenedEvent;
		public static Action<P31Error> loginFailedEvent;
		public static Action<string> shareDialogSucceededEvent;
	}

	public static class FacebookAndroid
	{
		static bool s_Session;
		static int s_PostCount;

		public static void init(bool printKeyHash) { }

		public static bool isSessionValid() { return s_Session; }

		public static void login()
		{
			s_Session = true;
			if (FacebookManager.sessionOpenedEvent != null) FacebookManager.sessionOpenedEvent();
		}

		public static void logout() { s_Session = false; }

		public static void showFacebookShareDialog(Dictionary<string, object> parameters)
		{
			var fields = new List<string>();
			foreach (var pair in parameters) fields.Add(pair.Key + "=" + pair.Value);
			Console.WriteLine("[Facebook] share: " + string.Join(", ", fields));
			if (FacebookManager.shareDialogSucceededEvent != null) FacebookManager.shareDialogSucceededEvent(NextPostId());
		}

		internal static string NextPostId() { return "post-" + (++s_PostCount); }
	}

	public class Facebook
	{
		public static readonly Facebook instance = new Facebook();

		public void postImage(byte[] image, string message, Action<string, object> completionHandler)
		{
			Console.WriteLine("[Facebook] photo (" + image.Length + " bytes): " + message);
			Done(completionHandler);
		}

		public void postMessage(string message, Action<string, object> completionHandler)
		{
			Console.WriteLine("[Facebook] post: " + message);
			Done(completionHandler);
		}

		static void Done(Action<string, object> completionHandler)
		{
			var result = new Dictionary<string, object> { { "id", FacebookAndroid.NextPostId() } };
			if (completionHandler != null) completionHandler(null, result);
		}
	}
}
