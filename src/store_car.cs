/*
 * Defines one car upgrade row and a static table of them loaded from JSON. StoreCar looks up a row
 * by level and finds the highest level. Each row holds the bag, telescope and processor levels it
 * requires, shop settings, a story unlock value, a cost and texts.
 */
using System.Collections.Generic;
using System.Linq;

public class StoreCarData : BasicData
{
    public int Level { get; protected set; }
    public int RequireLevelBag { get; protected set; }
    public int RequireLevelTelescope { get; protected set; }
    public int RequireLevelProcessor { get; protected set; }
    public int ShopMax { get; protected set; }
    public int ShopSlot { get; protected set; }
    public float ShopPriceUp { get; protected set; }
    public int StoryUnlock { get; protected set; }
    public int Gold { get; protected set; }
    public string DescriptionStore { get; protected set; }
    public string StoryTitle { get; protected set; }

    /// <summary>
    /// The base loader runs first, then each field is read by key with the dictionary indexer. A
    /// missing key throws KeyNotFoundException.
    /// </summary>
    public override void LoadFromDict(Dictionary<string, object> dict)
    {
        base.LoadFromDict(dict);
        Level = dict["level"].ToInt();
        RequireLevelBag = dict["require_level_bag"].ToInt();
        RequireLevelTelescope = dict["require_level_telescope"].ToInt();
        RequireLevelProcessor = dict["require_level_processor"].ToInt();
        ShopMax = dict["shop_max"].ToInt();
        ShopSlot = dict["shop_slot"].ToInt();
        // This is the only fractional field. It is read as a float, not an int.
        ShopPriceUp = dict["shop_price_up"].ToFloat();
        StoryUnlock = dict["story_unlock"].ToInt();
        Gold = dict["gold"].ToInt();
        DescriptionStore = dict["description_store"].ToString();
        StoryTitle = dict["story_title"].ToString();
    }
}

public class StoreCar
{
    public static string FILE_NAME = "Master/store_car.json";
    static StoreCar()
    {
        if (Data == null)
        {
            Data = new SSListData<StoreCarData>(FILE_NAME);
        }
    }
    public static SSListData<StoreCarData> Data { get; protected set; }

    /// <summary>
    /// Returns null when no row has that level. Callers must check for null before reading fields.
    /// </summary>
    public static StoreCarData GetDataByLevel(int level)
    {
        return Data.FirstOrDefault(x => x.Level == level);
    }

    /// <summary>
    /// Starts from 0, so an empty table gives 0. Rows at levels 1 to 5 give 5.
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
