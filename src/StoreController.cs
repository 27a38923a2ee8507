/*
 * Runs a store screen that sells the next level of a bag, telescope, processor and car, plus a
 * special telescope, and slides between a normal panel and a special panel. Each Set method reads
 * current progress from the Self logic classes and either shows the next level's description,
 * price and sprite or a sold-out label. A buy tap asks for confirmation, calls the matching logic
 * method, and on success switches to the Map or Proc screen and calls that screen's level-up
 * handler once it is shown. Panel changes either snap or tween storeAnimationObject, then show the
 * target group and the opposite button; fast vertical drags trigger the same taps. OnHide saves
 * each cloud animation's time and OnSet restores it, so the clouds resume where they stopped.
 */
using UnityEngine;
using System.Collections;

public class StoreController : SSController {
	private const string ADCAR = "AdCar", ADPROC = "AdProc", ADBAG = "AdBag", ADTELE = "AdTele";
	/// <summary>
	/// Duration in seconds of the panel slide tween, used by both SetStoreState methods.
	/// </summary>
	private const float ANIMATION_TIME = 0.7f;

	[SerializeField] private StoreItem m_SpecialTelescope;
	[SerializeField] private StoreItem m_Telescope;
	[SerializeField] private StoreItem m_Bag;
	[SerializeField] private StoreItem m_Proc;
	[SerializeField] private StoreItem m_Car;
	[SerializeField] private Animation[] m_Clouds;
	/// <summary>
	/// One saved playback time per entry of m_Clouds, sized in Awake, written in OnHide and read in
	/// OnSet.
	/// </summary>
	private float[] m_CloudTime;
	private static StoreController _instance;
	public static StoreController Instance {
		get {
			return _instance;
		}
	}
	[SerializeField]
	private GameObject btnNormal;
	[SerializeField]
	private GameObject btnSpecial;
	[SerializeField]
	private GameObject objGroupNormal;
	[SerializeField]
	private GameObject objGroupSpecial;

	[SerializeField]
	private GameObject storeAnimationObject;
	/// <summary>
	/// Target for the special panel; the normal target is NORMAL_POS plus a vertical offset derived
	/// from the two anchors.
	/// </summary>
	Vector3 SPECIAL_POS =  new Vector3(0, -660, 0);
	Vector3 NORMAL_POS = new Vector3(0, 0, 0);
	[SerializeField]
	private GameObject btnBuySpecialTeleScope;
	[SerializeField]
	private Transform anchorPointTop;
	[SerializeField]
	private Transform anchorPointBot;
	[SerializeField]
	private PageItem dragController;
	[SerializeField]
	private SSRootScale m_RootScale;
	[SerializeField]
	private Camera m_Camera;
	[SerializeField]
	private Transform m_IconViewAnchorCar, m_IconViewAnchorProc, m_IconViewAnchorBag, m_IconViewAnchorTele;

	/// <summary>
	/// Keeps the bought telescope's id so the share popup invoked 0.5 s later can still use it; -1
	/// until a purchase succeeds.
	/// </summary>
	private int purchasedSpecialTeleId = -1;

	public override void Awake ()
	{
		
		_instance = this;
		BgmType = Bgm.PLAY;
		BgmName = "bgmStore";
		IsCache = true;
		m_CloudTime = new float[m_Clouds.Length];
		// Starts in the normal state without animation, so the normal group and the special button
		// are showing from the first frame.
		SetStoreStateNormal(false);
		dragController.onDrag += OnScreenDrag;
		// Re-applies the normal position 0.05 s later, reading the anchor positions at that time
		// rather than during Awake.
		Invoke("SetStorePos", 0.05f);
	}

	private void SetStorePos()
	{
		// Each anchor's world y is divided by its world y scale before the subtraction; e.g. top
		// 2.0/0.0025 = 800 and bottom -1.0/0.0025 = -400 give a local y of 1200.
		storeAnimationObject.transform.localPosition = NORMAL_POS + new Vector3(0, anchorPointTop.position.y / anchorPointTop.lossyScale.y - anchorPointBot.position.y/anchorPointBot.lossyScale.y, 0);

	}

