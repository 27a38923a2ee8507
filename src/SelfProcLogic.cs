/*
 * Runs the food processors: each proc has a queue of recipes that count down and turn into food
 * stock when done. All state is one SelfProcs that the static constructor loads from PlayerPrefs;
 * AutoAddProcByLevel then adds a proc for each id from "1" to ProcLevel. Elapsed time comes in
 * through NextSeconds and SelfBaseLogic, which calls Next with the seconds to apply and whether a
 * trip is running. MakeFood takes materials from the truck and queues a recipe whose time is cut
 * by the cat level and the current trip; TakeFood moves finished food to the truck.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SelfProcLogic
{
	private const string KEY_PROC_DATA = "proc_data";

	/// <summary>
	/// Initialized at declaration, so it exists before the static constructor reads saved data into
	/// it.
	/// </summary>
	private static SelfProcs m_Procs = new SelfProcs();

	public static SelfProcs Procs
	{
		get
		{
			return m_Procs;
		}
	}

	public delegate void OnFinishMakeAllDelegate(string procId);

	public delegate void OnFinishMakeDelegate();

	public delegate void OnFoodDoneDelegate(string procId, SelfRecipe recipe);

	public delegate void OnStartMakeDelegate();

	public delegate void OnStartMakeFirstDelegate(string procId);

	public delegate int TimeChangeDelegate(int time);

	public static SelfProcLogic.OnFoodDoneDelegate onFoodDone;

	public static SelfProcLogic.OnStartMakeFirstDelegate onStartMakeFirst;

	public static SelfProcLogic.OnFinishMakeAllDelegate onFinishMakeAll;

	public static SelfProcLogic.OnStartMakeDelegate onStartMake;

	public static SelfProcLogic.OnFinishMakeDelegate onFinishMake;

	static SelfProcLogic()
	{
		string json = PlayerPrefs.GetString(KEY_PROC_DATA);
		if (!string.IsNullOrEmpty(json))
		{
			SelfProcLogic.m_Procs.FromDict(MiniJsonExtension.dictionaryFromJson(json));
		}
		SelfProcLogic.AutoAddProcByLevel();
	}

	/// <summary>
	/// Adds a proc only for ids that are missing and keeps existing ones, so running it again after
	/// a level increase adds just the new proc.
	/// </summary>
	private static void AutoAddProcByLevel()
	{
		for (int i = 1; i <= SelfProcLogic.m_Procs.ProcLevel; i++)
		{
			string key = i.ToString();
			if (!SelfProcLogic.m_Procs.ListProc.ContainsKey(key))
			{
				SelfProcLogic.m_Procs.ListProc.Add(i.ToString(), new SelfProc(i.ToString()));
			}
		}
	}

	public static void NextSeconds(DateTime last, DateTime cur)
	{
		SelfBaseLogic.NextSeconds(last, cur, new SelfBaseLogic.NextDelegate(SelfProcLogic.Next));
	}

    /// <summary>
    /// The moved flag is switched before the queues advance, so remaining times are first rescaled
    /// to trip or normal speed and the seconds are then spent at that speed.
    /// </summary>
    private static void Next(int count, bool isMoving = false, bool unUsed = false)
	{
		if (isMoving)
		{
			SelfMoveLogic.SetNormalToProc();
		}
		else
		{
			SelfMoveLogic.SetProcToNormal();
		}
		foreach (KeyValuePair<string, SelfProc> current in SelfProcLogic.m_Procs.ListProc)
		{
			SelfProcLogic.NextBase(current.Key, count, isMoving);
		}
	}

	private static void NextProc(string procId, int count, bool isMoving = false)
	{
		if (isMoving)
		{
			SelfMoveLogic.SetNormalToProc();
		}
		else
		{
			SelfMoveLogic.SetProcToNormal();
		}
		SelfProcLogic.NextBase(procId, count, isMoving);
	}

	/// <summary>
	/// Recipes in a queue run one after another: each gets the seconds left after the remaining
	/// times of those ahead of it. With count 100 and remaining times 30, 50 and 40, they get 100,
	/// 70 and 20 seconds, and a fourth would get -20 and stop the loop. usedSeconds is added before
	/// NextSeconds, so it uses each recipe's time from before this call.
	/// </summary>
	private static void NextBase(string procId, int count, bool isMoving = false)
	{
		List<SelfRecipe> list = new List<SelfRecipe>();
		int usedSeconds = 0;
		foreach (SelfRecipe current in SelfProcLogic.m_Procs.ListProc[procId].ListRecipe)
		{
			int seconds = count - usedSeconds;
			if (seconds < 0)
			{
				break;
			}
			usedSeconds += current.RemainTime;
			current.NextSeconds(seconds);
			if (current.IsDone())
			{
				list.Add(current);
			}
		}
		// Done recipes are removed only after the loop above because the queue cannot change while
		// it is being enumerated. Each one adds DEFAULT_QUANTITY_PROC_TO units of its food to the
		// stock and to this proc's TotalFood.
		foreach (SelfRecipe done in list)
		{
			SelfProcLogic.m_Procs.ListProc[procId].ListRecipe.Remove(done);
			SelfProcLogic.m_Procs.ListFood.AddValue(Recipe.GetById(done.Id).FoodId, Default.DEFAULT_QUANTITY_PROC_TO);
			SelfProcLogic.m_Procs.ListProc[procId].TotalFood += Default.DEFAULT_QUANTITY_PROC_TO;
			if (SelfProcLogic.onFoodDone != null)
			{
				SelfProcLogic.onFoodDone(procId, done);
			}
		}
		// onFinishMakeAll fires when this proc's queue has just emptied, and onFinishMake when
		// every proc is idle; neither fires on a call that finished nothing.
		if (list.Count > 0 && SelfProcLogic.m_Procs.ListProc[procId].ListRecipe.Count == 0 && SelfProcLogic.onFinishMakeAll != null)
		{
			SelfProcLogic.onFinishMakeAll(procId);
		}
		if (list.Count > 0 && SelfProcLogic.IsNoProcessing() && SelfProcLogic.onFinishMake != null)
		{
			SelfProcLogic.onFinishMake();
		}
		list.Clear();
	}

	public static bool IsEnoughMat(RecipeData recipe)
	{
		List<string> matId = recipe.MatId;
		List<int> matQuantity = recipe.MatQuantity;
		for (int i = 0; i < matId.Count; i++)
		{
			if (SelfTruckLogic.MatQuantity(matId[i]) < matQuantity[i])
			{
				return false;
			}
		}
		return true;
	}

	private static void RemoveMat(RecipeData recipe)
	{
		List<string> matId = recipe.MatId;
		List<int> matQuantity = recipe.MatQuantity;
		for (int i = 0; i < matId.Count; i++)
		{
			SelfTruckLogic.RemoveMat(matId[i], matQuantity[i]);
		}
	}

	private static int TotalRecipeAllProc()
	{
		int total = 0;
		foreach (KeyValuePair<string, SelfProc> current in SelfProcLogic.m_Procs.ListProc)
		{
			total += current.Value.ListRecipe.Count;
		}
		return total;
	}

	private static int TotalFood()
	{
		int total = 0;
		foreach (KeyValuePair<string, int> current in SelfProcLogic.m_Procs.ListFood)
		{
			total += current.Value;
		}
		return total;
	}

	/// <summary>
	/// Counts each queued recipe at the food it will yield: 10 food in stock and 2 queued recipes
	/// give 10 + 2 * DEFAULT_QUANTITY_PROC_TO.
	/// </summary>
	private static int TotalRecipeAndFood()
	{
		return SelfProcLogic.TotalFood() + SelfProcLogic.TotalRecipeAllProc() * Default.DEFAULT_QUANTITY_PROC_TO;
	}

	/// <summary>
	/// Proc and recipe share an id, so the recipe is queued on the proc with the same id. The
	/// checks run in order: a queue as long as the proc's level gives FULL_FOOD, then a total
	/// capacity overrun gives FULL_FOOD_TOTAL, then missing materials; materials are removed only
	/// after all three pass.
	/// </summary>
	public static DataError MakeFood(RecipeData recipe, out SelfRecipe r)
	{
		// Read before the queue changes, so onStartMake fires only when this call starts the first
		// work on any proc.
		bool wasIdle = SelfProcLogic.IsNoProcessing();
		SelfProc selfProc = SelfProcLogic.m_Procs.ListProc[recipe.Id];
		if (selfProc.ListRecipe.Count == selfProc.ProcLevel)
		{
			r = null;
			return DataError.FULL_FOOD;
		}
		if (SelfProcLogic.TotalRecipeAndFood() + Default.DEFAULT_QUANTITY_PROC_TO > Default.DEFAULT_PROC_TOTAL_CAPACITY)
		{
			r = null;
			return DataError.FULL_FOOD_TOTAL;
		}
		if (!SelfProcLogic.IsEnoughMat(recipe))
		{
			r = null;
			return DataError.NOT_ENOUGH_MATERIAL;
		}
		SelfProcLogic.RemoveMat(recipe);
		r = new SelfRecipe();
		r.Id = recipe.Id;
		r.RemainTime = SelfProcLogic.GetRecipeTime(recipe);
		SelfProcLogic.m_Procs.ListProc[r.Id].ListRecipe.Add(r);
		if (SelfProcLogic.m_Procs.ListProc[r.Id].ListRecipe.Count == 1)
		{
			ProcManager.Instance.ResetToTimeNow();
		}
		if (selfProc.ListRecipe.Count == 1 && SelfProcLogic.onStartMakeFirst != null)
		{
			SelfProcLogic.onStartMakeFirst(selfProc.Id);
		}
		if (wasIdle && SelfProcLogic.onStartMake != null)
		{
			SelfProcLogic.onStartMake();
		}
		return DataError.NO_ERROR;
	}

	/// <summary>
	/// Shortens the base time by the cat's and the trip's reductions, with the factor floored at
	/// 0.1. Reductions of 0.2 and 0.3 on a 120-second recipe give a factor of 0.5 and 60 seconds,
	/// while 0.6 and 0.5 still give 0.1 and 12 seconds.
	/// </summary>
	public static int GetRecipeTime(RecipeData recipe)
	{
		float nekoP;
		float moveP;
		SelfProcLogic.GetProbability(out nekoP, out moveP);
		if (!SelfMoveLogic.IsMovingNow())
		{
			moveP = 0f;
		}
		float factor = 1f - nekoP - moveP;
		if (factor < 0.1f)
		{
			factor = 0.1f;
		}
		return Mathf.RoundToInt(recipe.Time * factor);
	}

	/// <summary>
	/// Moves one unit from the proc stock to the truck; nothing moves when the stock is 0 or below.
	/// </summary>
	public static DataError TakeFood(string foodId)
	{
		if (SelfProcLogic.m_Procs.ListFood[foodId] <= 0)
		{
			return DataError.NO_FOOD_TO_TAKE;
		}
		SelfProcLogic.m_Procs.ListFood[foodId] = SelfProcLogic.m_Procs.ListFood[foodId] - 1;
		SelfTruckLogic.AddFood(foodId, 1, true);
		return DataError.NO_ERROR;
	}

	public static SelfProc GetByProcId(string procId)
	{
		if (!SelfProcLogic.m_Procs.ListProc.ContainsKey(procId))
		{
			return null;
		}
		return SelfProcLogic.m_Procs.ListProc[procId];
	}

	public static int Level()
	{
		return SelfProcLogic.m_Procs.ProcLevel;
	}

	public static int LevelProc(string procId)
	{
		if (!SelfProcLogic.m_Procs.ListProc.ContainsKey(procId))
		{
			return 0;
		}
		return SelfProcLogic.m_Procs.ListProc[procId].ProcLevel;
	}

	public static bool IsLevelProcMax(string procId)
	{
		return SelfProcLogic.m_Procs.ListProc.ContainsKey(procId) && SelfProcLogic.m_Procs.ListProc[procId].ProcLevel == Default.DEFAULT_PROC_SLOT_MAX;
	}

	/// <summary>
	/// The gem price is that of the next slot level, and UpdateGem's error returns before the level
	/// changes, so a failed payment leaves the proc as it was.
	/// </summary>
	public static DataError LevelProcUp(string procId)
	{
		if (SelfProcLogic.m_Procs.ListProc[procId].ProcLevel == Default.DEFAULT_PROC_SLOT_MAX)
		{
			return DataError.PROC_MAX_ALREADY;
		}
		int nextLevel = SelfProcLogic.m_Procs.ListProc[procId].ProcLevel + 1;
		ProcSlotData dataById = ProcSlot.GetDataById(nextLevel.ToString());
		DataError result = SelfCommonLogic.UpdateGem(-1 * dataById.Gem);
		if (result != DataError.NO_ERROR)
		{
			return result;
		}
		SelfProcLogic.m_Procs.ListProc[procId].ProcLevel += 1;
		GameManager.Instance.Save();
		return DataError.NO_ERROR;
	}

	public static int NextLevelProcGem(string procId)
	{
		if (SelfProcLogic.m_Procs.ListProc[procId].ProcLevel == Default.DEFAULT_PROC_SLOT_MAX)
		{
			return 0;
		}
		int nextLevel = SelfProcLogic.m_Procs.ListProc[procId].ProcLevel + 1;
		return ProcSlot.GetDataById(nextLevel.ToString()).Gem;
	}

	/// <summary>
	/// ProcLevel is the number of procs bought; a purchase raises it, creates the new proc through
	/// AutoAddProcByLevel and marks the proc note as new.
	/// </summary>
	public static DataError BuyNewProc()
	{
		if (SelfProcLogic.m_Procs.ProcLevel == StoreProc.GetMaxLevel())
		{
			return DataError.BOUGHT_ALL_PROCS;
		}
		StoreProcData nextLevel = StoreProc.GetDataByLevel(SelfProcLogic.m_Procs.ProcLevel + 1);
		DataError result = SelfCommonLogic.UpdateGold(-1 * nextLevel.Gold);
		if (result == DataError.NO_ERROR)
		{
			SelfProcLogic.m_Procs.ProcLevel += 1;
			SelfProcLogic.AutoAddProcByLevel();
			SelfNoteLogic.SetProc(true);
			GameManager.Instance.Save();
			return DataError.NO_ERROR;
		}
		return result;
	}

	public static bool IsBoughtAllProcs()
	{
		return SelfProcLogic.m_Procs.ProcLevel == StoreProc.GetMaxLevel();
	}

	public static NekoProcData GetLevelNekoData()
	{
		return NekoProc.GetDataByLevel(SelfProcLogic.m_Procs.NekoLevel);
	}

	public static NekoProcData GetNextLevelNekoData()
	{
		return NekoProc.GetDataByLevel(SelfProcLogic.m_Procs.NekoLevel + 1);
	}

	public static bool IsNekoMaxLevel()
	{
		return SelfProcLogic.m_Procs.NekoLevel == NekoProc.GetMaxLevel();
	}

	/// <summary>
	/// Runs only this proc, for exactly the head recipe's remaining seconds, so through NextBase
	/// the head finishes and the recipe behind it gets 0 seconds.
	/// </summary>
	public static DataError InstantMakeFood(string procId)
	{
		int seconds;
		int gem;
		DataError result = SelfProcLogic.GetGemToInstantMakeFood(procId, out seconds, out gem);
		if (result != DataError.NO_ERROR)
		{
			return result;
		}
		result = SelfCommonLogic.UpdateGem(-1 * gem);
		if (result != DataError.NO_ERROR)
		{
			return result;
		}
		bool isMoving = SelfMoveLogic.IsMovingNow();
		SelfProcLogic.NextProc(procId, seconds, isMoving);
		GameManager.Instance.Save();
		return DataError.NO_ERROR;
	}

	public static DataError GetGemToInstantMakeFood(string procId, out int totalRemainSecond, out int totalGem)
	{
		totalRemainSecond = 0;
		totalGem = 0;
		// The proc must exist, since GetByProcId returns null for an unknown id.
		SelfProc byProcId = SelfProcLogic.GetByProcId(procId);
		if (byProcId.ListRecipe.Count == 0)
		{
			return DataError.INSTANT_BUT_NOTHING_MAKE;
		}
		SelfRecipe selfRecipe = byProcId.ListRecipe[0];
		totalRemainSecond = selfRecipe.RemainTime;
		if (totalRemainSecond == 0)
		{
			return DataError.INSTANT_BUT_IT_DONE;
		}
		// Rounds the seconds up to whole minutes and charges 1 gem plus GEM_INSTANT_MAKE_FOOD per
		// extra minute, truncated: 60 seconds is 1 minute and 1 gem, while 61 seconds is 2 minutes
		// and (int)GEM_INSTANT_MAKE_FOOD + 1 gems.
		int minutes = (totalRemainSecond - 1) / 60 + 1;
		totalGem = (int)(Instant.GEM_INSTANT_MAKE_FOOD * (minutes - 1)) + 1;
		return DataError.NO_ERROR;
	}

	public static bool IsProcessing(string procId)
	{
		return SelfProcLogic.m_Procs.ListProc[procId].ListRecipe.Count > 0;
	}

	public static bool IsNoProcessing()
	{
		foreach (KeyValuePair<string, SelfProc> current in SelfProcLogic.m_Procs.ListProc)
		{
			if (current.Value.ListRecipe.Count > 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Shows the cat's reduction as a whole percent with 0.01 added before rounding, so 0.25 gives
	/// 26.
	/// </summary>
	public static int CurrentNekoSpeed()
	{
		NekoProcData dataByLevel = NekoProc.GetDataByLevel(SelfProcLogic.Procs.NekoLevel);
		return Mathf.RoundToInt((dataByLevel.FoodMakeTimeDown + 0.01f) * 100f);
	}

	/// <summary>
	/// Queues run in order, so each proc needs the sum of its remaining times; the result is the
	/// largest of those sums, the time until every queue is done.
	/// </summary>
	public static int TotalRemainTime()
	{
		int longest = 0;
		foreach (KeyValuePair<string, SelfProc> current in SelfProcLogic.m_Procs.ListProc)
		{
			int procRemain = 0;
			foreach (SelfRecipe recipe in current.Value.ListRecipe)
			{
				procRemain += recipe.RemainTime;
			}
			if (procRemain > longest)
			{
				longest = procRemain;
			}
		}
		return longest;
	}

	/// <summary>
	/// moveP is the current move type's reduction even outside the trip window, and GetRecipeTime
	/// zeroes it itself; when GetMoveData gives null it stays 0.
	/// </summary>
	private static void GetProbability(out float nekoP, out float moveP)
	{
		NekoProcData dataByLevel = NekoProc.GetDataByLevel(SelfProcLogic.m_Procs.NekoLevel);
		float foodMakeTimeDown = 0f;
		MoveData moveData = SelfMoveLogic.GetMoveData();
		if (moveData != null)
		{
			foodMakeTimeDown = moveData.FoodMakeTimeDown;
		}
		nekoP = dataByLevel.FoodMakeTimeDown;
		moveP = foodMakeTimeDown;
	}

	/// <summary>
	/// Reads the level above the current one, so it belongs before NekoLevel is raised; after the
	/// raise it would use the level two steps up.
	/// </summary>
	public static void ChangeAllRemainTimeNekoLevelUp()
	{
		float newNekoP = NekoProc.GetDataByLevel(SelfProcLogic.m_Procs.NekoLevel + 1).FoodMakeTimeDown;
		SelfProcLogic.ChangeAllRemainTime(delegate(int time)
		{
			return SelfBaseLogic.ToNekoLevelUp(time, newNekoP, new SelfBaseLogic.GetProbabilityDelegate(SelfProcLogic.GetProbability));
		});
	}

	public static void ChangeAllRemainTimeToNormal()
	{
		SelfProcLogic.ChangeAllRemainTime((int time) => {
            return SelfBaseLogic.MovingToNormal(time, new SelfBaseLogic.GetProbabilityDelegate(SelfProcLogic.GetProbability));
        });
	}

	public static void ChangeAllRemainTimeToMoving()
	{
		SelfProcLogic.ChangeAllRemainTime(delegate(int time)
		{
			return SelfBaseLogic.NormalToMoving(time, new SelfBaseLogic.GetProbabilityDelegate(SelfProcLogic.GetProbability));
		});
	}

	/// <summary>
	/// Converts every queued recipe on every proc, including those not yet started.
	/// </summary>
	public static void ChangeAllRemainTime(SelfProcLogic.TimeChangeDelegate timeChange)
	{
		foreach (KeyValuePair<string, SelfProc> current in SelfProcLogic.m_Procs.ListProc)
		{
			foreach (SelfRecipe recipe in current.Value.ListRecipe)
			{
				recipe.RemainTime = timeChange(recipe.RemainTime);
			}
		}
	}

	public static void Save()
	{
		PlayerPrefs.SetString(KEY_PROC_DATA, MiniJSON.Json.Serialize(SelfProcLogic.m_Procs.ToDict()));
	}
}
