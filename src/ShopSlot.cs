/*
 * Shows one shop slot: an optional food object made from a prefab, its quantity label, and a
 * placeholder sprite that is visible only while the slot is empty. Tapping opens the LineUp popup.
 * Picking a food there drops the new food in with a tween that shows the quantity when it
 * finishes. Each change to the slot's contents asks ShopController to refresh its instant-sell
 * button.
 */
using UnityEngine;

public class ShopSlot : MonoBehaviour
{
	[SerializeField]
	private GameObject m_FoodPrefab;
	[SerializeField]
	private UISprite m_Sprite;
	[SerializeField]
	private UILabel m_Quantity;
	private ShopFood m_Food;
	public SelfFood Data
	{
		get
		{
			return m_Data;
		}
	}
	private string m_SlotId;
	private SelfFood m_Data;
	/// <summary>
	/// Refreshes the instant-sell button on every set, including when the slot is emptied. The food
	/// and quantity shown before are cleared first.
	/// </summary>
	public void Set(string slotId, SelfFood item)
	{
		m_SlotId = slotId;
		m_Data = item;
		HideQuantity();
		if (m_Food != null)
		{
			Destroy(m_Food.gameObject);
			m_Food = null;
		}
		if (m_Data != null)
		{
			CreateFood(Vector3.zero, false);
			ShowQuantity();
			m_Sprite.enabled = false;
		}
		else
		{
			m_Sprite.enabled = true;
		}
		ShopController.Instance.UpdateInstantSellButtonState();
	}
	/// <summary>
	/// Assumes m_Data is not null. At zero or below, the slot empties itself: it clears the data,
	/// destroys the food and shows the placeholder.
	/// </summary>
	public void UpdateQuantity()
	{
		if (m_Data.Quantity > 0)
		{
			m_Quantity.text = m_Data.Quantity.ToString();
			m_Sprite.enabled = false;
			return;
		}
		HideQuantity();
		m_Data = null;
		if (m_Food != null)
		{
			Destroy(m_Food.gameObject);
			m_Food = null;
		}
		m_Sprite.enabled = true;
		ShopController.Instance.UpdateInstantSellButtonState();
	}
	private void OnTap()
	{
		// The first callback subscribes OnLineUpFoodTap and the second unsubscribes it, so picks
		// reach this slot only while the popup it opened is up.
		SceneManager.Instance.PopUp("LineUp", m_SlotId, (SSController ctrl) =>
		{
			LineUpController lineUpCtrl = (LineUpController)ctrl;
			lineUpCtrl.onSelectFood += OnLineUpFoodTap;
		}, (SSController ctrl) =>
		{
			LineUpController lineUpCtrl = (LineUpController)ctrl;
			lineUpCtrl.onSelectFood -= OnLineUpFoodTap;
		});
	}
	private void OnLineUpFoodTap(SelfFood item)
	{
		SoundManager.Instance.PlaySE("seBtn");
		HideQuantity();
		m_Data = item;
		if (m_Food != null)
		{
			Destroy(m_Food.gameObject);
			m_Food = null;
		}
		// The food starts 100 units below its place, and the quantity stays hidden until the tween
		// calls ShowQuantity.
		CreateFood(new Vector3(0.0f, -100.0f, 0.0f), true);
		m_Sprite.enabled = false;
	}
	private void CreateFood(Vector3 pos, bool hasAnim = false)
	{
		GameObject go = Instantiate(m_FoodPrefab) as GameObject;
		m_Food = go.GetComponent<ShopFood>();
		// The food is drawn one depth above the placeholder sprite.
		m_Food.Set(m_Data.Id, m_Sprite.depth + 1);
		go.transform.parent = this.transform;
		go.transform.localScale = Vector3.one;
		if (hasAnim)
		{
			go.transform.localPosition = pos;
			TweenPositionExtend tween = TweenPositionExtend.Begin(go, 0.3f, Vector3.zero);
			tween.eventReceiver = this.gameObject;
			tween.callWhenFinished = "ShowQuantity";
		}
		else
		{
			go.transform.localPosition = Vector3.zero;
		}
		ShopController.Instance.UpdateInstantSellButtonState();
	}
	private void ShowQuantity()
	{
		m_Quantity.gameObject.SetActive(true);
		m_Quantity.text = m_Data.Quantity.ToString();
		
	}
	private void HideQuantity()
	{
		m_Quantity.gameObject.SetActive(false);
	}
}