	public override void OnSet (object data)
	{
		SetBag();
		SetTelescope();
		SetProc();
		SetCar();

		GoogleAnalyticsBridge.SendView(Localization.instance.Get("ga_store"));

		// Cloud i plays clip Cloud1, Cloud2 or Cloud3 in rotation (i % 3 + 1), so i = 4 uses
		// Cloud2, then jumps to the time saved in OnHide.
		for (int i = 0; i < m_Clouds.Length; i++) {
			m_Clouds[i].Play();      
			m_Clouds[i]["Cloud" + (i % 3 + 1).ToString()].time = m_CloudTime[i];
		}

	}
	private bool firstCheckAd;

	public override void OnEnable() {
		base.OnEnable();
		Invoke("CheckAd", 0.5f);
		// After a coupon purchase the special buy button always shows; otherwise it shows only
		// while the special telescope is not enabled.
		if (SpecialTelescopeManager.Instance.IsCouponPurchased())
		{
			btnBuySpecialTeleScope.SetActive(true);
		}
		else
		{
			btnBuySpecialTeleScope.SetActive(!SpecialTelescopeManager.Instance.IsSpecialTeleEnabled());
		}

		// With no current special telescope, the image is faded to alpha 0 rather than
		// deactivated, and the buy button is hidden.
		if (SpecialTelescopeManager.Instance.currentSpecialTele != null)
		{
			m_SpecialTelescope.Image.alpha = 1;
			m_SpecialTelescope.Image.spriteName = Global.SpecialTelescopeSpriteNameById(SpecialTelescopeManager.Instance.currentSpecialTele.Id);
			m_SpecialTelescope.Image.MakePixelPerfect();
			// Gold is formatted with "N0", so 12345 shows with group separators and no decimals,
			// e.g. "12,345" in English cultures.
			m_SpecialTelescope.LabelDescription.text = "[AA0000]" + SpecialTelescopeManager.Instance.currentSpecialTele.Name + "\n" + StoreLabelTool.Change(SpecialTelescopeManager.Instance.currentSpecialTele.DescriptionStore, SpecialTelescopeManager.Instance.currentSpecialTele.Gold.ToString("N0"));
			m_SpecialTelescope.ButtonBuy.SetActive(true);
		}

		else
		{
			m_SpecialTelescope.Image.alpha = 0;
			m_SpecialTelescope.LabelDescription.text = "[000000]"+ Global.L("special_scope_not_available");
			m_SpecialTelescope.ButtonBuy.SetActive(false);
		}

		// CheckAd runs now and again 0.5 s later through the Invoke above.
		CheckAd();
	}

	private void CheckAd()
	{
		// Each ad button uses the same condition that makes the matching Set method show sold out,
		// so it appears only once that item can no longer be bought.
		m_Car.ButtonShowAd.SetActive(SelfShopLogic.IsCarLevelMax());
		m_Proc.ButtonShowAd.SetActive(SelfProcLogic.IsBoughtAllProcs());
		m_Bag.ButtonShowAd.SetActive(SelfMapLogic.IsBagMaxLevel());
		m_Telescope.ButtonShowAd.SetActive(SelfMapLogic.IsTelescopeMaxLevel());
		firstCheckAd = true;
	}

	private void HideAd()
	{
	}
	public override void OnFocusBack() {
		CheckAd();
	}
	public override void OnFocusLost() {
		HideAd();
	}

