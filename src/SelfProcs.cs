/*
 * Holds the proc and neko levels, a food-id-to-count map and a map of SelfProc entries, and
 * converts them to and from a dictionary under four keys. FromDict reads each nested entry through
 * SelfProc.FromDict, and ToDict writes each one back through SelfProc.ToDict.
 */
using System.Collections.Generic;

public class SelfProcs
{
	private const string KEY_LEVEL = "level";

	private const string KEY_NEKO_LEVEL = "neko_level";

	private const string KEY_LIST_FOOD = "list_food";

	private const string KEY_LIST_PROC = "list_proc";

	public int ProcLevel = Default.DEFAULT_PROC_LEVEL;

	public int NekoLevel = Default.DEFAULT_NEKO_PROC_LEVEL;

	public Dictionary<string, int> ListFood = new Dictionary<string, int>();

	public Dictionary<string, SelfProc> ListProc = new Dictionary<string, SelfProc>();

	public void FromDict(Dictionary<string, object> dict)
	{
		this.ProcLevel = dict[KEY_LEVEL].ToInt();
		this.NekoLevel = dict[KEY_NEKO_LEVEL].ToInt();
		this.ListFood = ((Dictionary<string, object>)dict[KEY_LIST_FOOD]).ToDictInt();
		Dictionary<string, object> dictionary = (Dictionary<string, object>)dict[KEY_LIST_PROC];
		// Entries are added to whatever ListProc already holds, and Dictionary.Add throws if a key
		// is already present.
		foreach (KeyValuePair<string, object> current in dictionary)
		{
			SelfProc selfProc = new SelfProc();
			selfProc.FromDict((Dictionary<string, object>)current.Value);
			this.ListProc.Add(current.Key, selfProc);
		}
	}

	public Dictionary<string, object> ToDict()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		foreach (KeyValuePair<string, SelfProc> current in this.ListProc)
		{
			dictionary.Add(current.Key, current.Value.ToDict());
		}
		// ListFood goes into the result as the same dictionary object, not a converted copy.
		return new Dictionary<string, object>
		{
			{
				KEY_LEVEL,
				this.ProcLevel
			},
			{
				KEY_NEKO_LEVEL,
				this.NekoLevel
			},
			{
				KEY_LIST_FOOD,
				this.ListFood
			},
			{
				KEY_LIST_PROC,
				dictionary
			}
		};
	}
}
