/*
 * Defines order rows, each needing a processor level and lists of food ids and quantities for a
 * price, plus a timed special variant that reuses the same parsing. Order and OrderSpecial each
 * load their own file once on first use and offer lookup by id and by processor level.
 */
using System.Collections.Generic;
using System.Linq;

public class OrderData : ISData {

    public string Id { get; protected set; }
    public int RequireLevelProc { get; protected set; }
    public List<string> FoodId { get; protected set; }
    public List<int> FoodQuantity { get; protected set; }
    public int Price { get; protected set; }

    /// <summary>
    /// Virtual so OrderSpecialData can read the shared keys through base and then add its own time.
    /// </summary>
    public virtual void LoadFromDict(Dictionary<string, object> dict) {
        Id = dict["id"].ToString();
        RequireLevelProc = dict["require_level_processor"].ToInt();
        FoodId = dict["food_id"].ToListString();
        FoodQuantity = dict["food_quantity"].ToListInt();
        Price = dict["price"].ToInt();
    }
}

public class Order {
    public static string FILE_NAME = "Master/order.json";

    static Order ()
	{
       	if (Data == null) {
			Data = new SSListData<OrderData>(FILE_NAME);
		}
    }

	public static SSListData<OrderData> Data { get; protected set; }

    public static List<OrderData> GetByProcLevel(int level) {
        // Only rows whose required level equals the given level are returned, not lower ones.
        return Data.FindAll(x => x.RequireLevelProc == level);
    }

    public static OrderData GetById(string id) {
        return Data.FirstOrDefault(x => x.Id == id);
    }
}

/// <summary>
/// Repeats ISData, which OrderData already implements; parsing goes through the override below.
/// </summary>
public class OrderSpecialData : OrderData, ISData {
    
    public int Time { get; protected set; }

    public override void LoadFromDict(Dictionary<string, object> dict) {
        base.LoadFromDict(dict);
        Time = dict["time"].ToInt();
    }
}

public class OrderSpecial {
    public static string FILE_NAME = "Master/order_special.json";

    static OrderSpecial ()
	{
       	if (Data == null) {
			Data = new SSListData<OrderSpecialData>(FILE_NAME);
		}
    }

	public static SSListData<OrderSpecialData> Data { get; protected set; }

    public static List<OrderSpecialData> GetByProcLevel(int level) {
        return Data.FindAll(x => x.RequireLevelProc == level);
    }

    public static OrderSpecialData GetById(string id) {
        return Data.FirstOrDefault(x => x.Id == id);
    }
}
