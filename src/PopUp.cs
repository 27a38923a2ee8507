/*
 * Static helpers that open the named popups through SceneManager and pass each one its data
 * object. Notify and Share run their optional Action from the callback given as PopUp's last
 * argument. Confirm uses the third argument to attach onOkTap to the created ConfirmController.
 * NotifySold hands the opened NotifySoldController to its callback. Most other methods only choose
 * a sprite name for Notify or Confirm.
 */
using System;
using UnityEngine;

public class PopUp
{
	public delegate void OnOkTap();
	public delegate void OnOkTapSold(NotifySoldController c);

	public static void Notify(string text, string image = "img-error", Action callback = null)
	{
		SceneManager.Instance.PopUp("Notify", new NotifyData(text, image), null, (ctrl) =>
		{
			// A null callback is allowed; the callback then does nothing.
			if (callback != null)
			{
				callback();
			}
		});
	}

	public static void Coupon(CouponPopupInfo data)
	{
		SceneManager.Instance.PopUp("Coupon", data);
	}

	/// <summary>
	/// This overload takes a sprite name for the picture.
	/// </summary>
	public static void Share(string text, string image = "", Action onClose = null, bool showShareButton = true, bool disableSharingBonus = false, bool nekoBackground = false, string imageUrl = "")
	{
		// Share popups open only after the tutorial has been played; otherwise the call does
		// nothing and onClose never runs.
		if (GameManager.Instance.PlayedTutorial)
		{
			SceneManager.Instance.PopUp("Share", new PopupShareData(text, image, showShareButton, disableSharingBonus, nekoBackground, imageUrl), null, (ctrl) =>
			{
				if (onClose != null)
				{
					onClose();
				}
			});
		}
	}

    /// <summary>
    /// This overload takes a texture and leaves the sprite name empty.
    /// </summary>
    public static void Share(string text, Texture image, Action onClose = null, bool showShareButton = true, bool disableSharingBonus = false, bool nekoBackground = false , string imageUrl = "")
    {
        if (GameManager.Instance.PlayedTutorial)
        {
            SceneManager.Instance.PopUp("Share", new PopupShareData(text, image, showShareButton, disableSharingBonus, nekoBackground, imageUrl), null, (ctrl) =>
            {
                if (onClose != null)
                {
                    onClose();
                }
            });
        }
    }

    /// <summary>
    /// This overload carries both a sprite name and a texture.
    /// </summary>
    public static void Share(string text ,string imageName, Texture image, Action onClose = null, bool showShareButton = true, bool disableSharingBonus = false, bool nekoBackground = false, string imageUrl = "")
    {
        if (GameManager.Instance.PlayedTutorial)
        {
            SceneManager.Instance.PopUp("Share", new PopupShareData(text, imageName, image, showShareButton, disableSharingBonus, nekoBackground, imageUrl), null, (ctrl) =>
            {
                if (onClose != null)
                {
                    onClose();
                }
            });
        }
    }

    public static void ShowLogin()
    {
        SceneManager.Instance.PopUp("Login");
    }

    public static void NotifyMapNoGem(string text)
	{
		Notify(text, "img-map-no-coin");
	}

	public static void NotifyProcNoGem(string text)
	{
		Notify(text, "img-proc-no-coin");
	}

	public static void NotifyGetGem(string text)
	{
		Notify(text, "img-note-jem-get");
	}

	public static void NotifyGetGift(string text)
	{
		Notify(text, "img-lobi-gift");
	}

	public static void NotifyProcNoMat(string text)
	{
		Notify(text, "img-proc-no-material");
	}

	public static void NotifyOrderNoFood(string text)
	{
		Notify(text, "img-shop-no-food");
	}

	public static void NotifyOrderSold(string text)
	{
		Notify(text, "img-order-sold");
	}

	public static void Confirm(string text, ConfirmController.OnOkTapDelegate onOkTap, string image = "img-nyancoin")
	{
		// The lambda receives the created controller so onOkTap can be attached; onCancelTap is
		// left unset.
		SceneManager.Instance.PopUp("Confirm", new NotifyData(text, image), (ctrl) =>
		{
			ConfirmController c = (ConfirmController)ctrl;
			c.onOkTap = onOkTap;
		});
	}

	public static void ConfirmStore(string text, ConfirmController.OnOkTapDelegate onOkTap)
	{
		Confirm(text, onOkTap, "img-shop-register");
	}

    public static void ConfirmProcExtend(string text, ConfirmController.OnOkTapDelegate onOkTap)
    {
        Confirm(text, onOkTap, "img-proc-extension");
    }

    public static void ConfirmMapNoGem(string text, ConfirmController.OnOkTapDelegate onOkTap)
	{
		Confirm(text, onOkTap, "img-map-no-coin");
	}

	public static void ConfirmProcNoGem(string text, ConfirmController.OnOkTapDelegate onOkTap)
	{
		Confirm(text, onOkTap, "img-proc-no-coin");
	}

	public static void ConfirmGiveUpOrder(string text, ConfirmController.OnOkTapDelegate onOkTap)
	{
		// Passes an empty sprite name instead of the img-nyancoin default.
		Confirm(text, onOkTap, string.Empty);
	}

	public static void NotifySold(int gold, OnOkTapSold onOkTap = null)
	{
		NotifySoldMessage message = new NotifySoldMessage(gold);
		PopUpData data = new PopUpData(message, true, false);
		SceneManager.Instance.PopUp("NotifySold", data, null, (ctrl) =>
		{
			NotifySoldController c = (NotifySoldController)ctrl;
			if (onOkTap != null)
			{
				onOkTap(c);
			}
		});
	}

    public static void NekoLevelUp(NekoType nekoType)
    {
        PopUpData data = new PopUpData(nekoType, false, true);
        SceneManager.Instance.PopUp("NekoLevelUp", data);
    }

    public static void Tutorial()
    {
        SceneManager.Instance.PopUp("Tutorial");
    }
}
