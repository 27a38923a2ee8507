using UnityEngine;

/// <summary>
/// Formats a count of seconds for a time label: "h:mm:ss" from an hour, "m:ss" from a minute,
/// otherwise the seconds followed by secondChar (e.g. "45s").
/// </summary>
public static class SSTimeTool
{
	public static void SetTimeLabelHourMinuteSeconds(UILabel label, int seconds, string secondChar, string prefix = "")
	{
		int h = seconds / 3600;
		int m = (seconds % 3600) / 60;
		int s = seconds % 60;

		string text;
		if (h > 0)
		{
			text = string.Format("{0}:{1:00}:{2:00}", h, m, s);
		}
		else if (m > 0)
		{
			text = string.Format("{0}:{1:00}", m, s);
		}
		else
		{
			text = s + secondChar;
		}

		label.text = prefix + text;
	}
}
