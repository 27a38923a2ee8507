/*
 * Collection rows with material ids, food ids, quantities and a gem reward, read from a master
 * row. A static table loads its file once, on first use, and finds rows by id or returns them all.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class CollectionOtakaraData : ISData 
{
	#region Properties

	public int Id{ get; protected set;}
	public string Name {get; protected set;}

	public List<int> MaterialIds{ get; protected set; }
	public List<int> FoodIds{ get; protected set; }
	public List<int> Quantities{ get; protected set; }

	public int GemGet { get; protected set; }

	public void LoadFromDict(Dictionary<string, object> dict)
	{
		Id = dict["id"].ToInt();
		Name = dict["name"].ToString();
		// Reads the key "matrial_id" exactly as written, so the master file must use that
		// spelling.
		MaterialIds = dict["matrial_id"].ToListInt();
		FoodIds = dict["food_id"].ToListInt();
		Quantities = dict["quantity"].ToListInt();
		GemGet = dict["gem_get"].ToInt();
	}

	#endregion
}


public class CollectionOtakara 
{
	#region Static Properties

	public static SSListData<CollectionOtakaraData> Data{ get; protected set; }

	#endregion

	#region Hardcode Zone

	public static string FILE_NAME = "Master/collection_otakara.json";

	static CollectionOtakara()
	{
		if (Data == null)
		{
			Data = new SSListData<CollectionOtakaraData>(FILE_NAME);
		}
	}

	#endregion
	#region Methods

	public static CollectionOtakaraData GetDataById(int id)
	{
		return Data.FirstOrDefault(x => x.Id == id);
	}

    /// <summary>
    /// Builds a new list on each call; the rows themselves are shared with Data.
    /// </summary>
    public static List<CollectionOtakaraData> GetAll()
    {
        return Data.ToList();
    }

	#endregion
}
