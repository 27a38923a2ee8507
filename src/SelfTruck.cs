/*
 * Holds the truck's stock and counters as id-to-quantity maps and converts them to and from a
 * dictionary for JSON storage. Stock lists hold what is owned now. The Neko lists count progress
 * since the last neko level-up and are cleared by SelfTruckLogic each time one happens. The Total
 * lists keep lifetime counts.
 */
using System.Collections.Generic;

public class SelfTruck
{
	private const string KEY_LIST_MAT = "list_mat";

	private const string KEY_LIST_FOOD = "list_food";

	private const string KEY_LIST_MAT_FOUND_NEKO = "list_mat_found_neko";

	private const string KEY_LIST_FOOD_MADE_NEKO = "list_food_made_neko";

	private const string KEY_LIST_FOOD_SOLD_NEKO = "list_food_sold_neko";

	private const string KEY_LIST_MAT_FOUND_TOTAL = "list_mat_found_total";

	private const string KEY_LIST_FOOD_MADE_TOTAL = "list_food_made_total";

	private const string KEY_LIST_FOOD_SOLD_TOTAL = "list_food_sold_total";

	/// <summary>
	/// Materials currently owned, by id; ListFood holds owned food the same way.
	/// </summary>
	public Dictionary<string, long> ListMat = new Dictionary<string, long>();

	public Dictionary<string, long> ListFood = new Dictionary<string, long>();

	public Dictionary<string, long> ListMatFoundNeko = new Dictionary<string, long>();

	public Dictionary<string, long> ListFoodMadeNeko = new Dictionary<string, long>();

	public Dictionary<string, long> ListFoodSoldNeko = new Dictionary<string, long>();

	public Dictionary<string, long> ListMatFoundTotal = new Dictionary<string, long>();

	public Dictionary<string, long> ListFoodMadeTotal = new Dictionary<string, long>();

	public Dictionary<string, long> ListFoodSoldTotal = new Dictionary<string, long>();

	/// <summary>
	/// All eight keys must be present and hold dictionaries: a missing key makes the indexer throw
	/// and a wrong type fails the cast. Values are converted through ToDictLong.
	/// </summary>
	public void FromDict(Dictionary<string, object> dict)
	{
		ListMat = SSDataExtention.ToDictLong((Dictionary<string, object>)dict[KEY_LIST_MAT]);
		ListFood = SSDataExtention.ToDictLong((Dictionary<string, object>)dict[KEY_LIST_FOOD]);
		ListMatFoundNeko = SSDataExtention.ToDictLong((Dictionary<string, object>)dict[KEY_LIST_MAT_FOUND_NEKO]);
		ListFoodMadeNeko = SSDataExtention.ToDictLong((Dictionary<string, object>)dict[KEY_LIST_FOOD_MADE_NEKO]);
		ListFoodSoldNeko = SSDataExtention.ToDictLong((Dictionary<string, object>)dict[KEY_LIST_FOOD_SOLD_NEKO]);
		ListMatFoundTotal = SSDataExtention.ToDictLong((Dictionary<string, object>)dict[KEY_LIST_MAT_FOUND_TOTAL]);
		ListFoodMadeTotal = SSDataExtention.ToDictLong((Dictionary<string, object>)dict[KEY_LIST_FOOD_MADE_TOTAL]);
		ListFoodSoldTotal = SSDataExtention.ToDictLong((Dictionary<string, object>)dict[KEY_LIST_FOOD_SOLD_TOTAL]);
	}

	/// <summary>
	/// Stores the live dictionaries, not copies, so the result reflects later changes until it is
	/// serialized.
	/// </summary>
	public Dictionary<string, object> ToDict()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[KEY_LIST_MAT] = ListMat;
		dictionary[KEY_LIST_FOOD] = ListFood;
		dictionary[KEY_LIST_MAT_FOUND_NEKO] = ListMatFoundNeko;
		dictionary[KEY_LIST_FOOD_MADE_NEKO] = ListFoodMadeNeko;
		dictionary[KEY_LIST_FOOD_SOLD_NEKO] = ListFoodSoldNeko;
		dictionary[KEY_LIST_MAT_FOUND_TOTAL] = ListMatFoundTotal;
		dictionary[KEY_LIST_FOOD_MADE_TOTAL] = ListFoodMadeTotal;
		dictionary[KEY_LIST_FOOD_SOLD_TOTAL] = ListFoodSoldTotal;
		return dictionary;
	}
}
