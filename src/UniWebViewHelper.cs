/*
 * Says whether the app runs on Retina iOS; this code always returns false.
 */
using UnityEngine;

public class UniWebViewHelper  {
	public static bool RunningOnRetinaIOS() {
		return false;
	}
	
}
