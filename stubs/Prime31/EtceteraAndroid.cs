// Stand-in for Prime31's Etcetera plugin (EtceteraAndroid, global namespace): alerts and the local
// notifications scheduled or cancelled are printed to stdout; notifications are kept by id and never fire.
using System;
using System.Collections.Generic;

public static class EtceteraAndroid
{
	public static readonly Dictionary<int, string> scheduledNotifications = new Dictionary<int, string>();
	static int s_NextId = 1000;

	public static void showAlert(string title, string message, string positiveButton)
	{
		Console.WriteLine("[Alert] " + (string.IsNullOrEmpty(title) ? "" : title + ": ") + message + " [" + positiveButton + "]");
	}

	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode)
	{
		int id = requestCode >= 0 ? requestCode : s_NextId++;
		scheduledNotifications[id] = "in " + secondsFromNow + " s: " + title + ": " + subtitle;
		Console.WriteLine("[Notification " + id + "] " + scheduledNotifications[id]);
		return id;
	}

	public static void cancelNotification(int notificationId)
	{
		scheduledNotifications.Remove(notificationId);
	}

	public static void cancelAllNotifications()
	{
		scheduledNotifications.Clear();
		Console.WriteLine("[Notification] all cancelled");
	}
}
