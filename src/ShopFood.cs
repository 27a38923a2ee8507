/*
 * Shows a food sprite for the given id at the given draw depth.
 */
using UnityEngine;

public class ShopFood : MonoBehaviour
{
    [SerializeField]
    private UISprite m_Sprite;

    public void Set(string id, int depth)
    {
        m_Sprite.spriteName = Global.FoodSpriteNameById(id);
        m_Sprite.depth = depth;
    }
}
