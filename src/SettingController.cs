using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SettingController : SSController
{
    [SerializeField]
    private GameObject m_RecommendItemPrefab;
    [SerializeField]
    private UIGrid m_RecommendContainer;
    [SerializeField]
    private UISwitcher m_SwitchSE;
    [SerializeField]
    private UISwitcher m_SwitchBGM;
    [SerializeField]
    private UISwitcher m_SwitchPush;
    [SerializeField]
    private UISwitcher m_SwitchSE_Android;
    [SerializeField]
    private UISwitcher m_SwitchBGM_Android;
    [SerializeField]
    private UISwitcher m_SwitchPush_Android;
    [SerializeField]
    private UISwitcher m_SwitchFb_Android;
    [SerializeField]
    private UISwitcher m_SwitchTw_Android;

    [SerializeField]
    private GameObject switchersIOS;
    [SerializeField]
    private GameObject switchersAndroid;

    // webview
    [SerializeField]
    private SSRootScale m_RootScale;
    [SerializeField]
    private Transform m_IconViewAnchor;
    [SerializeField]
    private UniWebView m_WebView;
    [SerializeField]
    private GameObject m_TermWindow;
    [SerializeField]
    private UISprite m_WebViewFrame;
    [SerializeField]
    private Transform m_AdAnchor;
    [SerializeField]
    private Camera m_Camera;
    [SerializeField]
    private Transform webViewAnchorLeft;
    [SerializeField]
    private Transform webViewAnchorRight;
    [SerializeField]
    private Transform webViewAnchorTop;
    [SerializeField]
    private Transform webViewAnchorBot;

    [SerializeField]
    private BoxCollider colliderButtonLogin;
    [SerializeField]
    private UISprite sprButtonLogin;

    private List<RecommendItem> m_List = new List<RecommendItem>();

    private static SettingController _instance;
    public static SettingController Instance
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
        BgmName = "bgmMenu";
        IsCache = false;

        switchersIOS.SetActive(false);
        switchersAndroid.SetActive(true);
    }
    
    public override void Start()
    {
        base.Start();

        m_SwitchSE_Android.onChanged += OnSEChanged;
        m_SwitchBGM_Android.onChanged += OnBGMChanged;
        m_SwitchPush_Android.onChanged += OnPushChanged;
        m_SwitchFb_Android.onChanged += OnFbChanged;
        m_SwitchTw_Android.onChanged += OnTwChanged;

        //facebook
        Prime31.FacebookManager.sessionOpenedEvent += SetSoundAndPush;
        Prime31.FacebookManager.loginFailedEvent += FacebookLoginError;
        //twitter
        Prime31.TwitterManager.loginSucceededEvent += TwitterAfterLogin;
        Prime31.TwitterManager.loginFailedEvent += TwitterAfterLogin;

        m_TermWindow.SetActive(false);
    }

    public override void OnSet(object data)
    {
        SetSoundAndPush();
    }

    public override void OnEnable()
    {
        base.OnEnable();

        ResetLoginButtonState();
    }

    private void OnDisable()
    {
        m_SwitchSE_Android.onChanged -= OnSEChanged;
        m_SwitchBGM_Android.onChanged -= OnBGMChanged;
        m_SwitchPush_Android.onChanged -= OnPushChanged;
        m_SwitchFb_Android.onChanged -= OnFbChanged;
        m_SwitchTw_Android.onChanged -= OnTwChanged;

        //facebook
        Prime31.FacebookManager.sessionOpenedEvent -= SetSoundAndPush;
        Prime31.FacebookManager.loginFailedEvent -= FacebookLoginError;
        //twitter
        Prime31.TwitterManager.loginSucceededEvent -= TwitterAfterLogin;
        Prime31.TwitterManager.loginFailedEvent -= TwitterAfterLogin;
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        SetSoundAndPush();
    }

    private void FacebookLoginError(Prime31.P31Error err)
    {
        SetSoundAndPush();
    }
    private void TwitterAfterLogin(string log)
    {
        SetSoundAndPush();
    }
    
    public override void OnShow()
    {
        SetRecommendList();
    }
    public override void OnFocusBack()
    {
    }
    public override void OnFocusLost()
    {
    }
    public override void OnHide()
    {
    }

    public override IEnumerator OnStartWithoutSceneManager()
    {
        SetSoundAndPush();
        SetRecommendList();

        yield return 0;
    }

    // サウンドとプッシュのセット
    private void SetSoundAndPush()
    {
        m_SwitchSE.Switch(SoundManager.Instance.IsMuteSE());
        m_SwitchBGM.Switch(SoundManager.Instance.IsMuteBGM());
        m_SwitchPush.Switch(!SelfSettingLogic.IsPush());
        m_SwitchSE_Android.Switch(SoundManager.Instance.IsMuteSE());
        m_SwitchBGM_Android.Switch(SoundManager.Instance.IsMuteBGM());
        m_SwitchPush_Android.Switch(!SelfSettingLogic.IsPush());
        m_SwitchFb_Android.Switch(!Prime31.FacebookAndroid.isSessionValid());
        m_SwitchTw_Android.Switch(!Prime31.TwitterAndroid.isLoggedIn());
    }

    //-------
    // おすすめ
    //-------
    private void SetRecommendList()
    {
        foreach (var m in m_List)
        {
            m.transform.parent = null;
            Destroy(m.gameObject);
        }
        m_List.Clear();

        foreach (var data in Recommend.Data)
        {
#if UNITY_ANDROID
            if (!string.IsNullOrEmpty(data.AndroidUrl))
            {
                CreateItem(int.Parse(data.Id), data.Index);
            }
#elif UNITY_IOS
            if (!string.IsNullOrEmpty(data.IosUrl))
            {
                CreateItem(int.Parse(data.Id), data.Index);
            }
#endif
        }
        m_RecommendContainer.Reposition();
    }

    //-------
    // サウンド
    //-------
    private void OnSEChanged(bool isOff)
    {
        if (isOff) { SoundManager.Instance.SetMuteSE(); }
        else { SoundManager.Instance.SetUnmuteSE(); }
    }

    //-------
    // 音楽
    //-------
    private void OnBGMChanged(bool isOff)
    {
        if (isOff) { SoundManager.Instance.SetMuteBGM(); }
        else { SoundManager.Instance.SetUnmuteBGM(); }
    }

    //-------
    // プッシュ通知
    //-------
    private void OnPushChanged(bool isOff)
    {
        SelfSettingLogic.SetPush(isOff);
    }
    private void OnFbChanged(bool isOff)
    {
        if (isOff)
        {
            Prime31.FacebookAndroid.logout();
        }
        else {
            Prime31.FacebookAndroid.login();
        }
    }
    private void OnTwChanged(bool isOff)
    {
        if (isOff)
        {
            Prime31.TwitterAndroid.logout();
        }
        else
        {
            Prime31.TwitterAndroid.showLoginDialog(true);
        }
    }

    //-------
    // アバター
    private void OnAvatarTap()
    {
        SoundManager.Instance.PlaySE("seBtn");
        SceneManager.Instance.PopUp("ProfileSetting");


        // GA : Setting : Avatar
        GoogleAnalyticsBridge.SendEvent(Localization.instance.Get("action"), Localization.instance.Get("ga_setting_avatar"));
    }

    //------
    // ランキング
    private void OnRankingTap()
    {
        SoundManager.Instance.PlaySE("seBtn");
        Kayac.Lobi.SDK.LobiRankingBridge.PresentRanking();

        // GA : Setting : Ranking
        GoogleAnalyticsBridge.SendEvent(Localization.instance.Get("action"), Localization.instance.Get("ga_setting_ranking"));
    }
    //------
    // ストーリー
    private void OnStoryTap()
    {
        SoundManager.Instance.PlaySE("seBtn");
        SceneManager.Instance.PopUp("PreStory");


        // GA : Setting : Story
        GoogleAnalyticsBridge.SendEvent(Localization.instance.Get("action"), Localization.instance.Get("ga_setting_story"));
    }
    private void OnFinishStory()
    {
        SceneManager.Instance.Close(true);
    }

    //------
    // あそびかた
    private void OnHelpTap()
    {
        SoundManager.Instance.PlaySE("seBtn");
        SceneManager.Instance.PopUp("Help");

        // GA : Setting : Help
        GoogleAnalyticsBridge.SendEvent(Localization.instance.Get("action"), Localization.instance.Get("ga_setting_help"));
    }

    //------
    // 利用規約
    private void OnTermTap()
    {
        m_TermWindow.SetActive(true);
        m_WebView.CleanCache();
#if UNITY_IOS
        m_WebView.url = "http://terms.example/register_term.html";
#elif UNITY_ANDROID
        m_WebView.url = "http://terms.example/terms_android";
#endif
        m_WebView.Load();

        int left, top, right, bottom;
        SSWebViewTools.RealMargin(m_RootScale, m_WebViewFrame, out left, out top, out right, out bottom);

        m_WebView.insets = new UniWebViewEdgeInsets(top, left, bottom, right);
        m_WebView.Show();
    }
    private void OnTermCloseTap()
    {
        m_WebView.Hide();
        m_TermWindow.SetActive(false);
        AdManager.ShowIconAd();
    }

    private void OnCloseTap()
    {
        SoundManager.Instance.PlaySE("se-btn-close");
        SceneManager.Instance.Close();

    }
    private void OnShowLogInTap(){
        SoundManager.Instance.PlaySE("seBtn");
        PopUp.ShowLogin();
    }

    public void ResetLoginButtonState()
    {
        if (MemberManager.Instance.CheckLoginState())
        {
            colliderButtonLogin.enabled = false;
            sprButtonLogin.spriteName = "btn_lanvarex-02";
        }
        else
        {
            colliderButtonLogin.enabled = true;
            sprButtonLogin.spriteName = "btn_lanvarex-01";
        }
    }

    private RecommendItem CreateItem(int id, int index)
    {
        GameObject go = Instantiate(m_RecommendItemPrefab) as GameObject;
        go.name = "Item" + index.ToString("_000");

        RecommendItem item = go.GetComponent<RecommendItem>();
        item.Set(id.ToString());
        item.onTap += OnRecommendItemTap;

        go.transform.parent = m_RecommendContainer.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        m_List.Add(item);
        return item;
    }
    private void OnRecommendItemTap(RecommendItem item)
    {
        SoundManager.Instance.PlaySE("seBtn");

        var data = Recommend.GetDataById(item.Id);
        DataError ret = SelfSettingLogic.GetBonus(item.Id);

        if (ret == DataError.NO_ERROR)
        {
            SetRecommendList();  // おすすめリストを更新 -> おすすめボーナス取得のボタン削除
            StartCoroutine(WaitAndCall(() => { PopUp.NotifyGetGem(Global.L("you got gems", data.Gem)); }, 1.0f));
        }

#if UNITY_IOS
        if (!string.IsNullOrEmpty(data.IosUrl))
        {
            Application.OpenURL(data.IosUrl);
        }
#elif UNITY_ANDROID
        if (!string.IsNullOrEmpty(data.AndroidPackageName))
        {
            bool isInstalled = CheckInstalledApp(data.AndroidPackageName);
            if (!isInstalled){
                Application.OpenURL(data.AndroidUrl);
            }
            else
            {
                launchApp(data.AndroidPackageName);
            }
        }
        else { 
            Application.OpenURL(data.AndroidUrl);
        }
#endif
        int i = int.Parse(item.Id);
        string gaLabel = Localization.instance.Get("ga_recommend_" + i.ToString("D2"));

        GoogleAnalyticsBridge.SendEvent(Localization.instance.Get("action"), gaLabel);
    }
    private IEnumerator WaitAndCall(Action callback, float time)
    {
        yield return new WaitForSeconds(time);
        if (callback != null) callback();
    }

    bool CheckInstalledApp(string packageName)
    {
        using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager"))
                {
                    AndroidJavaObject intent = null;
                    try
                    {
                        intent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName);
                    }
                    catch(Exception e)
                    {
                        Debug.LogError(e.ToString());
                    }

                    if (intent == null)
                    {
                        return false;
                    }

                    return true;
                }
            }
        }
    }

    public void launchApp(string packageName)
    {
        using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager"))
                {
                    AndroidJavaObject intent = null;
                    try
                    {
                        intent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e.ToString());
                    }

                    if (intent != null)
                    {
                        currentActivity.Call("startActivity", intent);
                    }
                }
            }
        }
    }
}
