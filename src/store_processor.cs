/*
 * Defines one processor upgrade row and a static table of them loaded from JSON, with lookup by
 * level and the highest level.
 */
using System.Collections.Generic;
using System.Linq;

public class StoreProcData : ISData
{
    public int Level { get; protected set; }
    public string NewProcId { get; protected set; }
    public int Gold { get; protected set; }
    public string DescriptionStore { get; protected set; }

    public void LoadFromDict(Dictionary<string, object> dict)
    {
        Level = dict["level"].ToInt();
        // The processor id is kept as a string, not parsed to a number.
        NewProcId = dict["new_processor_id"].ToString();
        Gold = dict["gold"].ToInt();
        DescriptionStore = dict["description_store"].ToString();
    }
}

public class StoreProc
{
    public static string FILE_NAME = "Master/store_processor.json";
    static StoreProc()
    {
        if (Data == null)
        {
            Data = new SSListData<StoreProcData>(FILE_NAME);
        }
    }
    public static SSListData<StoreProcData> Data { get; protected set; }

    /// <summary>
    /// Returns null when no row has that level.
    /// </summary>
    public static StoreProcData GetDataByLevel(int level)
    {
        return Data.FirstOrDefault(x => x.Level == level);
    }

    /// <summary>
    /// Starts from 0, so an empty table or only non-positive levels give 0.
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
