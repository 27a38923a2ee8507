/*
 * Rotates a special telescope offer every hour and tracks a purchased one that stays active for
 * its effect time. The times of the last purchase and the last rotation are kept in PlayerPrefs as
 * Unix seconds. Awake and resume turn them into elapsed counters, and a coroutine adds one per
 * second in between, rotating the offer once an hour has passed. Purchase methods charge gold,
 * record the purchase and reset the elapsed counter. A coupon image is saved as a PNG under the
 * persistent data path and reloaded on start.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;

public class SpecialTelescopeManager : MonoBehaviour
{
	#region Constants

    public const string COUPON_SPSCOPE_FILENAME = "coupon_sptele.png";
    public const string USE_COUPON_SCOPE = "UseCouponScope";

	private const string KEY_LAST_PURCHASE_TELE = "last_purchase_tele";
	private const string KEY_LAST_CHANGE_TELE = "last_change_special_tele";
	private const string KEY_CURRENT_SPECIAL_TELE_ID = "current_special_tele_id";
	private const string KEY_CURRENT_PURCHASED_SPECIAL_TELE_ID = "current_purchased_special_tele_id";

	#endregion

	#region Members

	private static SpecialTelescopeManager _instance = null;
    public static Texture2D CouponScopeImage;

	//最後に購入してからの経過時間
	private long timeFromLastSpecialTelePurchase;
	//現在のスペシャルテレコの経過時間
	private long timeFromLastSpecialTeleChange;

	//現在のスペシャルテレコ
	public StoreSpscopeData currentSpecialTele;
	//購入したスペシャルテレコ
	public StoreSpscopeData currentPurchasedSpecialTele;

	private long second;
	private long minute;

	#endregion

	#region Property 

	public static SpecialTelescopeManager Instance
	{
		get
		{
			return _instance; 
		}
	}

	#endregion

	#region Method

	void Awake()
	{
		_instance = this;
		// Unix time in whole seconds; every stored time uses this scale.
		long now = (long)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
		//最後にスペシャルテレコを購入した時間取得
		long timeLastSpecialTelePurchaseGet = long.Parse(PlayerPrefs.GetString(KEY_LAST_PURCHASE_TELE, "0"));
		// With no stored time, the default "0" makes the elapsed value the whole Unix time, far
		// past any effect time.
		timeFromLastSpecialTelePurchase = now - timeLastSpecialTelePurchaseGet;
		//時間が負の場合は〇に置き換える、ついでに現在時間を記録
		if (timeFromLastSpecialTelePurchase < 0)
		{
			timeFromLastSpecialTelePurchase = 0;
			PlayerPrefs.SetString(KEY_LAST_PURCHASE_TELE, now.ToString());
			PlayerPrefs.Save();
		}
		//最後にスペシャルテレコが更新された時間
		long timeLastSpecialTeleChange = long.Parse(PlayerPrefs.GetString(KEY_LAST_CHANGE_TELE, "0"));
		// Same default case for the rotation: elapsed is far above 3600, so the first coroutine
		// pass picks a new offer at once.
		timeFromLastSpecialTeleChange = now - timeLastSpecialTeleChange;
		//時間が負の場合は〇に置き換える、ついでに現在時間を記録
		if (timeFromLastSpecialTeleChange < 0)
		{
			timeFromLastSpecialTeleChange = 0;
			PlayerPrefs.SetString(KEY_LAST_CHANGE_TELE, now.ToString());
			PlayerPrefs.Save();
		}
		//スペシャルテレコの情報更新
		int specialTeleId = PlayerPrefs.GetInt(KEY_CURRENT_SPECIAL_TELE_ID, 0);
		// Ids of 0 or less, including the default when nothing is stored, mean no telescope.
		if (specialTeleId <= 0)
		{
			currentSpecialTele = null;
		}
		else
		{
			currentSpecialTele = StoreSpscope.GetDataById(specialTeleId);
		}
		//ユーザーが購入したスペシャルテレコの情報更新
		int purchasedTeleId = PlayerPrefs.GetInt(KEY_CURRENT_PURCHASED_SPECIAL_TELE_ID, 0);
		if (purchasedTeleId <= 0)
		{
			currentPurchasedSpecialTele = null;
		}
		else
		{
			currentPurchasedSpecialTele = StoreSpscope.GetDataById(purchasedTeleId);
		}
        // Null when no coupon PNG has been saved yet.
        CouponScopeImage = LoadTexture2DFromPNG(COUPON_SPSCOPE_FILENAME);

		StartCoroutine(CheckingPerSecond());
	}

	/// <summary>
	/// 毎秒チェック
	/// </summary>
	IEnumerator CheckingPerSecond()
	{
		while (true)
		{
			// Checks before the wait, so the first check already runs inside Awake's
			// StartCoroutine call.
			if (NeedToChangeItem())
			{
				ChangeCurrentSpecialTele();
			}
			yield return new WaitForSeconds(1.0f);
			// Counters advance by one per loop and are recomputed from PlayerPrefs on resume.
			timeFromLastSpecialTelePurchase += 1;
			timeFromLastSpecialTeleChange += 1;
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
		}
		else
		{
			// On resume both counters are rebuilt from the stored times, so time spent away is
			// counted.
			long now = (long)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
			long timeLastSpecialTelePurchaseGet = long.Parse(PlayerPrefs.GetString(KEY_LAST_PURCHASE_TELE, "0"));
			timeFromLastSpecialTelePurchase = now - timeLastSpecialTelePurchaseGet;
			//時間が負の場合は〇に置き換える、ついでに現在時間を記録
			if (timeFromLastSpecialTelePurchase < 0)
			{
				timeFromLastSpecialTelePurchase = 0;
				PlayerPrefs.SetString (KEY_LAST_PURCHASE_TELE, now.ToString());
				PlayerPrefs.Save();
			}
			long timeLastSpecialTeleChange = long.Parse(PlayerPrefs.GetString(KEY_LAST_CHANGE_TELE, "0"));
			timeFromLastSpecialTeleChange = now - timeLastSpecialTeleChange;
		}
	}

	public bool IsSpecialTeleEnabled()
	{
		//特別テレコが有効時間内に存在すれば	
		if (currentPurchasedSpecialTele != null && timeFromLastSpecialTelePurchase <= currentPurchasedSpecialTele.EffectTime)
		{
			return true;
		}
		return false;
	}

    public void PurchaseCoupon(Texture2D couponTexture)
    {
        // Writes the PNG first, then keeps the texture in memory and sets the flag that
        // IsCouponPurchased reads; both purchase methods clear that flag.
        SaveTexture2DToPNG(couponTexture, COUPON_SPSCOPE_FILENAME);
        CouponScopeImage = couponTexture;
        PlayerPrefs.SetInt(USE_COUPON_SCOPE, 1);
        PlayerPrefs.Save();
    }

    public bool IsCouponPurchased()
    {
        int num = PlayerPrefs.GetInt(USE_COUPON_SCOPE, 0);
        if (num != 0)
        {
            return true;
        }
        return false;
    }

	//時間残りを取得
	public string SpecialTeleTimeLeft()
	{
		if (currentPurchasedSpecialTele == null || timeFromLastSpecialTelePurchase >= currentPurchasedSpecialTele.EffectTime)
		{
			return "00:00";
		}
		// Example: EffectTime 1800 with 75 seconds elapsed leaves 1725, so second is 45, minute is
		// 28 and the text is "28:45". Minutes of 100 or more print three digits.
		second = (currentPurchasedSpecialTele.EffectTime - timeFromLastSpecialTelePurchase) % 60;
		minute = (currentPurchasedSpecialTele.EffectTime - timeFromLastSpecialTelePurchase - second) / 60;
		return minute.ToString("D2") + ":" + second.ToString("D2");
	}

	public bool NeedToChangeItem()
	{
        //一時間経過。
		if (timeFromLastSpecialTeleChange >= (3600))
		{
			return true;
		}
		return false;
	}

	public DataError SpecialTelePurchased()
	{
		// Charges the gold price of the offer currently shown; on any error nothing else changes
		// and the error is returned.
		DataError error = SelfCommonLogic.UpdateGold(-1 * currentSpecialTele.Gold);
		if (error == DataError.NO_ERROR)
		{
			currentPurchasedSpecialTele = currentSpecialTele;
			PlayerPrefs.SetInt(KEY_CURRENT_PURCHASED_SPECIAL_TELE_ID, currentPurchasedSpecialTele.Id);
			long now = (long)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
			//最終購入時間記録
			PlayerPrefs.SetString(KEY_LAST_PURCHASE_TELE, now.ToString());
            // Buying a telescope clears the coupon flag, so IsCouponPurchased is false until the
            // next PurchaseCoupon.
            PlayerPrefs.SetInt(USE_COUPON_SCOPE, 0);
			GameManager.Instance.Save();
			timeFromLastSpecialTelePurchase = 0;
			return DataError.NO_ERROR;
		}
		else
		{
			return error;
		}
	}

    public DataError SpecialTelePurchased(int specialTeleID, int price = -1)
    {
        // Buys by id instead of the shown offer; an unknown id returns NOT_FOUND before any gold
        // is taken.
        var _currentPurchasedSpecialTele = StoreSpscope.GetDataById(specialTeleID);
        if( _currentPurchasedSpecialTele == null )
        {
            return DataError.NOT_FOUND;
        }

        // -1 means charge the master price; any other value, including 0, is charged as given.
        if( price == -1 )
            price = _currentPurchasedSpecialTele.Gold;
        DataError error = SelfCommonLogic.UpdateGold(-1 * price);
        if (error == DataError.NO_ERROR)
        {
            currentPurchasedSpecialTele = _currentPurchasedSpecialTele;
            PlayerPrefs.SetInt(KEY_CURRENT_PURCHASED_SPECIAL_TELE_ID, currentPurchasedSpecialTele.Id);
            long now = (long)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
            //最終購入時間記録
            PlayerPrefs.SetString(KEY_LAST_PURCHASE_TELE, now.ToString());
            PlayerPrefs.SetInt(USE_COUPON_SCOPE, 0);
            GameManager.Instance.Save();
            timeFromLastSpecialTelePurchase = 0;
            return DataError.NO_ERROR;
        }
        else
        {
            return error;
        }
    }

	//スペシャルテレコを変更
	private void ChangeCurrentSpecialTele()
	{
		currentSpecialTele = GetRandomSpecialTele();
		// When no telescope fits the level, nothing is saved and the counter stays above 3600, so
		// the next second tries again.
		if (currentSpecialTele != null)
		{
			PlayerPrefs.SetInt(KEY_CURRENT_SPECIAL_TELE_ID, currentSpecialTele.Id);
			long now = (long)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
			PlayerPrefs.SetString(KEY_LAST_CHANGE_TELE, now.ToString());
			PlayerPrefs.Save();
			timeFromLastSpecialTeleChange = 0;
		}
	}

    //テレコのレベルにあるランダムなスペシャルテレコを取る
	private StoreSpscopeData GetRandomSpecialTele()
	{
		int telescopeLevel = SelfMapLogic.Map.TelescopeLevel;
		List<int> idList = new List<int>();
        foreach (var data in StoreSpscope.GetAll())
        {
            // Only telescopes that list the map's current telescope level are candidates.
            if (data.TelescopeIds.Contains(telescopeLevel))
                idList.Add(data.Id);
        }

        int id = 0;
        if (idList.Count > 0) {
            // The integer Range excludes its maximum, so the index runs from 0 to Count-1 and each
            // candidate is equally likely.
            var index = UnityEngine.Random.Range(0, idList.Count);
            id = idList.ToArray()[index];
        }

		// An empty candidate list leaves id at 0 and returns null.
		if (id <= 0)
            return null;
		return StoreSpscope.GetDataById(id);
	}

    public static void SaveTexture2DToPNG(Texture2D tex, string fileName)
	{
		byte[] bytes = tex.EncodeToPNG();
		File.WriteAllBytes(Application.persistentDataPath + "/" + fileName, bytes);
	}

    public static Texture2D LoadTexture2DFromPNG(string fileName)
	{
		try{
			byte[] bytes;
			bytes = File.ReadAllBytes(Application.persistentDataPath + "/" + fileName);
			if (bytes.Length > 0)
			{
				// LoadImage replaces the 2x2 placeholder size with the image's own size.
				Texture2D returnTexture = new Texture2D(2,2, TextureFormat.ARGB32, false);
				returnTexture.LoadImage(bytes);
				return returnTexture;
			}
			return null;
		}catch(Exception)
		{
			return null;
		}
	}

	#endregion
}
