/*
 * Loads gift rows keyed by telescope level once on first use and returns the row for a given
 * level. Each row carries item ids, quantities and rarity values as three separate lists, plus a
 * gem cap.
 */
using System.Collections.Generic;
using System.Linq;

public class GiftData : ISData {
    public int TelescopeLevel { get; protected set; }
    public List<string> ItemId { get; protected set; }
    public List<int> Quantity { get; protected set; }
    public List<int> Rare { get; protected set; }
    public int MaxGemCount { get; protected set; }

    public void LoadFromDict(Dictionary<string, object> dict) {
        TelescopeLevel = dict["telescope_level"].ToInt();
        ItemId = dict["item_id"].ToListString();
        Quantity = dict["quantity"].ToListInt();
        Rare = dict["rare"].ToListInt();
        MaxGemCount = dict["max_gem_count"].ToInt();
    }
}

public class Gift {

    public static string FILE_NAME = "Master/gift.json";

    static Gift ()
	{
       	if (Data == null) {
			Data = new SSListData<GiftData>(FILE_NAME);
		}
    }

	public static SSListData<GiftData> Data { get; protected set; }

    public static GiftData GetDataByLevel(int telescopeLevel) {
        // Only an exact level match is returned; a level with no row yields null.
        return Data.FirstOrDefault(x => x.TelescopeLevel == telescopeLevel);
    }
}
