/*
 * Downloads up to three coupon records from the NCMB "depart" class and places them in the
 * CouponItem slots. The flow is OnEnable, UpdateInfo, GetAllCouponData, GetCouponCallback, then
 * GetLocation per slot. GetLocation looks for a point of the coupon's location class within 0.5 km
 * of the map's current location and enables the slot when it finds one. The static NeedUpdate
 * starts true in Awake and is reset by CouponLoadImageCompleteEvent, so every enable downloads
 * again until all slots report their images loaded.
 */
using UnityEngine;
using NCMB;
using System.Collections;
using System.Collections.Generic;

public class StoreCouponManager : MonoBehaviour {
	[SerializeField]
	CouponItem[] couponItems;

	List<LocationData> listLocation;
	List<CouponData> listCoupon;

	static StoreCouponManager _instance;
	public static StoreCouponManager Instance {
		get {
			return _instance;
		}
	}

	public static bool NeedUpdate;

	void Awake()
	{
		_instance = this;	
		NeedUpdate = true;
	}

	void OnEnable()
	{
		if (NeedUpdate)
			UpdateInfo();
	}

	void UpdateInfo()
	{
		GetAllCouponData(GetCouponCallback);
	}

	void GetLocation(CouponData coupon, int index, System.Action<bool> callback)
	{
		// Returns without calling the callback, so that slot is never enabled.
		if (MapSceneController.Instance == null || MapSceneController.Instance.CurrentLoc == null) {
			Debug.LogError("Need update current location at map scene before download coupon at store!");
			return;
		}

		NCMBGeoPoint currentLocation = new NCMBGeoPoint(MapSceneController.Instance.CurrentLoc.X, MapSceneController.Instance.CurrentLoc.Y);
		Debug.LogWarning("Get location from: " + coupon.location_class);
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(coupon.location_class);
		// Matches only points within 0.5 km of the current location.
		query.WhereGeoPointWithinKilometers("location", currentLocation, 0.5);
		Debug.LogWarning("Find position");
		query.FindAsync((List<NCMBObject> objList, NCMBException e) => {
			if (e != null) {
				PopUp.Notify(e.ErrorCode + ": " + e.ErrorMessage, "img-error");
				if (callback != null) callback(false);
			} else {
				Debug.LogWarning("Find success!");		            	
				listLocation = new List<LocationData>();
				if (objList != null && objList.Count > 0)
				{
					// Only the first nearby object is read, and its name is copied onto the
					// coupon.
					NCMBObject obj = objList[0];
					NCMBGeoPoint location = (NCMBGeoPoint)obj["location"];
					LocationData locationData = new LocationData();
					locationData.depart_objectId = (string)obj["depart_objectId"];
					locationData.location = location;
					locationData.location_name = (string)obj["location_name"];	            
					listLocation.Add(locationData);
					coupon.locationName = locationData.location_name;
					if (callback != null) callback(true);
				} else {
					if (callback != null) callback(false);
				}
			}
		});
	}

	void GetAllCouponData(System.Action<List<CouponData>> callback = null)
	{
		Debug.Log("Get All Coupon Datas");
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("depart");
		// At most three coupons are requested.
		query.Limit = 3;
		query.FindAsync((List<NCMBObject> objList, NCMBException e) => {
			if (e != null) {
				Debug.Log("Error " + e.ErrorCode + ": " + e.ErrorMessage);
				PopUp.Notify(e.ErrorCode + ": " + e.ErrorMessage, "img-error");
			} else {
				listCoupon = new List<CouponData>();
				Debug.Log("Get data: " + objList.Count.ToString() + " elements.");
				foreach(NCMBObject obj in objList)
				{
					CouponData coupon = new CouponData();
					coupon.location_class = (string)obj["location_class"];
					coupon.coupon_img = (string)obj["coupon_img"];
					coupon.name = (string)obj["name"];
					coupon.objectId = obj.ObjectId;
					coupon.share_text = (string)obj["share_text"];
					// Numeric fields are turned into strings and parsed, so a non-numeric value
					// throws inside the callback.
					coupon.spscope_id = int.Parse(obj["spscope_id"].ToString());
					coupon.spscope_img = (string)obj["spscope_img"];
					coupon.spscope_name = (string)obj["spscope_name"];
					coupon.spscope_price = int.Parse(obj["spscope_price"].ToString());
					coupon.store_img = (string)obj["store_img"];
					coupon.url = (string)obj["url"];
					listCoupon.Add(coupon);
				}
				if (callback != null) {
					Debug.Log("Get data call back.");
					callback(listCoupon);
				}
			}
		});
	}
	
	void RemoveAllCouponItems()
	{
		foreach (CouponItem item in couponItems) {
			item.Remove();
		}
	}
	
	void RefillAllCouponItems()
	{
		int i = 0;
		if (listCoupon == null) return;
		foreach(CouponData coupon in listCoupon)
		{
			if (i < couponItems.Length)
			{
				couponItems[i].Set(coupon);
				i++;
			}
		}
		// Slots beyond the number of coupons are cleared with Set(null).
		for (int j = i; j < couponItems.Length; j++) {
			couponItems[j].Set(null);
		}
	}
	
	void GetCouponCallback(List<CouponData> listCouponData)
	{
		int i = 0;
		foreach(CouponData coupon in listCouponData)
		{
			if (i < couponItems.Length)
			{
				couponItems[i].Set(coupon, true);
				// The index is copied so each asynchronous callback enables its own slot, not the
				// value i has after later increments.
				int index = i;
				GetLocation(coupon, index, (bool found) => {
					if (found) {
						couponItems[index].SetEnable();
					}
				});
				i++;
			}
		}
		for (int j = i; j < couponItems.Length; j++) {
			couponItems[j].Set(null);
		}
	}

	public void CouponLoadImageCompleteEvent()
	{
		bool loadDone = true;
		// A single slot that is not loaded keeps NeedUpdate true, so the next OnEnable fetches
		// everything again.
		foreach (CouponItem couponItem in couponItems) {
			if (!couponItem.LoadCompleted) {
				loadDone = false;
				break;
			}
		}
		if (loadDone) {
			NeedUpdate = false;
		} else {
			NeedUpdate = true;
		}
	}

	public void DownloadImage(string url, System.Action<Texture2D> callback)
	{
		// The coroutine runs on the singleton; without one nothing is downloaded and the callback
		// is never called.
		if (Instance != null) {
			StartCoroutine(Instance.IEDownloadImage(url, callback));
		}
	}
	
	public IEnumerator IEDownloadImage(string url, System.Action<Texture2D> callback)
	{
		WWW www = new WWW(url);
		yield return www;
		callback(www.texture);
	}

}
