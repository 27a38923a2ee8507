/*
 * Holds the saved state of the map: bag, telescope and neko levels, collected and pending
 * materials, visited cities and locations, fever progress, total distance and gift state. FromDict
 * fills an instance from a parsed JSON dictionary and ToDict builds the matching dictionary with
 * the same keys. Nested SelfLoc, SelfMat and SelfGift objects go through their own FromDict and
 * ToDict.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelfMap
{
	// const value
	const string KEY_BAG_LEVEL = "bag_level";
	const string KEY_TELESCOPE_LEVEL = "telescope_level";
	const string KEY_NEKO_LEVEL = "neko_level";
	const string KEY_LIST_WAITING_MAT = "list_waiting_mat";
	const string KEY_LIST_MAT = "list_mat";
	const string KEY_LIST_LOC = "list_loc";
	const string KEY_LIST_CITY = "list_city";
	const string KEY_CURRENT_CITY = "current_city";
	const string KEY_CURRENT_LOC = "current_loc";
	const string KEY_CURRENT_FEVER = "current_fever";
	const string KEY_TOTAL_KM = "total_km";
	const string KEY_GIFT = "gift";

	// data
	public int BagLevel = Default.DEFAULT_BAG_LEVEL;
	public int TelescopeLevel = Default.DEFAULT_TELESCOPE_LEVEL;
	public int NekoLevel = Default.DEFAULT_NEKO_MAP_LEVEL;
	public long lastPurchaseSpecialTele;
	public float CurrentFever = 0.001f;
	public float TotalKm = 0.001f;
	public string CurrentCity = string.Empty;
	public Dictionary<string, int> ListMat = new Dictionary<string, int>();
	public Dictionary<string, SelfLoc> ListLoc = new Dictionary<string, SelfLoc>();
	public Dictionary<string, int> ListCity = new Dictionary<string, int>();
	public List<SelfMat> ListWaitingMat = new List<SelfMat>();
	public SelfGift Gifts = new SelfGift();
	public SelfLoc CurrentLoc = null;

	public SelfMap()
	{

	}

	/// <summary>
	/// Every key is read with the indexer, so a dictionary missing any of them throws
	/// KeyNotFoundException. ListWaitingMat and ListLoc are appended to rather than replaced, so
	/// only a newly constructed instance ends up holding exactly the saved contents. A second call
	/// would duplicate waiting materials and throw on the first repeated location key.
	/// </summary>
	public void FromDict(Dictionary<string, object> dict)
	{
		BagLevel = (dict[KEY_BAG_LEVEL]).ToInt();
		TelescopeLevel = (dict[KEY_TELESCOPE_LEVEL]).ToInt();
		NekoLevel = (dict[KEY_NEKO_LEVEL]).ToInt();
		ListMat = ((Dictionary<string, object>)dict[KEY_LIST_MAT]).ToDictInt();
		ListCity = ((Dictionary<string, object>)dict[KEY_LIST_CITY]).ToDictInt();
		CurrentCity = dict[KEY_CURRENT_CITY].ToString();
		CurrentFever = (dict[KEY_CURRENT_FEVER]).ToFloat();
		TotalKm = (dict[KEY_TOTAL_KM]).ToFloat();
		// A null under current_loc, which ToDict writes when there is no location, leaves
		// CurrentLoc as it was.
		if (dict[KEY_CURRENT_LOC] != null)
		{
			CurrentLoc = new SelfLoc();
			CurrentLoc.FromDict((Dictionary<string, object>)dict[KEY_CURRENT_LOC]);
		}

		List<object> listWaitingMat = (List<object>)dict[KEY_LIST_WAITING_MAT];
		foreach (object item in listWaitingMat)
		{
			SelfMat mat = new SelfMat();
			mat.FromDict((Dictionary<string, object>)item);
			ListWaitingMat.Add(mat);
		}

		Dictionary<string, object> dictLoc = (Dictionary<string, object>)dict[KEY_LIST_LOC];
		foreach (KeyValuePair<string, object> pair in dictLoc)
		{
			SelfLoc loc = new SelfLoc();
			loc.FromDict((Dictionary<string, object>)pair.Value);
			ListLoc.Add(pair.Key, loc);
		}

		Gifts.FromDict((Dictionary<string, object>)dict[KEY_GIFT]);
	}

	public Dictionary<string, object> ToDict()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict[KEY_BAG_LEVEL] = BagLevel;
		dict[KEY_TELESCOPE_LEVEL] = TelescopeLevel;
		dict[KEY_NEKO_LEVEL] = NekoLevel;
		// The live ListMat and ListCity dictionaries are stored by reference, not copied, so the
		// returned dictionary shares them with this object.
		dict[KEY_LIST_MAT] = ListMat;
		dict[KEY_LIST_CITY] = ListCity;
		dict[KEY_CURRENT_CITY] = CurrentCity;
		dict[KEY_CURRENT_FEVER] = CurrentFever;
		dict[KEY_TOTAL_KM] = TotalKm;
		if (CurrentLoc != null)
		{
			dict[KEY_CURRENT_LOC] = CurrentLoc.ToDict();
		}
		else
		{
			dict[KEY_CURRENT_LOC] = null;
		}

		List<object> listWaitingMat = new List<object>();
		foreach (SelfMat item in ListWaitingMat)
		{
			listWaitingMat.Add(item.ToDict());
		}
		dict[KEY_LIST_WAITING_MAT] = listWaitingMat;

		Dictionary<string, object> dictLoc = new Dictionary<string, object>();
		foreach (KeyValuePair<string, SelfLoc> pair in ListLoc)
		{
			dictLoc.Add(pair.Key, pair.Value.ToDict());
		}
		dict[KEY_LIST_LOC] = dictLoc;
		dict[KEY_GIFT] = Gifts.ToDict();

		return dict;
	}

	/// <summary>
	/// The bag's maximum total material count, looked up from the bag level. AddMat checks against
	/// it.
	/// </summary>
	public int Capacity
	{
		get
		{
			return StoreBag.GetBagSizeByLevel(BagLevel);
		}
	}

	public int TimeFull
	{
		get
		{
			return StoreBag.GetBagSizeByLevel(BagLevel);
		}
	}
}
