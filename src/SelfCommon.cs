using System;
using System.Collections.Generic;

/// <summary>
/// Common
/// </summary>
public class SelfCommon
{
    /// <summary>
    /// Key
    /// </summary>
    const string KEY_GOLD = "gold";
    /// <summary>
    /// These keys form the stored layout; renaming one breaks loading of saved data.
    /// </summary>
    const string KEY_GEM = "gem";
    const string KEY_WAITING_GOLD = "waiting_gold";
    const string KEY_WAITING_GEM = "waiting_gem";

    /// <summary>
    /// Gold
    /// </summary>
    public long Gold = Default.DEFAULT_GOLD_QUANTITY;

    /// <summary>
    /// Gem
    /// </summary>
    public long Gem = Default.DEFAULT_GEM_QUANTITY;

    /// <summary>
    /// Wating gold
    /// </summary>
    public List<int> WaitingGold = new List<int>();

    /// <summary>
    /// Wating gem
    /// </summary>
    public List<int> WaitingGem = new List<int>();

    /// <summary>
    /// Constructor default
    /// </summary>
    public SelfCommon()
    {

    }

    /// <summary>
    /// Load from dict
    /// </summary>
    public void FromDict(Dictionary<string, object> dict)
    {
        // Every key must be present; stored data without one throws here.
        Gold = dict[KEY_GOLD].ToLong();
        Gem = dict[KEY_GEM].ToLong();
        WaitingGold = dict[KEY_WAITING_GOLD].ToListInt();
        WaitingGem = dict[KEY_WAITING_GEM].ToListInt();
    }

    /// <summary>
    /// Convert to dict
    /// </summary>
    /// <returns>Dict</returns>
    public Dictionary<string, object> ToDict()
    {
        var dict = new Dictionary<string, object>();
        dict[KEY_GOLD] = Gold;
        dict[KEY_GEM] = Gem;
        // The list itself is stored in the dictionary, so later changes show up until it is
        // serialized.
        dict[KEY_WAITING_GOLD] = WaitingGold;
        dict[KEY_WAITING_GEM] = WaitingGem;
        return dict;
    }
}
