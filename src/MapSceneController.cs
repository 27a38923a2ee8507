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
	[SerializeField] private GameObject m_ButtonCheckIn;
	[SerializeField] private GameObject m_ButtonFever;
	[SerializeField] private GameObject m_FeverReady;
	[SerializeField] private UILabel m_LabelCity;
	[SerializeField] private UILabel m_LabelTweet;
	[SerializeField] private UISprite m_TweetNeko;
	[SerializeField] private UISprite m_SpriteFb;
	[SerializeField] private UISprite m_SpriteTw;

	[SerializeField] private NekoController m_Kuro;
	[SerializeField] private NekoGiftController m_NekoGift;
	[SerializeField] private MapFanController m_MapFan;

	private BagStatus m_BagStatus;
	private FeverStatus m_FeverStatus;
	private int m_TweetIndex;

	// A check-in: the place found, whether its km only fill the gauge (no "Moving" trip), and
	// whether it has moved the truck, which the map shows once the drive is over.
	private SelfLoc m_NewLoc;
	private bool m_NotMoving;
	private bool m_Moved;
	private float m_TimeOut;
	// The image is loaded when the map is next set: at the first set, and after a drive or the
	// start of a trip (the map is hidden while the Anime screen plays).
	private bool m_LoadMap = true;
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

		SetFever();
		SetCar();
		m_LabelCity.text = SelfMapLogic.Map.CurrentCity;
		// A check-in left when the map was hidden has stopped with it.
		SetCheckIn(true);
		SetShareIcon();
		SetTweet();

		if (m_LoadMap) {
			m_LoadMap = false;
			if (CurrentLoc != null) {
				m_MapFan.GetMap();
			}
		}
		if (m_Moved) {
			m_Moved = false;
			m_MapFan.CheckSouvenir();
		}

		// A second set without a disable in between must not add the handlers twice.
		RemoveDelegate();
		AddDelegate();

		GoogleAnalyticsBridge.SendView(Localization.instance.Get(LocalizeKey.GA_MAP));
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
		TweetManager.Instance.onChangeTweet += SetTweet;
	}

	private void RemoveDelegate()
	{
		SelfMapLogic.onMaterialGet -= OnMaterialGet;
		SelfMapLogic.onMaterialGetFinish -= OnMaterialGetFinish;
		SelfMapLogic.onUpdateTime -= SetTime;
		SelfMapLogic.onUserGiftCome -= OnUserGiftCome;
		SelfTruckLogic.onNekoMapLevelUp -= OnNekoMapLevelUp;
		TweetManager.Instance.onChangeTweet -= SetTweet;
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
	/// The gauge fills with the km driven; once full the fever button starts a trip, and while the
	/// trip runs the km label counts down what is left of it.
	/// </summary>
	private void SetFever()
	{
		if (SelfMoveLogic.IsFeverNow()) {
			m_FeverStatus = FeverStatus.FEVER_DURING;
		} else if (SelfMapLogic.IsFeverReady()) {
			m_FeverStatus = FeverStatus.WAIT_FEVER_TAP;
		} else {
			m_FeverStatus = FeverStatus.NORMAL;
		}
		m_FeverBar.width = (int)(SelfMapLogic.GetPercentFever() * FEVER_BAR_MAX);
		SetKm();

		m_ButtonFever.SetActive(m_FeverStatus != FeverStatus.FEVER_DURING);
		m_FeverReady.SetActive(m_FeverStatus == FeverStatus.WAIT_FEVER_TAP);
	}

	// The km driven, counting down what is left of a trip while it runs.
	private void SetKm()
	{
		m_LabelKm.text = SelfMapLogic.GetCurrentKm(DateTime.Now).ToString("0.0") + "km";
	}

	private void SetCar()
	{
		m_CarSprite.spriteName = Global.MapCarSpriteNameById(SelfShopLogic.Shop.CarLevel.ToString());
	}

	private void SetCheckIn(bool isEnabled)
	{
		m_ButtonCheckIn.collider.enabled = isEnabled;
	}

	/// <summary>
	/// The bubble goes through the "Move" lines of the highest level that the visits to this city
	/// have reached (the lowest level before that), one after another.
	/// </summary>
	private void SetTweet()
	{
		List<int> levels = MapTweet.MoveLevels;
		int count = SelfMapLogic.GetCurrentCityCount();
		int index = levels.FindIndex(x => x <= count);
		List<MapTweetData> rows = MapTweet.GetDataByTagAndRequire("Move", levels[(index >= 0) ? index : levels.Count - 1]);
		m_TweetIndex = (m_TweetIndex + 1) % rows.Count;
		m_LabelTweet.text = rows[m_TweetIndex].Tweet;
		m_TweetNeko.spriteName = Global.NekoTweetSpriteName(rows[m_TweetIndex].Neko);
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

	private void Update()
	{
		if (m_FeverStatus == FeverStatus.FEVER_DURING) {
			SetKm();
		}
	}

	private IEnumerator IETimeOutForLoad()
	{
		yield return new WaitForSeconds(m_TimeOut);

		// One notice a check-in: the location service may have given its own already.
		if (!hasShownErrorPopup) {
			hasShownErrorPopup = true;
			PopUp.Notify(Global.L(LocalizeKey.TIME_OUT), "img-error");
		}
		SetCheckIn(true);
	}

	private void OnMaterialGet(string matId)
	{
		CreateMat(matId);
		SetBag();
	}

	private void OnMaterialGetFinish()
	{
		SetBag();
		SetKuro();
		// The tutorial's instant steps end with a full bag, bought or filled by itself; an instant
		// confirm still open has nothing left to buy.
		if (!GameManager.Instance.PlayedTutorial && SceneManager.Instance.IsSceneActive("Confirm")) {
			SceneManager.Instance.Close(true);
		}
		SSTutorialManager.Instance.NextState(State.FoundTori5);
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

	/// <summary>
	/// The MapFan key ships with the game as a text resource. Without one every map request is
	/// refused (TIME_OUT).
	/// </summary>
	public static IEnumerator GetAccessKey()
	{
		TextAsset key = Resources.Load<TextAsset>("MapFanKey");
		Key = (key != null) ? key.text.Trim() : string.Empty;
		yield break;
	}

#endregion

#region Public

	/// <summary>
	/// Asks the device where it is; the address service names the place and calls back
	/// OnGetLocationSuccess and OnGetLocationInfoSuccess. The button stays off until then or until
	/// the wait runs out, also after a notice that comes at once (no key).
	/// </summary>
	public void CheckIn(bool checkByDebug, bool notMoving)
	{
		SetCheckIn(false);
		hasShownErrorPopup = false;
		m_NotMoving = notMoving;
		SetTimeOutForLoad(7.0f);
		m_MapFan.GetLocation(m_LabelCity, checkByDebug);
	}

	/// <summary>
	/// Gives up on the check-in after the given seconds, with a TIME_OUT notice: the only one when
	/// the location service is off or the address cannot be found.
	/// </summary>
	public void SetTimeOutForLoad(float seconds)
	{
		m_TimeOut = seconds;
		StopCoroutine("IETimeOutForLoad");
		StartCoroutine("IETimeOutForLoad");
	}

	public void OnGetLocationSuccess(float lat, float lon)
	{
		StopCoroutine("IETimeOutForLoad");
		// The current place stays until the new one is named: the distance needs it.
		m_NewLoc = new SelfLoc(lat, lon);
	}

	/// <summary>
	/// The new place is the current city. A drive from far enough away fills the fever gauge and
	/// plays on the Anime screen, after which the map shows the new place; the first check-in has
	/// nowhere to come from.
	/// </summary>
	public void OnGetLocationInfoSuccess(string city, string detailAddress)
	{
		StopCoroutine("IETimeOutForLoad");
		SetCheckIn(true);

		SelfLoc prevLoc = CurrentLoc;
		SelfMapLogic.SetCurrentCity(city, m_NewLoc);
		SelfMapLogic.AddLocation(city + detailAddress, m_NewLoc);
		m_LabelCity.text = city;

		float km = (prevLoc != null) ? Global.ToKm(m_NewLoc - prevLoc) : 0f;
		if (km < Default.DEFAULT_MIN_MOVING_DISTANCE) {
			GameManager.Instance.Save();
			if (prevLoc != null) {
				PopUp.Notify(Global.L(LocalizeKey.NO_MOVING), "img-error");
			}
			m_MapFan.GetMap();
			m_MapFan.CheckSouvenir();
			return;
		}

		float from = SelfMapLogic.GetPercentFever();
		float to = SelfMapLogic.AddKmToFever(km, m_NotMoving);
		GameManager.Instance.Save();

		m_Moved = true;
		SceneManager.Instance.Screen("Anime", new AnimeData(AnimeType.MOVING, new MovingData(from, to, km)));
	}

	/// <summary>
	/// The map is blank while its image loads.
	/// </summary>
	public void SetMapTransparent()
	{
		mapTileNear.alpha = 0f;
	}

	/// <summary>
	/// Ends a load, loaded or not; MapFanController gives the notice of a failed one.
	/// </summary>
	public void CheckMapLoadComplete()
	{
		mapTileNear.alpha = 1f;
	}

	/// <summary>
	/// The "2" sprites mark a network whose share still gives its bonus in this 8-hour window.
	/// </summary>
	public void SetShareIcon()
	{
		m_SpriteFb.spriteName = SchemeManager.FacebookShareBonusAvailable() ? "btn-facebook2" : "btn-facebook";
		m_SpriteTw.spriteName = SchemeManager.TwitterShareBonusAvailable() ? "btn-twitter2" : "btn-twitter";
	}

	/// <summary>
	/// Called as the Anime screen hides, before the map is shown again. After a drive or the start
	/// of a trip the map needs a new image (OnSet loads it, as nothing can start while the map is
	/// hidden); the return from a trip gets its previous one back (SetPreviousMap).
	/// </summary>
	public void AnimeSceneEnd()
	{
		if (m_Moved || SelfMoveLogic.IsFeverNow()) {
			m_LoadMap = true;
		}
	}

	/// <summary>
	/// The trip is over and the truck is home: the map gets back the last image saved outside a
	/// trip.
	/// </summary>
	public void SetPreviousMap()
	{
		SelfMoveLogic.SetMovingToNormal();
		GameManager.Instance.Save();

		Texture2D texture = SpecialTelescopeManager.LoadTexture2DFromPNG("MapMerge");
		if (texture != null) {
			texture.name = "MapMerge";
			mapTileNear.mainTexture = texture;
			mapTileNear.alpha = 1f;
		} else if (CurrentLoc != null) {
			m_MapFan.GetMap();
		}
	}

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
		SetCar();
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


	/// <summary>
	/// With the gauge full, a trip to a country: the Anime screen plays it, the fever music plays
	/// until it is over.
	/// </summary>
	public void StartFever()
	{
		if (!SelfMapLogic.IsFeverReady() || SelfMoveLogic.IsFeverNow()) {
			PopUp.Notify(Global.L(DataError.FEVER_NOT_READY), "img-error");
			return;
		}
		SelfMapLogic.StartFever();
		GameManager.Instance.Save();

		SceneManager.Instance.SetGlobalBgm(SelfMoveLogic.IsFeverSpecial() ? "bgmFeverSp" : "bgmFever");
		SceneManager.Instance.Screen("Anime", new AnimeData(AnimeType.FEVER));
	}

	/// <summary>
	/// Queues a full bag of materials; the MapManager finds them one by one.
	/// </summary>
	public void Collect()
	{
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
		PopUp.Confirm(Global.L(LocalizeKey.DO_YOU_WANT_TO_BUY_WITH_GEM, gem), () => {
			err = SelfMapLogic.InstantFullBag();
			if (err != DataError.NO_ERROR) {
				PopUp.ConfirmMapNoGem(Global.L(err), () => {
					SceneManager.Instance.PopUp("GemStore");
				});
			} else {
				SoundManager.Instance.PlaySE("se-nyancoin-use");
				GoogleAnalyticsBridge.SendEvent(
					Localization.instance.Get(LocalizeKey.ACTION),
					Localization.instance.Get(LocalizeKey.GA_INSTANT_BAG_FULL)
				);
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
			text = quantity + Global.L(LocalizeKey.G_GET);
		} else if (id == Default.DEFAULT_GEM_ID) {
			text = Global.L(LocalizeKey.YOU_GOT_GEMS, quantity);
		} else {
			text = Global.L(LocalizeKey.YOU_GOT_MATERIALS, quantity, Mat.GetById(id).Name);
		}
		PopUp.NotifyGetGift(text);
	}

#endregion
#endregion
}
