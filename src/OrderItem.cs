/*
 * Order requirement row with the food sprite and "current/required" text, black when met and
 * orange-red when short.
 */
using UnityEngine;

public class OrderItem : MonoBehaviour 
{
#region Variables
	
	[SerializeField]
	private UISprite m_SpriteFood;
	[SerializeField]
	private UILabel m_LabelQuantity;
		
#endregion
	
#region Methods
#region Public
	public void Set(string foodId, int require, long current)
	{
		m_SpriteFood.spriteName = 
			Global.FoodSpriteNameById(foodId);

		if (current >= require)
		{
			m_LabelQuantity.color = Color.black;
		}
		else
		{
			// This is RGB 250, 58, 0 on the 0–255 scale, converted to Color's 0–1 range.
			m_LabelQuantity.color = new Color(250f / 255f, 58f / 255f, 0f / 255f);
		}

		m_LabelQuantity.text = current + "/" + require;
	}
#endregion
#endregion
}