	void OnShowAdTap()
	{
		AdManager.ShowIntersAd(null);
	}
	private void ShowAds(Transform iconViewAnchor, string adName)
	{
		// Converts logic units to real pixels, divided by the screen scale.
		float scale = m_RootScale.FullRealWidth() / m_RootScale.FullLogicWidth() / ScreenTools.ScreenScale();

		Vector3 anchorPosition = iconViewAnchor.localPosition;
		// The anchor x is moved 40 units right, scaled, then shifted by half the gap between full
		// and visible width; e.g. x 100, scale 2, full 1200, visible 1000 gives 280 + 600 − 500 =
		// 380.
		int screenPositionX = Mathf.RoundToInt((anchorPosition.x + 40) * scale + m_RootScale.FullRealWidth() / 2 - m_RootScale.VisibleRealWidth() / 2);
		// The sign is flipped, so a local y of 50 at scale 2 becomes −100.
		int screenPositionY = Mathf.RoundToInt((iconViewAnchor.localPosition.y) * scale) * -1;
		AdManager.AddIconAd(screenPositionX, screenPositionY, 1.18f, adName);
		AdManager.ShowIconAd(adName);
	}
	public override void OnHide ()
	{
		// Uses the same clip-name rule as OnSet, so each saved time matches the clip restored
		// later.
		for (int i = 0; i < m_Clouds.Length; i++) {
			string animationName = "Cloud" + (i % 3 + 1).ToString();
			m_CloudTime[i] = m_Clouds[i][animationName].time;
		}
		HideAd();
	}

	public override IEnumerator  OnStartWithoutSceneManager ()
	{
		
		// Fills the four items in the same order as OnSet before running the base startup.
		SetBag();
		SetTelescope();
		SetProc();
		SetCar();
		return base.OnStartWithoutSceneManager ();
	}
	
	void SetBag ()
	{
		if (SelfMapLogic.IsBagMaxLevel()) {
			m_Bag.ButtonBuy.SetActive(false);
			m_Bag.LabelDescription.text = "[000000]" + Global.L("STORE_SOLD_OUT");
			m_Bag.Image.gameObject.SetActive(false);
		} else {
			m_Bag.ButtonBuy.SetActive(true);
			// The store always offers one level above the current one; with bag level 3 it shows
			// level 4's data and sprite "4".
			int nextLevel = SelfMapLogic.Map.BagLevel + 1;
			StoreBagData data = StoreBag.GetDataByLevel (nextLevel);
			// The placeholders receive level, bag size and gold in that order.
			m_Bag.LabelDescription.text = StoreLabelTool.Change(data.DescriptionStore, data.Level, data.BagSize, data.Gold.ToString("N0"));
			m_Bag.Image.spriteName = Global.StoreBagSpriteNameById (nextLevel.ToString());
			m_Bag.Image.MakePixelPerfect();
		}
	}
	
	void SetTelescope ()
	{
		// text
		if (SelfMapLogic.IsTelescopeMaxLevel()) {
			m_Telescope.ButtonBuy.SetActive(false);
			m_Telescope.LabelDescription.text = "[000000]" + Global.L("STORE_SOLD_OUT");
			m_Telescope.Image.gameObject.SetActive(false);
		} else {
			m_Telescope.ButtonBuy.SetActive(true);
			// Same next-level lookup as the bag, keyed on the telescope level.
			int nextLevel = SelfMapLogic.Map.TelescopeLevel + 1;
			StoreTelescopeData data = StoreTelescope.GetDataByLevel (nextLevel);
			m_Telescope.LabelDescription.text = StoreLabelTool.Change(data.DescriptionStore, data.Level, data.Gold.ToString("N0"));
			m_Telescope.Image.spriteName = Global.StoreTelescopeSpriteNameById(nextLevel.ToString());
			m_Telescope.Image.MakePixelPerfect();
		}
	}
	
