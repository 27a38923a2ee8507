/*
 * Loads neko rows, each an id, name, description and level table, once on first use and finds one
 * by id. The level table is kept as the raw string from the "level_table" key.
 */
using System.Collections.Generic;
using System.Linq;

public class NekosData : ISData {

    public string Id { get; protected set; }
    public string Name { get; protected set; }
    public string Description { get; protected set; }
    public string LevelTable { get; protected set; }

    public void LoadFromDict(Dictionary<string, object> dict) {
        Id = dict["id"].ToString();
        Name = dict["name"].ToString();
        Description = dict["description"].ToString();
        LevelTable = dict["level_table"].ToString();
    }
}

public class Nekos {

    public static string FILE_NAME = "Master/nekos.json";

    static Nekos ()
	{
       	if (Data == null) {
			Data = new SSListData<NekosData>(FILE_NAME);
		}
    }

	public static SSListData<NekosData> Data { get; protected set; }

    public static NekosData GetById(string id) {
        // Returns the first row whose Id matches, or null when none does.
        return Data.FirstOrDefault(x => x.Id == id);
    }
}
