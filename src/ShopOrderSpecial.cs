/*
 * The widget for the single special order. Refresh shows the check mark and the image of the
 * highest-numbered food, as ShopOrder does; SetTime writes the remaining time into m_LabelTime.
 */
using UnityEngine;

public class ShopOrderSpecial : MonoBehaviour
{
    [SerializeField]
    private UILabel m_LabelTime;

    [SerializeField]
    private UISprite m_Sprite;

	[SerializeField]
	private GameObject objCheckMark;

	[SerializeField]
	private UITexture textureFood;

    public delegate void OnTapDelegate(ShopOrderSpecial order);

    public OnTapDelegate onTap;

    public void Set()
    {
        Refresh();
    }

    public void Refresh()
    {
        bool isEnough = SelfOrderLogic.IsSpecialOrderEnough();
        objCheckMark.SetActive(isEnough);

		// Reads SelfOrderLogic.Orders.OrderSpecial directly, so it relies on a special order being
		// present.
		OrderSpecialData order = OrderSpecial.GetById(SelfOrderLogic.Orders.OrderSpecial.Id);
		if(order != null){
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

    public void SetTime(int remainSeconds)
    {
        // Formats the remaining seconds as hours, minutes and seconds, followed by the after-text
        // and a line break.
        SSTimeTool.SetTimeLabelHourMinuteSeconds(m_LabelTime, remainSeconds, Global.SecondChar,
            Global.AfterText + "\n");
    }
}
