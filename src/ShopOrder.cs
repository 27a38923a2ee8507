/*
 * An order widget for one slot. Refresh toggles the check mark from IsOrderEnough and shows the
 * image of the highest-numbered food in the order. Tapping reports the widget through onTap.
 */
using UnityEngine;

public class ShopOrder : MonoBehaviour
{
    public string SlotId { get; protected set; }

    [SerializeField]
    private UISprite m_Sprite;

	[SerializeField]
	private GameObject objCheckMark;

	[SerializeField]
	private UITexture textureFood;

    public delegate void OnTapDelegate(ShopOrder order);

    public OnTapDelegate onTap;

    public void Set(string slotId)
    {
        SlotId = slotId;

        Refresh();
    }

    public void Refresh()
    {
		bool isEnough = SelfOrderLogic.IsOrderEnough(SlotId);
		objCheckMark.SetActive(isEnough);

		OrderData order = Order.GetById(SelfOrderLogic.Orders.ListOrder[SlotId].Id);
		
		if(order != null){
			// Food ids are numeric strings and the highest one wins. For foods "3" and "12" the
			// texture is img-food-12; "3" alone gives img-food-03.
			int maxFoodId = int.Parse(order.FoodId[0]);
			foreach(string foodId in order.FoodId){
				if( int.Parse(foodId) > maxFoodId){
					maxFoodId = int.Parse(foodId);
				}
			}
			textureFood.mainTexture = Resources.Load<Texture2D>("img-food-" + maxFoodId.ToString("D2"));
		}
    }

    private void OnTap()
    {
        if (onTap != null) onTap(this);
    }
}
