/*
 * Single food row in the line-up list that shows a sprite and quantity and reports its food id to
 * a listener when tapped.
 */
using UnityEngine;

public class LineUpFood : MonoBehaviour
{
#region Variables
    
    [SerializeField]
    private UISprite m_Sprite;
    [SerializeField]
    private UILabel m_LabelQuantity;

    private string m_Id;

#endregion

#region Delegate

    public delegate void OnSelectFoodDelegate(string id);

#endregion

#region Event

    public OnSelectFoodDelegate onSelectFood;

#endregion

#region Methods
#region Public

    public void Set(string id, long quantity)
    {
        m_Id = id;
        m_Sprite.spriteName = Global.FoodSpriteNameById(id);
        m_LabelQuantity.text = quantity.ToString();
    }

#endregion
    
#region Private

    private void OnTap()
    {
        // When no listener is attached, a tap does nothing.
        if (onSelectFood != null)
        {
            onSelectFood(m_Id);
        }
    }

#endregion

#endregion
}
