/*
 * Holds a shop's car and neko levels, its gold counters and a map from key to SelfFood, and
 * converts them to and from a dictionary. MaxQuantity, MaxSlot and PriceUp are looked up in
 * StoreCar data for the current CarLevel on each read, so changing CarLevel changes them. A food
 * key may map to null, and both conversions keep such entries as nulls.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelfShop
{
	private const string KEY_LEVEL = "level";

	private const string KEY_NEKO_LEVEL = "neko_level";

	private const string KEY_LIST_FOOD = "list_food";

	private const string KEY_WAITING_GOLD = "waiting_gold";

	private const string KEY_TOTAL_GOLD = "total_gold";

	public int WaitingGold;

	public long TotalGold;

	public int CarLevel = Default.DEFAULT_CAR_LEVEL;

	public int NekoLevel = Default.DEFAULT_NEKO_SHOP_LEVEL;

	public Dictionary<string, SelfFood> ListFood = new Dictionary<string, SelfFood>();

	public int MaxQuantity
	{
		get
		{
			return StoreCar.GetDataByLevel(this.CarLevel).ShopMax;
		}
	}

	public int MaxSlot
	{
		get
		{
			return StoreCar.GetDataByLevel(this.CarLevel).ShopSlot;
		}
	}

	public float PriceUp
	{
		get
		{
			return StoreCar.GetDataByLevel(this.CarLevel).ShopPriceUp;
		}
	}

	public void FromDict(Dictionary<string, object> dict)
	{
		this.CarLevel = dict[KEY_LEVEL].ToInt();
		this.NekoLevel = dict[KEY_NEKO_LEVEL].ToInt();
		this.WaitingGold = dict[KEY_WAITING_GOLD].ToInt();
		this.TotalGold = dict[KEY_TOTAL_GOLD].ToLong();
		Dictionary<string, object> dictionary = (Dictionary<string, object>)dict[KEY_LIST_FOOD];
		foreach (KeyValuePair<string, object> current in dictionary)
		{
			SelfFood selfFood = null;
			// A null value is stored as a null SelfFood so the key survives. Other values are
			// parsed with SelfFood.FromDict and added to the existing ListFood, where a repeated
			// key makes Add throw.
			if (current.Value != null)
			{
				selfFood = new SelfFood();
				selfFood.FromDict((Dictionary<string, object>)current.Value);
			}
			this.ListFood.Add(current.Key, selfFood);
		}
	}

	public Dictionary<string, object> ToDict()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		foreach (KeyValuePair<string, SelfFood> current in this.ListFood)
		{
			if (current.Value != null)
			{
				dictionary.Add(current.Key, current.Value.ToDict());
			}
			else
			{
				dictionary.Add(current.Key, null);
			}
		}
		return new Dictionary<string, object>
		{
			{
				KEY_LEVEL,
				this.CarLevel
			},
			{
				KEY_NEKO_LEVEL,
				this.NekoLevel
			},
			{
				KEY_WAITING_GOLD,
				this.WaitingGold
			},
			{
				KEY_TOTAL_GOLD,
				this.TotalGold
			},
			{
				KEY_LIST_FOOD,
				dictionary
			}
		};
	}
}
