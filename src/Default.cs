/*
 * Reads the default-settings master file into name/value rows and copies each named row's Value
 * into a typed static field. The static constructor loads the rows and then runs Load, so every
 * field is filled the first time any member of Default is touched. Integer settings are truncated
 * from the stored float, and id settings are that float turned back into text.
 */
using System.Collections.Generic;
using System.Linq;



/// <summary>
/// One name/value row of the default-settings file; Value is parsed as a float whatever setting it
/// holds.
/// </summary>
public class DefaultData : ISData {
    public string Id { get; protected set; }
    public string Name { get; protected set; }
    public float Value { get; protected set; }

    public void LoadFromDict(Dictionary<string, object> dict) {
        Id = dict["id"].ToString();
        Name = dict["name"].ToString();
        Value = dict["value"].ToFloat();
    }
}

public class Default {

    public static string FILE_NAME = "Master/default.json";
    public static float DEFAULT_SHOP_CUSTOMER_TIME;
    public static int DEFAULT_PROC_SLOT_MAX;
    public static int DEFAULT_BAG_LEVEL;
    public static int DEFAULT_TELESCOPE_LEVEL;
    public static int DEFAULT_PROC_LEVEL;
    public static int DEFAULT_CAR_LEVEL;
    public static int DEFAULT_NEKO_MAP_LEVEL;
    public static int DEFAULT_NEKO_PROC_LEVEL;
    public static int DEFAULT_NEKO_SHOP_LEVEL;
    public static int DEFAULT_ORDER_DELAY;
    public static int DEFAULT_ORDER_MAX;
    public static int DEFAULT_ORDER_SPECIAL;
    public static float DEFAULT_MAX_FEVER;
    public static int DEFAULT_DELAY_TO_FEVER_SPECIAL;
    public static string DEFAULT_GEM_ID;
    public static string DEFAULT_GOLD_ID;
    public static int DEFAULT_DELAY_GIFT;
    public static int DEFAULT_DELAY_TWEET;
    public static int DEFAULT_PROC_TOTAL_CAPACITY;
    public static float DEFAULT_MIN_MOVING_DISTANCE;
    public static int DEFAULT_QUANTITY_PROC_TO;
    public static int DEFAULT_GOLD_QUANTITY;
    public static int DEFAULT_GEM_QUANTITY;

	static Default ()
	{
		if (Data == null) {
			Data = new SSListData<DefaultData>(FILE_NAME);
		}
		// Load must run after Data is assigned because GetValue reads from Data.
		Load();
	}

	public static SSListData<DefaultData> Data { get; protected set; }

    /// <summary>
    /// Finds the first row whose Name equals the given name; each name passed in must exist,
    /// because the matched row's Value is read directly.
    /// </summary>
    private static float GetValue(string name) {
        return Data.FirstOrDefault(x => x.Name == name).Value;
    }

	private static void Load() {
        DEFAULT_SHOP_CUSTOMER_TIME = GetValue("DEFAULT_SHOP_CUSTOMER_TIME");
        // Casting to int truncates toward zero, so a stored 3.9 gives 3.
        DEFAULT_PROC_SLOT_MAX = (int)GetValue("DEFAULT_PROC_SLOT_MAX");
        DEFAULT_BAG_LEVEL = (int)GetValue("DEFAULT_BAG_LEVEL"); 
        DEFAULT_TELESCOPE_LEVEL = (int)GetValue("DEFAULT_TELESCOPE_LEVEL");
        DEFAULT_PROC_LEVEL = (int)GetValue("DEFAULT_PROC_LEVEL");
        DEFAULT_CAR_LEVEL = (int)GetValue("DEFAULT_CAR_LEVEL");
        DEFAULT_NEKO_MAP_LEVEL = (int)GetValue("DEFAULT_NEKO_MAP_LEVEL");
        DEFAULT_NEKO_PROC_LEVEL = (int)GetValue("DEFAULT_NEKO_PROC_LEVEL");
        DEFAULT_NEKO_SHOP_LEVEL = (int)GetValue("DEFAULT_NEKO_SHOP_LEVEL");
        // Scaled by 60 before truncation, so a stored 1.5 becomes 90.
        DEFAULT_ORDER_DELAY = (int)(GetValue("DEFAULT_ORDER_DELAY") * 60f);
        DEFAULT_ORDER_MAX = (int)GetValue("DEFAULT_ORDER_MAX");
        DEFAULT_ORDER_SPECIAL = (int)GetValue("DEFAULT_ORDER_SPECIAL");
        DEFAULT_MAX_FEVER = GetValue("DEFAULT_MAX_FEVER");
        DEFAULT_DELAY_TO_FEVER_SPECIAL = (int)GetValue("DEFAULT_DELAY_TO_FEVER_SPECIAL");
        // The id is stored as a number and converted back to text, so a stored 2 becomes "2".
        DEFAULT_GEM_ID = GetValue("DEFAULT_GEM_ID").ToString();
        DEFAULT_GOLD_ID = GetValue("DEFAULT_GOLD_ID").ToString();
        DEFAULT_DELAY_GIFT = (int)GetValue("DEFAULT_DELAY_GIFT");
        DEFAULT_DELAY_TWEET = (int)GetValue("DEFAULT_DELAY_TWEET");
        DEFAULT_PROC_TOTAL_CAPACITY = (int)GetValue("DEFAULT_PROC_TOTAL_CAPACITY");
        DEFAULT_MIN_MOVING_DISTANCE = GetValue("DEFAULT_MIN_MOVING_DISTANCE");
        DEFAULT_QUANTITY_PROC_TO = (int)GetValue("DEFAULT_QUANTITY_PROC_TO");
        DEFAULT_GOLD_QUANTITY = (int)GetValue("DEFAULT_GOLD_QUANTITY");
        DEFAULT_GEM_QUANTITY = (int)GetValue("DEFAULT_GEM_QUANTITY");
    }
}
