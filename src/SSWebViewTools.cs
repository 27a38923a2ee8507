using UnityEngine;

/// <summary>
/// Screen margins, in pixels, between each screen edge and a frame widget, for placing a native
/// web view over the frame. The root's origin is the screen centre; the frame is centre-pivoted.
/// </summary>
public static class SSWebViewTools
{
	public static void RealMargin(SSRootScale root, UIWidget frame, out int left, out int top, out int right, out int bottom)
	{
		// Position of the frame in the root's logical units: the local positions up to the root.
		Vector3 pos = Vector3.zero;
		for (Transform t = frame.transform; t != null && t != root.transform; t = t.parent)
		{
			pos += t.localPosition;
		}

		float scale = root.Scale();
		float halfWidth = UnityEngine.Screen.width * 0.5f;
		float halfHeight = UnityEngine.Screen.height * 0.5f;

		left = Mathf.RoundToInt(halfWidth + (pos.x - frame.width * 0.5f) * scale);
		right = Mathf.RoundToInt(halfWidth - (pos.x + frame.width * 0.5f) * scale);
		top = Mathf.RoundToInt(halfHeight - (pos.y + frame.height * 0.5f) * scale);
		bottom = Mathf.RoundToInt(halfHeight + (pos.y - frame.height * 0.5f) * scale);
	}
}
