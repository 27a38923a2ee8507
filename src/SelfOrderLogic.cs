/*
 * Runs the customer orders: numbered slots filled with random regular orders for the current proc
 * level, plus at most one timed special order. All state sits in one SelfOrders that the static
 * constructor loads from PlayerPrefs and Save writes back. An order counts as open while its
 * FinishTime is Global.MaxDateTime; finishing or deleting stamps the current time, and
 * NextOrderRemain later drops the slot so NextOrder can refill it. Regular finishes made while no
 * special is active count toward DEFAULT_ORDER_SPECIAL, which lets CreateSpecial open a special;
 * NextSpecial counts its time down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class SelfOrder {
	const string KEY_ID = "id";
	const string KEY_IS_NEW = "is_new";
	const string KEY_FINISH_TIME = "finish_time";
	
	public string Id;
	public bool IsNew = true;
	/// <summary>
	/// Global.MaxDateTime marks an order still open; any other value is the moment it was finished
	/// or deleted.
	/// </summary>
	public DateTime FinishTime;
	
	public virtual void FromDict(Dictionary<string, object> dict) {
		Id = dict[KEY_ID].ToString();
		IsNew = SSDataExtention.ToBool(dict[KEY_IS_NEW]);
		FinishTime = SSDataExtention.ToDateTime(dict[KEY_FINISH_TIME]);
	}

	public virtual Dictionary<string, object> ToDict() {
		Dictionary<string, object> dict = new Dictionary<string, object>();
		
		dict[KEY_ID] = Id;
		dict[KEY_IS_NEW] = IsNew;
		// Written with the invariant culture so the text reads back the same whatever the device
		// locale.
		dict[KEY_FINISH_TIME] = FinishTime.ToString(System.Globalization.CultureInfo.InvariantCulture);
		
		return dict;
	}
}

public class SelfOrderSpecial : SelfOrder {
	const string KEY_REMAIN_TIME = "remain_time";
	
	public int RemainTime;
	
	public override void FromDict(Dictionary<string, object> dict) {
		base.FromDict(dict);
		RemainTime = SSDataExtention.ToInt(dict[KEY_REMAIN_TIME]);
	}

	public override Dictionary<string, object> ToDict() {
		Dictionary<string, object> dict = base.ToDict();
		
		dict[KEY_REMAIN_TIME] = RemainTime;
		
		return dict;
	}
}

public class SelfOrders {
	const string KEY_ORDER_SPECIAL = "order_special";
	const string KEY_ORDER_LIST = "order_list";
	const string KEY_ORDER_TOTAL_CURRENT_FINISH = "total_current_finish";
	const string KEY_ORDER_TOTAL_SPECIAL_FINISH = "total_special_finish";
	
	public SelfOrderSpecial OrderSpecial;
	public Dictionary<string, SelfOrder> ListOrder = new Dictionary<string, SelfOrder>();
	public int TotalCurrentFinish;
	public long TotalSpecialFinish;
	
	public void FromDict(Dictionary<string, object> dict) {
		// ToDict always writes this key, null when there is no special, so the indexer finds it
		// and a null leaves OrderSpecial unset.
		if(dict[KEY_ORDER_SPECIAL] != null) {
			OrderSpecial = new SelfOrderSpecial();
			OrderSpecial.FromDict((Dictionary<string, object>)dict[KEY_ORDER_SPECIAL]);
		}

		Dictionary<string, object> orderMap = (Dictionary<string, object>)dict[KEY_ORDER_LIST];
		foreach(KeyValuePair<string, object> item in orderMap) {
			SelfOrder order = null;
			// A null slot entry is kept as a null value so the same slot keys round-trip through
			// ToDict.
			if(item.Value != null) {
				order = new SelfOrder();
				order.FromDict((Dictionary<string, object>)item.Value);
			}
			ListOrder.Add(item.Key, order);
		}
		
		TotalCurrentFinish = SSDataExtention.ToInt(dict[KEY_ORDER_TOTAL_CURRENT_FINISH]);
		TotalSpecialFinish = SSDataExtention.ToLong(dict[KEY_ORDER_TOTAL_SPECIAL_FINISH]);
	}
	
	public Dictionary<string, object> ToDict() {
		Dictionary<string, object> dict = new Dictionary<string, object>();
		
		if(OrderSpecial != null) {
			dict[KEY_ORDER_SPECIAL] = OrderSpecial.ToDict();
		}
		else {
			dict[KEY_ORDER_SPECIAL] = null;
		}

		Dictionary<string, object> orderMap = new Dictionary<string, object>();
		foreach(KeyValuePair<string, SelfOrder> item in ListOrder) {
			if(item.Value != null) {
				orderMap.Add(item.Key, item.Value.ToDict());
			}
			else {
				orderMap.Add(item.Key, null);
			}
		}
		dict[KEY_ORDER_LIST] = orderMap;
		
		dict[KEY_ORDER_TOTAL_CURRENT_FINISH] = TotalCurrentFinish;
		dict[KEY_ORDER_TOTAL_SPECIAL_FINISH] = TotalSpecialFinish;
		
		return dict;
	}
}

public class SelfOrderLogic {
	const string KEY_ORDER_DATA = "order_data";
	
	public delegate void OnCreateOrderDelegate(string slotId);
	public static OnCreateOrderDelegate onCreateOrder;
	
	public delegate void OnFinishOrderDelegate(string slotId, int gold);
	public static OnFinishOrderDelegate onFinishOrder;
	
	public delegate void OnDeleteOrderDelegate(string slotId);
	public static OnDeleteOrderDelegate onDeleteOrder;
	
	public delegate void OnSpecialWillAppearDelegate();
	public static OnSpecialWillAppearDelegate onSpecialWillAppear;
	
	public delegate void OnSpecialAppearDelegate();
	public static OnSpecialAppearDelegate onSpecialAppear;
	
	public delegate void OnSpecialFinishDelegate(int gold);
	public static OnSpecialFinishDelegate onSpecialFinish;

	public delegate void OnSpecialTimeOutDelegate();
	public static OnSpecialTimeOutDelegate onSpecialTimeOut;

	public delegate void OnSpecialTimeUpdateDelegate(int remainTime);
	public static OnSpecialTimeUpdateDelegate onSpecialTimeUpdate;
	
	static SelfOrders m_Orders;
	
	static SelfOrderLogic() {
		m_Orders = new SelfOrders();
		
		string orderData = PlayerPrefs.GetString(KEY_ORDER_DATA);
		if(!string.IsNullOrEmpty(orderData)) {
			m_Orders.FromDict(MiniJsonExtension.dictionaryFromJson(orderData));
		}
	}
	
	public static SelfOrders Orders {
		get {
			return m_Orders;
		}
	}

	/// <summary>
	/// Each pass fills the lowest free slot id from "1" to DEFAULT_ORDER_MAX: with slots "1" and
	/// "3" taken and a maximum of 4, the first pass fills "2" and the next fills "4". The inner
	/// break ends the search at the first free slot even when the proc level has no order data, and
	/// then no order is created.
	/// </summary>
	public static void NextOrder(int count) {
		for(int i=0; i<count; i++) {
			if(IsFullSlot()) {
				break;
			}
			
			for(int j=0; j<Default.DEFAULT_ORDER_MAX; j++) {
				string slotId = (j+1).ToString();
				if(!m_Orders.ListOrder.ContainsKey(slotId)) {
					List<OrderData> listOrder = Order.GetByProcLevel(SelfProcLogic.Procs.ProcLevel);
					if(listOrder.Count > 0) {
						int index = UnityEngine.Random.Range(0, listOrder.Count);
						
						SelfOrder order = new SelfOrder();
						order.Id = listOrder[index].Id;
						order.FinishTime = Global.MaxDateTime;
						m_Orders.ListOrder.Add(slotId, order);
						
						if(onCreateOrder != null) {
							onCreateOrder(slotId);
						}
					}
					
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// count is the number of elapsed seconds, and RemainTime never drops below 0. With 5 seconds
	/// left and a count of 8 it becomes 0, which fires onSpecialTimeOut and then clears the
	/// special, so handlers can still read it during the callback.
	/// </summary>
	public static void NextSpecial(int count) {
		if(m_Orders.OrderSpecial != null) {
			int curTime = m_Orders.OrderSpecial.RemainTime;
			if(curTime < count) {
				m_Orders.OrderSpecial.RemainTime = 0;
			}
			else {
				m_Orders.OrderSpecial.RemainTime = curTime - count;
			}
			
			if(m_Orders.OrderSpecial.RemainTime == 0) {
				if(onSpecialTimeOut != null) {
					onSpecialTimeOut();
				}
				m_Orders.OrderSpecial = null;
			}
			else {
				if(onSpecialTimeUpdate != null) {
					onSpecialTimeUpdate (m_Orders.OrderSpecial.RemainTime);
				}
			}
		}
	}
	
	/// <summary>
	/// A finished or deleted order stays in its slot for DEFAULT_ORDER_DELAY / 2 seconds after its
	/// FinishTime, then the slot is freed. Keys are collected first because removing from a
	/// Dictionary inside its own foreach throws.
	/// </summary>
	public static void NextOrderRemain(DateTime cur) {	
		List<string> listRemove = new List<string>();
		foreach(KeyValuePair<string, SelfOrder> item in m_Orders.ListOrder) {
			if(item.Value.FinishTime != Global.MaxDateTime) {
				if((cur - item.Value.FinishTime).TotalSeconds >= (Default.DEFAULT_ORDER_DELAY / 2)) {
					listRemove.Add(item.Key);
				}
			}
		}
		
		foreach(string item in listRemove) {
			m_Orders.ListOrder.Remove(item);
		}
	}
	
	public static void SelectOrder(string slotId) {
		if(!m_Orders.ListOrder.ContainsKey(slotId)) {
			return;
		}
		
		m_Orders.ListOrder[slotId].IsNew = false;
	}

	/// <summary>
	/// Food is checked and taken inside Finish before any counters change, so a shortage leaves the
	/// state untouched. An order already finished or given up is no longer there to finish.
	/// </summary>
	public static DataError FinishOrder(string slotId) {
		if(!m_Orders.ListOrder.ContainsKey(slotId) || m_Orders.ListOrder[slotId].FinishTime != Global.MaxDateTime) {
			return DataError.ORDER_NOT_EXIST;
		}
		
		OrderData orderData = Order.GetById(m_Orders.ListOrder[slotId].Id);
		
		DataError error = Finish(orderData);
		if(error != DataError.NO_ERROR) {
			return error;
		}
		
		// Regular finishes count toward a special only while none is active; CreateSpecial resets
		// the counter to 0.
		if(m_Orders.OrderSpecial == null) {
			m_Orders.TotalCurrentFinish++;
			if(m_Orders.TotalCurrentFinish >= Default.DEFAULT_ORDER_SPECIAL) {
				if(onSpecialWillAppear != null) {
					onSpecialWillAppear();
				}
			}
		}
		
		if(onFinishOrder != null) {
			onFinishOrder(slotId, orderData.Price);
		}
		
		// onFinishOrder has already run, so its handlers see TotalGold without this order's price.
		SelfShopLogic.Shop.TotalGold += orderData.Price;
		
		// Stamping the time keeps the slot occupied until NextOrderRemain removes it, and the
		// FinishTime check above turns a second finish of the same slot into ORDER_NOT_EXIST.
		m_Orders.ListOrder[slotId].FinishTime = GameManager.Instance.TimeNow();
		GameManager.Instance.Save();
		
		return DataError.NO_ERROR;
	}
	
	/// <summary>
	/// Unlike FinishOrder, this does not check whether the order is still open, and it neither
	/// takes food nor saves.
	/// </summary>
	public static DataError DeleteOrder(string slotId) {
		if(!m_Orders.ListOrder.ContainsKey(slotId)) {
			return DataError.ORDER_NOT_EXIST;
		}
	
		if(onDeleteOrder != null) {
			onDeleteOrder(slotId);
		}

		m_Orders.ListOrder[slotId].FinishTime = GameManager.Instance.TimeNow();
		
		return DataError.NO_ERROR;
	}
	
	/// <summary>
	/// Also resets TotalCurrentFinish, so the next special needs DEFAULT_ORDER_SPECIAL new regular
	/// finishes. When a special is already active, it returns ORDER_SPECIAL_EXIST and changes
	/// nothing.
	/// </summary>
	public static DataError CreateSpecial() {
		if(m_Orders.OrderSpecial == null) {
			List<OrderSpecialData> listSpecial = OrderSpecial.GetByProcLevel(SelfProcLogic.Procs.ProcLevel);
			int index = UnityEngine.Random.Range(0, listSpecial.Count);

			SelfOrderSpecial specialOrder = new SelfOrderSpecial();
			specialOrder.Id = listSpecial[index].Id;
			specialOrder.RemainTime = listSpecial[index].Time;
			specialOrder.FinishTime = Global.MaxDateTime;
			m_Orders.OrderSpecial = specialOrder;
			m_Orders.TotalCurrentFinish = 0;

			if(onSpecialAppear != null) {
				onSpecialAppear();
			}
			
			return DataError.NO_ERROR;
		}
		return DataError.ORDER_SPECIAL_EXIST;
	}
	
	public static void SelectSpecial() {
		if(m_Orders.OrderSpecial == null) {
			return;
		}
		
		m_Orders.OrderSpecial.IsNew = false;
	}

	public static DataError FinishSpecial() {
		if(m_Orders.OrderSpecial == null) {
			return DataError.ORDER_NOT_EXIST;
		}
		
		OrderSpecialData orderData = 
			OrderSpecial.GetById(m_Orders.OrderSpecial.Id);
		
		DataError error = Finish(orderData);
		if(error != DataError.NO_ERROR) {
			return error;
		}
		m_Orders.TotalSpecialFinish++;
		// The achievement check reads TotalSpecialFinish through SelfNoteLogic.GetQuantityByTag,
		// so the increment must come first.
		SelfNoteLogic.SetAchi(SelfNoteLogic.ACHI_SPECIAL_ORDER, m_Orders.TotalSpecialFinish);

		if(onSpecialFinish != null) {
			// The callback runs while OrderSpecial is still set; it is cleared right after.
			onSpecialFinish(orderData.Price);
		}
		m_Orders.OrderSpecial = null;
		SelfShopLogic.Shop.TotalGold += orderData.Price;

		GameManager.Instance.Save();

		return DataError.NO_ERROR;
	}
	
	/// <summary>
	/// Clears the special before calling onSpecialTimeOut, so handlers here find OrderSpecial null,
	/// unlike the timeout inside NextSpecial.
	/// </summary>
	public static void SpecialTimeOut() {
		m_Orders.OrderSpecial = null;
		if(onSpecialTimeOut != null) {
			onSpecialTimeOut();
		}
	}

	public static bool CheckSpecialOnStart() {
		// Covers a threshold reached in an earlier session: the counter is saved, and on start a
		// missing special is created at once.
		if(m_Orders.TotalCurrentFinish >= Default.DEFAULT_ORDER_SPECIAL && m_Orders.OrderSpecial == null) {
			CreateSpecial();
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Works in two passes: every ingredient is checked against the truck first, and food is
	/// removed only when all of them are enough. FoodId and FoodQuantity are parallel lists read by
	/// the same index.
	/// </summary>
	static DataError Finish(OrderData data) {
		int count = data.FoodId.Count;
		bool enough = true;
		for(int i=0; i<count; i++) {
			if(SelfTruckLogic.FoodQuantity(data.FoodId[i]) < data.FoodQuantity[i]) {
				enough = false;
				break;
			}
		}
		if(!enough) {
			return DataError.ORDER_NOT_ENOUGH_FOOD;
		}
		
		for(int i=0; i<count; i++) {
			SelfTruckLogic.RemoveFood(data.FoodId[i], data.FoodQuantity[i]);
		}
		
		SelfShopLogic.AddToWaitingGold(data.Price);
		GameManager.Instance.Save();
		
		return DataError.NO_ERROR;
	}
	
	/// <summary>
	/// Finished and deleted orders count here until NextOrderRemain removes them.
	/// </summary>
	public static bool IsFullSlot() { 
		return m_Orders.ListOrder.Count == Default.DEFAULT_ORDER_MAX;
	}
	
	/// <summary>
	/// Applies the same food test as Finish but takes nothing. The slot must exist, because the
	/// Dictionary indexer throws for a missing key.
	/// </summary>
	public static bool IsOrderEnough(string slotId) {
		OrderData orderData = Order.GetById(Orders.ListOrder[slotId].Id);
		int count = orderData.FoodId.Count;
		for(int i=0; i<count; i++) {
			string key = orderData.FoodId[i];
			long quantity = SelfTruckLogic.FoodQuantity(key);
			int require = orderData.FoodQuantity[i];
			if(quantity < require) {
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Needs an active special, since OrderSpecial is read without a null check.
	/// </summary>
	public static bool IsSpecialOrderEnough() {
		OrderSpecialData orderData = OrderSpecial.GetById(Orders.OrderSpecial.Id);
		int count = orderData.FoodId.Count;
		for(int i=0; i<count; i++) {
			string key = orderData.FoodId[i];
			long quantity = SelfTruckLogic.FoodQuantity(key);
			int require = orderData.FoodQuantity[i];
			if(quantity < require) {
				return false;
			}
		}
		return true;
	}

	public static void Save() {
		PlayerPrefs.SetString(KEY_ORDER_DATA, Json.Serialize(m_Orders.ToDict()));
	}
}
