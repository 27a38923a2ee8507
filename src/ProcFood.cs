/*
 * One tappable food sprite: Set stores the food id and chooses its sprite and draw depth. A tap
 * asks SelfProcLogic.TakeFood and raises onTakeFood only when the result is NO_ERROR.
 */
using UnityEngine;

public class ProcFood : MonoBehaviour {
	public delegate void OnTakeFoodDelegate(ProcFood food);
	
	public OnTakeFoodDelegate onTakeFood;
	
	[SerializeField] private UISprite m_Sprite;
	
	private string m_FoodId;
	
	public string FoodId { get { return m_FoodId; } }
	
	public void Set(string foodId, int depth) {
		m_FoodId = foodId;
		m_Sprite.spriteName = Global.FoodSpriteNameById(m_FoodId);
		m_Sprite.depth = depth;
	}
	
	private void OnTap() {
		DataError error = SelfProcLogic.TakeFood(m_FoodId);
		if(error!=DataError.NO_ERROR) {
			Debug.Log(error.ToString());
			return;
		}
		if(onTakeFood != null) {
			onTakeFood(this);
		}
	}
}
