/*
 * Collection entries keyed by an integer id and read from a master row, plus a static table that
 * loads its file the first time CollectionNeko is touched and answers lookups.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class CollectionNekoData : ISData 
{
	#region Properties

	public int Id{ get; protected set; }
	public string Name {get; protected set;}
	public string ShareText {get; protected set;}
	
	public void LoadFromDict(Dictionary<string, object> dict)
	{
		Id = dict["id"].ToInt();
		Name = dict["name"].ToString();
		ShareText = dict["share_text"].ToString();
	}

	#endregion

}


public class CollectionNeko 
{
	#region Static Properties

	public static SSListData<CollectionNekoData> Data{ get; protected set; }

	#endregion

	#region Hardcode Zone

	public static string FILE_NAME = "Master/collection_neko.json";

	static CollectionNeko()
	{
		if (Data == null)
		{
			Data = new SSListData<CollectionNekoData>(FILE_NAME);
		}
	}

	#endregion
	#region Methods

    public static CollectionNekoData GetDataById(int id)
	{
		// Linear search; returns null when no row has this id.
		return Data.FirstOrDefault(x => x.Id == id);
	}

    public static List<CollectionNekoData> GetAll()
    {
        // Builds a new list on each call; the rows in it are the same objects as in Data.
        return Data.ToList();
    }

	#endregion
}
