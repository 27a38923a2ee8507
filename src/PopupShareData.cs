/*
 * Holds the data for the Share popup, built by the PopUp.Share overloads. The three constructors
 * differ only in the picture: a sprite name with no texture, a texture with an empty sprite name,
 * or both. The flags and the image URL are copied unchanged. The setters are protected, so the
 * values can change after construction only from a subclass.
 */
using UnityEngine;
using Prime31;

public class PopupShareData
{
	public string Text { get; protected set; }
	public string Image { get; protected set; }
    public Texture TextureImage { get; protected set; }
	public bool ShowShareButton { get; protected set; }
	public bool DisableSharingBonus { get; protected set; }
	public bool NekoBackground { get; protected set; }
    public string ImageUrl { get; protected set; }

	/// <summary>
	/// The default sprite img_border is the same as NotifyData's default.
	/// </summary>
	public PopupShareData(string text, string image = "img_border", bool showShareButton = true, bool disableSharingBonus = false, bool nekoBackground = false, string imageUrl = "" )
	{
		Text = text;
		Image = image;
        TextureImage = null;
		ShowShareButton = showShareButton;
		DisableSharingBonus = disableSharingBonus;
        NekoBackground = nekoBackground;
        ImageUrl = imageUrl;
	}

    public PopupShareData(string text, Texture image, bool showShareButton = true, bool disableSharingBonus = false, bool nekoBackground = false, string imageUrl = "")
    {
        Text = text;
        Image = string.Empty;
        TextureImage = image;
        ShowShareButton = showShareButton;
        DisableSharingBonus = disableSharingBonus;
        NekoBackground = nekoBackground;
        ImageUrl = imageUrl;
    }

    public PopupShareData(string text, string imageName, Texture image, bool showShareButton = true, bool disableSharingBonus = false, bool nekoBackground = false, string imageUrl = "")
    {
        Text = text;
        Image = imageName;
        TextureImage = image;
        ShowShareButton = showShareButton;
        DisableSharingBonus = disableSharingBonus;
        NekoBackground = nekoBackground;
        ImageUrl = imageUrl;
    }
}
