using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using incrementp.MapFan.Utilities;

/// <summary>
/// Controller of the "Map" screen. Taps go to the current MState, which calls back the public
/// actions below.
/// </summary>
public class MapSceneController : SSStateController<MState>
{
#region Variables

	public static MapSceneController Instance { get; private set; }
	public static string Key;
	public static GlobalMercator globalMercator;
	public static bool hasShownErrorPopup = false;
	public static bool noError = true;
	public static string mapStyle = "antique_sp";
	public static string brandLogo = "off";

	public UITexture mapTileNear;

	private const int MIN_DEPTH = 10;
	private const int FEVER_BAR_MAX = 128;

	[SerializeField] private GameObject m_MatPrefab;
	[SerializeField] private Transform m_MatContainer;
	[SerializeField] private Transform m_MatContainerTemp;
	[SerializeField] private Transform[] m_PointsRand;
	[SerializeField] private Transform[] m_Points;

	[SerializeField] private UILabel m_LabelTime;
	[SerializeField] private UILabel m_LabelBag;
	[SerializeField] private UILabel m_LabelKm;
	[SerializeField] private UISprite m_FeverBar;
	[SerializeField] private UISprite m_CarSprite;
	[SerializeField] private UISprite m_TelescopeSprite;
	[SerializeField] private UISprite m_SpecialTeleSprite;
	[SerializeField] private UITexture m_SpecialTeleImage;
	[SerializeField] private UILabel m_LabelSpecialTele;
	[SerializeField] private GameObject m_LevelUpEffectPrefab;
	[SerializeField] private GameObject m_ButtonCollect;
	[SerializeField] private GameObject m_ButtonCancel;

	[SerializeField] private NekoController m_Kuro;
	[SerializeField] private NekoGiftController m_NekoGift;
	[SerializeField] private MapFanController m_MapFan;

	private BagStatus m_BagStatus;
	private List<MapMat> m_Mats = new List<MapMat>();
	private List<MapMat> m_TookMats = new List<MapMat>();

#endregion

#region Properties

	public SelfLoc CurrentLoc { get { return SelfMapLogic.Map.CurrentLoc; } }

#endregion

#region Methods
#region Override(SSController)

	public override void Awake()
	{
		Instance = this;
		BgmType = Bgm.PLAY;
		BgmName = "bgmMap";
		IsCache = true;
	}

	protected override Type NormalStateType()
	{
		return typeof(MStateNormal);
	}

	/// <summary>
	/// Every opener passes null: the screen is rebuilt from the logic, which the MapManager keeps
	/// counting while the map is hidden or the game closed.
	/// </summary>
	public override void OnSet(object data)
	{
		SetMats();
		SetTime(SelfMapLogic.TotalRemainTime());
		SetBag();
		SetKuro();
		SetTelescope();

		if (SelfMapLogic.Map.Gifts.RemainTime == 0) {
			m_NekoGift.Come();
		} else {
			m_NekoGift.Reset();
		}

		m_FeverBar.width = (int)(SelfMapLogic.GetPercentFever() * FEVER_BAR_MAX);
		m_LabelKm.text = SelfMapLogic.GetCurrentKm(DateTime.Now).ToString("0.0") + "km";
		m_CarSprite.spriteName = Global.MapCarSpriteNameById(SelfShopLogic.Shop.CarLevel.ToString());

		// A second set without a disable in between must not add the handlers twice.
		RemoveDelegate();
		AddDelegate();

		GoogleAnalyticsBridge.SendView(Localization.instance.Get("ga_map"));
	}

	public override void OnDisable()
	{
		RemoveDelegate();
	}

#endregion

#region Set

	private void AddDelegate()
	{
		SelfMapLogic.onMaterialGet += OnMaterialGet;
		SelfMapLogic.onMaterialGetFinish += OnMaterialGetFinish;
		SelfMapLogic.onUpdateTime += SetTime;
		SelfMapLogic.onUserGiftCome += OnUserGiftCome;
		SelfTruckLogic.onNekoMapLevelUp += OnNekoMapLevelUp;
	}

