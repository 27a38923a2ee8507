/*
 * Loads neko shop level rows, each a food-selling modifier with the foods and quantities it needs,
 * and looks them up by level. The highest level is computed on first request and cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NekoShopData : ISData {

    public int Level { get; protected set; }
    public float FoodSellTimeDown { get; protected set; }
    public List<string> RequireFoodId { get; protected set; }
    public List<int> RequireFoodQuantity { get; protected set; }

    public void LoadFromDict(Dictionary<string, object> dict) {
        Level = dict["level"].ToInt();
        FoodSellTimeDown = dict["food_sell_time_down"].ToFloat();
        RequireFoodId = dict["food_id"].ToListString();
        RequireFoodQuantity = dict["food_quantity"].ToListInt();
        // A length mismatch between ids and quantities only logs a warning naming the level; the
        // row keeps both lists as read.
        if (RequireFoodId.Count != RequireFoodQuantity.Count) {
            Debug.LogWarning("DATA WRONG: " + Level);
            return;
        }
    }
}

public class NekoShop {

    public static string FILE_NAME = "Master/neko_shop.json";

    static NekoShop ()
	{
       	if (Data == null) {
			Data = new SSListData<NekoShopData>(FILE_NAME);
		}
    }

	public static SSListData<NekoShopData> Data { get; protected set; }

    public static NekoShopData GetDataByLevel(int level) {
        return Data.FirstOrDefault(x => x.Level == level);
    }

    private static int m_MaxLevel;
    public static int GetMaxLevel() {
        // Zero marks the cache as empty, so if no row has a level above zero the scan repeats on
        // each call and returns 0; levels 1, 2 and 5 give 5.
        if (m_MaxLevel == 0) {
            foreach (var d in Data) {
                if (d.Level > m_MaxLevel) {
                    m_MaxLevel = d.Level;
                }
            }
        }
        return m_MaxLevel;
    }
}
