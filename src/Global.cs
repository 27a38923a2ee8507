/*
 * Shared constants and helpers: external ids, map tuning values, save keys and functions that turn
 * ids into sprite or texture names. Many helpers parse the id as an integer and zero-pad it, so a
 * non-numeric id throws. It also offers localized-text lookups whose common strings are cached on
 * first use.
 */
using UnityEngine;
using System;

public class Global
{
	// key
	public const string ITUNES_APP_ID = "YOUR_ITUNES_APP_ID";
	public const float MIN_FLOAT = 0.001f;
	
	// NEND
	public const int NEND_SPOT_ID = 0;
	public const string NEND_API_KEY = "YOUR_NEND_API_KEY";

	// ゲーム広告
	public const string GAME_FEAT_ID = "YOUR_GAME_FEAT_ID";

	// アドクロス
	public const string ADCROPS_ID = "YOUR_ADCROPS_ID";
	public const string ADCROPS_KEY = "YOUR_ADCROPS_KEY";

	// アドふりくん
	public const string ADFURIKUN_APPID = "YOUR_ADFURIKUN_APPID";

	// シェア起用の画像
	public const string SHARE_IMAGE_PATH = "Icon-iPhone-60@2x.png";
	public const string TEMP_MAP_IMAGE = "temp_map.png";

	// map
	public const float MAP_DELTA_X = 0.0016f;
	public const float MAP_DELTA_X_FRANCE = 0.013f;
	public const string MAP_ID_FRANCE = "3";
	public const float MIN_SPEED_REMAIN = 0.1f;

	// reccomend app
	public const string URL_NEWS = "http://links.example/kochineko2-info-android";
	public const string URL_TERM = "http://links.example/kochineko2_terms_android";

	public const bool FLAG_DATA_CHECK = true;

	public const string KEY_LAST_TIME = "last_time";

	/* usage methods */
	public static string OtakaraSpriteNameById (string id) {
		// Ignores the id and returns the same name for every id.
		return "otakara_collection";
	}
	
	public static string SouvenirNekoSpriteNameById (int id) {
		// Pads to four digits, so 7 gives "go-0007".
		return "go-" + id.ToString("D4");
	}
	
	public static string MatSpriteNameById (string id) {
		// Parses and pads to two digits: "3" gives "img-material-03" and "007" gives
		// "img-material-07". A non-numeric id throws a FormatException.
		return "img-material-" + int.Parse(id).ToString("D2");
	}
	
	public static string FoodSpriteNameById (string id) {
		return "img-food-" + int.Parse(id).ToString("D2");
	}
	
	public static string ProcSpriteNameById (string id) {
		return "img-proc-" + int.Parse(id).ToString("D2");
	}
	
	public static string GemSpriteNameById(string id) {
		// Appends the id as given, with no parsing or padding.
		return "img-jem-" + id;
	}
	
	public static string CarSpriteNameById(string id) {
		return "car" + id;
	}

	public static string AppSpriteNameById(string id) {
		return "icon-app-" + id;
	}
	
	public static string CustomerSpriteNameById (string id) {
		return "img-customer-" + int.Parse(id).ToString("D2");
	}

	public static string CustomerSpriteNameBusinessMan() {
		return "img-customer-19";
	}

	public static string AnimeCarSpriteNameById (string id) {
		return "img-anime-car-" + id;
	}
	
	public static string StoryTextureNameById (string id) {
		// Pads to three digits, so "5" gives "img-story-005".
		return "img-story-" + int.Parse(id).ToString("D3");
	}

	public static string NekoStatusSpriteNameByType(NekoType type) {
		return NekoSpriteNameByType(type, "status");
	}
	
	public static string NekoLevelUpSpriteNameByType(NekoType type) {
		return NekoSpriteNameByType(type, "levelup");
	}
	
	/// <summary>
	/// For example, KURO with "status" gives "img-status-kuro". MIRO maps to "shiro", and any other
	/// type returns null.
	/// </summary>
	private static string NekoSpriteNameByType(NekoType type, string popup) {
		switch (type) {
		case NekoType.KURO:
			return "img-"+popup+"-kuro";
		case NekoType.MIRO:
			return "img-"+popup+"-shiro";
		case NekoType.MIKE:
			return "img-"+popup+"-mike";
		}
		return null;
	}
	
	public static string NekoTweetSpriteName(string nekoName) {
		// Lower-cases the name, so "Mike" gives "img-tweet-mike".
		return "img-tweet-" + nekoName.ToLower();
	}

	public static float ToKm(double distance) {
		// Multiplies by 100, so 0.25 gives 25.
		return (float)(distance * 100);
	}

	public static string StoreCarSpriteNameById(string id) {
		return "img-car-" + id;
	}

	public static string StoreBagSpriteNameById(string id) {
		return "img-bag-" + id;
	}

	public static string StoreTelescopeSpriteNameById(string id) {
		return "img-telescope-" + id;
	}

	public static string SpecialTelescopeSpriteNameById(int id) {
		return "telescope-" + id.ToString("D4");
	}

	public static string StoreProcSpriteNameById(string id) {
		return "img-proc-" + int.Parse(id).ToString("D2");
	}

	public static string MapCarSpriteNameById(string id) {
		return "img-map-car-" + id;
	}

	public static string ShareImageByCountryId(string id) {
		// Two-digit padding, so "3" gives "img-fever-tweet-03.png".
		return "img-fever-tweet-" + int.Parse(id).ToString("D2") + ".png";
	}

	public class Key {
		public const string MATERIAL = "count_material";
		public const string FOOD = "count_food";
		public const string COMPLETE_OTAKARA = "complete_otakara";
		public const string COLLECTION_NEKO = "collection_neko";
	}

	/// <summary>
	/// Looks up the key and then fills the {n} placeholders with args. A stray brace in the
	/// localized text makes string.Format throw.
	/// </summary>
	public static string L(string s, params object[] args) {
		string ret = Localization.instance.Get(s);
		ret = string.Format(ret, args);
		return ret;
	}

	public static string L(DataError e) {
		// Uses the enum member's name as the localization key.
		return Localization.instance.Get(e.ToString());
	}

	private static string m_AfterText;

	private static string m_SecondChar;

	private static DateTime m_MaxDateTime;

	public static string ShareImageBySpecialCountry() {
		return "img-fever-tweet-12.png";
	}

	public static DateTime MaxDateTime {
		get {
			// default(DateTime) marks the value as not built yet; it is built once, on first read.
			if (m_MaxDateTime == default(DateTime)) {
				m_MaxDateTime = new DateTime(9999, 12, 31, 23 ,59 ,59);
			}
			return m_MaxDateTime;
		}
	}

	
	public static string AfterText {
		get {
			// The lookup is cached only when it returns a non-empty value; otherwise it is retried
			// on every read.
			if (string.IsNullOrEmpty(m_AfterText)) {
				m_AfterText = Localization.instance.Get(LocalizeKey.AFTER);
			}
			return m_AfterText;
		}
	}

	public static string SecondChar {
		get {
			if (string.IsNullOrEmpty(m_SecondChar)) {
				m_SecondChar = Localization.instance.Get(LocalizeKey.S);
			}
			return m_SecondChar;
		}
	}
}