	private void RemoveDelegate()
	{
		SelfMapLogic.onMaterialGet -= OnMaterialGet;
		SelfMapLogic.onMaterialGetFinish -= OnMaterialGetFinish;
		SelfMapLogic.onUpdateTime -= SetTime;
		SelfMapLogic.onUserGiftCome -= OnUserGiftCome;
		SelfTruckLogic.onNekoMapLevelUp -= OnNekoMapLevelUp;
	}

	/// <summary>
	/// One mat per unit of ListMat. Views left from the last visit, flying ones too, are destroyed
	/// first, as their tween will not end them once the screen is reset.
	/// </summary>
	private void SetMats()
	{
		foreach (MapMat mat in m_Mats) {
			mat.transform.parent = null;
			Destroy(mat.gameObject);
		}
		foreach (MapMat mat in m_TookMats) {
			mat.transform.parent = null;
			Destroy(mat.gameObject);
		}
		m_Mats.Clear();
		m_TookMats.Clear();

		foreach (KeyValuePair<string, int> pair in SelfMapLogic.Map.ListMat) {
			for (int i = 0; i < pair.Value; i++) {
				CreateMat(pair.Key);
			}
		}
	}

	private void CreateMat(string matId)
	{
		GameObject obj = Instantiate(m_MatPrefab) as GameObject;
		obj.name = "Mat";
		obj.transform.parent = m_MatContainer;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = SSMath.RandomPoint(m_PointsRand[0].localPosition, m_PointsRand[1].localPosition);

		MapMat mat = obj.GetComponent<MapMat>();
		m_Mats.Add(mat);
		mat.onMatTap += OnMatTap;
		// Newer mats are drawn above older ones.
		mat.Set(matId);
		mat.SetDepth(m_Mats.Count + MIN_DEPTH);
	}

	private void SetTime(int remainSeconds)
	{
		SSTimeTool.SetTimeLabelHourMinuteSeconds(m_LabelTime, remainSeconds, Global.SecondChar);
	}

	/// <summary>
	/// The bag collects while materials are waiting, then waits until every found one is taken;
	/// only an empty bag can collect again.
	/// </summary>
	private void SetBag()
	{
		int quantity = SelfMapLogic.TotalQuantity();
		if (SelfMapLogic.Map.ListWaitingMat.Count > 0) {
			m_BagStatus = BagStatus.COLLECTING;
		} else if (quantity > 0) {
			m_BagStatus = BagStatus.WAIT_TAKE_MATERIAL;
		} else {
			m_BagStatus = BagStatus.READY_TO_COLLECT;
		}
		m_LabelBag.text = quantity + "/" + SelfMapLogic.Capacity();

		m_ButtonCollect.SetActive(m_BagStatus == BagStatus.READY_TO_COLLECT);
		m_ButtonCancel.SetActive(m_BagStatus == BagStatus.COLLECTING);
	}

	// Kuro walks and digs while the bag collects.
	private void SetKuro()
	{
		m_Kuro.StopAnim();
		if (m_BagStatus == BagStatus.COLLECTING) {
			m_Kuro.PlayAnim();
		} else {
			m_Kuro.ResetPos();
		}
	}

	/// <summary>
	/// The telescope of its level, and a bought special telescope with its time left while it works:
	/// the coupon's own image for a coupon scope, else the scope's sprite.
	/// </summary>
	private void SetTelescope()
	{
		m_TelescopeSprite.spriteName = Global.StoreTelescopeSpriteNameById(SelfMapLogic.Map.TelescopeLevel.ToString());
		StopCoroutine("IESpecialTele");
		StartCoroutine("IESpecialTele");
	}

	private IEnumerator IESpecialTele()
	{
		SpecialTelescopeManager manager = SpecialTelescopeManager.Instance;
		bool coupon = manager.IsCouponPurchased();
		if (coupon) {
			m_SpecialTeleImage.mainTexture = SpecialTelescopeManager.CouponScopeImage;
		} else if (manager.currentPurchasedSpecialTele != null) {
			m_SpecialTeleSprite.spriteName = Global.SpecialTelescopeSpriteNameById(manager.currentPurchasedSpecialTele.Id);
		}
		while (true) {
			bool enabled = manager.IsSpecialTeleEnabled();
			m_SpecialTeleImage.gameObject.SetActive(enabled && coupon);
			m_SpecialTeleSprite.gameObject.SetActive(enabled && !coupon);
			m_LabelSpecialTele.gameObject.SetActive(enabled);
			m_LabelSpecialTele.text = manager.SpecialTeleTimeLeft();
			if (!enabled) {
				yield break;
			}
			yield return new WaitForSeconds(1f);
		}
	}

