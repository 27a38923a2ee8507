/*
 * Runs the shop table. Set rebuilds one slot per MaxSlot from SelfShopLogic.Shop, places the cars
 * and customer points by car level, and subscribes to SelfShopLogic's static sale events. A
 * waiting-customer event spawns a customer. A buying customer calls SellNow, and a successful sale
 * is split into coins that fly out and then fall left or right. Tapping a coin takes its gold and
 * flies it to the user coin counter. OnDisable unsubscribes and clears the customers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopTable : MonoBehaviour
{
	[SerializeField]
	private GameObject m_SlotPrefab;
	[SerializeField]
	private GameObject m_CustomerPrefab;
	[SerializeField]
	private GameObject m_CoinPrefab;
	[SerializeField]
	private Transform[] m_CoinPoints;
	[SerializeField]
	private Transform[] m_Points;
	[SerializeField]
	private Transform m_CustomerContainer;
	[SerializeField]
	private Transform m_CoinContainer;
	[SerializeField]
	private Transform m_UserCoin;
	[SerializeField]
	private Transform m_CarLeft;
	[SerializeField]
	private Transform m_CarRight;
	[SerializeField]
	private UIGridCenter m_UITable;
	[SerializeField]
	private Vector2[] m_CarParams;
	[SerializeField]
	private float m_PointToDefaultX;
	[SerializeField]
	private Animator m_NekoAnim;

	public List<ShopSlot> Slots
	{
		get
		{
			return m_Slots;
		}
	}
	private SelfShop m_Data;
	private List<ShopSlot> m_Slots = new List<ShopSlot>();
	private List<ShopCustomer> m_Customers = new List<ShopCustomer>();
	private List<ShopCoin> m_Coins = new List<ShopCoin>();
	private void AddDelegate()
	{
		RemoveDelegate();
		SelfShopLogic.onSoldFood += OnSoldFood;
		SelfShopLogic.onStartSell += OnStartSell;
		SelfShopLogic.onSoldOut += OnSoldOut;
		SelfShopLogic.onWaitCustomer += OnWaitCustomer;
	}
	private void RemoveDelegate()
	{
		SelfShopLogic.onSoldFood -= OnSoldFood;
		SelfShopLogic.onStartSell -= OnStartSell;
		SelfShopLogic.onSoldOut -= OnSoldOut;
		SelfShopLogic.onWaitCustomer -= OnWaitCustomer;
	}

	/// <summary>
	/// Slot ids are one-based strings, so "3" maps to m_Slots[2]. A non-numeric id makes int.Parse
	/// throw, and an id past the slot count is out of range.
	/// </summary>
	private void OnSoldFood(string slotId, string foodId, int quantity)
	{
		int slotIndex = int.Parse(slotId) - 1;
		m_Slots[slotIndex].UpdateQuantity();
		m_NekoAnim.SetTrigger("Sell");
	}

	private void OnStartSell()
	{
		m_NekoAnim.SetTrigger("SellStart");
	}

	private void OnSoldOut()
	{
		StartCoroutine(IESoldOut());
	}
	private IEnumerator IESoldOut()
	{
		yield return new WaitForSeconds(1.0f);
		m_NekoAnim.SetTrigger("SoldOut");
	}
	public void OnWaitCustomer(string slotId, string foodId, int gold)
	{
		CreateCustomer(slotId, foodId, gold);
		
	}

	public void Reposition()
	{
		m_UITable.repositionNow = true;
	}

	//セットアップ
	public void Set()
	{
		// The slot-indexed handlers, OnSoldFood and CreateCustomer, rely on the m_Slots list built
		// here.
		m_Data = SelfShopLogic.Shop;
		//お店の屋台をクリア
		foreach (ShopSlot slot in m_Slots)
		{
			// Destroy only takes effect at the end of the frame, so detaching takes the old slot
			// out of this transform's children at once.
			slot.transform.parent = null;
			Destroy(slot.gameObject);
		}
		m_Slots.Clear();
		//スロット追加
		for (int i = 0, j = m_Data.MaxSlot; i < j; i++)
		{
			// Ids run from "1" to MaxSlot. A slot with no ListFood entry gets null and shows as
			// empty.
			string slotId = (i + 1).ToString();
			SelfFood item = null;
			if (m_Data.ListFood.ContainsKey(slotId)) {
				item = m_Data.ListFood[slotId];
			}
			CreateSlot(slotId, item);
		}
		Reposition();
		// AddDelegate removes these handlers first, as OnDisable does, so each Set keeps exactly one
		// subscription.
		AddDelegate();


		SetCar();

		PurchaseScript.Instance.ResetToTimeNow();

		// Picks the starting animator state from whether anything is on sale. During fever,
		// m_NekoAnim runs at triple speed.
		if (SelfShopLogic.IsNothingSell())
		{
			m_NekoAnim.SetTrigger("SoldOutImme");
		}
		else
		{
			m_NekoAnim.SetTrigger("SellImme");
		}
		if (SelfMoveLogic.IsFeverNow())
		{
			m_NekoAnim.speed = 3.0f;
		}
		else
		{
			m_NekoAnim.speed = 1.0f;
		}
	}

	private void SetCar()
	{
		// CarLevel is one-based and clamped at the top. For example, level 5 with three
		// m_CarParams entries uses index 2.
		int index = SelfShopLogic.Shop.CarLevel - 1;
		if (index > m_CarParams.Length-1)
		{
			index = m_CarParams.Length - 1;
		}
		Vector3 posLeft = m_CarLeft.transform.localPosition;
		posLeft.x = -1 * m_CarParams[index].x;
		m_CarLeft.transform.localPosition = posLeft;
		Vector3 posRight = m_CarRight.transform.localPosition;
		posRight.x = 1 * m_CarParams[index].x;
		m_CarRight.transform.localPosition = posRight;
		// The inner customer points move outward, mirrored. For example, with m_PointToDefaultX
		// 100 and index 2, points 1 and 2 sit at x -172 and 172.
		float x = m_PointToDefaultX + index * 36;//動的なやつの時は 36ズレる
		m_Points[1].localPosition = new Vector3(-1 * x, 0.0f, 0.0f);
		m_Points[2].localPosition = new Vector3(1 * x, 0.0f, 0.0f);
	}

	void OnDisable()
	{
		RemoveDelegate();
		//お店のお客をクリア
		foreach (ShopCustomer customer in m_Customers)
		{
			if (customer != null && customer.gameObject != null) {
				// A customer with a slot that has not bought is taken off SelfShopLogic's waiting
				// list. A customer with no slot, or one that has already bought, is only
				// destroyed.
				if (customer.SlotId != null && !customer.Bought) {
					SelfShopLogic.RemoveWaitingCustomer(customer.SlotId);
				}
				Destroy(customer.gameObject);
			}
		}
		m_Customers.Clear();
	}

	//スロット作成
	public void CreateSlot(string slotId, SelfFood item)
	{
		GameObject go = Instantiate(m_SlotPrefab) as GameObject;
		go.name = "ShopSlot" + slotId;
		ShopSlot slot = go.GetComponent<ShopSlot>();
		slot.Set(slotId, item);
		go.transform.parent = this.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		m_Slots.Add(slot);
	}
	//お客さんを作成
	public void CreateCustomer(string slotId = null, string foodId = null, int gold = 0)
	{
		// A null slotId makes a customer with no target slot and no onBuy handler. Every customer
		// gets onGoOut, which removes and destroys it, and every customer starts at m_Points[0].
		GameObject go = Instantiate(m_CustomerPrefab) as GameObject;
		ShopCustomer customer = go.GetComponent<ShopCustomer>();
		Transform slotTransform = null;
		if (slotId != null) {
			int slotIndex = int.Parse(slotId) - 1;
			slotTransform = m_Slots[slotIndex].transform;
		}
		customer.Set(slotId, foodId, gold, m_Points, slotTransform);
		if (slotId != null) {
			customer.onBuy += OnCustomerBuy;
		}
		customer.onGoOut += OnCustomerGoOut;
		go.transform.parent = m_CustomerContainer;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = m_Points[0].localPosition;
		m_Customers.Add(customer);
	}

	private void OnCustomerGoOut(ShopCustomer customer)
	{
		if (customer == null) {
			return;
		}
		// The customer is dropped from m_Customers here, so OnDisable will not act on it again.
		customer.onBuy -= OnCustomerBuy;
		customer.onGoOut -= OnCustomerGoOut;
		m_Customers.Remove(customer);
		Destroy(customer.gameObject);
	}
	private void OnCustomerBuy(ShopCustomer customer)
	{
		// Coins appear only when SellNow returns NO_ERROR.
		DataError err = SelfShopLogic.SellNow(customer.SlotId, customer.FoodId, customer.Gold);
		if (err == DataError.NO_ERROR) {
			CreatesCoin(customer.Gold);
		}
	}

	//コインを作成
	public void CreatesCoin(int gold)
	{
		// Splits the gold greedily from the largest coin value down. For example, 1250 gives one
		// 1000, then two 100s for the remaining 250, then five 10s, and the loop stops at
		// remainder zero. Zero or negative gold creates no coins.
		int remainder = gold;
		int[] golds = { 1000000, 500000, 100000, 50000, 10000, 5000, 1000, 500, 100, 10, 1 };
		for (int i = 0; i < golds.Length; i++)
		{
			int coinCount = remainder / golds[i];
			int mod = remainder % golds[i];
			for (int j = 0; j < coinCount; j++)
			{
				CreateCoin(golds[i]);
			}
			remainder = mod;
			if (remainder == 0)
			{
				break;
			}
		}
	}

	private void CreateCoin(int gold)
	{
		GameObject go = Instantiate(m_CoinPrefab) as GameObject;
		Transform tf = go.transform;
		tf.parent = m_CoinContainer;
		tf.localPosition = Vector3.zero;
		tf.localScale = Vector3.one;
		tf.localRotation = Quaternion.identity;
		ShopCoin coin = go.GetComponent<ShopCoin>();
		coin.Set(gold);
		coin.onTap += OnTapCoin;
		m_Coins.Add(coin);
		FlyCoin(go);
	}
	private void OnTapCoin(ShopCoin coin)
	{
		// Restarting the coroutine by name means a quick run of taps plays the register sound
		// once, 0.43 s after the last tap.
		StopCoroutine("IERegisterSound");
		SoundManager.Instance.PlaySE("se-flick-chash");
		SelfShopLogic.TakeGold(coin.Gold);
		TweenPositionExtend tween = TweenPositionExtend.Begin(coin.gameObject, 0.3f, m_UserCoin.localPosition + m_UserCoin.parent.localPosition);
		tween.eventReceiver = this.gameObject;
		tween.callWhenFinished = "OnCoinFlyFinish";

		StartCoroutine("IERegisterSound");
	}

	private IEnumerator IERegisterSound()
	{
		yield return new WaitForSeconds(0.43f);
		SoundManager.Instance.PlaySE("se-register");
	}

	private void OnCoinFlyFinish(TweenPositionExtend tween)
	{
		SoundManager.Instance.PlaySE("se-get-chash");
		// Runs once per coin, whatever its value.
		SelfCommonLogic.TakeOneFromWaitingGold();
		EventManager.ShakeMenuGold();
		ShopCoin coin = tween.GetComponent<ShopCoin>();
		if (coin != null)
		{
			m_Coins.Remove(coin);
		}
		Destroy(tween.gameObject);
	}

	private void FlyCoin(GameObject go)
	{
		// The integer Random.Range excludes its upper bound, so rndRot is 0 or 1. It picks one of
		// two mirrored paths: point 0, then point 1 or 2, then a random spot between that point
		// and target 3 or 4.
		int rndRot = Random.Range(0, 2);
		Vector3 target = rndRot == 1 ? m_CoinPoints[4].localPosition : m_CoinPoints[3].localPosition;
		Vector3[] paths = new Vector3[5];
		paths[1] = m_CoinPoints[0].localPosition;
		paths[2] = rndRot == 1 ? m_CoinPoints[2].localPosition : m_CoinPoints[1].localPosition;
		float fallX = paths[2].x < target.x ? Random.Range(paths[2].x, target.x) : Random.Range(target.x, paths[2].x);
		float fallY = Random.Range(m_CoinPoints[3].localPosition.y, m_CoinPoints[4].localPosition.y);
		paths[3] = new Vector3(fallX, fallY, target.z);
		TweenPositionPath.Begin(go, 0.5f, paths, this.gameObject, "OnCoinAnimEnd", UITweenerExtend.Method.EaseOutQuad, true);


	}
	private void OnCoinAnimEnd(UITweenerExtend tween)
	{
		ShopCoin coin = tween.GetComponent<ShopCoin>();
		if (coin != null)
		{
			// The coin's x at the end of its path picks the fall side: positive x falls right, and
			// zero or negative falls left.
			if (coin.transform.localPosition.x > 0)
			{
				coin.FallRight();
			}
			else
			{
				coin.FallLeft();
			}
		}
	}
}
