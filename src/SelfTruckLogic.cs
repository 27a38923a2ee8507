/*
 * Owns the truck's stock of materials and food, loaded from and saved to PlayerPrefs, and the
 * counters that raise the neko levels. Counted additions of materials, made food and sold food
 * each feed the Neko progress list for the map, processor and shop. When every requirement of the
 * next level is met, that progress list is cleared, the area's remaining times are rescaled and
 * its neko level rises. onFoodChanged tells listeners when the food stock changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelfTruckLogic
{
	public delegate void OnNekoLevelUpDelegate();

	public delegate void OnFoodChangedDelegate();

	private const string KEY_TRUCK_DATA = "truck_data";

	public static OnNekoLevelUpDelegate onNekoMapLevelUp;

	public static OnNekoLevelUpDelegate onNekoShopLevelUp;

	public static OnNekoLevelUpDelegate onNekoProcLevelUp;

	public static OnFoodChangedDelegate onFoodChanged;

	private static SelfTruck m_Truck;

	public static SelfTruck Truck => m_Truck;

	static SelfTruckLogic()
	{
		m_Truck = new SelfTruck();
		string json = PlayerPrefs.GetString(KEY_TRUCK_DATA);
		if (!string.IsNullOrEmpty(json))
		{
			m_Truck.FromDict(MiniJsonExtension.dictionaryFromJson(json));
		}
	}

	public static DataError AddMat(string matId, int quantity, bool isCount = true)
	{
		// isCount false adds stock without counting it toward the found totals or the map neko
		// progress.
		m_Truck.ListMat.AddValue(matId, quantity);
		if (isCount)
		{
			AddMatTotal(matId, quantity);
		}
		return DataError.NO_ERROR;
	}

	public static DataError RemoveMat(string matId, int quantity)
	{
		return m_Truck.ListMat.RemoveValue(matId, quantity);
	}

	public static DataError AddFood(string foodId, int quantity, bool isCount = true)
	{
		m_Truck.ListFood.AddValue(foodId, quantity);
		if (isCount)
		{
			AddFoodMadeTotal(foodId, quantity);
		}
		if (onFoodChanged != null)
		{
			onFoodChanged();
		}
		return DataError.NO_ERROR;
	}

	public static DataError RemoveFood(string foodId, int quantity)
	{
		DataError dataError = m_Truck.ListFood.RemoveValue(foodId, quantity);
		// onFoodChanged fires only when the removal succeeded; AddFood fires it on every call.
		if (dataError == DataError.NO_ERROR && onFoodChanged != null)
		{
			onFoodChanged();
		}
		return dataError;
	}

	public static long MatQuantity(string matId)
	{
		return m_Truck.ListMat.Quantity(matId);
	}

	public static long FoodQuantity(string foodId)
	{
		return m_Truck.ListFood.Quantity(foodId);
	}

	public static long TotalMatQuantity()
	{
		long total = 0L;
		foreach (KeyValuePair<string, long> item in m_Truck.ListMat)
		{
			total += item.Value;
		}
		return total;
	}

	public static long TotalFoodQuantity()
	{
		long total = 0L;
		foreach (KeyValuePair<string, long> item in m_Truck.ListFood)
		{
			total += item.Value;
		}
		return total;
	}

	public static void AddMatTotal(string matId, int quantity)
	{
		m_Truck.ListMatFoundNeko.AddValue(matId, quantity);
		// A true result from AddValue marks the material note new.
		if (m_Truck.ListMatFoundTotal.AddValue(matId, quantity))
		{
			SelfNoteLogic.SetMat(isNew: true);
		}
		if (SelfMapLogic.IsNekoMaxLevel())
		{
			return;
		}
		NekoMapData nextLevelNekoData = SelfMapLogic.GetNextLevelNekoData();
		bool isEnough = true;
		int i = 0;
		// Requirement ids and quantities are parallel lists matched by index. An empty list leaves
		// isEnough true, so any addition levels up.
		for (int count = nextLevelNekoData.RequireMatId.Count; i < count; i++)
		{
			if (m_Truck.ListMatFoundNeko.Quantity(nextLevelNekoData.RequireMatId[i]) < nextLevelNekoData.RequireMatQuantity[i])
			{
				isEnough = false;
				break;
			}
		}
		if (isEnough)
		{
			// All progress is cleared, surplus included. Remaining times are rescaled while
			// NekoLevel still names the old level, because the rescale reads level + 1.
			m_Truck.ListMatFoundNeko.Clear();
			SelfMapLogic.ChangeAllRemainTimeNekoLevelUp();
			SelfMapLogic.Map.NekoLevel++;
			SelfNoteLogic.SetAchi(SelfNoteLogic.ACHI_KURO_LEVEL, SelfMapLogic.Map.NekoLevel);
			if (onNekoMapLevelUp != null)
			{
				onNekoMapLevelUp();
			}
		}
	}

	/// <summary>
	/// Works like AddMatTotal for the processor neko, driven by food made.
	/// </summary>
	public static void AddFoodMadeTotal(string foodId, int quantity)
	{
		m_Truck.ListFoodMadeNeko.AddValue(foodId, quantity);
		if (m_Truck.ListFoodMadeTotal.AddValue(foodId, quantity))
		{
			SelfNoteLogic.SetFood(isNew: true);
		}
		if (SelfProcLogic.IsNekoMaxLevel())
		{
			return;
		}
		NekoProcData nextLevelNekoData = SelfProcLogic.GetNextLevelNekoData();
		bool isEnough = true;
		int i = 0;
		for (int count = nextLevelNekoData.RequireFoodId.Count; i < count; i++)
		{
			if (m_Truck.ListFoodMadeNeko.Quantity(nextLevelNekoData.RequireFoodId[i]) < nextLevelNekoData.RequireFoodQuantity[i])
			{
				isEnough = false;
				break;
			}
		}
		if (isEnough)
		{
			m_Truck.ListFoodMadeNeko.Clear();
			SelfProcLogic.ChangeAllRemainTimeNekoLevelUp();
			SelfProcLogic.Procs.NekoLevel++;
			SelfNoteLogic.SetAchi(SelfNoteLogic.ACHI_MIKE_LEVEL, SelfProcLogic.Procs.NekoLevel);
			if (onNekoProcLevelUp != null)
			{
				onNekoProcLevelUp();
			}
		}
	}

	/// <summary>
	/// Called for every sale through SelfShopLogic. It raises the shop neko the same way, but sets
	/// no note for new foods.
	/// </summary>
	public static void AddFoodSoldTotal(string foodId, int quantity)
	{
		m_Truck.ListFoodSoldNeko.AddValue(foodId, quantity);
		m_Truck.ListFoodSoldTotal.AddValue(foodId, quantity);
		if (SelfShopLogic.IsNekoMaxLevel())
		{
			return;
		}
		NekoShopData nextLevelNekoData = SelfShopLogic.GetNextLevelNekoData();
		bool isEnough = true;
		int i = 0;
		for (int count = nextLevelNekoData.RequireFoodId.Count; i < count; i++)
		{
			if (m_Truck.ListFoodSoldNeko.Quantity(nextLevelNekoData.RequireFoodId[i]) < nextLevelNekoData.RequireFoodQuantity[i])
			{
				isEnough = false;
				break;
			}
		}
		if (isEnough)
		{
			m_Truck.ListFoodSoldNeko.Clear();
			SelfShopLogic.ChangeAllRemainTimeNekoLevelUp();
			SelfShopLogic.Shop.NekoLevel++;
			SelfNoteLogic.SetAchi(SelfNoteLogic.ACHI_MIRO_LEVEL, SelfShopLogic.Shop.NekoLevel);
			if (onNekoShopLevelUp != null)
			{
				onNekoShopLevelUp();
			}
		}
	}

	public static void Save()
	{
		PlayerPrefs.SetString(KEY_TRUCK_DATA, MiniJSON.Json.Serialize(m_Truck.ToDict()));
	}
}
