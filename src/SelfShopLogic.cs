/*
 * Runs the selling shop: numbered slots (one per car level), each holding one food's stack with
 * its own remaining sell time per unit, loaded from and saved to PlayerPrefs. Time advances
 * through NextSeconds. A one-second tick announces newly waiting customers via onWaitCustomer and
 * leaves the sale to SellNow, while a longer catch-up sells everything due at once. Sales raise
 * WaitingGold, which TakeGold moves on to the common gold pool. Each sale also feeds
 * SelfTruckLogic's sold counters, which can raise the shop's neko level. Food enters slots from
 * the truck stock through BringToSell and goes back through GetBack.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
public class SelfShopLogic
{
	public delegate void OnSoldFoodDelegate(string slotId, string foodId, int quantity);

	public delegate void OnSoldFoodNotifyDelegate(int quantity, int gold);

	public delegate void OnWaitCustomerDelegate(string slotId, string foodId, int gold);

	public delegate void OnStartSellDelegate();

	public delegate void OnSoldOutDelegate();

	/// <summary>
	/// Maps one remaining sell time to a new value; ChangeAllRemainTime applies it to every unit in
	/// every slot.
	/// </summary>
	public delegate int TimeChangeDelegate(int time);

	/// <summary>
	/// Size of the waiting-customer array. Slot ids are parsed as 1-based indices into it, so they
	/// must be numeric strings from "1" to "10".
	/// </summary>
	private const int MAX_SLOT_ABLE = 10;

	private const string KEY_SHOP_DATA = "shop_data";

	public static OnSoldFoodDelegate onSoldFood;

	public static OnSoldFoodNotifyDelegate onSoldFoodNotify;

	public static OnWaitCustomerDelegate onWaitCustomer;

	public static OnStartSellDelegate onStartSell;

	public static OnSoldOutDelegate onSoldOut;

	private static SelfShop m_Shop;

	/// <summary>
	/// Per slot, the customers already announced through onWaitCustomer and not yet served by
	/// SellNow. Next compares this with the food's waiting count so each customer is announced
	/// once. It lives only in memory, so it starts at zero on every run.
	/// </summary>
	private static int[] m_WaitingCustomers;

	public static SelfShop Shop => m_Shop;

	static SelfShopLogic()
	{
		m_WaitingCustomers = new int[MAX_SLOT_ABLE];
		m_Shop = new SelfShop();
		// Runs on first use of the class. A saved shop is loaded if one exists, and slot keys are
		// then filled in up to the car level, so a fresh save gets empty slots "1" to CarLevel.
		string json = PlayerPrefs.GetString(KEY_SHOP_DATA);
		if (!string.IsNullOrEmpty(json))
		{
			m_Shop.FromDict(MiniJsonExtension.dictionaryFromJson(json));
		}
		AutoAddSlotByLevel();
	}

	public static void AutoAddSlotByLevel()
	{
		// Adds a null slot for each key from "1" to CarLevel that is missing; slots that already
		// exist keep their food.
		for (int i = 0; i < m_Shop.CarLevel; i++)
		{
			string key = (i + 1).ToString();
			if (!m_Shop.ListFood.ContainsKey(key))
			{
				m_Shop.ListFood.Add(key, null);
			}
		}
	}

	public static void NextSeconds(DateTime last, DateTime cur)
	{
		SelfBaseLogic.NextSeconds(last, cur, Next);
	}

	/// <summary>
	/// count == 1 is the live tick: it only announces customers. count &gt; 1 is a catch-up that
	/// sells the due units directly, adds up the totals and reports them once through
	/// onSoldFoodNotify.
	/// </summary>
	private static void Next(int count, bool isMoving = false, bool isSellAll = false)
	{
		if (isMoving)
		{
			SelfMoveLogic.SetNormalToShop();
		}
		else
		{
			SelfMoveLogic.SetShopToNormal();
		}
		int soldQuantity = 0;
		int soldGold = 0;
		List<string> emptiedSlots = new List<string>();
		foreach (KeyValuePair<string, SelfFood> item in m_Shop.ListFood)
		{
			SelfFood selfFood = item.Value;
			if (selfFood != null)
			{
				selfFood.NextSeconds(count);
				// In a catch-up the announced count is cleared, so every waiting unit counts as
				// new and is sold below instead of announced.
				if (count > 1)
				{
					ResetWaitingCustomer(item.Key);
				}
				// Example: CountWaitFood 3 with 1 already announced gives 2 new customers. A
				// result of zero or less announces nothing.
				int newCustomers = selfFood.CountWaitFood() - GetWaitingCustomer(item.Key);
				if (count == 1)
				{
					for (int i = 0; i < newCustomers; i++)
					{
						AddWaitingCustomer(item.Key);
						FoodData foodData = Food.GetById(selfFood.Id);
						int price = Price(foodData, isMoving);
						if (onWaitCustomer != null)
						{
							onWaitCustomer(item.Key, selfFood.Id, price);
						}
					}
				}
				else if (count > 1 && newCustomers > 0)
				{
					// isSellAll sells the whole stack (SellAllNow); otherwise FoodToGold decides
					// how many due units convert.
					int quantity = (!isSellAll) ? selfFood.FoodToGold() : selfFood.AllFoodToGold();
					FoodData foodData = Food.GetById(selfFood.Id);
					int gold = quantity * Price(foodData, isMoving);
					m_Shop.WaitingGold += gold;
					OnSoldFood(item.Key, selfFood.Id, quantity, gold);
					soldQuantity += quantity;
					soldGold += gold;
					if (selfFood.Quantity == 0)
					{
						emptiedSlots.Add(item.Key);
					}
				}
			}
		}
		// Emptied slots are cleared after the loop, so the dictionary is not changed while it is
		// being enumerated.
		foreach (string slotId in emptiedSlots)
		{
			m_Shop.ListFood[slotId] = null;
		}
		// onSoldOut fires only when this call emptied a slot and no slot holds food any more.
		if (emptiedSlots.Count != 0 && IsNothingSell() && onSoldOut != null)
		{
			onSoldOut();
		}
		if (soldQuantity > 0 && count > 1 && onSoldFoodNotify != null)
		{
			onSoldFoodNotify(soldQuantity, soldGold);
		}
	}

	/// <summary>
	/// The current level's StoryUnlock minus one. If level 3 unlocks at 12 and level 2 at 8, this
	/// returns 11 and MaxStoryIndexPrev returns 8.
	/// </summary>
	public static int MaxStoryIndex()
	{
		StoreCarData dataByLevel = StoreCar.GetDataByLevel(m_Shop.CarLevel);
		return dataByLevel.StoryUnlock - 1;
	}

	public static int MaxStoryIndexPrev()
	{
		StoreCarData dataByLevel = StoreCar.GetDataByLevel(m_Shop.CarLevel - 1);
		return dataByLevel.StoryUnlock;
	}

	public static int MaxStoryIndex(int level)
	{
		StoreCarData dataByLevel = StoreCar.GetDataByLevel(level);
		return dataByLevel.StoryUnlock - 1;
	}

	public static int MaxStoryIndexPrev(int level)
	{
		// Level 1 has no previous level, so 0 is returned instead of looking up level 0.
		if (level == 1)
		{
			return 0;
		}
		StoreCarData dataByLevel = StoreCar.GetDataByLevel(level - 1);
		return dataByLevel.StoryUnlock;
	}

	/// <summary>
	/// Checks run in order: max level first, then the next car level's bag, telescope and processor
	/// requirements, then its gold cost is paid through UpdateGold. Only a successful payment
	/// raises the level, adds the new slot, marks the car note new and saves the game; a payment
	/// error is returned as is.
	/// </summary>
	public static DataError LevelCarUp()
	{
		if (IsCarLevelMax())
		{
			return DataError.CAR_MAX_ALREADY;
		}
		StoreCarData nextCarData = StoreCar.GetDataByLevel(m_Shop.CarLevel + 1);
		if (SelfMapLogic.Map.BagLevel < nextCarData.RequireLevelBag || SelfMapLogic.Map.TelescopeLevel < nextCarData.RequireLevelTelescope || SelfProcLogic.Procs.ProcLevel < nextCarData.RequireLevelProcessor)
		{
			return DataError.CAR_REQUIRE_NOT_MATCH;
		}
		DataError dataError = SelfCommonLogic.UpdateGold(-1 * nextCarData.Gold);
		if (dataError == DataError.NO_ERROR)
		{
			m_Shop.CarLevel++;
			AutoAddSlotByLevel();
			SelfNoteLogic.SetCar(isNew: true);
			GameManager.Instance.Save();
			return DataError.NO_ERROR;
		}
		return dataError;
	}

	public static bool IsCarLevelMax()
	{
		return m_Shop.CarLevel == StoreCar.GetMaxLevel();
	}

	private static int GetWaitingCustomer(string slotId)
	{
		// Slot "1" maps to index 0. A non-numeric id makes int.Parse throw, and an id outside 1 to
		// 10 falls outside the array.
		return m_WaitingCustomers[int.Parse(slotId) - 1];
	}

	private static void AddWaitingCustomer(string slotId)
	{
		m_WaitingCustomers[int.Parse(slotId) - 1]++;
	}

	public static void RemoveWaitingCustomer(string slotId)
	{
		m_WaitingCustomers[int.Parse(slotId) - 1]--;
	}

	private static void ResetWaitingCustomer(string slotId)
	{
		m_WaitingCustomers[int.Parse(slotId) - 1] = 0;
	}

	public static int Price(FoodData foodData, bool isMoving)
	{
		StoreCarData carData = StoreCar.GetDataByLevel(m_Shop.CarLevel);
		float movePriceUp = 0f;
		if (isMoving)
		{
			movePriceUp = SelfMoveLogic.GetMoveData().FoodPriceUp;
		}
		// Example: PriceSell 100, ShopPriceUp 0.2 and a move bonus of 0.5 give 100 + 20 + 50 =
		// 170. The move bonus applies only when isMoving.
		return Mathf.RoundToInt(foodData.PriceSell + foodData.PriceSell * carData.ShopPriceUp + foodData.PriceSell * movePriceUp);
	}

	public static int SellAllCost()
	{
		float gemCost = 0f;
		foreach (KeyValuePair<string, SelfFood> item in m_Shop.ListFood)
		{
			if (item.Value != null)
			{
				// Each slot costs its food's longest sell time in minutes, times the units left,
				// times the per-unit gem rate. TimeSellTo 120 with 3 units gives 2 × 3 = 6 times
				// the rate.
				gemCost += Food.GetById(item.Value.Id).TimeSellTo / 60f * item.Value.Quantity * Instant.GEM_INSTANT_SELL_FOOD;
			}
		}
		// The charge is at least 1, even when every slot is empty.
		if (gemCost < 1f)
		{
			gemCost = 1f;
		}
		return Mathf.RoundToInt(gemCost);
	}

	public static void SellAllNow()
	{
		// int.MaxValue takes the catch-up path, and isSellAll sells each stack whole with no move
		// bonus in the price.
		Next(int.MaxValue, isMoving: false, isSellAll: true);
	}

	/// <summary>
	/// Serves one announced customer at the price the caller passes (the one sent with
	/// onWaitCustomer). The food id check rejects the sale if the slot was refilled with another
	/// food after the announcement.
	/// </summary>
	public static DataError SellNow(string slotId, string foodId, int gold)
	{
		// The dictionary indexer throws for a slot id that has no key.
		SelfFood selfFood = m_Shop.ListFood[slotId];
		if (selfFood == null)
		{
			return DataError.NO_FOOD_NOW;
		}
		if (selfFood.Id != foodId)
		{
			return DataError.FOOD_BE_CHANGED;
		}
		if (!selfFood.FirstFoodToGold())
		{
			return DataError.NO_WAIT_FOOD;
		}
		m_Shop.WaitingGold += gold;
		// Lowers the announced count together with the unit just served, so the next tick does not
		// announce this customer again.
		RemoveWaitingCustomer(slotId);
		OnSoldFood(slotId, foodId, 1, gold);
		if (selfFood.Quantity == 0)
		{
			m_Shop.ListFood[slotId] = null;
		}
		if (IsNothingSell() && onSoldOut != null)
		{
			onSoldOut();
		}
		return DataError.NO_ERROR;
	}

	public static void AddToWaitingGold(int gold)
	{
		m_Shop.WaitingGold += gold;
	}

	private static void OnSoldFood(string slotId, string foodId, int quantity, int gold)
	{
		SelfTruckLogic.AddFoodSoldTotal(foodId, quantity);
		Shop.TotalGold += gold;
		SSSendScore.Instance.UpdateScore(Shop.TotalGold);
		SelfNoteLogic.SetAchi(SelfNoteLogic.ACHI_TOTAL_GOLD, Shop.TotalGold);
		if (onSoldFood != null)
		{
			onSoldFood(slotId, foodId, quantity);
		}
	}

	public static DataError TakeGold(int gold)
	{
		// The amount is capped at what is waiting: asking for 50 with 30 waiting takes 30. Nothing
		// waiting returns NO_GOLD.
		int taken = gold;
		if (m_Shop.WaitingGold < gold)
		{
			taken = m_Shop.WaitingGold;
		}
		if (taken == 0)
		{
			return DataError.NO_GOLD;
		}
		m_Shop.WaitingGold -= taken;
		// Gold moves into SelfCommonLogic's waiting pool, not straight into the player's gold.
		SelfCommonLogic.AddToWaitingGold(taken);
		return DataError.NO_ERROR;
	}

	public static DataError TakeAllGold()
	{
		return TakeGold(m_Shop.WaitingGold);
	}

	public static bool IsNothingSell()
	{
		// True when every slot is null, and also when there are no slots.
		bool result = true;
		foreach (KeyValuePair<string, SelfFood> item in m_Shop.ListFood)
		{
			if (item.Value != null)
			{
				result = false;
				break;
			}
		}
		return result;
	}

	public static DataError BringToSell(string foodId, string slotId)
	{
		// Read before the old food is returned, so onStartSell fires only if the shop was empty
		// before this call.
		bool wasNothingSell = IsNothingSell();
		if (m_Shop.ListFood[slotId] != null)
		{
			// The current stack goes back to the truck first. If the new food is then not owned,
			// the slot is left empty.
			GetBack(slotId);
		}
		long owned = SelfTruckLogic.FoodQuantity(foodId);
		if (owned == 0)
		{
			return DataError.HAS_NOT_FOOD;
		}
		// Stacks are capped at MaxQuantity: owning 7 with a cap of 5 moves 5 units and leaves 2 in
		// the truck.
		long quantity = (owned < m_Shop.MaxQuantity) ? owned : m_Shop.MaxQuantity;
		SelfFood selfFood = new SelfFood();
		selfFood.Id = foodId;
		FoodData foodData = Food.GetById(foodId);
		for (int i = 0; i < quantity; i++)
		{
			// Each unit gets its own random sell time.
			int sellTime = GetSellTime(foodData);
			selfFood.RemainTime.Add(sellTime);
		}
		SelfTruckLogic.RemoveFood(foodId, (int)quantity);
		m_Shop.ListFood[slotId] = selfFood;
		// The new stack starts with no announced customers.
		ResetWaitingCustomer(slotId);
		if (wasNothingSell && onStartSell != null)
		{
			onStartSell();
		}
		return DataError.NO_ERROR;
	}

	private static int GetSellTime(FoodData food)
	{
		GetProbability(out float nekoP, out float moveP);
		if (!SelfMoveLogic.IsMovingNow())
		{
			moveP = 0f;
		}
		// Example: TimeSellFrom 10, TimeSellTo 20, nekoP 0.2 and not moving give a rate of 0.8.
		// min = 8 and max = round(21 × 0.8) = 17, so the result is 8 to 16.
		float timeRate = 1f - nekoP - moveP;
		// This floor keeps times at 10% or more of the base even when the bonuses add up past 0.9.
		if (timeRate < 0.1f)
		{
			timeRate = 0.1f;
		}
		int minTime = Mathf.RoundToInt(food.TimeSellFrom * timeRate);
		int maxTime = Mathf.RoundToInt((food.TimeSellTo + 1) * timeRate);
		// Random.Range with ints leaves out the upper bound, which is why TimeSellTo is raised by
		// one before scaling.
		return UnityEngine.Random.Range(minTime, maxTime);
	}

	public static DataError GetBack(string slotId)
	{
		SelfFood selfFood = m_Shop.ListFood[slotId];
		if (selfFood == null)
		{
			return DataError.GET_BACK_FOOD_ALREADY;
		}
		// isCount false keeps returned food out of the made-food totals and the processor neko
		// progress.
		SelfTruckLogic.AddFood(selfFood.Id, (int)selfFood.Quantity, isCount: false);
		m_Shop.ListFood[slotId] = null;
		return DataError.NO_ERROR;
	}

	public static NekoShopData GetLevelNekoData()
	{
		return NekoShop.GetDataByLevel(m_Shop.NekoLevel);
	}

	public static NekoShopData GetNextLevelNekoData()
	{
		return NekoShop.GetDataByLevel(m_Shop.NekoLevel + 1);
	}

	public static bool IsNekoMaxLevel()
	{
		return m_Shop.NekoLevel == NekoShop.GetMaxLevel();
	}

	public static int NekoLevel()
	{
		return m_Shop.NekoLevel;
	}

	public static CustomerData GetRandomCustomerIdByFood(string foodId)
	{
		return SSMath.RandomOfList(Customer.GetDataByFoodId(foodId));
	}

	public static string GetRandomCustomerFeverByCountryId(string countryId, string moveType = "Fever")
	{
		if (moveType == MoveType.Fever)
		{
			return SSMath.RandomOfList(Country.GetDataById(countryId).FeverCustomerId);
		}
		if (moveType == MoveType.FeverSpecial)
		{
			return SSMath.RandomOfList(CountrySpecial.GetDataById(countryId).FeverCustomerId);
		}
		// Any move type other than Fever or FeverSpecial gets null.
		return null;
	}

	public static int CurrentNekoSpeed()
	{
		NekoShopData nekoData = NekoShop.GetDataByLevel(Shop.NekoLevel);
		// Example: FoodSellTimeDown 0.2 gives round((0.2 + 0.01) × 100) = 21.
		return Mathf.RoundToInt((nekoData.FoodSellTimeDown + 0.01f) * 100f);
	}

	public static int TotalRemainTime()
	{
		// Reports the longest per-slot remaining total, not their sum; 0 when no slot holds food.
		int maxRemainTime = 0;
		foreach (KeyValuePair<string, SelfFood> item in Shop.ListFood)
		{
			if (item.Value != null)
			{
				int remainTime = item.Value.TotalRemainTime();
				if (remainTime > maxRemainTime)
				{
					maxRemainTime = remainTime;
				}
			}
		}
		return maxRemainTime;
	}

	private static void GetProbability(out float nekoP, out float moveP)
	{
		NekoShopData nekoData = NekoShop.GetDataByLevel(m_Shop.NekoLevel);
		float moveSellTimeDown = 0f;
		MoveData moveData = SelfMoveLogic.GetMoveData();
		if (moveData != null)
		{
			moveSellTimeDown = moveData.FoodSellTimeDown;
		}
		nekoP = nekoData.FoodSellTimeDown;
		// moveP holds the move bonus even when not moving; GetSellTime zeroes it in that case.
		moveP = moveSellTimeDown;
	}

	public static void ChangeAllRemainTimeNekoLevelUp()
	{
		// Reads the next level's value, so it must run before NekoLevel is incremented, as
		// SelfTruckLogic.AddFoodSoldTotal does.
		float newNekoP = NekoShop.GetDataByLevel(m_Shop.NekoLevel + 1).FoodSellTimeDown;
		ChangeAllRemainTime((int time) => SelfBaseLogic.ToNekoLevelUp(time, newNekoP, GetProbability));
	}

	public static void ChangeAllRemainTimeToNormal()
	{
		ChangeAllRemainTime((int time) => SelfBaseLogic.MovingToNormal(time, GetProbability));
	}

	public static void ChangeAllRemainTimeToMoving()
	{
		ChangeAllRemainTime((int time) => SelfBaseLogic.NormalToMoving(time, GetProbability));
	}

	public static void ChangeAllRemainTime(TimeChangeDelegate timeChange)
	{
		foreach (KeyValuePair<string, SelfFood> item in m_Shop.ListFood)
		{
			if (item.Value != null)
			{
				for (int i = 0; i < item.Value.RemainTime.Count; i++)
				{
					item.Value.RemainTime[i] = timeChange(item.Value.RemainTime[i]);
				}
			}
		}
	}

	public static void Save()
	{
		// Only the shop data is written, under the key the static constructor reads.
		PlayerPrefs.SetString(KEY_SHOP_DATA, Json.Serialize(m_Shop.ToDict()));
	}
}
