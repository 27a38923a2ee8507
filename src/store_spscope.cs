/*
 * Defines one scope item row and a static table of them loaded from JSON. Rows are found by
 * integer Id, or the whole table is copied out as a list.
 */
using System.Collections.Generic;
using System.Linq;

public class StoreSpscopeData : ISData
{
    public int Id { get; protected set; }
    public string Name { get; protected set; }
    public List<int> TelescopeIds { get; protected set; }
    public int MaterialId { get; protected set; }
    public int RareUp { get; protected set; }
    public int EffectTime { get; protected set; }
    public int DisplayTime { get; protected set; }
    public int Gold { get; protected set; }
    public string DescriptionStore { get; protected set; }

    public void LoadFromDict(Dictionary<string, object> dict)
    {
        Id = dict["id"].ToInt();
        Name = dict["name"].ToString();
        // The list key is singular ("telescope_id") but holds several ids.
        TelescopeIds = dict["telescope_id"].ToListInt();
        MaterialId = dict["material_id"].ToInt();
        RareUp = dict["rare_up"].ToInt();
        EffectTime = dict["effect_time"].ToInt();
        DisplayTime = dict["display_time"].ToInt();
        Gold = dict["gold"].ToInt();
        // Fills {0} with DisplayTime and replaces {1} with a literal "{0}" for a later Format
        // call. Example: "Shows {0}s, {1}" with DisplayTime 30 becomes "Shows 30s, {0}".
        DescriptionStore = string.Format(dict["description_store"].ToString(), DisplayTime, "{0}");
    }
}

public class StoreSpscope
{
    public static string FILE_NAME = "Master/store_spscope.json";
    static StoreSpscope()
    {
        if (Data == null)
        {
            Data = new SSListData<StoreSpscopeData>(FILE_NAME);
        }
    }
    public static SSListData<StoreSpscopeData> Data { get; protected set; }

    public static StoreSpscopeData GetDataById(int id)
    {
        // Returns null when no row has that Id.
        return Data.FirstOrDefault(x => x.Id == id);
    }

    /// <summary>
    /// Builds a new list on each call, so changing it leaves Data as it is. The row objects are the
    /// same ones the table holds.
    /// </summary>
    public static List<StoreSpscopeData> GetAll()
    {
        return Data.ToList();
    }
}