	void SetProc ()
	{
		// text
		if (SelfProcLogic.IsBoughtAllProcs()) {
			m_Proc.ButtonBuy.SetActive(false);
			m_Proc.LabelDescription.text = "[000000]" + Global.L("STORE_SOLD_OUT");
			m_Proc.Image.gameObject.SetActive(false);
		} else {
			m_Proc.ButtonBuy.SetActive(true);
			int nextLevel = SelfProcLogic.Procs.ProcLevel + 1;
			StoreProcData data = StoreProc.GetDataByLevel (nextLevel);
			// The store row names the processor it unlocks, so its name comes from the Proc table
			// through NewProcId.
			ProcData procData = Proc.GetById (data.NewProcId);
			m_Proc.LabelDescription.text = StoreLabelTool.Change(data.DescriptionStore, data.Level, procData.Name, data.Gold.ToString("N0"));
			m_Proc.Image.spriteName = Global.StoreProcSpriteNameById (nextLevel.ToString());
			m_Proc.Image.MakePixelPerfect();
			// The scale is set after MakePixelPerfect, so the processor sprite shows at 40% of its
			// pixel size.
			m_Proc.Image.transform.localScale = Vector3.one * 0.4f;
		}
	}
	
	void SetCar ()
	{
		// text
		if (SelfShopLogic.IsCarLevelMax()) {
			m_Car.ButtonBuy.SetActive(false);
			m_Car.LabelDescription.text = "[000000]" + Global.L("STORE_SOLD_OUT");
			m_Car.Image.gameObject.SetActive(false);
		} else {
			m_Car.ButtonBuy.SetActive(true);
			int nextLevel = SelfShopLogic.Shop.CarLevel + 1;
			StoreCarData data = StoreCar.GetDataByLevel (nextLevel);
			// ShopPriceUp is shown as a percentage, (value + 1) × 100; a value of 1 shows 200.
			m_Car.LabelDescription.text = StoreLabelTool.Change(data.DescriptionStore, data.Level, data.ShopSlot, (data.ShopPriceUp + 1) * 100, data.ShopMax, data.Gold.ToString("N0"));
			m_Car.Image.spriteName = Global.StoreCarSpriteNameById (nextLevel.ToString());
			m_Car.Image.MakePixelPerfect();
		}
	}
	
	void OnBuyTelescopeButtonTap ()
	{
		SoundManager.Instance.PlaySE("seBtn");
		// The purchase runs only inside the confirm callback.
		PopUp.ConfirmStore(Global.L("do you want to buy"), delegate {
			DataError dataError = SelfMapLogic.LevelTelescopeUp ();
			if (dataError == DataError.NO_ERROR) {
				// The share popup waits behind the interstitial and reads the level after the
				// upgrade, so it shows the sprite just bought.
				AdManager.WaitThenShowIntersAd(()=>{
					PopUp.Share(Global.L("SHARE_STORE_ITEM"), Global.StoreTelescopeSpriteNameById(SelfMapLogic.Map.TelescopeLevel.ToString()));
				});
				// After the switch to Map, the callback casts the shown controller to
				// MapSceneController and plays its telescope level-up.
				SceneManager.Instance.Screen("Map", null, delegate(SSController ctrl) {        
					MapSceneController mapC = (MapSceneController)ctrl;
						mapC.TelescopeLevelUp();
				});
				// Sent after the level-up, so the event reports the new level.
				GoogleAnalyticsBridge.SendEvent(Localization.instance.Get("ga_lv_telescope"), Localization.instance.Get("ga_lv_telescope")+ " " + SelfMapLogic.Map.TelescopeLevel);
			} else {
				PopUp.Notify(Global.L (dataError), "img-error");
			}
		});
	}
	
	void OnBuyBagButtonTap ()
	{
		SoundManager.Instance.PlaySE("seBtn");
		PopUp.ConfirmStore(Global.L("do you want to buy"), delegate {
			DataError dataError = SelfMapLogic.LevelBagUp ();
			if (dataError == DataError.NO_ERROR) {
				AdManager.WaitThenShowIntersAd(()=>{
					PopUp.Share(Global.L("SHARE_STORE_ITEM"), Global.StoreBagSpriteNameById(SelfMapLogic.Map.BagLevel.ToString()));
				});
				SceneManager.Instance.Screen("Map", null, delegate(SSController ctrl) {        
					MapSceneController mapC = (MapSceneController)ctrl;
						mapC.BagLevelUp();
				});
				GoogleAnalyticsBridge.SendEvent(Localization.instance.Get("ga_lv_bag"),  Localization.instance.Get("ga_lv_bag")+ " " + SelfMapLogic.Map.BagLevel);
			} else {
				PopUp.Notify(Global.L (dataError), "img-error");
			}
		});
	}
	
