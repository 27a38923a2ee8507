/*
 * Drives the screen for one processing station: it places an arrow, shows the recipe's food name
 * and price, and fills a ProcMakeFoodList with the station's cooking slots. Starting food (Make),
 * finishing it at once for gems, and buying an extra slot all go through SelfProcLogic, and each
 * success rebuilds the view through Reset. While enabled it listens to SelfProcLogic.onFoodDone to
 * refresh when this station's food finishes and to advance the tutorial. The m_InstantUsed flag
 * carries over from the instant purchase to that event and picks which tutorial state comes next.
 */
using UnityEngine;
using System.Collections;

public class ProcMakeController : SSController {
	[SerializeField]
	ProcMakeFoodList m_FoodList ;

	[SerializeField]
	Transform 			m_Arrow ;
	[SerializeField]
	Transform[] 		m_ArrowPoints ;
	[SerializeField]
	GameObject			m_InstantButton;
	[SerializeField]
	UILabel 			m_FoodName;
	[SerializeField]
	UILabel 			m_FoodPrice;
	
	/// <summary>
	/// True from an accepted instant purchase until the next onFoodDone for this station, which
	/// reads and clears it.
	/// </summary>
	bool				m_InstantUsed ;
	string 				procId ;
	public string 		ProcId{ get{ return procId ;} }

	public override IEnumerator OnStartWithoutSceneManager(){
		Set ( "1" ) ;
		yield return 0;
	}
	public override void OnSet (object data){
		Set (data);
	}
	
	void Set (object data) {
		// The data must be a numeric string id; int.Parse throws otherwise.
		procId = (string)data;
		int id = int.Parse( procId ) ;
		// The arrow points repeat every four ids: id "6" gives (6 - 1) % 4 = 1, the second point.
		id = ( id - 1 ) % 4 ;
		m_Arrow.localPosition = m_ArrowPoints [id].localPosition ;
		Reset();
		// The handler added here is removed in OnDisable.
		SelfProcLogic.onFoodDone += OnFoodDone ;
	}
	/// <summary>
	/// Refreshes labels, slots and the instant button from the current station state; it is rerun
	/// after a level up and after a food finishes.
	/// </summary>
	void Reset(){
		SetInfo ();
		m_FoodList.Set ( SelfProcLogic.GetByProcId(procId));
		// The instant button is only offered while the station is processing.
		m_InstantButton.SetActive (SelfProcLogic.IsProcessing (ProcId));
	}
	void SetInfo(){
		RecipeData recipeData = Recipe.GetById (ProcId);
		FoodData foodData = Food.GetById (recipeData.FoodId);
		m_FoodName.text = foodData.Name;
		// The price depends on whether the player is currently moving; "N0" adds group separators
		// without decimals.
		int price = SelfShopLogic.Price (foodData, SelfMoveLogic.IsMovingNow ());
		m_FoodPrice.text = price.ToString ("N0") + "両";
	}
	public override void OnDisable () {
		SelfProcLogic.onFoodDone -= OnFoodDone ;
	}
	
	void OnCloseTap () {
		SoundManager.Instance.PlaySE ("se-btn-close");
		SceneManager.Instance.CloseSubScene ();
	}
	
	void OnInstantTap () {
		SoundManager.Instance.PlaySE ("seBtn") ;
		// Both values are filled by GetGemToInstantMakeFood; only the gem cost is used, to word
		// the confirmation.
		int remainTime = 0 ;
		int gem = 0 ;
		
		DataError err = SelfProcLogic.GetGemToInstantMakeFood (ProcId, out remainTime, out gem);
		// A failed cost query shows the error and asks nothing.
		if (err != DataError.NO_ERROR) {
			PopUp.Notify (Global.L (err),"img-error");
			return;
		}
		PopUp.Confirm ( Global.L( "do you want to buy with gem",gem) , () => {
			// The flag is set before InstantMakeFood so that an onFoodDone raised for this
			// purchase leads to tutorial state ProudTori16.
			m_InstantUsed = true;
			err = SelfProcLogic.InstantMakeFood (ProcId);
			// A failure at purchase time offers a route to the gem store.
			if (err != DataError.NO_ERROR) {
				PopUp.ConfirmProcNoGem( Global.L( err ), () => {
					SceneManager.Instance.PopUp("GemStore");
				});
			}else{
				SoundManager.Instance.PlaySE ("se-nyancoin-use");
				GoogleAnalyticsBridge.SendEvent( 
						Localization.instance.Get( "action" ),
							Localization.instance.Get( "ga_instant_make_food" )
					);
			}
		},"img-nyancoin");
	}
	
	/// <summary>
	/// Starts one recipe for this station; on success the new SelfRecipe goes into the first empty
	/// slot and the instant button appears, and on failure a popup is shown and false is returned.
	/// </summary>
	public bool Make(){
		SelfRecipe data = null ;
		DataError error = SelfProcLogic.MakeFood (Recipe.GetById (procId),out data);
		if(error == DataError.NO_ERROR){
			m_FoodList.MakeFood( procId , data ) ;
			m_InstantButton.SetActive(true);
			return true;
		}else{
			PopUp.NotifyProcNoMat( Global.L( error ) );
			return false;
		}
	}
	
	void OnPlusTap () {
		SoundManager.Instance.PlaySE ("seBtn") ;
		// A cost of zero switches the confirmation to the free wording.
		int gem = SelfProcLogic.NextLevelProcGem (procId);
		
		string msg = gem != 0
			? Global.L ("do you want to buy plus with gem",gem)
				: Global.L ("do you want to buy it is free");
		
		PopUp.ConfirmProcExtend (msg,()=>{
			DataError err = SelfProcLogic.LevelProcUp (procId);
			if(err == DataError.NO_ERROR){
				// Reset rebuilds the slot list so the newly bought slot appears.
				Reset();
			}else{
				PopUp.ConfirmProcNoGem( Global.L( err ), () => {
					SceneManager.Instance.PopUp("GemStore");
				});
			}
		});
	}

	/// <summary>
	/// Ignores completions from other stations by comparing with the field, which the parameter of
	/// the same name hides.
	/// </summary>
	void OnFoodDone(string procId,SelfRecipe recipe){
		if (this.procId == procId) {
			// An open confirmation dialog is closed first, since it may refer to food that has
			// just finished.
			if( SceneManager.Instance.IsSceneActive("Confirm")){
				SceneManager.Instance.Close(true);
			}
			Reset();

			// A completion after an instant purchase leads to ProudTori16 and any other to
			// ProudTori17, and the flag is cleared for the next food.
			if (m_InstantUsed) {
				SSTutorialManager.Instance.NextState (State.ProudTori16);
			}
			else{
				SSTutorialManager.Instance.NextState (State.ProudTori17);
			}
			m_InstantUsed = false;
		}
	}

}
