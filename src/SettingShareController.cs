using UnityEngine;

public class SettingShareController : ShareController
{
    protected override string MessageFb()
    {
        return CommonShare();
    }
    protected override string MessageTw()
    {
        return CommonShare();
    }
    protected override string MessageLine()
    {
        return CommonShare();
    }
    protected override string ImagePath()
    {
        return string.Empty;
    }
    private string CommonShare()
    {
#if UNITY_IOS
        return Global.L("SHARE_TEXT", Global.L("SHARE_TAG"), Global.L("IOS_APP_URL"));
#elif UNITY_ANDROID
        return Global.L("SHARE_TEXT", Global.L("SHARE_TAG"), Global.L("ANDROID_APP_URL"));
#endif
    }
}
