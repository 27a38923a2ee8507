/*
 * Defines one bag upgrade row and a static table of them loaded from JSON, with lookups by level
 * and the highest level.
 */
using System.Collections.Generic;
using System.Linq;

public class StoreBagData : ISData
{
    public int Level { get; protected set; }
    public int BagSize { get; protected set; }
    public int TimeFull { get; protected set; }
    public int Gold { get; protected set; }
    public string DescriptionStore { get; protected set; }

    /// <summary>
    /// Each key is read with the dictionary indexer, so a row missing any of these keys throws
    /// KeyNotFoundException.
    /// </summary>
    public void LoadFromDict(Dictionary<string, object> dict)
    {
        Level = dict["level"].ToInt();
        BagSize = dict["bag_size"].ToInt();
        TimeFull = dict["time_full"].ToInt();
        Gold = dict["gold"].ToInt();
        DescriptionStore = dict["description_store"].ToString();
    }
}

public class StoreBag
{
    public static string FILE_NAME = "Master/store_bag.json";
    static StoreBag()
    {
        if (Data == null)
        {
            Data = new SSListData<StoreBagData>(FILE_NAME);
        }
    }
    public static SSListData<StoreBagData> Data { get; protected set; }

    /// <summary>
    /// Returns null when no row has that level.
    /// </summary>
    public static StoreBagData GetDataByLevel(int level)
    {
        return Data.FirstOrDefault(x => x.Level == level);
    }

    /// <summary>
    /// The level must exist, because the FirstOrDefault result is used directly and a missing level
    /// throws NullReferenceException. The same applies to the two getters below.
    /// </summary>
    public static int GetBagSizeByLevel(int level)
    {
        return Data.FirstOrDefault(x => x.Level == level).BagSize;
    }

    public static int GetTimeFullByLevel(int level)
    {
        return Data.FirstOrDefault(x => x.Level == level).TimeFull;
    }

    public static int GetGoldByLevel(int level)
    {
        return Data.FirstOrDefault(x => x.Level == level).Gold;
    }

    /// <summary>
    /// Starts from 0, so an empty table gives 0. Levels 1, 2 and 3 give 3.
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
