/*
 * Holds the scene-name string constants and a SceneManager that specializes the tutorial scene
 * manager. BGM requests go to SoundManager. On the first scene load, a first-ever launch plays the
 * story and then opens Top, and later launches go straight to Top.
 */
using UnityEngine;

/// <summary>
/// Each constant is the name passed to Screen or PopUp to pick a scene.
/// </summary>
public class SceneName
{
	public const string LOADING         = "Loading";
	public const string RES             = "Res";
	public const string TOP             = "Top";
	public const string STORY           = "Story";
	public const string MENU            = "Menu";

	public const string MAP             = "Map";
	public const string SHOP            = "Shop";
	public const string PROC            = "Proc";
	public const string NOTE            = "Note";
	public const string STORE           = "Store";
	public const string ANIME           = "Anime";
	
	public const string PROC_MAKE       = "ProcMake";
	
	public const string NOTE_MAT        = "NoteMat";
	public const string NOTE_FOOD       = "NoteFood";
	public const string NOTE_PROC       = "NoteProc";
	public const string NOTE_CAR        = "NoteCar";
	public const string NOTE_LOG        = "NoteLog";
	public const string NOTE_ACHI       = "NoteAchi";

	public const string NOTIFY          = "Notify";
	public const string COUPON          = "Coupon";
	public const string SHARE           = "Share";
	public const string LOGIN           = "Login";
	public const string CONFIRM         = "Confirm";
	public const string NOTIFY_SOLD     = "NotifySold";

	public const string LINE_UP         = "LineUp";
	public const string NEKO_LEVEL_UP   = "NekoLevelUp";

	public const string SPECIAL_PHONE   = "SpecialPhone";
	public const string GEM_STORE       = "GemStore";
	public const string PROFILE_SETTING = "ProfileSetting";
	public const string NEKO_STATUS     = "NekoStatus";

	public const string SETTING         = "Setting";
	public const string ORDER           = "Order";
	public const string ORDER_SPECIAL   = "OrderSpecial";
	public const string HELP            = "Help";
	public const string TUTORIAL        = "Tutorial";
	public const string PRE_STORY       = "PreStory";
}

public class SceneManager : SSTutorialSceneManager
{
	/// <summary>
	/// Absent means 1, so a fresh install counts as a first play.
	/// </summary>
	const string KEY_IS_FIRST_PLAY = "is_first_play";

	/*****************************************************/
	// Properties
	/*****************************************************/
	public new static SceneManager Instance
	{
		get
		{
			// The cast assumes the base singleton instance is this subclass; any other type would
			// throw.
			return (SceneManager)SSSceneManager.m_Instance;
		}
	}

	/*****************************************************/
	// Override methods
	/*****************************************************/
	protected override void PlayBGM(string bgmName)
	{
		// The second argument requests a fast fade-in.
		SoundManager.Instance.PlayBGM(bgmName, /*fadeInFast:*/true);
	}
	protected override void StopBGM()
	{
		SoundManager.Instance.StopBGM();
	}

	protected override void OnFirstSceneLoad()
	{
		LoadFirstScene();
	}
	
	/*****************************************************/
	// Private methods
	/*****************************************************/
	void LoadFirstScene()
	{
		int isFirstPlay = PlayerPrefs.GetInt(KEY_IS_FIRST_PLAY, 1);
		if(isFirstPlay == 1)
		{
			// The flag is cleared and flushed before the story starts, so quitting mid-story still
			// skips the story next launch.
			PlayerPrefs.SetInt(KEY_IS_FIRST_PLAY, 0);
			PlayerPrefs.Save();

			// Plays stories from index 0 to MaxStoryIndex. The first callback attaches
			// OnFinishStory to the story controller and the second detaches it.
			Screen(SceneName.STORY, new StoryData(0, SelfShopLogic.MaxStoryIndex()), (ctrl) => {
				(ctrl as StoryController).onFinishStory += OnFinishStory;
			}, (ctrl) => {
				(ctrl as StoryController).onFinishStory -= OnFinishStory;
			});
		}
		else
		{
			Screen(SceneName.TOP);
		}
	}
	/// <summary>
	/// Once the story ends, the Top screen opens.
	/// </summary>
	void OnFinishStory()
	{
		Screen(SceneName.TOP);
	}
}
