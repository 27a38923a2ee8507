/*
 * Popup that tells the player how much gold was earned from sales. The message carries the gold
 * amount and a localized format text. A first OnSet sets the total, and each OnSetAdding adds to
 * it. Both format the text with the running total.
 */
using UnityEngine;

public class NotifySoldMessage
{
    public int Gold;
    public string Text;

    public NotifySoldMessage(int gold)
    {
        Gold = gold;
        // The localized text is used as a format string, with the gold amount as argument {0}.
        Text = Localization.instance.Get("you sold some items for golds");
    }
}

public class NotifySoldController : SSController
{
#region Variables

	[SerializeField]
    private UILabel m_Label;
    private int m_Gold;
	
#endregion

#region Properties

	public int Gold
	{
		get
		{
			return m_Gold;
		}
	}

#endregion

#region Methods
#region Override(SSController)

    public override void Awake()
    {
        BgmType = Bgm.SAME;
        BgmName = string.Empty;
        IsCache = true;
    }

    public override void OnSet(object data)
    {
        PopUpData popData = (PopUpData)data;

        NotifySoldMessage message = (NotifySoldMessage)popData.Data;
        m_Gold = message.Gold;

        m_Label.text = string.Format(message.Text, m_Gold);
    }

    public override void OnSetAdding(object data)
    {
        PopUpData popData = (PopUpData)data;

        NotifySoldMessage message = (NotifySoldMessage)popData.Data;
        // The amount accumulates: 100 followed by an added 50 shows 150.
        m_Gold += message.Gold;

        // The text comes from the latest message, but the gold shown is the accumulated total.
        m_Label.text = string.Format(message.Text, m_Gold);
    }
#endregion
	
#region Private

    private void OnOkTap()
    {
        SoundManager.Instance.PlaySE("seBtn");
        SceneManager.Instance.Close();
    }
#endregion
#endregion
}
