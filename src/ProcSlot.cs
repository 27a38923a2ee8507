/*
 * Loads processor slot rows, each an id and a gem price, once on first use and finds one by id.
 */
using System.Collections.Generic;
using System.Linq;

public class ProcSlotData : ISData {
    public string Id { get; protected set; }
    public int Gem { get; protected set; }

    public void LoadFromDict(Dictionary<string, object> dict) {
        Id = dict["id"].ToString();
        // The gem amount comes from the "price_gem" key.
        Gem = dict["price_gem"].ToInt();
    }
}

public class ProcSlot {

    public static string FILE_NAME = "Master/proc_slot.json";

    static ProcSlot ()
	{
       	if (Data == null) {
			Data = new SSListData<ProcSlotData>(FILE_NAME);
		}
    }

	public static SSListData<ProcSlotData> Data { get; protected set; }

    public static ProcSlotData GetDataById(string id) {
        // Returns the first matching row, or null when none matches.
        return Data.FirstOrDefault(x => x.Id == id);
    }
}
