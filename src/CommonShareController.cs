/*
 * Runs the Facebook and Twitter buttons of the share popup and grants a gem bonus when a share
 * finishes. A click subscribes completion handlers on the Prime31 managers, then passes control to
 * the base class's HandleFbClick or HandleTwClick. The success, failure or composer callback
 * grants the bonus if it is still open, and ShareComplete then refreshes the button sprites and
 * removes the handlers. The flags getBonusFb and getBonusTw hold the claimed state read by
 * GetBonus, SetShareIcon and the availability checks, and OnDisable clears them. The message and
 * image path overrides build the shared text and picture from static fields on
 * PopupShareController.
 */
using System;
using Prime31;
using UnityEngine;

public class CommonShareController : ShareController
{
	public CommonShareController() {}

    [SerializeField]
    private UISprite sprFacebookButton;

    [SerializeField]
    private UISprite sprTwitterButton;

    /// <summary>
    /// The {0} placeholder receives the bonus amount passed to GetBonus.
    /// </summary>
    private const string BONUS_TEXT = "{0}にゃんコバンゲット！！！";

    /// <summary>
    /// Set once a bonus has been granted during this opening of the popup. DisableShareBonus sets
    /// both flags together, so a Facebook bonus also closes the Twitter one.
    /// </summary>
    private bool getBonusFb = false;
    private bool getBonusTw = false;

    public static string SharePath { get { return "https://mb.api.cloud.nifty.com/2013-09-01/applications/YOUR_APP_KEY/publicFiles/"; } }
	
	private void Start()
	{
	}
	
	private void Update()
	{
	}

    protected override void OnEnable()
    {
        base.OnEnable();
        // Redraws the buttons so they match the flags, which OnDisable cleared the last time the
        // popup closed.
        SetShareIcon();
    }

    /// <summary>
    /// Resetting here lets each opening of the popup offer the share bonus again. A share still
    /// pending when the popup closes no longer reaches it.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        getBonusFb = false;
        getBonusTw = false;
        UnsetSNSEvent();
    }

    /// <summary>
    /// All three networks get the same text. No separator is inserted between the message and the
    /// link that follows it.
    /// </summary>
    protected override string MessageFb()
    {
        return PopupShareController.message + "http://share.example/kochineko2\n#こちネコ #ネコ屋台 #kochineko";
    }

    protected override string MessageTw()
    {
        return PopupShareController.message + "http://share.example/kochineko2\n#こちネコ #ネコ屋台 #kochineko";
    }

    protected override string MessageLine()
    {
        return PopupShareController.message + "http://share.example/kochineko2\n#こちネコ #ネコ屋台 #kochineko";
    }

    protected override void OnFbClick()
    {
        // Handlers are added on each click and removed in ShareComplete or when the popup closes.
        SetSNSEvent();
        HandleFbClick(true);
    }

    protected override void OnTwClick()
    {
        SetSNSEvent();
        HandleTwClick(true);
    }

    public void SetSNSEvent()
    {
        // A click that never completed left its handlers; they are added once.
        UnsetSNSEvent();
        FacebookManager.shareDialogSucceededEvent += facebookShareComplete;
        FacebookManager.shareDialogFailedEvent += shareDialogFailed;
        TwitterManager.requestDidFinishEvent += twitterShareComplete;
    }

    /// <summary>
    /// Removing a handler that is not subscribed leaves the event unchanged, so SetSNSEvent and
    /// OnDisable can call this unconditionally.
    /// </summary>
    public void UnsetSNSEvent()
    {
        FacebookManager.shareDialogSucceededEvent -= facebookShareComplete;
        FacebookManager.shareDialogFailedEvent -= shareDialogFailed;
        TwitterManager.requestDidFinishEvent -= twitterShareComplete;
    }

    void facebookShareComplete(string postId)
    {
        // With a null or empty post id the bonus is skipped, but ShareComplete still runs to
        // restore the icons and drop the handlers.
        if (!string.IsNullOrEmpty(postId))
        {
            GetBonus(1, true);
        }
        ShareComplete();
    }

    void twitterShareComplete(object obj)
    {
        // Any finished Twitter request grants the bonus; the result object is not inspected.
        GetBonus(1, false);
        ShareComplete();
    }

    void shareDialogFailed(P31Error err)
    {
        // Besides showing the error, this also removes the handlers, so the next click subscribes
        // them afresh.
        PopUp.Notify("Failed." + err.message , "img-error");
        ShareComplete();
    }

    void ComposerCallBack(string response)
    {
        // Only a response text that contains post_id counts as a completed post.
        if (response.Contains("post_id"))
        {
            GetBonus(1, true);
        }
        ShareComplete();
    }

    public bool FacebookShareBonusAvailable()
    {
        return !getBonusFb;
    }

    public bool TwitterShareBonusAvailable()
    {
        return !getBonusTw;
    }

    /// <summary>
    /// bonusNumber is the gem amount. For example, GetBonus(1, true) shows the notice with 1, adds
    /// 1 gem, saves and then marks both networks as claimed. A later call for either network
    /// returns at the guard.
    /// </summary>
    private void GetBonus(int bonusNumber, bool isFacebook)
    {
        if (isFacebook && getBonusFb) { return; }
        if (!isFacebook && getBonusTw) { return; }

        PopUp.Notify(string.Format(BONUS_TEXT, bonusNumber), "img-note-jem-get");
        SelfCommonLogic.UpdateGem(bonusNumber);
        SelfCommonLogic.Save();

        DisableShareBonus();
    }

    private void ShareComplete()
    {
        SetShareIcon();
        UnsetSNSEvent();
    }

    /// <summary>
    /// A button whose bonus is still open uses the sprite with the 2 suffix; a claimed one falls
    /// back to the plain sprite.
    /// </summary>
    private void SetShareIcon()
    {
        if (this.FacebookShareBonusAvailable())
        {
            this.sprFacebookButton.spriteName = "btn-facebook2";
        }
        else
        {
            this.sprFacebookButton.spriteName = "btn-facebook";
        }

        if (this.TwitterShareBonusAvailable())
        {
            this.sprTwitterButton.spriteName = "btn-twitter2";
        }
        else
        {
            this.sprTwitterButton.spriteName = "btn-twitter";
        }
    }

    /// <summary>
    /// Claims both bonuses at once and redraws the icons straight away, without granting any gems.
    /// </summary>
    public void DisableShareBonus()
    {
        this.getBonusFb = true;
        this.getBonusTw = true;
        this.SetShareIcon();
    }

    protected override string ImagePath()
    {
        // Without an explicit URL, the picture is looked up under SharePath. For example,
        // imageFileName "abc" gives SharePath followed by "abc.jpg".
        if (string.IsNullOrEmpty(PopupShareController.ImageUrl)) {
            return SharePath + PopupShareController.imageFileName + ".jpg";
        }
        return PopupShareController.ImageUrl;
    }
}
