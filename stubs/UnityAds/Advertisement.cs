// Stand-in for Unity Ads (UnityEngine.Advertisements.Advertisement): has a video ready; Show prints it.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static void Initialize(string appId, bool testMode) { }
		public static bool IsReady() { return true; }
		public static void Show() { System.Console.WriteLine("[Unity Ads] video shown"); }
	}
}
