/*
 * Drives the shop scene. OnSet builds the table and one widget per open order plus the special
 * order from SelfOrderLogic, then subscribes to shop, truck and order events. The event handlers
 * keep the widgets in step and spawn coins on m_ShopTable for completed sales. OnDisable
 * unsubscribes. The instant-sell button, the ad bonus and the video-ad callback all empty the
 * stall through SelfShopLogic.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class ShopController : SSController {
	/// <summary>
	/// Horizontal gap between order widgets. Slot "3" becomes index 2 at x = 158.
	/// </summary>
	const float ORDER_DISTANCE = 79;

	public GameObject tapNotify; //お得意さん　タップ通知

	[SerializeField]
	GameObject m_OrderPrefab;

	[SerializeField]
	GameObject m_SpecialPrefab;

	[SerializeField]
	PurchaseScript m_PurchaseScript;

	[SerializeField]
	ShopTable m_ShopTable;

	[SerializeField]
	Transform m_OrderContainer;

	[SerializeField]
	Transform m_SpecialContainer;

	[SerializeField]
	UITexture uiTextureFarBg; //遠景
	[SerializeField]
	Texture2D txtrFarBg;
	[SerializeField]
	Texture2D txtrFarBgFever;
	
	[SerializeField]
	UITexture uiTextureGround; //中景
	[SerializeField]
	Texture2D txtrGround;
	[SerializeField]
	Texture2D txtrGroundFever;

	[SerializeField]
	ShopAdOrder adOrder;

	[SerializeField]
	GameObject btnInstantSell;

	/// <summary>
	/// One widget per open order, found again by SlotId when that order finishes or is deleted.
	/// </summary>
	List<ShopOrder> m_ListOrder = new List<ShopOrder>();
	ShopOrderSpecial m_SpecialOrder;

	/// <summary>
	/// Awake assigns this on every call, so the most recently woken controller is the one reached
	/// through Instance.
	/// </summary>
	static ShopController _instance;
	public static ShopController Instance { get { return _instance; } }
	
	public override void Awake() {
		_instance = this;
		BgmType = Bgm.PLAY;
		BgmName = "bgmShop";
		IsCache = true;
	}

	// Use this for initialization
	public override void Start () {
		base.Start();

		SchemeManager.CheckOpenFromOtherApp();
	}

	public override void OnEnable() {
		base.OnEnable();

		//旗旅行中の場合は、背景グラを変更する
		if( SelfMoveLogic.IsFeverNow() && SelfMoveLogic.IsFeverSpecial() ) {
			uiTextureFarBg.mainTexture = txtrFarBgFever;
			uiTextureGround.mainTexture = txtrGroundFever;
		} else {
			uiTextureFarBg.mainTexture = txtrFarBg;
			uiTextureGround.mainTexture = txtrGround;
		}

		//お得意さん
		MemberManager.Instance.CheckBonusTime();
		UpdateInstantSellButtonState();

		// Hidden on enable; ShopCustomer shows it again while a regular waits at the stall.
		tapNotify.SetActive(false);
	}

	public override IEnumerator OnStartWithoutSceneManager() {
		
		m_ShopTable.Set();
		
		yield return 0;
	}

	public override void OnSet(object data) {
		// The table is set before the order widgets are rebuilt and the events are hooked.
		m_ShopTable.Set();
		
		SetOrders();
		AddDelegate();
		
		GoogleAnalyticsBridge.SendView(Localization.instance.Get("ga_shop"));
		
		UpdateInstantSellButtonState();
	}
	
	void SetOrders() {

		// シーンに設定されている注文を削除
		foreach (ShopOrder order in m_ListOrder) {
			// Destroy takes effect later in the frame, so the widget is detached first to leave
			// the container at once.
			order.transform.parent = null;
			Destroy(order.gameObject);
		}
		m_ListOrder.Clear();
		
		// シーンに設定されているスペシャルを削除
		if (m_SpecialOrder != null) {
			Destroy( m_SpecialOrder.gameObject);
		}
		
		// 通常注文を作る
		foreach (var item in SelfOrderLogic.Orders.ListOrder) {
			// Only orders whose FinishTime equals Global.MaxDateTime get a widget; all others are
			// skipped.
			if (item.Value.FinishTime == Global.MaxDateTime) {
				CreateOrder(item.Key);
			}
		}

		// スペシャル注文を作る
		if (SelfOrderLogic.Orders.OrderSpecial != null) {
			CreateSpecial();
		}
	}
	
	public override void OnDisable() {
		RemoveDelegate();
	}

	private void AddDelegate()
	{
		// Unsubscribing first means repeated OnSet calls never attach the same handler twice.
		// Removing a handler that is not attached does nothing.
		RemoveDelegate();
		SelfShopLogic.onSoldFoodNotify += OnSoldFoodNotify;
		
		SelfTruckLogic.onNekoShopLevelUp += OnNekoShopLevelUp;
		SelfTruckLogic.onFoodChanged += OnFoodChanged;

		SelfOrderLogic.onCreateOrder += OnCreateOrder;
		SelfOrderLogic.onFinishOrder += OnFinishOrder;
		SelfOrderLogic.onDeleteOrder += OnDeleteOrder;

		SelfOrderLogic.onSpecialAppear += OnSpecialAppear;
		SelfOrderLogic.onSpecialFinish += OnSpecialFinish;
		SelfOrderLogic.onSpecialTimeOut += OnSpecialTimeOut;
		SelfOrderLogic.onSpecialTimeUpdate += OnSpecialTimeUpdate;
	}
	
	private void RemoveDelegate()
	{
		SelfShopLogic.onSoldFoodNotify -= OnSoldFoodNotify;
		
		SelfTruckLogic.onNekoShopLevelUp -= OnNekoShopLevelUp;
		SelfTruckLogic.onFoodChanged -= OnFoodChanged;

		SelfOrderLogic.onCreateOrder -= OnCreateOrder;
		SelfOrderLogic.onFinishOrder -= OnFinishOrder;
		SelfOrderLogic.onDeleteOrder -= OnDeleteOrder;

		SelfOrderLogic.onSpecialAppear -= OnSpecialAppear;
		SelfOrderLogic.onSpecialFinish -= OnSpecialFinish;
		SelfOrderLogic.onSpecialTimeOut -= OnSpecialTimeOut;
		SelfOrderLogic.onSpecialTimeUpdate -= OnSpecialTimeUpdate;
	}

	private void OnSoldFoodNotify(int quantity, int gold)
	{
		// Coins are spawned from the amount on the object returned by the popup callback, after
		// the popup closes.
		PopUp.NotifySold(gold, (c) => {
			m_ShopTable.CreatesCoin(c.Gold);
			AdManager.VideoAdEnd ();
		});
	}

	public override void OnShow() {
	}
	
	public override void OnHide() {
	}

	// Event

	private void OnNekoShopLevelUp()
	{
		StartCoroutine(IENekoLevelUp());
	}

	private IEnumerator IENekoLevelUp ()
	{
		// Waits one frame before opening the level-up popup.
		yield return null;

		PopUp.NekoLevelUp(NekoType.MIRO);
	}

	private void CreateOrder(string slotId)
	{
		// Slot ids are 1-based numeric strings; a non-numeric id makes int.Parse throw.
		int slotIndex = int.Parse(slotId) - 1;

		GameObject go = Instantiate(m_OrderPrefab) as GameObject;
		Transform t = go.transform;
		t.parent = m_OrderContainer;
		t.localScale = Vector3.one;
		t.localRotation = Quaternion.identity;
		t.localPosition = new Vector3(slotIndex * ORDER_DISTANCE, 0, 0);

		ShopOrder order = go.GetComponent<ShopOrder>();
		order.Set(slotId);
		order.onTap += OnOrderTap;
		m_ListOrder.Add(order);
	}
	
	private void FinishOrder(string slotId)
	{
		// An unknown slot is ignored; if two widgets share a slot, only the first one is removed.
		ShopOrder order = m_ListOrder.FirstOrDefault(x => x.SlotId == slotId);
		if (order != null) {
			Destroy(order.gameObject);
			m_ListOrder.Remove(order);
		}
	}
	
	private void CreateSpecial()
	{
		// The ad order is hidden whenever a special widget is shown.
		adOrder.Hide();

		GameObject go = Instantiate(m_SpecialPrefab) as GameObject;
		Transform t = go.transform;
		t.parent = m_SpecialContainer;
		t.localScale = Vector3.one;
		t.localRotation = Quaternion.identity;
		t.localPosition = Vector3.zero;

		m_SpecialOrder = go.GetComponent<ShopOrderSpecial>();
		m_SpecialOrder.Set();
		m_SpecialOrder.onTap += OnSpecialTap;
	}

	private void OnFoodChanged()
	{
		RefreshAllOrders();
	}

	private void RefreshAllOrders()
	{
		foreach (ShopOrder order in m_ListOrder) {
			order.Refresh();
		}

		if (m_SpecialOrder != null) {
			m_SpecialOrder.Refresh();
		}
	}

	private void FinishSpecial()
	{
		if (m_SpecialOrder != null) {
			Destroy(m_SpecialOrder.gameObject);
			m_SpecialOrder = null;
		}
	}

	private void OnCreateOrder(string slotId)
	{
		CreateOrder(slotId);
	}

	private void OnFinishOrder(string slotId, int gold)
	{
		// A finished order pays out coins; a deleted order (OnDeleteOrder) only removes its
		// widget.
		FinishOrder(slotId);
		m_ShopTable.CreatesCoin(gold);
	}

	private void OnDeleteOrder(string slotId)
	{
		FinishOrder(slotId);
	}

	private void OnSpecialAppear()
	{
		CreateSpecial();
	}

	private void OnSpecialFinish(int gold)
	{
		FinishSpecial();
		m_ShopTable.CreatesCoin(gold);
	}

	private void OnSpecialTimeOut()
	{
		FinishSpecial();
	}

	private void OnSpecialTimeUpdate(int remainTime)
	{
        m_SpecialOrder.SetTime(remainTime);
	}

	private void OnOrderTap(ShopOrder order)
	{
		SoundManager.Instance.PlaySE("seBtn", 1f);

		SceneManager.Instance.PopUp("Order", order , null,null);

	}

	private void OnSpecialTap(ShopOrderSpecial special)
	{
		SoundManager.Instance.PlaySE("seBtn", 1f);
		SceneManager.Instance.PopUp("OrderSpecial", null,null,null);
	}

	private void OnMiroTap()
	{
		SoundManager.Instance.PlaySE("se-cat-tap", 1f);

		SceneManager.Instance.PopUp("NekoStatus",  NekoType.MIRO, null, null);
	}

	int sellAllCost;
	private void OnInstantTap()
	{
		SoundManager.Instance.PlaySE("seBtn", 1f);

		// Does nothing when the stall is empty. The cost is kept in sellAllCost so InstantSell
		// charges exactly the amount that was shown.
		if(IsSelling()){
			sellAllCost = SelfShopLogic.SellAllCost();
			PopUp.Confirm(Global.L("do you want to buy with gem", sellAllCost), InstantSell, "img-nyancoin" );
		}
	}

	void InstantSell(){

		// Deducts the gems. Any result other than NO_ERROR opens the no-gem dialog with a route to
		// GemStore. Success sells everything and then saves.
		DataError result = SelfCommonLogic.UpdateGem( (-1)*sellAllCost);
		
		if(result != DataError.NO_ERROR) {

			PopUp.ConfirmProcNoGem(Global.L(result), () => {SceneManager.Instance.PopUp("GemStore", null, null, null);});

		} else {

			SoundManager.Instance.PlaySE("se-nyancoin-use", 1f);

			SelfShopLogic.SellAllNow();

			GameManager.Instance.Save();

			GoogleAnalyticsBridge.SendEvent(Localization.instance.Get("action"), Localization.instance.Get("ga_instant_sell_food"));

		}
	}

	public void MovieAdCallback(System.Collections.ArrayList arr) {
		// Sells everything only when the first element is the boxed integer 5; any other type in
		// that slot makes the cast throw.
		if((int)arr[0] == 5){
			SelfShopLogic.SellAllNow();
		}
	}

	public void ShowAd() {
		AdManager.ShowIntersAd(null);
		// The bonus is NekoLevel × 100 (level 3 gives 300). It is added to TotalGold and to the
		// waiting gold, and the same amount is spawned as coins.
		SelfShopLogic.Shop.TotalGold += SelfShopLogic.NekoLevel() * 100;
		SelfShopLogic.AddToWaitingGold(SelfShopLogic.NekoLevel() * 100);

		m_ShopTable.CreatesCoin(SelfShopLogic.NekoLevel() * 100);
	}

	public bool IsSelling(){
		// Returns true at the first slot holding data, so an empty stall returns false.
		foreach(ShopSlot item in m_ShopTable.Slots){
			if(item.Data != null) return true;
		}
		return false;
	}

	public void UpdateInstantSellButtonState(){
		btnInstantSell.SetActive(IsSelling());
	}

}//Class