	void OnBuyProcButtonTap ()
	{
		SoundManager.Instance.PlaySE("seBtn");
		PopUp.ConfirmStore(Global.L("do you want to buy"), delegate {
			DataError dataError = SelfProcLogic.BuyNewProc ();
			if (dataError == DataError.NO_ERROR) {
				AdManager.WaitThenShowIntersAd(()=>{
					PopUp.Share(Global.L("SHARE_STORE_ITEM"), Global.StoreProcSpriteNameById(SelfProcLogic.Procs.ProcLevel.ToString()));
				});
				SceneManager.Instance.Screen("Proc", null, delegate(SSController ctrl) {        
					ProcController procC = (ProcController)ctrl;
						procC.BuyNewProc ();
				});
				GoogleAnalyticsBridge.SendEvent(Localization.instance.Get("ga_lv_processor"), Localization.instance.Get("ga_lv_processor") + " " + SelfProcLogic.Procs.ProcLevel);
			} else {
				PopUp.Notify(Global.L (dataError), "img-error");
			}
		});
	}
	void OnBuyCarButtonTap ()
	{
		SoundManager.Instance.PlaySE("seBtn");
		PopUp.ConfirmStore(Global.L("do you want to buy"), delegate {
			// Unlike the other upgrades, a car purchase queues no interstitial and no share popup.
			DataError dataError = SelfShopLogic.LevelCarUp ();
			if (dataError == DataError.NO_ERROR) {
				SceneManager.Instance.Screen("Map", null, delegate(SSController ctrl) {        
					MapSceneController mapC = (MapSceneController)ctrl;
						mapC.CarLevelUp();
				});
				GoogleAnalyticsBridge.SendEvent(Localization.instance.Get("ga_lv_car"), Localization.instance.Get("ga_lv_car") + " " + SelfShopLogic.Shop.CarLevel);
			} else if (dataError == DataError.CAR_REQUIRE_NOT_MATCH) {
				int requireNextCarLevel = SelfShopLogic.Shop.CarLevel + 1;
				StoreCarData data = StoreCar.GetDataByLevel (requireNextCarLevel);
				string requireText = Global.L("CAR_REQUIRE", data.RequireLevelBag, data.RequireLevelTelescope, data.RequireLevelProcessor);
				PopUp.Notify(requireText, "img-error");
			}  else {
				PopUp.Notify(Global.L (dataError), "img-error");
			}
		});
	}
	
	void OnBuySpecialTelescopeButtonTap ()
	{
		SoundManager.Instance.PlaySE("seBtn");
        PopUp.ConfirmStore(Global.L("do you want to buy"), delegate
        {
            DataError dataError = SpecialTelescopeManager.Instance.SpecialTelePurchased();
            if (dataError == DataError.NO_ERROR)
            {
                // Captured before the screen switch, for ShareAboutPurchasedSpecialTele.
                purchasedSpecialTeleId = SpecialTelescopeManager.Instance.currentSpecialTele.Id;
                btnBuySpecialTeleScope.SetActive(!SpecialTelescopeManager.Instance.IsSpecialTeleEnabled());
                SceneManager.Instance.Screen("Map", null, delegate(SSController ctrl)
                {
                    MapSceneController mapC = (MapSceneController)ctrl;
                    mapC.BuySpecialTeleSuccess();
                    // Invoked on this store controller, so the share popup follows the map's
                    // purchase handling by 0.5 s.
                    Invoke("ShareAboutPurchasedSpecialTele", 0.5f);

                });
                // The event id comes from currentPurchasedSpecialTele, not currentSpecialTele.
                GoogleAnalyticsBridge.SendEvent(Localization.instance.Get("ga_buy_special_telescope"), Localization.instance.Get("ga_buy_special_telescope") + " ID:" + SpecialTelescopeManager.Instance.currentPurchasedSpecialTele.Id);
            }
            else
            {
                PopUp.Notify(Global.L(dataError), "img-error");
            }
        });
	}

