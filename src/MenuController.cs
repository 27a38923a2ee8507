/*
 * Drives the menu bar: tab highlighting, the gold and gem counters, the new badge and the shake
 * effects on three buttons. Awake subscribes handlers to static events on SceneManager,
 * EventManager, SelfCommonLogic and SelfNoteLogic and to the tab controller, then fills in the
 * current totals. OnDestroy removes the static subscriptions. A screen change selects the matching
 * tab, and a tab tap opens the screen named by that tab.
 */
using UnityEngine;

public class MenuController : SSController
{
	[SerializeField] private SSTabController m_TabMenu;
	[SerializeField] private UILabel m_LabelGold;
	[SerializeField] private UILabel m_LabelGem;
	[SerializeField] private GameObject m_NoteNew;
	[SerializeField] private Animation m_AnimShop;
	[SerializeField] private Animation m_AnimProc;
	[SerializeField] private Animation m_AnimGold;
	[SerializeField] private GameObject m_SmokeEffectPrefab;
	[SerializeField] UIRoot uiRoot;
	[SerializeField] SSRootScale ssRootScale;

	/// <summary>
	/// Subscribes to static events for the object's lifetime; OnDestroy removes them.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		// The null check lets the menu start without a SceneManager; in that case tabs don't
		// follow screen changes.
		if (SceneManager.Instance != null)
		{
			SceneManager.Instance.onScreenStartChange += OnScreenStartChange;
		}

		EventManager.onMenuShopShake += OnShopShake;
		EventManager.onMenuProcShake += OnProcShake;
		EventManager.onMenuGoldShake += OnGoldShake;

		m_TabMenu.onTap += OnMenuTab;
		SelfCommonLogic.onUpdateGold += OnUpdateGold;
		SelfCommonLogic.onUpdateGem  += OnUpdateGem;
		SelfNoteLogic.onGetNewMat  += OnShowNew;
		SelfNoteLogic.onGetNewFood += OnShowNew;
		SelfNoteLogic.onGetNewProc += OnShowNew;
		SelfNoteLogic.onGetNewCar  += OnShowNew;
		SelfNoteLogic.onGetNewLog  += OnShowNew;
		SelfNoteLogic.onGetNewAchi += OnShowNew;
		SelfNoteLogic.onHasNoNew   += OnHideNew;

		// The events report only later changes, so the labels are filled once here with the
		// current totals.
		OnUpdateGold(SelfCommonLogic.Common.Gold);
		OnUpdateGem(SelfCommonLogic.Common.Gem);
	}

	public override void OnDisable()
	{
		base.OnDisable();
		uiRoot.enabled = false;
		ssRootScale.enabled = false;
	}

	private void OnDestroy()
	{
		if (SceneManager.Instance != null)
		{
			SceneManager.Instance.onScreenStartChange -= OnScreenStartChange;
		}

		EventManager.onMenuShopShake -= OnShopShake;
		EventManager.onMenuProcShake -= OnProcShake;
		EventManager.onMenuGoldShake -= OnGoldShake;

		SelfCommonLogic.onUpdateGold -= OnUpdateGold;
		SelfCommonLogic.onUpdateGem  -= OnUpdateGem;
		SelfNoteLogic.onGetNewMat  -= OnShowNew;
		SelfNoteLogic.onGetNewFood -= OnShowNew;
		SelfNoteLogic.onGetNewProc -= OnShowNew;
		SelfNoteLogic.onGetNewCar  -= OnShowNew;
		SelfNoteLogic.onGetNewLog  -= OnShowNew;
		SelfNoteLogic.onGetNewAchi -= OnShowNew;
		SelfNoteLogic.onHasNoNew   -= OnHideNew;
	}

	public override void OnSet(object data)
	{
		// Recomputes the badge from SelfNoteLogic's current state instead of relying only on the
		// events.
		bool isNoNew = SelfNoteLogic.IsNoNew();
		m_NoteNew.SetActive(!isNoNew);
	}

	private void OnScreenStartChange(string sceneName)
	{
		m_TabMenu.Select(sceneName);
	}

	private void OnMenuTab(SSTab tab)
	{
		// Tab taps are ignored while the Anime scene is active or queued.
		if (SceneManager.Instance.IsSceneActiveOrInQueue("Anime")) return;
		SoundManager.Instance.PlaySE("seBtn", 1.0f);
		// TabName doubles as the screen name to open, the same names OnScreenStartChange passes to
		// Select.
		SSSceneManager.Instance.Screen(tab.TabName, null, null, null);
	}

	private void OnGemBuyTap()
	{
		SoundManager.Instance.PlaySE("seBtn", 1.0f);
		SceneManager.Instance.PopUp("GemStore", null, null, null);
		GoogleAnalyticsBridge.SendEvent(Localization.instance.Get("action"), Localization.instance.Get("ga_gem_store_button_tap"));
	}

	private void OnSettingTap()
	{
		SoundManager.Instance.PlaySE("seBtn", 1.0f);
		SceneManager.Instance.PopUp("Setting", null, null, null);
		GoogleAnalyticsBridge.SendEvent(Localization.instance.Get("action"), Localization.instance.Get("ga_setting"));
	}

	private void OnUpdateGold(long gold)
	{
		// N0 adds group separators and no decimals; for example, 1234567 becomes 1,234,567 under
		// an English culture.
		m_LabelGold.text = gold.ToString("N0");
	}

	private void OnUpdateGem(long gem)
	{
		m_LabelGem.text = gem.ToString("N0");
	}

	private void ShowNew(bool isShow)
	{
		m_NoteNew.SetActive(isShow);
	}

	/// <summary>
	/// Any of the six SelfNoteLogic new-item events shows the badge; only onHasNoNew hides it.
	/// </summary>
	private void OnShowNew()
	{
		ShowNew(true);
	}

	private void OnHideNew()
	{
		ShowNew(false);
	}

	private void OnShopShake()
	{
		// Calling Stop before Play restarts the shake from the beginning when it is triggered
		// again during the animation.
		m_AnimShop.Stop();
		m_AnimShop.Play();
		SmokeEffect(m_AnimShop.transform);
	}

	private void OnProcShake()
	{
		m_AnimProc.Stop();
		m_AnimProc.Play();
		SmokeEffect(m_AnimProc.transform);
	}

	/// <summary>
	/// Unlike the shop and proc buttons, the gold shake spawns no smoke.
	/// </summary>
	private void OnGoldShake()
	{
		m_AnimGold.Stop();
		m_AnimGold.Play();
	}

	private void SmokeEffect(Transform parent)
	{
		// The random x offset between -30 and 30 moves each puff to a different spot under the
		// shaken button.
		GameManager.Instance.PlayEffect(m_SmokeEffectPrefab, parent, 0.5f, new Vector3(UnityEngine.Random.Range(-30.0f, 30.0f), 0, 0), 0.0f);
	}
}
