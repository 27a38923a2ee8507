/*
 * Shows one souvenir cat entry and opens a share popup for it when tapped. Set reads the unlock
 * flag from PlayerPrefs under "collection_neko" plus the id. A positive value shows the sprite in
 * full colour; anything else blacks it out and blocks the tap. An entry whose name equals
 * COMPLETE_NAME shows stars instead of its name. DebugUnlock shows the entry unlocked without
 * writing the stored flag.
 */
using UnityEngine;

public class Souvenir : PageItem
{
    [SerializeField] private UISprite sprite;
    [SerializeField] private UILabel label;
    private CollectionNekoData data;
    private bool isLocked;
    public const string COMPLETE_NAME = "complete";
    private const string COMPLETE_DISPLAY_NAME = "★★★";

    public void Set(CollectionNekoData souvenirData)
    {
        data = souvenirData;

        // A null entry leaves the label, sprite and lock state as they were.
        if(data != null)
        {
            if (data.Name == COMPLETE_NAME)
            {
                label.text = COMPLETE_DISPLAY_NAME;
            }
            else
            {
                label.text = data.Name;
            }
            var unlocked = PlayerPrefs.GetInt("collection_neko" + data.Id, 0);
            sprite.spriteName = Global.SouvenirNekoSpriteNameById(souvenirData.Id);
            // Resizes the sprite to the native size of the newly chosen image, since entries use
            // different sprites.
            sprite.MakePixelPerfect();

            if(unlocked > 0)
            {
                sprite.color = new Color(1, 1, 1, 1);
                isLocked = false;
            }
            else
            {
                sprite.color = new Color(0, 0, 0, 1);
                isLocked = true;
            }
        }
    }

    public void DebugUnlock()
    {
        if(data != null)
        {
            if (data.Name == COMPLETE_NAME)
            {
                label.text = COMPLETE_DISPLAY_NAME;
            }
            else
            {
                label.text = data.Name;
            }
            sprite.color = new Color(1, 1, 1, 1);
            isLocked = false;
        }
    }

    private void OnClick()
    {
        // Only unlocked entries open the share popup.
        if (!isLocked)
        {
            PopUp.Share(data.ShareText,
                Global.SouvenirNekoSpriteNameById(data.Id),
                null, true, true, true, string.Empty);
        }
    }
}
