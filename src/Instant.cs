/*
 * Loads the gem-per-minute rate table and copies three named rates into static fields when the
 * class is first used. The static constructor assigns Data before calling Load, which reads the
 * rows through a name lookup.
 */
using System.Collections.Generic;
using System.Linq;

public class InstantData : ISData {

    public string Id { get; protected set; }
    public string Name { get; protected set; }
    public float GemOnAMinute { get; protected set; }

    public void LoadFromDict(Dictionary<string, object> dict) {
        Id = dict["id"].ToString();
        Name = dict["name"].ToString();
        GemOnAMinute = dict["gem_on_a_minute"].ToFloat();
    }
}

public class Instant {
    
    public static string FILE_NAME = "Master/instant.json";
    public static float GEM_INSTANT_FULL_BAG;
    public static float GEM_INSTANT_MAKE_FOOD;
    public static float GEM_INSTANT_SELL_FOOD;

	static Instant ()
	{
       	if (Data == null) {
			Data = new SSListData<InstantData>(FILE_NAME);
		}
        Load();
    }

	public static SSListData<InstantData> Data { get; protected set; }

    private static float GetGemOnAMinute(string name) {
        // Each name requested by Load must match a row's Name, since the found row's GemOnAMinute
        // is read directly.
        return Data.FirstOrDefault(x => x.Name == name).GemOnAMinute;
    }

	private static void Load() {
        GEM_INSTANT_FULL_BAG = GetGemOnAMinute("GEM_INSTANT_FULL_BAG");
        GEM_INSTANT_MAKE_FOOD = GetGemOnAMinute("GEM_INSTANT_MAKE_FOOD");
        GEM_INSTANT_SELL_FOOD = GetGemOnAMinute("GEM_INSTANT_SELL_FOOD");
    }
}
