/// <summary>
/// Store screen controller for gem purchases that keeps the current music and stays cached; a
/// failed store request also shows a localized network-error popup.
/// </summary>
public class GemStoreController : BillingController
{
#region Methods
#region Override

    public override void Awake()
    {
        BgmType = Bgm.SAME;
        BgmName = string.Empty;
        IsCache = true;
    }

    protected override void OnRequestFail()
    {
        base.OnRequestFail();

        PopUp.Notify(
            Global.L("error_network"),
            "img-error");
    }
#endregion
#endregion
}
