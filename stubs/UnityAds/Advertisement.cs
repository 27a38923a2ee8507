// Stand-in for Unity Ads (UnityEngine.Advertisements.Advertisement): never has a video ready.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static void Initialize(string appId, bool testMode) { }
		public static bool IsReady() { return false; }
		public static void Show() { }
	}
}
