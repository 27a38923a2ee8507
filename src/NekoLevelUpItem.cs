/*
 * Requirement row that shows a material or food sprite with a "current/required" count. The count
 * is black when met and orange-red when short.
 */
using UnityEngine;

public class NekoLevelUpItem : MonoBehaviour 
{
#region Variables

    [SerializeField]
    private UIAtlas m_FoodAtlas;
    [SerializeField]
    private UIAtlas m_MatAtlas;

    [SerializeField]
    private UISprite m_SpriteFood;
    [SerializeField]
    private UILabel m_LabelQuantity;
        
#endregion

#region Methods
#region Public
    public void Set(ItemType type, string itemId, int require, long current)
    {
        // Materials and foods come from separate atlases and use different scale and offset; any
        // other type leaves the sprite as it was.
        switch (type)
        {
            case ItemType.MAT:
                m_SpriteFood.atlas = m_MatAtlas;
                m_SpriteFood.spriteName = Global.MatSpriteNameById(itemId);
                m_SpriteFood.MakePixelPerfect();
                m_SpriteFood.transform.localScale = Vector3.one * 0.7f;
                m_SpriteFood.transform.localPosition = new Vector3(-43, 7, 0);
                break;
            case ItemType.FOOD:
                m_SpriteFood.atlas = m_FoodAtlas;
                m_SpriteFood.spriteName = Global.FoodSpriteNameById(itemId);
                m_SpriteFood.MakePixelPerfect();
                m_SpriteFood.transform.localScale = Vector3.one * 0.4f;
                m_SpriteFood.transform.localPosition = new Vector3(-43, 0, 0);
                break;
        }
        // With current 2 and require 5, the text reads "2/5", and 2 < 5 makes it orange-red.
        m_LabelQuantity.text = current + "/" + require;
        if (current >= require)
        {
            m_LabelQuantity.color = Color.black;
        }
        else
        {
            // This is RGB 250, 58, 0 on the 0–255 scale, converted to Color's 0–1 range.
            m_LabelQuantity.color = new Color(250f / 255f, 58f / 255f, 0f / 255f);
        }
    }
#endregion
#endregion
}