	// What the Store bought, one frame after the map is set.
	private IEnumerator IELevelUp(Transform target)
	{
		yield return null;

		SoundManager.Instance.PlaySE("se-store-buy");
		GameManager.Instance.PlayEffect(m_LevelUpEffectPrefab, target.parent, 0.7f, target.localPosition, 0.15f);
	}

#endregion

#region Event

	private void OnMaterialGet(string matId)
	{
		CreateMat(matId);
		SetBag();
	}

	private void OnMaterialGetFinish()
	{
		SetBag();
		SetKuro();
	}

	private void OnUserGiftCome()
	{
		m_NekoGift.Come();
	}

	private void OnNekoMapLevelUp()
	{
		StartCoroutine(IENekoLevelUp());
	}

	private IEnumerator IENekoLevelUp()
	{
		// One frame later, so the take that levelled Kuro up has finished.
		yield return null;

		PopUp.NekoLevelUp(NekoType.KURO);
	}

	// Taps go to the current state, which calls back the actions below.
	private void OnFeverTap() { CurrentState.OnFeverTap_(); }
	private void OnCheckInTap() { CurrentState.OnCheckInTap_(); }
	private void OnCollectTap() { CurrentState.OnCollectTap_(); }
	private void OnCancelTap() { CurrentState.OnCancelTap_(); }
	private void OnInstantTap() { CurrentState.OnInstantTap_(); }
	private void OnMatTap(MapMat mat) { CurrentState.OnMatTap_(mat); }
	private void OnGiftTap() { CurrentState.OnGiftTap_(); }
	private void OnKuroTap() { CurrentState.OnKuroTap_(); }
	private void OnGameFeatTap() { CurrentState.OnGameFeatTap_(); }

	private void OnMatAnimEnd(UITweenerExtend tween)
	{
		MapMat mat = tween.GetComponent<MapMat>();
		m_TookMats.Remove(mat);
		Destroy(tween.gameObject);

		SoundManager.Instance.PlaySE("se-get-material");
		EventManager.ShakeMenuProc();

		// The tutorial goes on once the bag is empty and no mat is still flying.
		if (m_Mats.Count == 0 && m_TookMats.Count == 0) {
			SSTutorialManager.Instance.NextState();
		}
	}

#endregion

#region Static

	public static IEnumerator GetAccessKey()
	{
		yield break;
	}

#endregion

#region Public

	public void SetTimeOutForLoad(float seconds) { }
	public void OnGetLocationSuccess(float lat, float lon) { }
	public void OnGetLocationInfoSuccess(string city, string detailAddress) { }
	public void SetMapTransparent() { }
	public void CheckMapLoadComplete() { }
	public void SetShareIcon() { }
	public void AnimeSceneEnd() { }
	public void SetPreviousMap() { }

	/// <summary>
	/// The Store has charged and saved each purchase; the map shows what it brings. New materials
	/// come from the new telescope's table; a collection already running keeps its bag size.
	/// </summary>
	public void TelescopeLevelUp()
	{
		SetTelescope();
		StartCoroutine(IELevelUp(m_TelescopeSprite.transform));
	}

	public void BagLevelUp()
	{
		SetBag();
		StartCoroutine(IELevelUp(m_LabelBag.transform));
	}

	public void CarLevelUp()
	{
		m_CarSprite.spriteName = Global.MapCarSpriteNameById(SelfShopLogic.Shop.CarLevel.ToString());
		StartCoroutine(IELevelUp(m_CarSprite.transform));
	}

	/// <summary>
	/// After a special telescope is bought in the Store or with a coupon.
	/// </summary>
	public void BuySpecialTeleSuccess()
	{
		SetTelescope();
		StartCoroutine(IELevelUp(m_SpecialTeleSprite.transform));
	}

