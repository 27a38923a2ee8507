// Stand-in for the Adfurikun ad plugin (AdfurikunUtility, AdfurikunBannerAd,
// AdfurikunMovieRewardUtility): keeps the ads' state and shows none. An interstitial answers
// AdfurikunIntersAdNotDisplayed to the caller's object on the next frame, as with no ad to show, and
// prints that it was asked.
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
		Console.WriteLine("[Adfurikun] interstitial " + index + ": no ad to show");
		callbackObject.GetComponent<MonoBehaviour>().StartCoroutine(NotDisplayed(callbackObject));
	}

	IEnumerator NotDisplayed(GameObject callbackObject)
	{
		yield return null;
		callbackObject.SendMessage("AdfurikunIntersAdNotDisplayed", SendMessageOptions.DontRequireReceiver);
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
