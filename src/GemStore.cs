/*
 * Loads gem-store rows, each an id and a gem amount, once on first use and finds a row by id.
 */
using System.Collections.Generic;
using System.Linq;

public class GemStoreData : ISData {
    
    public string Id { get; protected set; }
    public int Gem { get; protected set; }

    public void LoadFromDict(Dictionary<string, object> dict) {
        Id = dict["id"].ToString();
        Gem = dict["gem"].ToInt();
    }
}

public class GemStore {

    public static string FILE_NAME = "Master/gem_store.json";

    static GemStore ()
	{
       	if (Data == null) {
			Data = new SSListData<GemStoreData>(FILE_NAME);
		}
    }

	public static SSListData<GemStoreData> Data { get; protected set; }

    public static GemStoreData GetDataById(string id) {
        // Returns the first row with a matching id, or null when none matches.
        return Data.FirstOrDefault(x => x.Id == id);
    }
}
