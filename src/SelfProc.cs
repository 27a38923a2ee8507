/*
 * Converts a processing record and its recipes to and from string-keyed dictionaries, the nested
 * shape MiniJSON reads and writes. SelfProc.ToDict stores each recipe's own ToDict under one list
 * key. SelfProc.FromDict rebuilds each list entry through a fresh SelfRecipe's FromDict.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public partial class SelfRecipe {
	const string KEY_ID = "id";
	const string KEY_QUANTITY = "quantity";
	const string KEY_REMAIN_TIME = "remain_time";
	const string KEY_IS_NEW = "is_new";

	public string Id;
	public int Quantity;
	public int RemainTime;
	public bool IsNew;
	
	/// <summary>
	/// Quantity starts at 0, and FromDict fills the other fields.
	/// </summary>
	public SelfRecipe() {
		Quantity = 0;
	}
	
	/// <summary>
	/// A recipe just taken from RecipeData has one unit, its full Time as remaining time, and is
	/// marked new.
	/// </summary>
	public SelfRecipe(RecipeData data) {
		this.Id = data.Id;
		this.Quantity = 1;
		this.RemainTime = data.Time;
		this.IsNew = true;
	}
	
	public void FromDict(Dictionary<string, object> dict) {
		Id = dict[KEY_ID].ToString();
		// Quantity is the only optional key and is 0 without it. id, remain_time and is_new must
		// be present, or the indexer throws KeyNotFoundException.
		if(dict.ContainsKey(KEY_QUANTITY)) {
			Quantity = SSDataExtention.ToInt(dict[KEY_QUANTITY]);
		}
		else {
			Quantity = 0;
		}
		RemainTime = SSDataExtention.ToInt(dict[KEY_REMAIN_TIME]);
		IsNew = SSDataExtention.ToBool(dict[KEY_IS_NEW]);
	}
	
	public Dictionary<string, object> ToDict() {
		Dictionary<string, object> dict = new Dictionary<string, object>();
		
		dict[KEY_ID] = Id;
		dict[KEY_QUANTITY] = Quantity;
		dict[KEY_REMAIN_TIME] = RemainTime;
		dict[KEY_IS_NEW] = IsNew;
		
		return dict;
	}
}

public class SelfProc {
	const string KEY_ID = "id";
	const string KEY_TOTAL_FOOD = "total_food";
	const string KEY_CURRENT_FOOD = "current_food";
	const string KEY_LEVEL = "level";
	const string KEY_LIST_RECIPE = "list_recipe";
	
	public string Id = "1";
	public long TotalFood;
	public int ProcLevel = Default.DEFAULT_PROC_LEVEL;
	public List<SelfRecipe> ListRecipe = new List<SelfRecipe>();
	
	public SelfProc(string id) {
		Id = id;
	}
	
	public SelfProc() {
	}
	
	public void FromDict(Dictionary<string, object> dict) {
		Id = dict[KEY_ID].ToString();
		TotalFood = SSDataExtention.ToLong(dict[KEY_TOTAL_FOOD]);
		ProcLevel = SSDataExtention.ToInt(dict[KEY_LEVEL]);
		 
		// The list key must be present and hold dictionaries. Each entry is added after whatever
		// ListRecipe already holds.
		List<object> listRecipe = (List<object>)dict[KEY_LIST_RECIPE];
		foreach(object item in listRecipe) {
			SelfRecipe recipe = new SelfRecipe();
			recipe.FromDict((Dictionary<string, object>)item);
			ListRecipe.Add(recipe);
		}
	}
	
	public Dictionary<string, object> ToDict() {
		Dictionary<string, object> dict = new Dictionary<string, object>();
		
		dict[KEY_ID] = Id;
		dict[KEY_TOTAL_FOOD] = TotalFood;
		dict[KEY_LEVEL] = ProcLevel;
		
		List<object> listRecipe = new List<object>();
		foreach(SelfRecipe recipe in ListRecipe) {
			listRecipe.Add(recipe.ToDict());
		}
		dict[KEY_LIST_RECIPE] = listRecipe;
		
		return dict;
	}
}