	void ShareAboutPurchasedSpecialTele()
	{
		PopUp.Share(Global.L("SHARE_STORE_ITEM"), Global.SpecialTelescopeSpriteNameById(purchasedSpecialTeleId), null, true, true);
	}

	/// <summary>
	/// Runs as the tween's finish callback, or directly when the move has no animation.
	/// </summary>
	public void StoreStateSpecialAnimationEnd()
	{
		btnNormal.SetActive(true);
		objGroupSpecial.SetActive(true);
		objGroupNormal.SetActive(false);
	}

	public void StoreStateNormalAnimationEnd()
	{
		btnSpecial.SetActive(true);
		objGroupSpecial.SetActive(false);
		objGroupNormal.SetActive(true);
	}

	private void SetStoreStateSpecial(bool hasAnim = true)
	{
		HideAd();
		if (!hasAnim)
		{
			storeAnimationObject.transform.localPosition = SPECIAL_POS;
			StoreStateSpecialAnimationEnd();
		}
		else
		{
			TweenPosition tween = TweenPosition.Begin(storeAnimationObject, ANIMATION_TIME, SPECIAL_POS);
			tween.method = UITweener.Method.EaseOut;
			// TweenPosition.Begin reuses the object's tween component, so clearing removes the
			// other state's end handler left from an earlier slide.
			tween.onFinished.Clear();
			EventDelegate.Add(tween.onFinished, StoreStateSpecialAnimationEnd);
		}
	}

	private void SetStoreStateNormal(bool hasAnim = true)
	{
		if (!hasAnim)
		{
			// Uses the same anchor-based offset as SetStorePos.
			storeAnimationObject.transform.localPosition = NORMAL_POS + new Vector3(0, anchorPointTop.position.y / anchorPointTop.lossyScale.y - anchorPointBot.position.y / anchorPointBot.lossyScale.y, 0);
			StoreStateNormalAnimationEnd();
		}
		else
		{
			TweenPosition tween = TweenPosition.Begin(storeAnimationObject, ANIMATION_TIME, NORMAL_POS + new Vector3(0, anchorPointTop.position.y / anchorPointTop.lossyScale.y - anchorPointBot.position.y / anchorPointBot.lossyScale.y, 0));
			tween.method = UITweener.Method.EaseOut;
			tween.onFinished.Clear();
			EventDelegate.Add(tween.onFinished, StoreStateNormalAnimationEnd);
		}
	}

	float dragSpeed;

	private void OnScreenDrag(Vector2 delta)
	{
		// The speed is in pixels per second, and the threshold is one screen height per second;
		// e.g. delta 40 over 0.016 s is 2500, above 1920, which moves to the normal state.
		dragSpeed = delta.y / Time.deltaTime;
		if (dragSpeed > Screen.height)
		{
			// Acts only while the button is visible, which is false during a slide, so repeated
			// drag events don't restart the tween.
			if (btnNormal.activeSelf)
			{
				OnBtnNormalTap();
			}
		}
		else if (dragSpeed < -Screen.height && btnSpecial.activeSelf)
		{
			OnBtnSpecialTap();
		}
	}

	void OnBtnNormalTap()
	{
		SoundManager.Instance.PlaySE("seBtn");
		// Both groups and this button stay hidden during the slide; the end handler shows the
		// target group and the opposite button.
		btnNormal.SetActive(false);
		objGroupSpecial.SetActive(false);
		objGroupNormal.SetActive(false);
		SetStoreStateNormal(true);
	}

	void OnBtnSpecialTap()
	{
		SoundManager.Instance.PlaySE("seBtn");
		btnSpecial.SetActive(false);
		objGroupSpecial.SetActive(false);
		objGroupNormal.SetActive(false);
		SetStoreStateSpecial(true);
	}
}
