/// <summary>
/// Common logic
/// </summary>
public class SelfCommonLogic
{
    public delegate void OnUpdateGoldDelegate(long currentGold);
    public delegate void OnUpdateGemDelegate(long currentGem);
    /// <summary>
    /// Key
    /// </summary>
    const string KEY_COMMON_DATA = "common_data";

    /// <summary>
    /// OnGoldChange
    /// </summary>
    public static OnUpdateGoldDelegate onUpdateGold;

    /// <summary>
    /// OnGemChange
    /// </summary>
    public static OnUpdateGemDelegate onUpdateGem;

    /// <summary>
    /// Current data
    /// </summary>
    static SelfCommon m_Common = new SelfCommon();

    /// <summary>
    /// Common
    /// </summary>
    public static SelfCommon Common { get { return m_Common; } }

    /// <summary>
    /// Constructor
    /// </summary>
    static SelfCommonLogic()
    {
        // An empty or absent key keeps the defaults set by the field initialisers.
        string strCommon = UnityEngine.PlayerPrefs.GetString(KEY_COMMON_DATA);
        if (!string.IsNullOrEmpty(strCommon))
        {
            m_Common.FromDict(MiniJsonExtension.dictionaryFromJson(strCommon));
        }
    }

    /// <summary>
    /// Add to waiting gold
    /// </summary>
    /// <param name="gold"></param>
    public static void AddToWaitingGold(int gold)
    {
        // Rewards are queued in order and only credited when taken.
        m_Common.WaitingGold.Add(gold);
    }

    /// <summary>
    /// Take one from waiting
    /// </summary>
    public static void TakeOneFromWaitingGold()
    {
        if (m_Common.WaitingGold.Count == 0) { return; }
        // UpdateGold runs before removal; a negative entry that is refused is still removed.
        UpdateGold(m_Common.WaitingGold[0]);
        m_Common.WaitingGold.RemoveAt(0);
    }

    /// <summary>
    /// Take all from waiting
    /// </summary>
    public static void TakeAllFromWaitingGold()
    {
        while (m_Common.WaitingGold.Count != 0)
        {
            UpdateGold(m_Common.WaitingGold[0]);
            m_Common.WaitingGold.RemoveAt(0);
        }
    }

    /// <summary>
    /// Update gold
    /// </summary>
    /// <param name="gold">Diff quantity</param>
    public static DataError UpdateGold(int gold)
    {
        // Refuses the change, with no event, when the balance would drop below zero.
        var newGold = m_Common.Gold + gold;
        if (newGold < 0)
        {
            return DataError.NOT_ENOUGH_GOLD;
        }
        m_Common.Gold = newGold;
        if (onUpdateGold != null)
        {
            onUpdateGold(newGold);
        }
        return DataError.NO_ERROR;
    }

    /// <summary>
    /// Update gem
    /// </summary>
    /// <param name="gem">Diff quantity</param>
    public static DataError UpdateGem(int gem)
    {
        var newGem = m_Common.Gem + gem;
        if (newGem < 0)
        {
            return DataError.NOT_ENOUGH_GEM;
        }
        m_Common.Gem = newGem;
        if (onUpdateGem != null)
        {
            onUpdateGem(newGem);
        }
        return DataError.NO_ERROR;
    }

    /// <summary>
    /// Save
    /// </summary>
    public static void Save()
    {
        // Only this call persists state; changes made since the last call are lost without it.
        UnityEngine.PlayerPrefs.SetString(KEY_COMMON_DATA, MiniJSON.Json.Serialize(m_Common.ToDict()));
    }
}
