/*
 * One cooking slot that shows a food sprite and either the remaining time of a running recipe or,
 * when empty or finished, the full recipe time dimmed. It subscribes to the bound SelfRecipe's
 * time-update and done events and unsubscribes when rebound or disabled, so only the current
 * recipe drives the display. Slots without a time label show the sprite only while a recipe is
 * running.
 */
using UnityEngine;

public class ProcMakeFood : MonoBehaviour {
	[SerializeField]
	UILabel m_TimeLabel;
	[SerializeField]
	UISprite m_Sprite;

	/// <summary>
	/// The recipe in this slot; null means the slot is empty.
	/// </summary>
	SelfRecipe m_Data ;

	/// <summary>
	/// Set only by Set, while CreateFood alone keeps the old value, so a slot must get Set before
	/// CreateFood is called directly.
	/// </summary>
	public string ProcId{get;protected set; }
	public string FoodId{get;protected set;}
	public int Time{get;protected set; }

	public void Set(string procId,SelfRecipe data){
		ProcId = procId ;
		CreateFood (procId, data);
	}

	public void CreateFood(string procId,SelfRecipe data){
		// The previous recipe's handlers are dropped so its events no longer update this slot.
		if (m_Data != null) {
			m_Data.onUpdateTime -= OnUpdateTime;
			m_Data.onDone -= OnDone;
		}
		m_Data = data ;
		// The food comes from the recipe table even when the slot is empty, so the sprite always
		// shows what this station makes.
		FoodId = Recipe.GetById (procId).FoodId;
		if (m_Data == null) {
			SetDefaultTimeLabel();
		} else {
			SetShowHide(1f);
			m_Data.onUpdateTime += OnUpdateTime ;
			m_Data.onDone += OnDone ;
			SetTimeLabel ();
		}
		SetSprite ();
	}
	public bool IsEmpty(){
		return m_Data == null ;
	}
	/// <summary>
	/// An empty slot is never done.
	/// </summary>
	public bool IsDone(){
		if (m_Data == null) {
			return false;
		}
		return m_Data.IsDone();
	}

	void OnDisable(){
		if (m_Data != null) {
			m_Data.onUpdateTime -= OnUpdateTime;
			m_Data.onDone -= OnDone;
		}
	}
	void OnUpdateTime(){
		SetTimeLabel ();
	}

	/// <summary>
	/// A finished recipe is dimmed to 0.25 like an empty slot, but only when there is a time label.
	/// </summary>
	void OnDone(){
		if (m_TimeLabel != null) {
			SetShowHide (0.25f);
		}
	}

	void SetTimeLabel(){
		if (m_TimeLabel == null) {
			return ;
		}
		if (m_Data == null) {
			return ;
		}
		Time = m_Data.RemainTime;
		// A remaining time of zero shows the dimmed full recipe time instead of "0".
		if (Time == 0) {
			SetDefaultTimeLabel ();return;
		}
		SetShowHide (1f);
		SSTimeTool.SetTimeLabelHourMinuteSeconds (m_TimeLabel,Time,Global.SecondChar);
	}
	void SetDefaultTimeLabel(){
		// Dimming comes before the label check, so a slot without a label still hides its sprite.
		SetShowHide (0.25f);
		if (m_TimeLabel == null) {
			return ;
		}
		// The full cooking time for this station's recipe, shown while nothing is counting down.
		int rtime = SelfProcLogic.GetRecipeTime(Recipe.GetById(ProcId));
		SSTimeTool.SetTimeLabelHourMinuteSeconds (m_TimeLabel,rtime,Global.SecondChar);
	}
	void SetSprite () {
		m_Sprite.spriteName = Global.FoodSpriteNameById (FoodId) ;
	}
	/// <summary>
	/// With a label, the sprite and label fade to the given alpha; without one, the sprite is shown
	/// only when the alpha is exactly 1.
	/// </summary>
	void SetShowHide(float a){
		if (m_TimeLabel != null) {
			m_Sprite.alpha = a;
			m_TimeLabel.alpha = a;
		} else {
			m_Sprite.gameObject.SetActive( a == 1f );
		}
	}
	
	void OnTap(){
	}

}
