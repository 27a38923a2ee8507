// Stand-in for the Google Analytics plugin bridge (GoogleAnalyticsBridge): prints each hit to
// stdout instead of sending it.
using System;

public static class GoogleAnalyticsBridge
{
	public static void SendEvent(string category, string action)
	{
		Console.WriteLine("[GA] event: " + category + " / " + action);
	}

	public static void SendView(string screen)
	{
		Console.WriteLine("[GA] view: " + screen);
	}
}
