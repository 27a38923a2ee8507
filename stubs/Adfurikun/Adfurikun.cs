// Stand-in for the Adfurikun ad plugin (AdfurikunUtility, AdfurikunBannerAd,
// AdfurikunMovieRewardUtility): keeps the ads' state. An interstitial prints that it is shown, and
// the player closes it on the next frame: AdfurikunIntersAdClose to the caller's object.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class AdfurikunBannerAd
{
	public enum AndroidTransition { NONE }
}

public class AdfurikunUtility : MonoBehaviour
{
	readonly List<bool> m_CustomSizeAdShown = new List<bool>();

	public void showWallAd(GameObject callbackObject) { }

	public void showIntersAd(GameObject callbackObject, int index)
	{
		Console.WriteLine("[Adfurikun] interstitial " + index + " shown");
		callbackObject.GetComponent<MonoBehaviour>().StartCoroutine(Closed(callbackObject, index));
	}

	IEnumerator Closed(GameObject callbackObject, int index)
	{
		yield return null;
		Console.WriteLine("[Adfurikun] interstitial " + index + " closed");
		callbackObject.SendMessage("AdfurikunIntersAdClose", SendMessageOptions.DontRequireReceiver);
	}

	public void addCustomSizeAd(string appId, float x, float y, float width, float height, AdfurikunBannerAd.AndroidTransition transition, bool hidden)
	{
		m_CustomSizeAdShown.Add(false);
	}

	public void showCustomSizeAd(int index) { SetShown(index, true); }
	public void hideCustomSizeAd(int index) { SetShown(index, false); }

	void SetShown(int index, bool shown)
	{
		if (index >= 0 && index < m_CustomSizeAdShown.Count) m_CustomSizeAdShown[index] = shown;
	}
}

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
	GameObject m_SrcObject;

	public void setMovieRewardSrcObject(GameObject srcObject) { m_SrcObject = srcObject; }
}
