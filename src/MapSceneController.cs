using System;
using System.Collections;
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
	public void BuySpecialTeleSuccess() { }
	public void TelescopeLevelUp() { }
	public void BagLevelUp() { }
	public void CarLevelUp() { }
	public void StartFever() { }
	public void CheckIn(bool a, bool b) { }
	public void Collect() { }
	public void Cancel() { }
	public void Instant() { }
	public void TakeMat(MapMat mat) { }
	public void TakeGift() { }

#endregion
#endregion
}
