/*
 * Defines the move type names and the saved movement record: its type, start and finish times,
 * flags for map, shop and process moves, visited country ids, a fever count and the current
 * country. FromDict and ToDict convert the record to and from a dictionary with matching keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Move types are plain strings, so checks of Type use ordinary string equality.
/// </summary>
public class MoveType
{
	public const string Normal = "Normal";
	public const string Moving = "Moving";
	public const string Fever = "Fever";
	public const string FeverSpecial = "FeverSpecial";
}

public class SelfMove
{
	// const value
	const string KEY_MOVE_TYPE = "move_type";
	const string KEY_START_TIME = "move_start_time";
	const string KEY_FINISH_TIME = "move_finish_time";
	const string KEY_MAP_MOVED = "map_moved";
	const string KEY_SHOP_MOVED = "shop_moved";
	const string KEY_PROC_MOVED = "proc_moved";
	const string KEY_MOVED_COUNTRIES = "moved_countries";
	const string KEY_FEVER_COUNT = "fever_count";
	const string KEY_CURRENT_COUNTRY_ID = "current_country_id";

	public string Type = MoveType.Normal;

	public DateTime StartTime;
	public DateTime FinishTime;

	public bool MapMoved = false;
	public bool ShopMoved = false;
	public bool ProcMoved = false;
	public string CurrentCountryId = string.Empty;
	public List<string> MovedCountries = new List<string>();
	public long FeverCount = 0;

	public SelfMove()
	{
	}

	/// <summary>
	/// Every key must be present, or the indexer throws KeyNotFoundException.
	/// </summary>
	public void FromDict(Dictionary<string, object> dict)
	{
		Type = dict[KEY_MOVE_TYPE].ToString();
		StartTime = dict[KEY_START_TIME].ToDateTime();
		FinishTime = dict[KEY_FINISH_TIME].ToDateTime();

		MapMoved = dict[KEY_MAP_MOVED].ToBool();
		ShopMoved = dict[KEY_SHOP_MOVED].ToBool();
		ProcMoved = dict[KEY_PROC_MOVED].ToBool();
		MovedCountries = dict[KEY_MOVED_COUNTRIES].ToListString();
		FeverCount = dict[KEY_FEVER_COUNT].ToLong();
		CurrentCountryId = dict[KEY_CURRENT_COUNTRY_ID].ToString();
	}

	public Dictionary<string, object> ToDict()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict[KEY_MOVE_TYPE] = Type;
		// Times are saved in the invariant culture, which ToDateTime parses whatever the device's
		// language.
		dict[KEY_START_TIME] = StartTime.ToString(System.Globalization.CultureInfo.InvariantCulture);
		dict[KEY_FINISH_TIME] = FinishTime.ToString(System.Globalization.CultureInfo.InvariantCulture);

		dict[KEY_MAP_MOVED] = MapMoved;
		dict[KEY_SHOP_MOVED] = ShopMoved;
		dict[KEY_PROC_MOVED] = ProcMoved;
		// MovedCountries is stored as the live list, not a copy.
		dict[KEY_MOVED_COUNTRIES] = MovedCountries;
		dict[KEY_FEVER_COUNT] = FeverCount;
		dict[KEY_CURRENT_COUNTRY_ID] = CurrentCountryId;

		return dict;
	}
}
