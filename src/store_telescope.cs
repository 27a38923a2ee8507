/*
 * Defines one telescope level row and a static table of them loaded from JSON. On load it checks
 * the material and rare lists against each other and only logs warnings about bad data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StoreTelescopeData : ISData
{
    public int Level { get; protected set; }
    /// <summary>
    /// MatIds, Rares and RaresFever are parallel lists: entry i of each rare list goes with
    /// material i.
    /// </summary>
    public List<string> MatIds { get; protected set; }
    public List<int> Rares { get; protected set; }
    public List<int> RaresFever { get; protected set; }
    public int Gold { get; protected set; }
    public string DescriptionStore { get; protected set; }

    public void LoadFromDict(Dictionary<string, object> dict)
    {
        Level = dict["level"].ToInt();
        MatIds = dict["materials_id"].ToListString();
        Rares = dict["rare"].ToListInt();
        RaresFever = dict["rare_fever"].ToListInt();
        Gold = dict["gold"].ToInt();
        DescriptionStore = dict["description_store"].ToString();
        // A length mismatch only logs a warning, and loading goes on with the uneven lists.
        if (Rares.Count != MatIds.Count || RaresFever.Count != MatIds.Count)
        {
            Debug.LogWarning("DATA WRONG RARE NOT EQUAL RARE FEVER: " + Level);
        }
        // Each rare list must add up to exactly 100. Example: [50, 30, 20] passes and [50, 30]
        // logs a warning. The same counter is reset and reused for RaresFever.
        var total = 0;
        foreach (var item in Rares)
        {
            total += item;
        }
        if (total != 100)
        {
            Debug.LogWarning("DATA WRONG TOTAL NOT 100 RARE: " + Level);
        }
        total = 0;
        foreach (var item in RaresFever)
        {
            total += item;
        }
        if (total != 100)
        {
            Debug.LogWarning("DATA WRONG TOTAL NOT 100 RARE FEVER: " + Level);
        }
    }
}

public class StoreTelescope
{
    public static string FILE_NAME = "Master/store_telescope.json";
    static StoreTelescope()
    {
        if (Data == null)
        {
            Data = new SSListData<StoreTelescopeData>(FILE_NAME);
        }
    }
    public static SSListData<StoreTelescopeData> Data { get; protected set; }

    /// <summary>
    /// Returns null when no row has that level.
    /// </summary>
    public static StoreTelescopeData GetDataByLevel(int level)
    {
        return Data.FirstOrDefault(x => x.Level == level);
    }

    /// <summary>
    /// Starts from 0, so an empty table gives 0.
    /// </summary>
    public static int GetMaxLevel()
    {
        var maxLevel = 0;
        foreach (var item in Data)
        {
            if (item.Level > maxLevel)
            {
                maxLevel = item.Level;
            }
        }
        return maxLevel;
    }
}
