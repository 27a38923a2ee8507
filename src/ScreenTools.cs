/// <summary>
/// Device pixels per point for the ad and web view plug-ins. Android counts in pixels: 1.
/// </summary>
public static class ScreenTools
{
	public static float ScreenScale()
	{
		return 1f;
	}
}
