/*
 * Runs the login popup. The login button passes both input values to MemberManager.HandleLogin,
 * with LoginSuccess as the callback. LoginSuccess closes the popup, announces success, rechecks
 * the bonus time and resets the settings screen's login button. The other buttons either close
 * without logging in or open a web page in the browser.
 */
using UnityEngine;

public class LoginController : SSController {

    [SerializeField]
    private UIInput inputUsername;

    [SerializeField]
    private UIInput inputPassword;

    public override void Awake()
    {
        BgmType = Bgm.SAME;
        BgmName = string.Empty;
        IsCache = true;
    }

    public override void OnSet(object data) {
    }

    private void OnOkTap()
    {
        SoundManager.Instance.PlaySE("seBtn", 1.0f);
        SceneManager.Instance.Close(false);
    }

    private void OnLogInTap()
    {
        SoundManager.Instance.PlaySE("seBtn", 1.0f);
        MemberManager.Instance.HandleLogin(this.inputUsername.value, this.inputPassword.value, LoginSuccess);
    }

    private void LoginSuccess()
    {
        SceneManager.Instance.Close(false);
        PopUp.Notify(Global.L("login_success_text"), "img-note-jem-get");
        MemberManager.Instance.CheckBonusTime();
        SettingController.Instance.ResetLoginButtonState();
    }

    private void OnShowWebTap()
    {
        Application.OpenURL("https://sp.members.example/ureg/paytype");
    }
}
