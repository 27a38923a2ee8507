// Stand-in for the UniWebView plugin (UniWebView, UniWebViewEdgeInsets, and its demo script
// UniWebDemo): keeps the page address, insets and whether it is shown; no page is loaded or drawn.
using UnityEngine;

public class UniWebViewEdgeInsets
{
	public int top, left, bottom, right;

	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
	{
		top = aTop;
		left = aLeft;
		bottom = aBottom;
		right = aRight;
	}
}

public class UniWebView : MonoBehaviour
{
	public string url;
	public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
	public string loadedUrl { get; private set; }
	public bool isShowing { get; private set; }

	public void Load() { loadedUrl = url; }
	public void Show() { isShowing = true; }
	public void Hide() { isShowing = false; }
	public void CleanCache() { }
}

public class UniWebDemo : MonoBehaviour
{
	public void ShowAlertInWebview(float time, bool first)
	{
		Debug.Log("UniWebDemo: hit after " + time + " s" + (first ? " (first)" : ""));
	}
}
