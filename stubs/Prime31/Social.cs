// Stand-in for Prime31's Twitter and Facebook plugins (TwitterAndroid, TwitterManager,
// FacebookAndroid, FacebookManager, Facebook, P31Error): each network keeps whether it is logged in
// until logout, in the save folder (as the networks keep a login between launches); posts and share
// dialogs are printed and reported through the managers' events. The player answers the next login
// dialog "ok" unless Dialogs.next says "cancel", and the next post or share goes through unless it
// says "fail" (as when the connection drops): the host's `social` command.
using System;
using System.Collections.Generic;
using System.IO;

namespace Prime31
{
	public class P31Error
	{
		public string message;
	}

	public static class Dialogs
	{
		public static string next;

		// True once, when the answer queued for the next dialog is this one.
		internal static bool Answer(string answer)
		{
			if (next != answer) return false;
			next = null;
			return true;
		}
	}

	static class Logins
	{
		static string LoginsFile => Path.Combine(UnityEngine.Application.persistentDataPath, "SocialLogins.txt");
		static List<string> LoggedIn() => File.Exists(LoginsFile) ? new List<string>(File.ReadAllLines(LoginsFile)) : new List<string>();

		internal static bool Has(string network) => LoggedIn().Contains(network);

		internal static void Set(string network, bool loggedIn)
		{
			List<string> networks = LoggedIn();
			networks.Remove(network);
			if (loggedIn) networks.Add(network);
			File.WriteAllLines(LoginsFile, networks);
		}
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
		/// <summary>
		/// Ignores its keys and callback scheme, so no Twitter app is configured; whether the
		/// player is logged in comes only from the save folder, through Logins.
		/// </summary>
		public static void init(string consumerKey, string consumerSecret, string callbackUrlScheme) { }

		public static bool isLoggedIn() { return Logins.Has("Twitter"); }

		public static void showLoginDialog(bool useExternalBrowser)
		{
			if (Dialogs.Answer("cancel"))
			{
				Console.WriteLine("[Twitter] login cancelled");
				if (TwitterManager.loginFailedEvent != null) TwitterManager.loginFailedEvent("cancelled");
				return;
			}
			Logins.Set("Twitter", true);
			Console.WriteLine("[Twitter] logged in");
			if (TwitterManager.loginSucceededEvent != null) TwitterManager.loginSucceededEvent("player");
		}

		public static void logout() { Logins.Set("Twitter", false); Console.WriteLine("[Twitter] logged out"); }

		public static void postStatusUpdate(string status) { postStatusUpdate(status, null); }

		public static void postStatusUpdate(string status, byte[] image)
		{
			string error = !isLoggedIn() ? "not logged in" : Dialogs.Answer("fail") ? "the connection was lost" : null;
			if (error != null)
			{
				Console.WriteLine("[Twitter] post failed: " + error);
				if (TwitterManager.requestDidFailEvent != null) TwitterManager.requestDidFailEvent(error);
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
		public static Action<P31Error> shareDialogFailedEvent;
	}

	public static class FacebookAndroid
	{
		static int s_PostCount;

		public static void init(bool printKeyHash) { }

		public static bool isSessionValid() { return Logins.Has("Facebook"); }

		public static void login()
		{
			if (Dialogs.Answer("cancel"))
			{
				Console.WriteLine("[Facebook] login cancelled");
				if (FacebookManager.loginFailedEvent != null) FacebookManager.loginFailedEvent(new P31Error { message = "User cancelled the login" });
				return;
			}
			Logins.Set("Facebook", true);
			Console.WriteLine("[Facebook] logged in");
			if (FacebookManager.sessionOpenedEvent != null) FacebookManager.sessionOpenedEvent();
		}

		public static void logout() { Logins.Set("Facebook", false); Console.WriteLine("[Facebook] logged out"); }

		public static void showFacebookShareDialog(Dictionary<string, object> parameters)
		{
			var fields = new List<string>();
			foreach (var pair in parameters) fields.Add(pair.Key + "=" + pair.Value);
			bool loggedIn = isSessionValid();
			if (!loggedIn || Dialogs.Answer("fail"))
			{
				var error = new P31Error { message = loggedIn ? "the connection was lost" : "no open session" };
				Console.WriteLine("[Facebook] share failed: " + error.message);
				if (FacebookManager.shareDialogFailedEvent != null) FacebookManager.shareDialogFailedEvent(error);
				return;
			}
			Console.WriteLine("[Facebook] share: " + string.Join(", ", fields));
			if (FacebookManager.shareDialogSucceededEvent != null) FacebookManager.shareDialogSucceededEvent(NextPostId());
		}

		internal static string NextPostId() { return "post-" + (++s_PostCount); }
	}

	public class Facebook
	{
		public static readonly Facebook instance = new Facebook();

		/// <summary>
		/// Unlike postStatusUpdate and the share dialog, these Graph posts check neither the login
		/// nor the queued "fail" answer, so the handler always gets a null error and a new post id;
		/// postImage also reads image.Length, so a null image throws here.
		/// </summary>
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
