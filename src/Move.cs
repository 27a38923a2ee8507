/*
 * Loads move rows once on first use and returns the first row of a given type. Each row holds four
 * float modifiers, for material finding, food making, food price and food selling, plus an integer
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class MoveData : ISData {

    public string Id { get; protected set; }
    public string Type { get; protected set; }
    public float MatFindTimeDown { get; protected set; }
    public float FoodMakeTimeDown { get; protected set; }
    public float FoodPriceUp { get; protected set; }
    public float FoodSellTimeDown { get; protected set; }
    public int Time { get; protected set; }

    public void LoadFromDict(Dictionary<string, object> dict) {
        Id = dict["id"].ToString();
        Type = dict["type"].ToString();
        MatFindTimeDown = dict["material_find_time_down"].ToFloat();
        FoodMakeTimeDown = dict["food_make_time_down"].ToFloat();
        FoodPriceUp = dict["food_price_up"].ToFloat();
        FoodSellTimeDown = dict["food_sell_time_down"].ToFloat();
        Time = dict["time"].ToInt();
    }
}

public class Move {

    public static string FILE_NAME = "Master/move.json";

    static Move ()
	{
       	if (Data == null) {
			Data = new SSListData<MoveData>(FILE_NAME);
		}
    }

	public static SSListData<MoveData> Data { get; protected set; }

    public static MoveData GetDataByType(string type) {
        // Returns the first row whose Type matches exactly, or null when none does; later rows of
        // the same type are never returned.
        return Data.FirstOrDefault(x => x.Type == type);
    }
}
