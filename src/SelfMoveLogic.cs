using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class SelfMoveLogic {
	const string KEY_MOVE_DATA = "move_data";
	
	public delegate void OnFinishDelegate();
	public static OnFinishDelegate onFinish;
	
	static SelfMove m_Moving;
	/// <summary>
	/// Runs before any member is first used, so Moving is set before anyone reads it; with no saved
	/// JSON the defaults of a new SelfMove stand.
	/// </summary>
	static SelfMoveLogic() {
		m_Moving = new SelfMove();
	
		string moveData = PlayerPrefs.GetString(KEY_MOVE_DATA);
		if(!string.IsNullOrEmpty(moveData)) {
			m_Moving.FromDict(MiniJsonExtension.dictionaryFromJson(moveData));
		}
	}

	public static SelfMove Moving {
		get {
			return m_Moving;
		}
	}

	public static void SetMoving() {
		Set(MoveType.Moving);
		
		GoogleAnalyticsBridge.SendEvent(
			Localization.instance.Get("action"), 
			Localization.instance.Get("ga_move"));
	}

	public static void SetFever() {
		// A special fever comes every (DEFAULT_DELAY_TO_FEVER_SPECIAL + 1)th fever: with a delay
		// of 3 and FeverCount 3 before this call, 4 % 4 == 0 picks FeverSpecial. The FeverCount !=
		// 0 test keeps the first fever normal even when the modulus is 1.
		if(Moving.FeverCount != 0 && ((Moving.FeverCount + 1) % (Default.DEFAULT_DELAY_TO_FEVER_SPECIAL + 1)) == 0) {
			Set(MoveType.FeverSpecial);
			RandomCountrySpecial();
		}
		else {
			Set(MoveType.Fever);
			RandomCountry();
		}
		
		GoogleAnalyticsBridge.SendEvent(
			Localization.instance.Get("action"), 
			Localization.instance.Get("ga_fever"));
	}
	
	/// <summary>
	/// Picks at random among countries not yet visited and records the pick. Once every country is
	/// in MovedCountries the list is cleared and any country can come up again, including the one
	/// just visited.
	/// </summary>
	static CountryData RandomCountry() {
		List<CountryData> dataList = Country.Data;
		List<CountryData> fullCountries = new List<CountryData>();
		if(Moving.MovedCountries.Count == dataList.Count) {
			Moving.MovedCountries.Clear();
			fullCountries = dataList;
		}
		else {
			foreach(CountryData data in dataList) {
				if(!Moving.MovedCountries.Contains(data.Id)) {
					fullCountries.Add(data);
				}
			}
		}
		
		int index = UnityEngine.Random.Range(0, fullCountries.Count);
		
		Moving.MovedCountries.Add(fullCountries[index].Id);
		Moving.CurrentCountryId = fullCountries[index].Id;
		Moving.FeverCount++;
		
		return fullCountries[index];
	}
	
	static void RandomCountrySpecial() {
		Moving.CurrentCountryId = "1";
		Moving.FeverCount++;
	}
	
	static void OnFinish(string name) {
		if(onFinish != null) {
			onFinish();
		}
	}
	
	/// <summary>
	/// Puts the timers back in normal scale while the old trip is still set, then clears all three
	/// moved flags so that each screen's SetNormalTo* call switches its timers again for the new trip.
	/// </summary>
	static void Set(string type) {
		MoveData data = Move.GetDataByType(type);

		SetMapToNormal();
		SetShopToNormal();
		SetProcToNormal();
		m_Moving.Type = type;
		m_Moving.MapMoved = false;
		m_Moving.ShopMoved = false;
		m_Moving.ProcMoved = false;
		// IsMovingNow tests this window, inclusive at both ends; SetMovingToNormal changes only
		// Type and leaves the window in place.
		m_Moving.StartTime = DateTime.Now;
		m_Moving.FinishTime = DateTime.Now.AddSeconds(data.Time);
	}

	/// <summary>
	/// The flag guard makes this and the other five switchers idempotent, so callers can invoke
	/// them on every tick and only a real change of state rescales the timers.
	/// </summary>
	public static void SetMapToNormal() {
		if(!m_Moving.MapMoved) {
			return;
		}
		m_Moving.MapMoved = false;
		SelfMapLogic.ChangeAllRemainTimeToNormal();
	}
	
	public static void SetNormalToMap() {
		if(m_Moving.MapMoved) {
			return;
		}
		m_Moving.MapMoved = true;
		SelfMapLogic.ChangeAllRemainTimeToMoving();
	}
	
	public static void SetShopToNormal() {
		if(!m_Moving.ShopMoved) {
			return;
		}
		m_Moving.ShopMoved = false;
		SelfShopLogic.ChangeAllRemainTimeToNormal();
	}
	
	public static void SetNormalToShop() {
		if(m_Moving.ShopMoved) {
			return;
		}
		m_Moving.ShopMoved = true;
		SelfShopLogic.ChangeAllRemainTimeToMoving();
	}
	
	public static void SetProcToNormal() {
		if(!m_Moving.ProcMoved) {
			return;
		}
		m_Moving.ProcMoved = false;
		SelfProcLogic.ChangeAllRemainTimeToNormal();
	}
	
	public static void SetNormalToProc() {
		if(m_Moving.ProcMoved) {
			return;
		}
		m_Moving.ProcMoved = true;
		SelfProcLogic.ChangeAllRemainTimeToMoving();
	}

	public static MoveData GetMoveData() {
		return Move.GetDataByType(m_Moving.Type);
	}

	public static bool IsMovingNow() {
		DateTime now = DateTime.Now;
		if(now >= m_Moving.StartTime && now <= m_Moving.FinishTime) {
			return true;
		}
		return false;
	}
	
	public static void SetMovingToNormal() {
		Moving.Type = MoveType.Normal;
	}

	public static bool IsFeverNow() {
		// Needs both an open time window and a fever type; after SetMovingToNormal the type check
		// alone makes this false.
		return IsMovingNow() && IsFeverType();
	}

	public static bool IsFeverNormal() {
		return Moving.Type == MoveType.Fever;
	}

	public static bool IsFeverSpecial() {
		return Moving.Type == MoveType.FeverSpecial;
	}
	
	public static bool IsFeverType() {
		return Moving.Type == MoveType.Fever || Moving.Type == MoveType.FeverSpecial;
	}

	public static void Save() {
		PlayerPrefs.SetString(KEY_MOVE_DATA, Json.Serialize(m_Moving.ToDict()));
	}
}
