/// <summary>
/// Store row that extends the base billing row by looking up gem data for its product id and
/// showing a gem icon and amount.
/// </summary>
public class GemStoreItem : BillingItem
{
#region Variable

    private GemStoreData m_Data;

#endregion

#region Set

    public override void Set(string id, string price, int index)
    {
        base.Set(id, price, index);

        m_Data = GemStore.GetDataById(id);

        // The icon is chosen by the row's position, not by its id: row index 0 uses gem sprite
        // "1".
        m_SpriteIcon.spriteName = Global.GemSpriteNameById((index + 1).ToString());
        m_SpriteIcon.MakePixelPerfect();
        m_LabelGem.text = Global.L("nyan_coin") + m_Data.Gem.ToString();
    }

#endregion
}
