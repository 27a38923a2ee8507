/*
 * Customer row read from a master dictionary: a string id, a name and the ids of liked foods as a
 * string list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomerData : ISData 
{
	#region Properties

	public string Id{ get; protected set; }
	public string Name {get; protected set;}

	public List<string> LikeFood{ get; protected set; }

	public void LoadFromDict(Dictionary<string, object> dict)
	{
		Id = dict["id"].ToString();
		Name = dict["name"].ToString();
		LikeFood = dict["like_food"].ToListString();
	}

	#endregion
}
