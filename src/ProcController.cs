/*
 * Drives the processing screen: it builds paged processor buttons, a material list and tappable
 * food items from SelfProcLogic state, and reacts to logic events. SetPage lays out pages
 * asynchronously. OnProcessorLoaded then fills m_Dict and hooks processor taps and page events, so
 * any handler that indexes m_Dict assumes loading has finished. Tapping a processor opens the
 * ProcMake sub-screen, and its controller is kept in m_ProcMake while it drives the make button
 * and material requirements. Finished food is spawned into m_Foods; tapped food moves to
 * m_TookFoods and flies off, and once both lists are empty the tutorial advances.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProcController : SSController {
	#region Const
	private const int PROC_IN_PAGE = 4;
	private const float FIRST_FOOD_X = -70f;
	private const float DISTANCE_FOOD = 35f;
	private const int MIN_DEPTH = 10;
	#endregion
	
	#region Variable
	[SerializeField] private PageManager m_PageManager;
	[SerializeField] private GameObject m_ButtonMake;
	

	[SerializeField] private Transform m_ProcContainer;
	[SerializeField] private ProcMatList m_MatList;
	
	[SerializeField] private GameObject m_FoodPrefab;
	[SerializeField] private GameObject m_LevelUpEffectPrefab;
	[SerializeField] private UIGridSmart m_FoodContainer;
	[SerializeField] private Transform m_FoodContainerTemp;
	[SerializeField] private Transform[] m_Points;
	[SerializeField] private Transform[] m_PointsRand;
	
	[SerializeField] private Animator m_NekoAnim;

	[SerializeField] private UITexture uiTextureBackground;
	[SerializeField] private Texture2D txtrBg;
	[SerializeField] private Texture2D txtrBgFever;


	/// <summary>
	/// Set only by the ProcMake sub-screen callback and cleared by its other callback; the make
	/// button, page handlers and OnMakeTap all check it.
	/// </summary>
	private ProcMakeController m_ProcMake;
	/// <summary>
	/// Maps each processor's own id to its on-screen Processor; cleared in Set and filled in
	/// OnProcessorLoaded.
	/// </summary>
	private Dictionary<string, Processor> m_Dict = new Dictionary<string, Processor>();
	/// <summary>
	/// m_Foods holds foods still on screen and tappable; m_TookFoods holds taken foods until their
	/// fly-away tween ends.
	/// </summary>
	private List<ProcFood> m_Foods = new List<ProcFood>();
	private List<ProcFood> m_TookFoods = new List<ProcFood>();
	#endregion

	#region Init
	public override void Awake() {
		this.BgmType = Bgm.PLAY;
		this.BgmName = "bgmProc";
		
		this.IsCache = true;
	}
	public override void OnEnable() {
		base.OnEnable();

		// The fever background needs fever to be both active and special, while Set speeds up the
		// cat animation for any fever.
		if(SelfMoveLogic.IsFeverNow() && SelfMoveLogic.IsFeverSpecial()) {
			uiTextureBackground.mainTexture = txtrBgFever;
		} else {
			uiTextureBackground.mainTexture = txtrBg;
		}
	}
	public override IEnumerator OnStartWithoutSceneManager() {
		Set();
		yield return 0;
	}
	public override void OnSet(object data) {
		this.Set();
		
		GoogleAnalyticsBridge.SendView(Localization.instance.Get("ga_proc"));
	}
	private void Set() {
		// Cleared before SetPage because OnProcessorLoaded uses Add, which throws on a key already
		// present.
		m_Dict.Clear();
		
		this.SetPage();
		m_MatList.Set();
		m_MatList.HideAllRequires();
		
		this.SetFoods();
		
		// If processing is already under way on entry, the cat starts in its make animation.
		if(SelfProcLogic.IsNoProcessing()) {
		} else {
			this.AnimMake();
		}

		if(SelfMoveLogic.IsFeverNow()) {
			m_NekoAnim.speed = 3;
		} else {
			m_NekoAnim.speed = 1;
		}
		
		SelfProcLogic.onFoodDone += this.OnFoodDone;
		SelfProcLogic.onStartMakeFirst += this.OnStartMakeFirst;
		SelfProcLogic.onFinishMakeAll += this.OnFinishMakeAll;
		SelfTruckLogic.onNekoProcLevelUp += this.OnNekoProcLevelUp;
		
		SelfProcLogic.onStartMake += this.OnStartMake;
		SelfProcLogic.onFinishMake += this.OnFinishMake;
	}
	public override void OnDisable()
    {
    	// Food tweens are sampled at factor 1, so a food caught mid-flight rests at its end
    	// position when the screen is shown again.
    	this.StopAllCoroutines();
    	
    	//Reset Food Pos
    	foreach(ProcFood food in m_Foods) {
    		UITweenerExtend tween = food.GetComponent<UITweenerExtend>();
			if(tween != null) {
	    		tween.tweenFactor = 1;
				tween.Sample(1, true);
			}
    	}
    	
		// Removes every handler added in Set and OnProcessorLoaded, so the next Set does not
		// subscribe a second time.
		foreach(KeyValuePair<string, Processor> keyValue in m_Dict) {
			keyValue.Value.onProcessorTap -= this.OnProcTap;
		}
		SelfProcLogic.onFoodDone -= this.OnFoodDone;
		SelfProcLogic.onStartMakeFirst -= this.OnStartMakeFirst;
		SelfProcLogic.onFinishMakeAll -= this.OnFinishMakeAll;
		SelfTruckLogic.onNekoProcLevelUp -= this.OnNekoProcLevelUp;
		
		SelfProcLogic.onStartMake -= this.OnStartMake;
		SelfProcLogic.onFinishMake -= this.OnFinishMake;
		
		m_PageManager.onDrag -= this.OnPageDrag;
		m_PageManager.onPageChange -= this.OnPageChange;
		
		m_ButtonMake.SetActive(false);
	}
	
	private void OnStartMakeFirst(string procId) {
		m_Dict[procId].SetProcessingAnim(true);
	}
	private void OnFinishMakeAll(string procId) {
		m_Dict[procId].SetProcessingAnim(false);
	}
	private void OnStartMake() {
		this.AnimMake();
	}
	private void OnFinishMake() {
		this.AnimStay();
	}
	
	private void AnimMake() {
		m_NekoAnim.SetTrigger("Make");
	}
	private void AnimStay() {
		m_NekoAnim.SetTrigger("Stay");
	}
	
	private void SetPage() {
		Dictionary<string, SelfProc> procs = SelfProcLogic.Procs.ListProc;
		// Ceiling division: 9 processors give (9-1)/4+1 = 3 pages of up to 4. With no processors
		// the result is still 1, and that page stays null.
		Dictionary<string, SelfProc>[] pages = new Dictionary<string, SelfProc>[(procs.Count - 1) / PROC_IN_PAGE + 1];
		int i = 0;
		List<string> keys = new List<string>(procs.Keys);
		// Longer ids come first and equal lengths sort in descending order, so numeric ids run
		// from highest to lowest: "10", "9", "2".
		keys.Sort((string x, string y) => { return x.Length > y.Length ? -1 : x.Length < y.Length ? 1 : y.CompareTo(x);});
		foreach(string procId in keys) {
			int page = i / PROC_IN_PAGE;
			if(pages[page] == null) {
				pages[page] = new Dictionary<string, SelfProc>();
			}
			// Entries are keyed by a two-digit position ("01", "02", ...) that keeps counting
			// across pages; ProcPage uses this key only to name objects.
			pages[page].Add((i + 1).ToString("D2"), procs[procId]);
			i++;
		}
		// OnProcessorLoaded is passed as the callback that runs once the pages are built.
		m_PageManager.SetAsync(this.OnProcessorLoaded, pages);
	}
	private void SetFoods() {
		// Detaching first takes taken foods out of the container at once, because Destroy only
		// completes at the end of the frame.
		foreach(ProcFood food in m_TookFoods) {
			food.transform.parent = null;
			Destroy(food.gameObject);
		}
		m_TookFoods.Clear();
		
		// Works on a copy of the logic's food counts. Each food already on screen is passed to
		// RemoveValue before the remaining counts are spawned, one object per unit, so foods kept
		// from an earlier visit are not created twice.
		Dictionary<string, int> listFood = new Dictionary<string, int>(SelfProcLogic.Procs.ListFood);
		foreach(ProcFood food in m_Foods) {
			listFood.RemoveValue(food.FoodId, 1);
		}
		foreach(KeyValuePair<string, int> keyValue in listFood) {
			string foodId = keyValue.Key;
			int quantity = keyValue.Value;
			for(int i = 0; i < quantity; i++) {
				this.CreateFood(foodId);
			}
		}
	}
	
	private void OnProcessorLoaded() {
		// The keys come from ProcPage.ProcList, which uses the processor's own id rather than the
		// positional page key.
		foreach(ProcPage page in m_PageManager.Pages) {
			foreach(KeyValuePair<string, Processor> keyValue in page.ProcList) {
				m_Dict.Add(keyValue.Key, keyValue.Value);
				keyValue.Value.onProcessorTap += this.OnProcTap;
			}
		}
		m_PageManager.onDrag += this.OnPageDrag;
		m_PageManager.onPageChange += this.OnPageChange;
	}
	#endregion
	
	#region Event
	private void OnMakeTap() {
		if(m_ProcMake != null) {
			SoundManager.Instance.PlaySE("seBtn");
			
			// A successful make changes material quantities, so the list is rebuilt and the
			// requirements are shown again for the same id.
			bool made = m_ProcMake.Make();
			if(made) {
				string procId = m_ProcMake.ProcId;
				
				m_MatList.Set();
				m_MatList.ShowRequires(procId);
			}
		}
	}
	
	// Page
	private void OnPageDrag() {
		if(m_ProcMake != null) {
			SceneManager.Instance.CloseSubScene();
		}
	}
	private void OnPageChange(int page) {
		if(m_ProcMake != null) {
			string procId = m_ProcMake.ProcId;
			// The make button follows its processor, whose world position changes when the page
			// scrolls.
			m_ButtonMake.transform.position = m_Dict[procId].transform.position;
		}
	}
	
	// Proc
	private void OnProcTap(Processor proc) {
		SoundManager.Instance.PlaySE("seBtn");

		// Only one ProcMake sub-screen is open at a time: an open one is closed before the new one
		// is requested.
		if(m_ProcMake != null) {
			SceneManager.Instance.CloseSubScene();
		}
		
		SceneManager.Instance.SubScreen("ProcMake", proc.Id,
			delegate(SSController ctrl) {
				// First callback: places the make button on the tapped processor, keeps the
				// controller and shows that processor's material requirements.
				m_ButtonMake.transform.position = m_Dict[proc.Id].transform.position;
				m_ButtonMake.SetActive(true);
				m_ProcMake = (ProcMakeController)ctrl;
				
				m_MatList.ShowRequires(proc.Id);
			},
			delegate(SSController ctrl) {
				// Second callback undoes the first: hides the button, clears m_ProcMake, and
				// removes the requirement marks and black placeholder cells.
				m_ButtonMake.SetActive(false);
				m_ProcMake = null;
				m_MatList.HideAllRequires();
			}
		);
	}
	
	// Food
	private void OnFoodDone(string procId, SelfRecipe recipe) {
		StartCoroutine(IEFoodDone(procId, recipe));
	}
	private IEnumerator IEFoodDone(string procId, SelfRecipe recipe) {
		// Spawns DEFAULT_QUANTITY_PROC_TO foods that fly out of the processor 0.25 s apart;
		// StopAllCoroutines in OnDisable ends the loop early.
		for(int i = 0; i < Default.DEFAULT_QUANTITY_PROC_TO; i++) {
			SoundManager.Instance.PlaySE("se-btn-make-on");
			CreateFood(Recipe.GetFoodById(recipe.Id), true, procId);
			yield return new WaitForSeconds(0.25f);
		}
	}
	public void CreateFood(string foodId, bool hasAnim = false, string procId = null) {
		GameObject obj = Instantiate(m_FoodPrefab) as GameObject;
		obj.name = "Food";
		obj.transform.parent = m_FoodContainer.transform;
		obj.transform.localScale = Vector3.one;
		ProcFood food = obj.GetComponent<ProcFood>();
		m_Foods.Add(food);
		food.onTakeFood += this.OnTakeFood;
		// Depth is the list size after adding plus MIN_DEPTH, so the first food draws at 11, the
		// next at 12, and newer foods draw above older ones.
		food.Set(foodId, m_Foods.Count + MIN_DEPTH);
		
		// The resting spot is a random point between the two m_PointsRand markers.
		Vector3 randPos = SSMath.RandomPoint(m_PointsRand[0].localPosition, m_PointsRand[1].localPosition);
		if(!hasAnim) {
			obj.transform.localPosition = randPos;
		} else {
			if(!string.IsNullOrEmpty(procId)) {
				// The food starts on the producing processor with its collider off, so it cannot
				// be tapped until OnFoodCreateAnimEnd turns the collider back on.
				obj.transform.position = m_Dict[procId].transform.position;
				food.collider.enabled = false;
				
				// Arc path: index 1 is the start, index 2 is 100 units above the horizontal
				// midpoint, and index 3 is the random target. For a start at (0,0) and a target at
				// (60,-40), index 2 is (30,100). Indexes 0 and 4 stay zero.
				Vector3[] points = new Vector3[5];
				points[1] = food.transform.localPosition;
				points[2] = new Vector3((points[1].x + randPos.x)/ 2, points[1].y + 100, 0);
				points[3] = randPos;
				// The end callback is named by a string and sent to this GameObject, so renaming
				// OnFoodCreateAnimEnd breaks it.
				TweenPositionPath.Begin(food.gameObject, 0.5f, points,
				                        this.gameObject, "OnFoodCreateAnimEnd", UITweenerExtend.Method.EaseOutExpo);
			}
		}
	}

	private void OnFoodCreateAnimEnd(UITweenerExtend tween) {
		tween.collider.enabled = true;
	}

	private void OnTakeFood(ProcFood food) {
		// Moving the food between the lists lets OnFoodAnimEnd tell when nothing is left on screen
		// or in flight.
		m_TookFoods.Add(food);
		m_Foods.Remove(food);

		SoundManager.Instance.PlaySE("se-flick-food");

		food.transform.parent = m_FoodContainerTemp;
		// The collider is turned off so a food in flight cannot be tapped and taken again.
		food.gameObject.collider.enabled = false;
		Vector3[] points = new Vector3[5];
		points[1] = food.transform.localPosition;
		points[2] = m_Points[0].localPosition;
		points[3] = m_Points[1].localPosition;
		// The food flies past the two m_Points markers over 1 s, and IEShopShake waits the same 1
		// s before shaking the shop menu.
		TweenPositionPath.Begin(food.gameObject, 1f, points, 
		    this.gameObject, "OnFoodAnimEnd", UITweenerExtend.Method.EaseOutInQuad);

		StartCoroutine(IEShopShake(1));

		// After the tutorial, the first take of each food id shows a share popup once, marked by
		// the FIRST_FOOD_KEY plus id preference. Every take also adds one to a per-food counter.
		if (GameManager.Instance.PlayedTutorial) {
			if (string.IsNullOrEmpty(PlayerPrefs.GetString(FIRST_FOOD_KEY + food.FoodId, string.Empty))) {
				FoodData foodData = Food.GetById(food.FoodId);
				if (foodData != null) {
					// The marker is set only when the food data exists, so an unknown id is
					// checked again on the next take.
					PopUp.Share(foodData.Description,  Global.FoodSpriteNameById(food.FoodId), null, true);
                       PlayerPrefs.SetString(FIRST_FOOD_KEY + food.FoodId, "y");
				}
			}

			int count = PlayerPrefs.GetInt(Global.Key.FOOD + food.FoodId, 0);
			count++;
			PlayerPrefs.SetInt(Global.Key.FOOD + food.FoodId, count);
			PlayerPrefs.Save();
		}
	}

	IEnumerator IEShopShake(float time) {
		yield return new WaitForSeconds(time);
		SoundManager.Instance.PlaySE("se-get-food");
		EventManager.ShakeMenuShop();
	}

	private void OnFoodAnimEnd(UITweenerExtend tween) {
		// Destroy is deferred to the end of the frame, so GetComponent on the next line still
		// finds the ProcFood.
		Destroy(tween.gameObject);
		m_TookFoods.Remove(tween.gameObject.GetComponent<ProcFood>());
		// Both lists empty means every food has been collected and has finished flying, which
		// moves the tutorial to its next state.
		if(m_Foods.Count == 0 && m_TookFoods.Count == 0) {
			this.OnCollectedAllFood();
		}
	}

	public const string FIRST_FOOD_KEY = "ffood";
	
	private void OnCollectedAllFood() {
		SSTutorialManager.Instance.NextState();
	}
	
	// Cat
	private void OnNekoProcLevelUp() {
		PopUp.NekoLevelUp(NekoType.MIKE);
	}
	private void OnMikeTap() {
		SoundManager.Instance.PlaySE("se-cat-tap");
		
		SceneManager.Instance.PopUp("NekoStatus", NekoType.MIKE);
	}
	#endregion
	
	#region Event Subscriber
	public void BuyNewProc() {
		StartCoroutine(IEBuyNewProc());
	}
	/// <summary>
	/// Waits one frame, then uses the processor level as the processor id: level 5 looks up
	/// m_Dict["5"], which must already be loaded.
	/// </summary>
	private IEnumerator IEBuyNewProc() {
		yield return null;
		
		SoundManager.Instance.PlaySE("se-store-buy");
		
		int level = SelfProcLogic.Procs.ProcLevel;
		string id = level.ToString();
		m_Dict[id].PlayPocPoc();
		GameManager.Instance.PlayEffect(m_LevelUpEffectPrefab, m_Dict[id].transform.parent, 
		                                0.7f,m_Dict[id].transform.localPosition, 0.15f);
	}
	#endregion
}
