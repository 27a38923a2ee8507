/*
 * Runs the title screen. It exposes the last-awoken instance through Instance, starts its panel
 * transparent, and loads a news page into a web view inset to match a frame sprite. The start tap
 * hides the news, picks the BGM to resume, shows loading and loads the menu and resource scenes.
 * It then opens the shop for players who have played the tutorial, or otherwise the map with the
 * tutorial. Both screen callbacks hide loading and mark the game started.
 */
using UnityEngine;
using System.Collections;

public class TopController : SSController
{
	#region Member

	#region Static

	/// <summary>
	/// Set on each Awake, so Instance refers to the most recently awoken title screen.
	/// </summary>
	private static TopController _instance;
	
	#endregion
	
	#region Serialize
	
	[SerializeField] private UIPanel m_UIPanel;
	[SerializeField] private GameObject m_News;
	[SerializeField] private UISprite m_WebViewFrame;
	[SerializeField] private UniWebView m_WebView;
	[SerializeField] private SSRootScale m_RootScale;
    [SerializeField] private Transform webViewAnchorLeft;
    [SerializeField] private Transform webViewAnchorRight;
    [SerializeField] private Transform webViewAnchorTop;
    [SerializeField] private Transform webViewAnchorBot;
    [SerializeField] private Camera m_Camera;

	#endregion

	#endregion

	public static TopController Instance
	{
		get
		{
			return _instance;
		}
	}

	public override void Awake()
	{
		_instance = this;
		BgmType = Bgm.PLAY;
		BgmName = "bgmOp";
		IsCache = false;

		m_UIPanel.alpha = 0;
	}

	public override void Start()
	{
		base.Start();

		m_WebView.CleanCache();
        m_WebView.url = "http://info.example/app-info-android";
		m_WebView.Load();

		StartCoroutine(IESetMargin());
		StartCoroutine(IEShowWebView());
	}

    IEnumerator IESetMargin()
    {
        // Waiting to the end of the first frame lets the frame sprite be measured after that
        // frame's layout.
        yield return new WaitForEndOfFrame();

        int left, top, right, bottom;
        SSWebViewTools.RealMargin(m_RootScale, m_WebViewFrame, out left, out top, out right, out bottom);

        // The insets constructor takes top, left, bottom, right, a different order from
        // RealMargin's out parameters.
        m_WebView.insets = new UniWebViewEdgeInsets(top, left, bottom, right);
    }

    IEnumerator ShowDebug(
                int left,
                int right,
                int top,
                int bottom,
                float scale)
    {
        // Shows the given margins, the camera's pixel size and the scale in a popup four seconds
        // after being started.
        yield return new WaitForSeconds(4);
        PopUp.Notify(left + "|" + right + "|" + top + "|" + bottom + "\n"
                     + m_Camera.pixelWidth + "|" + m_Camera.pixelHeight + "|" + scale
                     , "img-error", null);
    }

	/// <summary>
	/// Showing is delayed one second; news hidden within that second stays hidden.
	/// </summary>
	IEnumerator IEShowWebView()
	{
		yield return new WaitForSeconds(1);
		if (m_News.activeSelf) m_WebView.Show();
	}

	private void OnStartTap()
	{
        HideNews();
        SetGlobalBGM();
		SoundManager.Instance.PlaySE("se-btn-start", 1.0f);
		SceneManager.Instance.ShowLoading(0.5f, 0.0f);

        SceneManager.Instance.LoadMenu("Menu");

        // Res（　SSSSelfSceneRes　）を読み込む
        SceneManager.Instance.LoadRes("Res");

        // A player who has played the tutorial goes to the shop and may get the special popup;
        // anyone else goes to the map and starts the tutorial state.
        if (GameManager.Instance.PlayedTutorial)
        {
            SceneManager.Instance.Screen("Shop", null, delegate(SSController ctrl)
            {
                SceneManager.Instance.HideLoading();
                GameManager.Instance.State = GameState.STARTED;
                CheckSpecial();
            });
        }
        else
        {
            SceneManager.Instance.Screen("Map", null, delegate(SSController ctrl)
            {
                SceneManager.Instance.HideLoading();
                GameManager.Instance.State = GameState.STARTED;
                ShowTutorial();
            });
        }
	}

    private void OnCloseTap()
    {
        HideNews();
    }

    private void HideNews()
    {
        m_WebView.Hide();
        m_News.SetActive(false);
    }

    public void HideWebview()
    {
        m_WebView.Hide();
    }

    public void ShowWebview()
    {
        m_WebView.Show();
    }

    /// <summary>
    /// 冷却状態でゲーム終了時にBGMがリセットされてしまう問題の対応。
    /// </summary>
	private void SetGlobalBGM()
	{
		// Both checks may set the global BGM; if both fever kinds held, the special track would
		// win because it is set last.
		if (SelfMoveLogic.IsMovingNow() && SelfMoveLogic.IsFeverNormal())
		{
            SceneManager.Instance.SetGlobalBgm("bgmFever");
        }
        //バグ対応　終了時に再開されるサウンドをSPの冷却BGMに設定
        if (SelfMoveLogic.IsMovingNow() && SelfMoveLogic.IsFeverSpecial())
        {
            SceneManager.Instance.SetGlobalBgm("bgmFeverSp");
        }
	}

    private void CheckSpecial()
    {
        // The special popup opens only on the shop path, once the screen has loaded and the game
        // state is STARTED.
        if (SelfOrderLogic.CheckSpecialOnStart())
        {
            SceneManager.Instance.PopUp("SpecialPhone");
        }
    }

    private void ShowTutorial()
    {
        SceneManager.Instance.TutorialOn();
        SSTutorialManager.Instance.StartState("tutorial");
    }
}
