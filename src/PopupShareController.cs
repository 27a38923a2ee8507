/*
 * Share popup that shows a message and an optional picture scaled to fit a 140-unit box. It
 * toggles the share buttons, the share bonus stamp and one of two backgrounds from the passed
 * PopupShareData. It also stores the text, image URL and image file name in static fields.
 */
using UnityEngine;

public class PopupShareController : SSController
{
#region Constants

    public const float IMAGE_MAX_SIZE = 140f;

#endregion

#region Variables

    /// <summary>
    /// These are static, so they hold the values of the last shown share across all instances.
    /// </summary>
    static public string ImageUrl;
    static public string message;
    static public string imageFileName;

#region Serialize

    [SerializeField]
    private UITexture m_Image;
    [SerializeField]
    private UILabel m_Label;
    [SerializeField]
    private UISprite sprBackgroundItem;
    [SerializeField]
    private UISprite sprBackgroundNeko;
    [SerializeField]
    private GameObject shareButtonGroup;
    [SerializeField]
    private CommonShareController shareController;

    [SerializeField]
    private GameObject ObjNewStamp;

#endregion

#endregion
    
#region Methods
#region Override


    public override void Awake()
    {
        BgmType = Bgm.SAME;
        BgmName = string.Empty;
        IsCache = true;
    }

    public override void OnSet(object data)
    {
        SoundManager.Instance.PlaySE("se_share_popup", 1.0f);
        PopupShareData shareData = (PopupShareData)data;
        m_Label.text = shareData.Text;
        message = shareData.Text;
        ImageUrl = shareData.ImageUrl;

        // The cached popup drops the previous share's picture first.
        imageFileName = shareData.Image;
        m_Image.mainTexture = null;
        if (!string.IsNullOrEmpty(shareData.Image))
        {
            // A picture loaded from resources is replaced when TextureImage is also given.
            m_Image.mainTexture = Resources.Load<Texture2D>(shareData.Image);
        }
        if (shareData.TextureImage != null)
        {
            m_Image.mainTexture = shareData.TextureImage;
        }

        // The size is first reset to the texture's native size, then scaled down if needed.
        m_Image.MakePixelPerfect();

        float maxValue = m_Image.width <= m_Image.height ? m_Image.height : m_Image.width;

        if (maxValue > IMAGE_MAX_SIZE)
        {
            // The aspect ratio is kept: a 280×200 image has a max side of 280, so it becomes
            // 140×100.
            m_Image.width = Mathf.RoundToInt((m_Image.width * IMAGE_MAX_SIZE) / maxValue);
            m_Image.height = Mathf.RoundToInt((m_Image.height * IMAGE_MAX_SIZE) / maxValue);
        }
        

        // With no texture, the image object is hidden.
        m_Image.gameObject.SetActive(m_Image.mainTexture != null);

        shareButtonGroup.SetActive(shareData.ShowShareButton);

        // The stamp is turned back on each time because the cached popup may have hidden it for a
        // previous share.
        ObjNewStamp.SetActive(true);
        if(shareData.DisableSharingBonus)
        {
            ObjNewStamp.SetActive(false);
            // The share controller is also told to withhold the bonus.
            shareController.DisableShareBonus();
        }

        // Exactly one of the two backgrounds is active.
        sprBackgroundItem.gameObject.SetActive(!shareData.NekoBackground);
        sprBackgroundNeko.gameObject.SetActive(shareData.NekoBackground);
    }

#endregion

#region Private

    private void OnOkTap()
    {
        SoundManager.Instance.PlaySE("seBtn");
        SceneManager.Instance.Close();
    }
    #endregion
#endregion
}