	public void StartFever() { }
	public void CheckIn(bool a, bool b) { }

	/// <summary>
	/// Queues a full bag of materials; the MapManager finds them one by one.
	/// </summary>
	public void Collect()
	{
		if (m_BagStatus != BagStatus.READY_TO_COLLECT) {
			return;
		}
		SelfMapLogic.StartCollect();
		// StartCollect raises no onUpdateTime.
		SetTime(SelfMapLogic.TotalRemainTime());
		SetBag();
		SetKuro();

		GameManager.Instance.Save();
	}

	/// <summary>
	/// Stops collecting; the materials already found stay in the bag.
	/// </summary>
	public void Cancel()
	{
		SelfMapLogic.StopCollect();
		SetTime(0);
		SetBag();
		SetKuro();

		GameManager.Instance.Save();
	}

	/// <summary>
	/// Finishes the collection at once for gems, after a confirm with the cost.
	/// </summary>
	public void Instant()
	{
		int remainTime = 0;
		int gem = 0;

		DataError err = SelfMapLogic.GetGemToInstantFullBag(out remainTime, out gem);
		if (err != DataError.NO_ERROR) {
			PopUp.Notify(Global.L(err), "img-error");
			return;
		}
		PopUp.Confirm(Global.L("do you want to buy with gem", gem), () => {
			err = SelfMapLogic.InstantFullBag();
			if (err != DataError.NO_ERROR) {
				PopUp.ConfirmMapNoGem(Global.L(err), () => {
					SceneManager.Instance.PopUp("GemStore");
				});
			} else {
				SoundManager.Instance.PlaySE("se-nyancoin-use");
				GoogleAnalyticsBridge.SendEvent(
					Localization.instance.Get("action"),
					Localization.instance.Get("ga_instant_bag_full")
				);
				// The tutorial's confirm step ends here.
				SSTutorialManager.Instance.NextState();
			}
		}, "img-nyancoin");
	}

	/// <summary>
	/// Takes a mat off the map into the truck and flies it to the menu.
	/// </summary>
	public void TakeMat(MapMat mat)
	{
		DataError err = SelfMapLogic.RemoveMat(mat.MatId, 1);
		if (err != DataError.NO_ERROR) {
			PopUp.Notify(Global.L(err), "img-error");
			return;
		}
		m_Mats.Remove(mat);
		m_TookMats.Add(mat);
		SelfTruckLogic.AddMat(mat.MatId, 1);
		SetBag();

		if (GameManager.Instance.PlayedTutorial) {
			int count = PlayerPrefs.GetInt(Global.Key.MATERIAL + mat.MatId, 0);
			count++;
			PlayerPrefs.SetInt(Global.Key.MATERIAL + mat.MatId, count);
			PlayerPrefs.Save();
		}

		mat.transform.parent = m_MatContainerTemp;
		mat.collider.enabled = false;
		Vector3[] points = new Vector3[5];
		points[1] = mat.transform.localPosition;
		points[2] = m_Points[0].localPosition;
		points[3] = m_Points[1].localPosition;
		TweenPositionPath.Begin(mat.gameObject, 1f, points,
			gameObject, "OnMatAnimEnd", UITweenerExtend.Method.EaseOutInQuad);
	}

	/// <summary>
	/// The logic rolls and credits the gift; the cat leaves and the notice says what it was.
	/// </summary>
	public void TakeGift()
	{
		string id;
		int quantity;
		DataError err = SelfMapLogic.TakeGift(out id, out quantity);
		if (err != DataError.NO_ERROR) {
			PopUp.Notify(Global.L(err), "img-error");
			return;
		}
		m_NekoGift.Out();

		string text;
		if (id == Default.DEFAULT_GOLD_ID) {
			text = quantity + Global.L("G GET");
		} else if (id == Default.DEFAULT_GEM_ID) {
			text = Global.L("you got gems", quantity);
		} else {
			text = Global.L("you_got_materials", quantity, Mat.GetById(id).Name);
		}
		PopUp.NotifyGetGift(text);
	}

#endregion
#endregion
}
