/*
 * Phone-call popup announcing a new special order. OnSet treats the Shop scene as active when no
 * SceneManager exists. Outside the shop it shows OK and No side by side with a go-to-shop message.
 * In the shop it hides OK and centres a close button. It then starts a ringing coroutine that runs
 * until OnDisable stops all coroutines. OK opens the Shop screen, or closes the popup if the shop
 * is already showing. Cancel just closes.
 */
using UnityEngine;
using System.Collections;

public class SpecialPhoneController : SSController
{
    [SerializeField]
    private UILabel m_Label;
    [SerializeField]
    private GameObject m_ButtonOk;
    [SerializeField]
    private GameObject m_ButtonCancel;
    [SerializeField]
    private UISprite m_ButtonCancelSprite;

    public override void Awake()
    {
        BgmType = Bgm.SAME;
        BgmName = string.Empty;
        IsCache = false;
    }

    public override IEnumerator OnStartWithoutSceneManager()
    {
        OnSet(null);

        yield return 0;
    }

    public override void OnSet(object data)
    {
        bool isShopScreen = true;
        if (SceneManager.Instance != null)
        {
            isShopScreen = SceneManager.Instance.IsSceneActive("Shop");
        }

        m_ButtonOk.SetActive(!isShopScreen);
        if (!isShopScreen)
        {
            m_Label.text = Global.L("new_special_order_want_go_shop");
            m_ButtonCancel.transform.localPosition = new Vector3(-100f, -250f, 0f);
            m_ButtonOk.transform.localPosition = new Vector3(100f, -250f, 0f);
            m_ButtonCancelSprite.spriteName = "btn-no";
            m_ButtonCancelSprite.MakePixelPerfect();
        }
        else
        {
            m_Label.text = Global.L("new_special_order");
            m_ButtonCancel.transform.localPosition = new Vector3(0f, -250f, 0f);
            m_ButtonCancelSprite.spriteName = "btn-close";
            m_ButtonCancelSprite.MakePixelPerfect();
        }

        StartCoroutine(IERingRing());
    }
    public override void OnDisable()
    {
        StopAllCoroutines();
    }

    private IEnumerator IERingRing()
    {
        SoundManager.Instance.PlaySE("se-phone"); yield return new WaitForSeconds(2.0f);
        // Each ring starts a fresh coroutine instead of looping, so a single chain repeats every 2
        // seconds.
        StartCoroutine(IERingRing());
    }

    #region IBUTTON

    private void OnOkTap()
    {
        SoundManager.Instance.PlaySE("seBtn");

        // Shop state is checked again at tap time rather than reusing the value from OnSet.
        bool isShopScreen = SceneManager.Instance.IsSceneActive("Shop");
        if (!isShopScreen)
        {
            SceneManager.Instance.Screen("Shop");
        }
        else
        {
            SceneManager.Instance.Close();
        }
    }
    private void OnCancelTap()
    {
        SoundManager.Instance.PlaySE("se-btn-close");
        SceneManager.Instance.Close();
    }

    #endregion //IBUTTON
}
