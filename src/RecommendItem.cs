/*
 * Shows one recommended app with its sprite, name, description and gem bonus. When tapped it
 * passes itself to onTap.
 */
using UnityEngine;

public class RecommendItem : MonoBehaviour
{
    [SerializeField]
    private UISprite m_Image;
    [SerializeField]
    private UISprite m_SpriteBonus;
    [SerializeField]
    private UILabel m_LabelName;
    [SerializeField]
    private UILabel m_LabelDescription;
    [SerializeField]
    private UILabel m_LabelBonus;

    public OnTapDelegate onTap;

    public string Id { get; protected set; }

    public void Set(string id)
    {
        Id = id;

        var data = Recommend.GetDataById(id);

        m_Image.spriteName = Global.AppSpriteNameById(id);
        m_LabelName.text = data.AppName;
        m_LabelDescription.text = data.AppDescription;
        m_LabelBonus.text = data.Gem.ToString();

        // Alpha is reset on every Set so a reused item does not keep the dimmed state. An already
        // claimed bonus is drawn at half alpha and shows 0 gems.
        m_SpriteBonus.alpha = 1f;
        if (SelfSettingLogic.IsGotBonus(id))
        {
            m_SpriteBonus.alpha = 0.5f;
            m_LabelBonus.text = "0";
        }
    }

    private void OnTap()
    {
        if (onTap != null)
        {
            onTap(this);
        }
    }

    public delegate void OnTapDelegate(RecommendItem item);
}
