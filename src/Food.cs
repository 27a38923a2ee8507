/*
 * Loads the food master list once and looks foods up by id, extending the shared base row with
 * sale timing and a sell price.
 */
using System.Collections.Generic;
using System.Linq;

public class FoodData : BasicData {
    public int TimeSellFrom { get; protected set; }
    public int TimeSellTo { get; protected set; }
    public int PriceSell { get; protected set; }

    public override void LoadFromDict(Dictionary<string, object> dict) {
        // The base fields are filled first, then the three food-specific keys, each parsed as an
        // integer.
        base.LoadFromDict(dict);
        TimeSellFrom = dict["time_sell_from"].ToInt();
        TimeSellTo = dict["time_sell_to"].ToInt();
        PriceSell = dict["price_sell"].ToInt();
    }
}

public class Food {

    public static string FILE_NAME = "Master/food.json";

    static Food ()
	{
       	if (Data == null) {
			Data = new SSListData<FoodData>(FILE_NAME);
		}
    }

	public static SSListData<FoodData> Data { get; protected set; }

    public static FoodData GetById(string id) {
        return Data.FirstOrDefault(x => x.Id == id);
    }
}
