/*
 * Holds one store entry's sprite, description label, buy button and ad button.
 */
using UnityEngine;

public class StoreItem : MonoBehaviour {
	public UISprite Image;
	public UILabel LabelDescription;
	public GameObject ButtonBuy;
	public GameObject ButtonShowAd;
}
