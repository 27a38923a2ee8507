/*
 * Shows an ad order button when there is no special order and at least 10800 seconds (three hours)
 * have passed since the last tap. That time is stored as Unix seconds in PlayerPrefs.
 */
using UnityEngine;
using System;

public class ShopAdOrder : MonoBehaviour {
	public const string AD_ORDER_KEY = "AdOrderLastTimeGet";

	[SerializeField] private UISprite m_Sprite;

	private bool ableToTap;
	private BoxCollider boxCollider;

	/// <summary>
	/// Hide runs first, so the sprite starts hidden and boxCollider is fetched before it may be
	/// enabled again.
	/// </summary>
	private void OnEnable() {
		Hide();

		//Check Show
		if(SelfOrderLogic.Orders.OrderSpecial == null) {
			long lastTimeGet = long.Parse(PlayerPrefs.GetString(AD_ORDER_KEY, "0"));
			long now = (long)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
			if(now - lastTimeGet >= 10800L) {
				m_Sprite.alpha = 1f;
				ableToTap = true;

				if(boxCollider)
					boxCollider.enabled = true;
			}
		}
	}

	public void Hide() {
		m_Sprite.alpha = 0f;
		ableToTap = false;

		boxCollider = GetComponent<BoxCollider>();
		if(boxCollider)
			boxCollider.enabled = false;
	}

	private void OnTap() {
		if (!ableToTap)
			return;

		ShopController.Instance.ShowAd();
		// A tap records the current Unix time, which restarts the three-hour wait.
		PlayerPrefs.SetString(AD_ORDER_KEY, ((long)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds).ToString());
		m_Sprite.alpha = 0f;
		ableToTap = false;
	}
}
