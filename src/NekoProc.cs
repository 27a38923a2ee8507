/*
 * Loads neko processor level rows, each a food-making modifier with the foods and quantities it
 * needs, and looks them up by level. The highest level is computed on first request and cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NekoProcData : ISData {

    public int Level { get; protected set; }
    public float FoodMakeTimeDown { get; protected set; }
    public List<string> RequireFoodId { get; protected set; }
    public List<int> RequireFoodQuantity { get; protected set; }

    public void LoadFromDict(Dictionary<string, object> dict) {
        Level = dict["level"].ToInt();
        FoodMakeTimeDown = dict["food_make_time_down"].ToFloat();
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

public class NekoProc {

    public static string FILE_NAME = "Master/neko_proc.json";

    static NekoProc ()
	{
       	if (Data == null) {
			Data = new SSListData<NekoProcData>(FILE_NAME);
		}
    }

	public static SSListData<NekoProcData> Data { get; protected set; }

    public static NekoProcData GetDataByLevel(int level) {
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
