/*
 * Keeps the notebook state: six "new item" flags that drive badge callbacks, and for each
 * achievement tag the index of the last reward tier claimed. The state lives in one SelfNote that
 * the static constructor loads from PlayerPrefs, or builds with all flags false and every tag at
 * -1 when nothing is saved. The Set* flag methods fire an onGetNew* callback when a flag turns on
 * and onHasNoNew when the last one turns off. Achievement checks read live totals from the map,
 * shop, proc and order logic and compare them with the tier requirements; TakeBonus claims one
 * tier and pays its gems.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class SelfNote {
	const string KEY_LIST_NEW = "list_new";
	const string KEY_LIST_ACHIEVEMENT = "list_achievement";
	
	/// <summary>
	/// Indexed by the INDEX_* constants of SelfNoteLogic, so it must hold at least six entries.
	/// </summary>
	public List<bool> ListNew = new List<bool>();
	/// <summary>
	/// Maps an achievement tag to the index of the highest claimed tier in RequireQuantity and Gem;
	/// -1 means nothing is claimed yet.
	/// </summary>
	public Dictionary<string, int> ListAchievement = new Dictionary<string, int>();
	
	/// <summary>
	/// Both keys must be present, because the dictionary indexer throws when one is missing.
	/// </summary>
	public void FromDict(Dictionary<string, object> dict) {
		ListNew = SSDataExtention.ToListBool(dict[KEY_LIST_NEW]);
		ListAchievement = SSDataExtention.ToDictInt((Dictionary<string, object>)dict[KEY_LIST_ACHIEVEMENT]);
	}	
	
	public Dictionary<string, object> ToDict() {
		Dictionary<string, object> dict = new Dictionary<string, object>();
		
		dict[KEY_LIST_NEW] = ListNew;
		dict[KEY_LIST_ACHIEVEMENT] = ListAchievement;
	
		return dict;
	}
}

public class SelfNoteLogic {
	const string KEY_NOTE_DATA = "note_data";

	public delegate void OnGetNewItemDelegate();
	public static OnGetNewItemDelegate onGetNewMat;
	public static OnGetNewItemDelegate onGetNewFood;
	public static OnGetNewItemDelegate onGetNewProc;
	public static OnGetNewItemDelegate onGetNewCar;
	public static OnGetNewItemDelegate onGetNewLog;
	public static OnGetNewItemDelegate onGetNewAchi;
	
	public delegate void OnHasNoNewDelegate();
	public static OnHasNoNewDelegate onHasNoNew;
	
	public delegate void OnNotEnoughAchiDelegate();
	public static OnNotEnoughAchiDelegate onNotEnoughAchi;
	public delegate void OnTakeGemFromAchiDelegate(int gem);
	public static OnTakeGemFromAchiDelegate onTakeGemFromAchi;
	
	public const int INDEX_MAT = 0;
	public const int INDEX_FOOD = 1;
	public const int INDEX_PROC = 2;
	public const int INDEX_CAR = 3;
	public const int INDEX_LOG = 4;
	public const int INDEX_ACHI = 5;

	public const string ACHI_DISTANCE = "Distance";
	public const string ACHI_TOTAL_GOLD = "TotalGold";
	public const string ACHI_KURO_LEVEL = "KuroLevel";
	public const string ACHI_MIRO_LEVEL = "MiroLevel";
	public const string ACHI_MIKE_LEVEL = "MikeLevel";
	public const string ACHI_SPECIAL_ORDER = "SpecialOrder";

	static SelfNote m_Note;
	static SelfNoteLogic() {
		m_Note = new SelfNote();

		string noteData = PlayerPrefs.GetString(KEY_NOTE_DATA);
		if(!string.IsNullOrEmpty(noteData)) {
			m_Note.FromDict(MiniJsonExtension.dictionaryFromJson(noteData));
		}
		else {
			m_Note.ListNew = new List<bool>();
			for(int i=0; i<6; i++) {
				m_Note.ListNew.Add(false);
			}
			
			m_Note.ListAchievement = new Dictionary<string, int>();
			foreach(AchievementData data in Achievement.Data) {
				m_Note.ListAchievement.Add(data.Tag, -1);
			}
		}
	}

	public static SelfNote Note {
		get {
			return m_Note;
		}
	}
	
	/// <summary>
	/// Returns early when the flag already has the requested value, so the callbacks fire only on
	/// an actual change; the five methods below follow the same pattern for their own index.
	/// </summary>
	public static void SetMat(bool isNew) {
		if(m_Note.ListNew[INDEX_MAT] == isNew) {
			return;
		}
		m_Note.ListNew[INDEX_MAT] = isNew;
		if(isNew) {
			if(onGetNewMat != null) {
				onGetNewMat();
			}
		}
		else {
			CheckNoNew();
		}
	}
	
	public static void SetFood(bool isNew) {
		if(m_Note.ListNew[INDEX_FOOD] == isNew) {
			return;
		}
		m_Note.ListNew[INDEX_FOOD] = isNew;
		if(isNew) {
			if(onGetNewFood != null) {
				onGetNewFood();
			}
		}
		else {
			CheckNoNew();
		}
	}
	
	public static void SetProc(bool isNew) {
		if(m_Note.ListNew[INDEX_PROC] == isNew) {
			return;
		}
		m_Note.ListNew[INDEX_PROC] = isNew;
		if(isNew) {
			if(onGetNewProc != null) {
				onGetNewProc();
			}
		}
		else {
			CheckNoNew();
		}
	}
	
	public static void SetCar(bool isNew) {
		if(m_Note.ListNew[INDEX_CAR] == isNew) {
			return;
		}
		m_Note.ListNew[INDEX_CAR] = isNew;
		if(isNew) {
			if(onGetNewCar != null) {
				onGetNewCar();
			}
		}
		else {
			CheckNoNew();
		}
	}
	
	public static void SetLog(bool isNew) {
		if(m_Note.ListNew[INDEX_LOG] == isNew) {
			return;
		}
		m_Note.ListNew[INDEX_LOG] = isNew;
		if(isNew) {
			if(onGetNewLog != null) {
				onGetNewLog();
			}
		}
		else {
			CheckNoNew();
		}
	}
	
	public static void SetAchi(bool isNew) {
		if(m_Note.ListNew[INDEX_ACHI] == isNew) {
			return;
		}
		m_Note.ListNew[INDEX_ACHI] = isNew;
		if(isNew) {
			if(onGetNewAchi != null) {
				onGetNewAchi();
			}
		}
		else {
			CheckNoNew();
		}
	}
	
	static void CheckNoNew() {
		bool noNew = IsNoNew();
		if(noNew && onHasNoNew != null) {
			onHasNoNew();
		}
	}
	
	/// <summary>
	/// Also true when the list is empty.
	/// </summary>
	public static bool IsNoNew() {
		bool noNew = true;
		foreach(bool isNew in m_Note.ListNew) {
			if(isNew) {
				noNew = false;
				break;
			}
		}
		return noNew;
	}

	/// <summary>
	/// An unknown tag gives 0. The long cast truncates the distance total to a whole number.
	/// </summary>
	public static long GetQuantityByTag(string tag) {
		switch(tag) {
		case ACHI_DISTANCE:
			return (long)SelfMapLogic.Map.TotalKm;
		case ACHI_TOTAL_GOLD:
			return SelfShopLogic.Shop.TotalGold;
		case ACHI_KURO_LEVEL:
			return SelfMapLogic.Map.NekoLevel;
		case ACHI_MIRO_LEVEL:
			return SelfShopLogic.Shop.NekoLevel;
		case ACHI_MIKE_LEVEL:
			return SelfProcLogic.Procs.NekoLevel;
		case ACHI_SPECIAL_ORDER:
			return SelfOrderLogic.Orders.TotalSpecialFinish;
		}
		return 0;
	}

	/// <summary>
	/// Walks the tiers in order and stops at the first one the quantity does not meet, so
	/// requirements are expected in ascending order. For RequireQuantity [10, 50, 100], quantity 60
	/// and claimed index 0: tier 0 is met but already claimed, and tier 1 is met with 0 &lt; 1, so
	/// the result is true. With claimed index 1 the walk reaches tier 2, fails 60 &gt;= 100 and
	/// returns false.
	/// </summary>
	public static bool IsEnoughAchi(string tag) {
		long quantity = GetQuantityByTag(tag);
		
		AchievementData achi = Achievement.GetDataByTag(tag);
		int index = 0;
		foreach(int require in achi.RequireQuantity) {
			if(quantity >= require) {
				if(m_Note.ListAchievement[tag] < index) {
					return true;
				}
			}
			else {
				break;
			}
			index++;
		}
		return false;
	}

	public static void SetAchi(string tag, long quantity) {
		if(IsEnoughAchi(tag)) {
			SetAchi(true);
		}
	}

	public static DataError TakeBonus(string tag) {
		if(IsEnoughAchi(tag)) {
			// The claimed index moves up before the lookup, so Gem[i] pays for tier i: from -1,
			// the first claim pays Gem[0]. Each call claims one tier, even when several are met.
			++Note.ListAchievement[tag];
			AchievementData data = Achievement.GetDataByTag(tag);
			int gem = data.Gem[Note.ListAchievement[tag]];
			SelfCommonLogic.UpdateGem(gem);
			if(onTakeGemFromAchi != null) {
				onTakeGemFromAchi(gem);
			}
			
			GameManager.Instance.Save();
			return DataError.NO_ERROR;
		}
		else {
			if(onNotEnoughAchi != null) {
				onNotEnoughAchi();
			}
			return DataError.NOT_ENOUGH_ACHIEVEMENT;
		}
	}

	public static void Save() {
		PlayerPrefs.SetString(KEY_NOTE_DATA, Json.Serialize(m_Note.ToDict()));
	}
}
