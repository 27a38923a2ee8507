/*
 * Runs the material-collecting map on one shared SelfMap, which the static constructor loads from
 * PlayerPrefs and Save writes back. Time arrives through NextSeconds, whose callback Next counts
 * down the gift timer and the queue of waiting materials. It rolls an id for each finished
 * material and raises the static events. StartCollect refills the queue by splitting the bag's
 * fill time into random intervals, and the Time Change methods rescale pending times when neko
 * level or movement changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using MM;

public class SelfMapLogic
{
	public delegate void OnLevelUpDelegate();
	public delegate void OnUpdateTimeDelegate(int remainSeconds);
	public delegate void OnMaterialGetFinishDelegate();
	public delegate void OnMaterialGetDelegate(string matId);
	public delegate void OnUserGiftComeDelegate();

	private const string KEY_MAP_DATA = "map_data";

	public static OnLevelUpDelegate onBagLevelUp;
	public static OnLevelUpDelegate onTelescopeLevelUp;
	public static OnUpdateTimeDelegate onUpdateTime;
	public static OnMaterialGetFinishDelegate onMaterialGetFinish;
	public static OnMaterialGetDelegate onMaterialGet;

	public static OnUserGiftComeDelegate onUserGiftCome;

	private static SelfMap m_Map;

	public delegate int TimeChangeDelegate(int time);

	public static SelfMap Map
	{
		get
		{
			return m_Map;
		}
	}

	#region Initialize
	/// <summary>
	/// Pads the gem counter list with zeros to one entry per telescope level, so RandomGift can
	/// index it by TelescopeLevel - 1 even when the saved list is shorter.
	/// </summary>
	static SelfMapLogic()
	{
		m_Map = new SelfMap();
		string strMap = PlayerPrefs.GetString(KEY_MAP_DATA);
		if (!String.IsNullOrEmpty(strMap))
		{
			m_Map.FromDict(strMap.dictionaryFromJson());

			int maxLevel = StoreTelescope.GetMaxLevel();
			int itemCount = m_Map.Gifts.ListGemCount.Count;
			for (int i = itemCount; i < maxLevel; i++)
			{
				m_Map.Gifts.ListGemCount.Add(0);
			}
		}
		else
		{
			int maxLevel = StoreTelescope.GetMaxLevel();
			m_Map.Gifts.ListGemCount = new List<int>(new int[maxLevel]);
		}
	}
	#endregion

	#region Time Counter
	public static void NextSeconds(DateTime last, DateTime cur)
	{
		SelfBaseLogic.NextSeconds(last, cur, Next);
	}

	/// <summary>
	/// delta time passed, get delta material
	/// </summary>
	private static void Next(int count, bool isMoving, bool unUsed = false)
	{
		// map calculator little wierd if use directly, so by pass it for now
		if (isMoving)
		{
			SelfMoveLogic.SetNormalToMap();
		}
		else
		{
			SelfMoveLogic.SetMapToNormal();
		}

		// The move state is switched before this return, so even a zero-second tick keeps it in
		// step with isMoving.
		if (count == 0)
		{
			return;
		}

		// next time remain
		if (m_Map.Gifts.RemainTime > 0)
		{
			// The gift timer counts down only while positive. onUserGiftCome therefore fires once,
			// on the tick that reaches zero, and the clamp to 0 is what TakeGift checks.
			m_Map.Gifts.RemainTime -= count;
			if (m_Map.Gifts.RemainTime <= 0)
			{
				m_Map.Gifts.RemainTime = 0;
				if (onUserGiftCome != null)
				{
					onUserGiftCome();
				}
			}
		}

		if (m_Map.ListWaitingMat.Count == 0)
		{
			return;
		}

		StoreTelescopeData teleData = StoreTelescope.GetDataByLevel(m_Map.TelescopeLevel);

		// Seconds are spent on waiting materials in queue order, and each takes at most its own
		// remaining time. For example, with times 5 and 10 and a tick of 8, the first finishes and
		// the second drops to 7.
		int remain = count;
		List<SelfMat> finishedMats = new List<SelfMat>();
		foreach (SelfMat mat in m_Map.ListWaitingMat)
		{
			int usedSeconds = mat.NextSeconds(remain);
			remain -= usedSeconds;
			if (mat.RemainTime == 0)
			{
				finishedMats.Add(mat);
			}
			if (remain <= 0)
			{
				break;
			}
		}

		// Finished materials are removed after the loop because a list cannot change while
		// enumerated. isMoving is passed as RandomMatId's isFever flag.
		foreach (SelfMat item in finishedMats)
		{
			m_Map.ListWaitingMat.Remove(item);
			item.Id = RandomMatId(teleData, isMoving);
			m_Map.ListMat.AddValue(item.Id, 1);
			if (onMaterialGet != null)
			{
				onMaterialGet(item.Id);
			}
		}

		// Fires only when this tick finished at least one material and emptied the queue.
		if (finishedMats.Count > 0 && m_Map.ListWaitingMat.Count == 0)
		{
			finishedMats.Clear();

			if (onMaterialGetFinish != null)
			{
				onMaterialGetFinish();
			}
		}

		int remainSeconds = TotalRemainTime();
		if (onUpdateTime != null)
		{
			onUpdateTime(remainSeconds);
		}
	}

	/// <summary>
	/// Stop and start collect, a nee event for timer reset
	/// </summary>

	public static void StopCollect()
	{
		m_Map.ListWaitingMat.Clear();
	}

	public static void StartCollect()
	{
		MapManager.Instance.ResetToTimeNow();

		m_Map.ListWaitingMat.Clear();
		StoreBagData bagData = StoreBag.GetDataByLevel(m_Map.BagLevel);
		StoreTelescopeData teleData = StoreTelescope.GetDataByLevel(m_Map.TelescopeLevel);
		List<int> timePoints = GetTimePoints(bagData);

		CreateMaterials(teleData, timePoints);
	}
	#endregion Time Counter

	#region Total materials
	public static int GetTimeFull()
	{
		StoreBagData bagData = StoreBag.GetDataByLevel(m_Map.BagLevel);
		return GetTimeFull(bagData);
	}

	/// <summary>
	/// The bag's TimeFull is scaled by the share left after the neko and movement reductions.
	/// Movement counts only while moving, and the share is floored at 0.1. For example, 3600 with
	/// 0.2 and 0.3 gives 1800 seconds.
	/// </summary>
	private static int GetTimeFull(StoreBagData data)
	{
		float nekoP;
		float moveP;
		GetProbability(out nekoP, out moveP);
		if (!SelfMoveLogic.IsMovingNow())
		{
			moveP = 0f;
		}

		float save = 1 - nekoP - moveP;
		if (save < 0.1f)
		{
			save = 0.1f;
		}

		return Mathf.RoundToInt(data.TimeFull * save);
	}

	/// <summary>
	/// Picks BagSize - 1 distinct seconds in [1, fill time), since Random.Range excludes its
	/// integer maximum. It sorts them and appends the fill time, so fill time 100 and BagSize 3
	/// could give 20, 65, 100. The loop needs a fill time of at least BagSize, or it never ends.
	/// </summary>
	private static List<int> GetTimePoints(StoreBagData data)
	{
		List<int> timePoints = new List<int>();
		while (timePoints.Count < data.BagSize - 1)
		{
			int timePoint = UnityEngine.Random.Range(1, GetTimeFull(data));
			if (!timePoints.Contains(timePoint))
			{
				timePoints.Add(timePoint);
			}
		}
		timePoints.Sort();
		timePoints.Add(GetTimeFull(data));

		return timePoints;
	}

	private static void CreateMaterials(StoreTelescopeData teleData, List<int> timePoints)
	{
		// Cumulative times become per-material durations, so 20, 65, 100 gives 20, 45 and 35
		// seconds.
		for (int i = 0; i < timePoints.Count; i++)
		{
			int time = timePoints[i];
			if (i > 0)
			{
				time -= timePoints[i - 1];
			}
			// start with undefined mat
			m_Map.ListWaitingMat.Add(new SelfMat("-1", time));
		}
	}

	private static string RandomMatId(StoreTelescopeData teleData, bool isFever = false)
	{
		// Copying the weights keeps the adjustment below out of the shared telescope data.
		List<int> rares = !isFever ? new List<int>(teleData.Rares) : new List<int>(teleData.RaresFever);

		if (SpecialTelescopeManager.Instance.IsSpecialTeleEnabled())
		{
			string spMatId = SpecialTelescopeManager.Instance.currentPurchasedSpecialTele.MaterialId.ToString();
			int index = -1;
			for (int i = 0; i < teleData.MatIds.Count; i++)
			{
				if (teleData.MatIds[i].Equals(spMatId))
				{
					index = i;
					break;
				}
			}

			// Every other weight is cut to 30% with integer division, and the special material
			// gets the rest of 100, floored at 0. For example, 50, 30, 20 with the special at
			// index 2 become 15, 9, 76.
			if (index >= 0)
			{

				int sum = 0;
				for (int i = 0; i < rares.Count; i++)
				{
					if (i != index)
					{
						rares[i] = rares[i] * 30 / 100;
						sum += rares[i];
					}
				}
				rares[index] = 100 - sum;
				if (rares[index] < 0)
				{
					rares[index] = 0;
				}
			}
		}

		int randomIndex = SSMath.RandomWithRare(rares);
		if (randomIndex != -1)
		{
			return teleData.MatIds[randomIndex].ToString();
		}
		else
		{
			Debug.LogWarning("Data has problem");
			return "1";
		}
	}

	public static int TotalRemainTime()
	{
		int totalTime = 0;
		foreach (SelfMat item in m_Map.ListWaitingMat)
		{
			totalTime += item.RemainTime;
		}

		return totalTime;
	}
	#endregion Total materials

	/// <summary>
	/// The check covers the total after adding: holding 8 of capacity 10, adding 3 returns BAG_FULL
	/// and changes nothing.
	/// </summary>
	public static DataError AddMat(string matId, int quantity)
	{
		int newTotalQuantity = TotalQuantity() + quantity;
		if (newTotalQuantity > m_Map.Capacity)
		{
			return DataError.BAG_FULL;
		}
		int matQuantity = MatQuantity(matId);
		m_Map.ListMat[matId] = matQuantity + quantity;
		return DataError.NO_ERROR;
	}

	public static DataError RemoveMat(string matId, int quantity)
	{
		// A result below zero returns QUANTITY_MINUS and leaves the count unchanged.
		int matQuantity = MatQuantity(matId);
		int newQuantity = matQuantity - quantity;
		if (newQuantity < 0)
		{
			return DataError.QUANTITY_MINUS;
		}
		m_Map.ListMat[matId] = newQuantity;
		return DataError.NO_ERROR;
	}

	/// <summary>
	/// Querying an unknown id adds it with count 0.
	/// </summary>
	public static int MatQuantity(string matId)
	{
		if (!m_Map.ListMat.ContainsKey(matId))
		{
			m_Map.ListMat.Add(matId, 0);
		}
		return m_Map.ListMat[matId];
	}

	public static int TotalQuantity()
	{
		int sum = 0;
		foreach (KeyValuePair<string, int> pair in m_Map.ListMat)
		{
			sum += pair.Value;
		}

		return sum;
	}

	public static bool IsFull()
	{
		return m_Map.Capacity == TotalQuantity();
	}

	public static int Capacity()
	{
		return m_Map.Capacity;
	}

	public static DataError LevelBagUp()
	{
		if (m_Map.BagLevel == StoreBag.GetMaxLevel())
		{
			return DataError.BAG_MAX_ALREADY;
		}

		// The next level's price is deducted. The level rises, the event fires and the game saves
		// only if UpdateGold succeeds; otherwise its error is returned.
		int cost = StoreBag.GetGoldByLevel(m_Map.BagLevel + 1);
		DataError error = SelfCommonLogic.UpdateGold(-1 * cost);
		if (error == DataError.NO_ERROR)
		{
			m_Map.BagLevel++;
			if (onBagLevelUp != null)
			{
				onBagLevelUp();
			}

			GameManager.Instance.Save();

			return DataError.NO_ERROR;
		}

		return error;
	}

	public static bool IsBagMaxLevel()
	{
		return m_Map.BagLevel == StoreBag.GetMaxLevel();
	}

	public static DataError LevelTelescopeUp()
	{
		if (m_Map.TelescopeLevel == StoreTelescope.GetMaxLevel())
		{
			return DataError.TELESCOPE_MAX_ALREADY;
		}

		int cost = StoreTelescope.GetDataByLevel(m_Map.TelescopeLevel + 1).Gold;
		DataError error = SelfCommonLogic.UpdateGold(-1 * cost);
		if (error == DataError.NO_ERROR)
		{
			m_Map.TelescopeLevel++;
			if (onTelescopeLevelUp != null)
			{
				onTelescopeLevelUp();
			}

			GameManager.Instance.Save();

			return DataError.NO_ERROR;
		}

		return error;
	}

	public static bool IsTelescopeMaxLevel()
	{
		return m_Map.TelescopeLevel == StoreTelescope.GetMaxLevel();
	}

	public static NekoMapData GetLevelNekoData()
	{
		return NekoMap.GetDataByLevel(m_Map.NekoLevel);		
	}

	public static NekoMapData GetNextLevelNekoData()
	{
		return NekoMap.GetDataByLevel(m_Map.NekoLevel + 1);
	}

	public static bool IsNekoMaxLevel()
	{
		return m_Map.NekoLevel == NekoMap.GetMaxLevel();
	}

	#region Fever
	public static float GetPercentFever()
	{
		return m_Map.CurrentFever / Default.DEFAULT_MAX_FEVER;
	}

	public static DataError StartFever()
	{
		m_Map.CurrentFever = 0.001f;
		SelfMoveLogic.SetFever();

		return DataError.NO_ERROR;
	}

	public static bool IsFeverReady()
	{
		return m_Map.CurrentFever >= Default.DEFAULT_MAX_FEVER;
	}

	public static float AddKmToFever(float km, bool notMoving)
	{
		// Once fever is ready, no distance is added, not even to TotalKm.
		if (IsFeverReady())
		{
			return 1.0f;
		}
		m_Map.CurrentFever = m_Map.CurrentFever + km;
		m_Map.TotalKm = m_Map.TotalKm + km;

		SelfNoteLogic.SetAchi(SelfNoteLogic.ACHI_DISTANCE, (int)m_Map.TotalKm);

		// Stores a value just above the maximum, so IsFeverReady stays true.
		if (m_Map.CurrentFever >= Default.DEFAULT_MAX_FEVER)
		{
			m_Map.CurrentFever = Default.DEFAULT_MAX_FEVER + 0.001f;
			return 1.0f;
		}
		if (!notMoving)
		{
			if (SelfMoveLogic.Moving.Type == MoveType.Fever || SelfMoveLogic.Moving.Type == MoveType.FeverSpecial)
			{
				Debug.LogWarning("Currently fever");
				return m_Map.CurrentFever / Default.DEFAULT_MAX_FEVER;
			} 
			else
			{
				SelfMoveLogic.SetMoving();
			}
		}
		return m_Map.CurrentFever / Default.DEFAULT_MAX_FEVER;
	}

	public static float GetCurrentKm(DateTime c)
	{
		// During fever the value shrinks with time left: a 600-second fever with 150 seconds left
		// and a maximum of 10 gives 2.5.
		if (SelfMoveLogic.IsFeverNow())
		{
			DateTime start = SelfMoveLogic.Moving.StartTime;
			DateTime finish = SelfMoveLogic.Moving.FinishTime;

			double dFullTime = (finish - start).TotalSeconds;
			double dRemainTime = (finish - c).TotalSeconds;

			return (float)(dRemainTime / dFullTime * Default.DEFAULT_MAX_FEVER);
		}
		else
		{
			return m_Map.CurrentFever;
		}
	}
	#endregion

	#region Country data
	public static void SetCurrentCity(string curCity, SelfLoc currentLoc)
	{
		Map.CurrentCity = curCity;
		Map.CurrentLoc = currentLoc;
		// A first visit adds the city with 0 and calls SetLog, and the shared increment then makes
		// it 1.
		if (!Map.ListCity.ContainsKey(curCity))
		{
			Map.ListCity.Add(curCity, 0);
			SelfNoteLogic.SetLog(true);
		}
		Map.ListCity[curCity]++;
	}

	public static void SetCurrentLocation(SelfLoc currentLoc)
	{
		Map.CurrentLoc = currentLoc;
	}

	public static void AddLocation(string curAddress, SelfLoc currentLoc)
	{
		if (!Map.ListLoc.ContainsKey(curAddress))
		{
			Map.ListLoc.Add(curAddress, null);
		}
		Map.ListLoc[curAddress] = currentLoc;
	}
	#endregion

	#region Instant full bag
	public static DataError InstantFullBag()
	{
		int remainSecond;
		int gem;
		// Next runs only after payment and uses all remaining seconds, so every waiting material
		// finishes in one tick and the gift timer drops by the same amount.
		DataError error = GetGemToInstantFullBag(out remainSecond, out gem);
		if (error != DataError.NO_ERROR)
		{
			return error;
		}

		error = SelfCommonLogic.UpdateGem(-1 * gem);
		if (error != DataError.NO_ERROR)
		{
			return error;
		}

		Next(remainSecond, SelfMoveLogic.IsMovingNow());
		GameManager.Instance.Save();

		return DataError.NO_ERROR;
	}

	public static DataError GetGemToInstantFullBag(out int totalRemainSecond, out int totalGem)
	{
		totalRemainSecond = 0;
		totalGem = 0;
		if (IsFull())
		{
			return DataError.INSTANT_BUT_FULL_FOOD;
		}

		totalRemainSecond = TotalRemainTime();
		if (totalRemainSecond == 0)
		{
			return DataError.INSTANT_BUT_NOT_COLLECTING;
		}

		// Rounds seconds up to whole minutes; the first minute costs 1 gem, and each further
		// minute costs GEM_INSTANT_FULL_BAG, truncated. For example, 125 seconds is 3 minutes,
		// costing (int)(rate × 2) + 1.
		int totalRemainMinute = (totalRemainSecond - 1) / 60 + 1;
		totalGem = (int)(Instant.GEM_INSTANT_FULL_BAG * (totalRemainMinute - 1)) + 1;

		return DataError.NO_ERROR;
	}
	#endregion Instant full bag

	#region Gift

	private static int RandomGift()
	{
		int teleLevel = m_Map.TelescopeLevel;
		GiftData giftData = Gift.GetDataByLevel(teleLevel);

		int maxGemCount = giftData.MaxGemCount;
		// The per-level gem count is indexed from level 1.
		int curGemCount = m_Map.Gifts.ListGemCount[teleLevel - 1];

		int randomIndex = 0;
		if (curGemCount < maxGemCount)
		{
			randomIndex = SSMath.RandomWithRare(giftData.Rare);
		}
		else
		{
			// remove gem
			randomIndex = SSMath.RandomWithRare(giftData.Rare, 0);
		}
		// Each draw of index 0 adds to the count that MaxGemCount limits.
		if (randomIndex == 0)
		{
			m_Map.Gifts.ListGemCount[teleLevel - 1]++;
		}

		return randomIndex;
	}

	public static DataError TakeGift(out string id, out int quantity)
	{
		id = string.Empty;
		quantity = 0;
		if (Map.Gifts.RemainTime != 0)
		{
			return DataError.GIFT_STILL_NOT_COME;
		}
		int randIndex = RandomGift();

		GiftData giftData = Gift.GetDataByLevel(Map.TelescopeLevel);
		id = giftData.ItemId[randIndex];
		quantity = giftData.Quantity[randIndex];

		// Gold and gem ids go to SelfCommonLogic, and anything else goes to the truck's materials.
		if (id == Default.DEFAULT_GOLD_ID)
		{
			// add gold to hero
			SelfCommonLogic.UpdateGold(quantity);
		}
		else if (id == Default.DEFAULT_GEM_ID)
		{
			SelfCommonLogic.UpdateGem(quantity);
		}
		else
		{
			SelfTruckLogic.AddMat(id, quantity, true);
		}

		// Restarts the timer and clears the giver before a new random user is requested.
		Map.Gifts.RemainTime = Default.DEFAULT_DELAY_GIFT;
		Map.Gifts.UserName = string.Empty;
		Map.Gifts.UserImage = string.Empty;
		GameManager.Instance.ResetAvatar();
		StartNewLobiUser();

		GameManager.Instance.Save();

		return DataError.NO_ERROR;
	}

	public static void StartNewLobiUser(System.Action onLoaded = null)
	{
		// With no ranking manager, onLoaded is never called.
		if (RankingManager.instance == null) return;

		RankingManager.instance.RequestARandomUser((MM.Order order) =>
		{
			Map.Gifts.UserName = order.name;
			Map.Gifts.UserImage = order.icon;
			GameManager.Instance.LoadAvatar(onLoaded);
		});
	}
	#endregion

	#region Neco info
	/// <summary>
	/// How many times we have moved in this city
	/// </summary>
	/// <param name="city"></param>
	/// <returns></returns>
	public static int GetMoveCityCount(string city)
	{
		// An unvisited city throws KeyNotFoundException here.
		return Map.ListCity[city];
	}

	public static int GetCurrentCityCount()
	{
		if (Map.ListCity.ContainsKey(Map.CurrentCity))
		{
			return Map.ListCity[Map.CurrentCity];
		}
		return 0;
	}

	public static int CurrentNekoSpeed()
	{
		NekoMapData nekoData = NekoMap.GetDataByLevel(Map.NekoLevel);
		// A MatFindTimeDown of 0.2 gives (0.2 + 0.01) × 100 = 21.
		return Mathf.RoundToInt((nekoData.MatFindTimeDown + 0.01f) * 100);
	}

	private static void GetProbability(out float nekoP, out float moveP)
	{
		NekoMapData nekoData = NekoMap.GetDataByLevel(m_Map.NekoLevel);
		float moveDown = 0;
		MoveData moveData = SelfMoveLogic.GetMoveData();
		if (moveData != null)
		{
			moveDown = moveData.MatFindTimeDown;
		}

		nekoP = nekoData.MatFindTimeDown;
		moveP = moveDown;
	}
	#endregion

	#region Time Change
	public static void ChangeAllRemainTimeNekoLevelUp()
	{
		// Reads the reduction of the level above the current one, so this must run before
		// NekoLevel is raised.
		float newNekoP = NekoMap.GetDataByLevel(m_Map.NekoLevel + 1).MatFindTimeDown;
		ChangeAllRemainTime(delegate(int time)
		{
			return SelfBaseLogic.ToNekoLevelUp(time, newNekoP, GetProbability);
		});
	}

	public static void ChangeAllRemainTimeToNormal()
	{
		ChangeAllRemainTime(delegate(int time)
		{
			return SelfBaseLogic.MovingToNormal(time, GetProbability);
		});
	}

	public static void ChangeAllRemainTimeToMoving()
	{
		ChangeAllRemainTime(delegate(int time)
		{
			return SelfBaseLogic.NormalToMoving(time, GetProbability);
		});
	}

	public static void ChangeAllRemainTime(TimeChangeDelegate timeChange)
	{
		foreach (SelfMat mat in m_Map.ListWaitingMat)
		{
			mat.RemainTime = timeChange(mat.RemainTime);
		}

		int remain = TotalRemainTime();
		if (onUpdateTime != null)
		{
			onUpdateTime(remain);
		}
	}
	#endregion Time Change

	public static void Save()
	{
		// Stores the whole map as one JSON string under map_data.
		PlayerPrefs.SetString(KEY_MAP_DATA, MiniJSON.Json.Serialize(m_Map.ToDict()));
	}
}
