/*
 * Shows one coupon with its special telescope offer and lets the player buy the telescope.
 * CouponPopupInfo carries the CouponData and whether buying is allowed. OnSet keeps the data in
 * _data, fills the labels, starts two image downloads whose callbacks fill the textures later, and
 * enables or greys out the buy button. A purchase passes through a store confirmation,
 * SpecialTelescopeManager's purchase check and a switch to the Map screen. Half a second later, a
 * share popup is opened from _data and the downloaded telescope texture.
 */
using UnityEngine;
using System;
using Prime31;

/// <summary>
/// The setters are protected, so outside code can set both values only through the constructor.
/// </summary>
public class CouponPopupInfo
{
    public CouponData Data { get; protected set; }

    public bool BuyEnable { get; protected set; }

    public CouponPopupInfo(CouponData data, bool buyEnable)
    {
        Data = data;
        BuyEnable = buyEnable;
    }
}

public class CouponController : SSController
{
    [SerializeField]
    private UITexture couponImage;

    [SerializeField]
    private UILabel lblLocationName;

    [SerializeField]
    private UITexture sTeleImage;

    [SerializeField]
    private UILabel sTeleDescription;

    [SerializeField]
    private BoxCollider btnBuyCollider;

    [SerializeField]
    private UIButton btnBuy;

    private CouponData _data;
    public const float IMAGE_MAX_SIZE = 100.0f;
    public const string SHARE_ICON_FILE_NAME = "coupon_scope";
    public override void Awake()
    {
        BgmType = Bgm.SAME;
        BgmName = string.Empty;
        IsCache = true;
    }

    public override void OnSet(System.Object dataInfo)
    {
        // The controller is cached and reused, so the textures are cleared first; otherwise the
        // previous coupon's pictures would stay visible until the new downloads finish.
        sTeleImage.mainTexture = null;
        couponImage.mainTexture = null;

        //Setup data
        CouponPopupInfo popupInfo = (CouponPopupInfo)dataInfo;
        CouponData data = popupInfo.Data;
        _data = data;
        if (popupInfo.BuyEnable)
        {
            lblLocationName.text = data.locationName;
        }
        else
        {
            lblLocationName.text = Global.L("coupon_can_not_buy");
        }

        //Download coupon image
        StoreCouponManager.Instance.DownloadImage(data.coupon_img, (resultTexture) =>
        {
            couponImage.mainTexture = resultTexture;
        });

        //Download special telescope image
        StoreCouponManager.Instance.DownloadImage(data.spscope_img,(resultTexture) =>
        {
            sTeleImage.mainTexture = resultTexture;
            sTeleImage.MakePixelPerfect();
            // Scales the longer side down to IMAGE_MAX_SIZE and keeps the aspect ratio. A 200x150
            // image gives maxSide 200 and becomes 100x75; an image whose sides are 100 or less
            // keeps the native size set by MakePixelPerfect.
            float maxSide = sTeleImage.width <= sTeleImage.height ? sTeleImage.height : sTeleImage.width;
            if (maxSide > IMAGE_MAX_SIZE)
            {
                sTeleImage.width = Mathf.RoundToInt((sTeleImage.width * IMAGE_MAX_SIZE)/maxSide);
                sTeleImage.height = Mathf.RoundToInt((sTeleImage.height * IMAGE_MAX_SIZE) / maxSide);
            }
        });
        
        //Setup special telescope description
        var specialScopeData = StoreSpscope.GetDataById(data.spscope_id);
        // Without a matching special scope entry, the description keeps whatever text it already
        // had.
        if (specialScopeData != null)
        {
            // The name gets an NGUI color tag. The price is formatted with group separators (N0)
            // and substituted into the store description.
            sTeleDescription.text = "[AA0000]" + data.spscope_name + "\n" + StoreLabelTool.Change(specialScopeData.DescriptionStore, new object[] { data.spscope_price.ToString("N0") });
        }

        //setup button
        btnBuyCollider.enabled = popupInfo.BuyEnable;
        btnBuy.UpdateColor(popupInfo.BuyEnable, true);
    }

    private void OnOkTap()
    {
        SoundManager.Instance.PlaySE("seBtn", 1.0f);
        SceneManager.Instance.Close(false);
    }

    private void OnBuySpecialTelescopeButtonTap()
    {
        SoundManager.Instance.PlaySE("seBtn", 1.0f);
        PopUp.ConfirmStore(Global.L("do you want to buy"), () =>
        {
            // Only NO_ERROR continues; any other DataError is shown as a localized error notice.
            var result = SpecialTelescopeManager.Instance.SpecialTelePurchased(_data.spscope_id, _data.spscope_price);
            if (result == DataError.NO_ERROR)
            {
                // The as-cast yields null if the texture is missing or is not a Texture2D.
                SpecialTelescopeManager.Instance.PurchaseCoupon(sTeleImage.mainTexture as Texture2D);

                SceneManager.Instance.Screen("Map", null, (ctrl) =>
                {
                    var ctlr = (MapSceneController)ctrl;
                    ctlr.BuySpecialTeleSuccess();
                    // Schedules the share popup by name on this controller, half a second after
                    // the Map screen has opened.
                    Invoke("ShareAboutPurchasedSpecialTele", 0.5f);
                });

                GoogleAnalyticsBridge.SendEvent(Localization.instance.Get("ga_buy_coupon_telescope"), Localization.instance.Get("ga_buy_coupon_telescope") + " ID:" + SpecialTelescopeManager.Instance.currentPurchasedSpecialTele.Id);
            }
            else
            {
                PopUp.Notify(Global.L(result), "img-error");
            }
        });
    }

    private void ShareAboutPurchasedSpecialTele() {
        // This selects the Texture overload with showShareButton true and disableSharingBonus
        // true. spscope_img travels as the share data's imageUrl.
        PopUp.Share(_data.share_text, sTeleImage.mainTexture, null, true, true, false, _data.spscope_img);
    }

    private void OnCouponImageTap()
    {
        // A url of "." is treated like an empty one and opens nothing.
        if (!string.IsNullOrEmpty(_data.url) && _data.url != ".")
        {
            Application.OpenURL(_data.url);
        }
    }
}
