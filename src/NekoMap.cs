/*
 * Loads neko map level rows, each a material-finding modifier with the materials and quantities it
 * needs, and looks them up by level. The highest level is computed on first request and cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NekoMapData : ISData {

    public int Level { get; protected set; }
    public float MatFindTimeDown { get; protected set; }
    public List<string> RequireMatId { get; protected set; }
    public List<int> RequireMatQuantity { get; protected set; }

    public void LoadFromDict(Dictionary<string, object> dict) {
        Level = dict["level"].ToInt();
        MatFindTimeDown = dict["material_find_time_down"].ToFloat();
        RequireMatId = dict["material_id"].ToListString();
        RequireMatQuantity = dict["material_quantity"].ToListInt();
        // A length mismatch between ids and quantities only logs a warning naming the level; the
        // row keeps both lists as read.
        if (RequireMatId.Count != RequireMatQuantity.Count) {
            Debug.LogWarning("DATA WRONG: " + Level);
            return;
        }

    }
}

public class NekoMap {

    public static string FILE_NAME = "Master/neko_map.json";

    static NekoMap ()
	{
       	if (Data == null) {
			Data = new SSListData<NekoMapData>(FILE_NAME);
		}
    }

	public static SSListData<NekoMapData> Data { get; protected set; }

    public static NekoMapData GetDataByLevel(int level) {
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
