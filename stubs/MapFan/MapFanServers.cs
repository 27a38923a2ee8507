// Stand-in for the MapFan web services that MapFanController calls through WWW: the address search
// (api-srch.mapfan.com addrname) and the map image (api-map.mapfan.com mapimage). Both refuse a
// request without a key. The address search answers the address of the nearest place of a small
// table; no map renderer is rebuilt, so the map image is a blank PNG of the size asked for. The member
// login (c.mapfan.com mfidlink/auth) signs in to a paid membership that nobody here holds, so it refuses.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Web;
using UnityEngine;

public static class MapFanServers
{
	// A place answers for a point up to this many degrees away; farther away there is no address.
	const float MaxDegrees = 1f;

	static readonly (float lat, float lon, string address)[] s_Places =
	{
		(35.681f, 139.767f, "東京都千代田区丸の内1丁目"),
		(35.658f, 139.701f, "東京都渋谷区道玄坂2丁目"),
		(35.690f, 139.700f, "東京都新宿区西新宿1丁目"),
		(34.702f, 135.496f, "大阪府大阪市北区梅田3丁目"),
		(43.069f, 141.351f, "北海道札幌市中央区北5条西4丁目"),
	};

	public static void Register()
	{
		WWW.RegisterHost("api-srch.mapfan.com", (url, form) => Address(Query(url)));
		WWW.RegisterHost("api-map.mapfan.com", (url, form) => MapImage(Query(url)));
		WWW.RegisterHost("c.mapfan.com", (url, form) => MemberAuth(form));
	}

	static NameValueCollection Query(string url) => HttpUtility.ParseQueryString(new Uri(url).Query);

	static float[] Numbers(string pair) =>
		Array.ConvertAll((pair ?? "").Split(','), x => float.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : float.NaN);

	// lonlat=<lon>,<lat>: {"status":"success","address":...}, or "not_found" with an empty address.
	static byte[] Address(NameValueCollection query)
	{
		if (string.IsNullOrEmpty(query["key"])) return null;
		float[] lonlat = Numbers(query["lonlat"]);
		string address = "";
		float best = MaxDegrees;
		if (lonlat.Length == 2)
			foreach (var place in s_Places)
			{
				float d = Mathf.Sqrt(Mathf.Pow(place.lat - lonlat[1], 2) + Mathf.Pow(place.lon - lonlat[0], 2));
				if (d <= best) { best = d; address = place.address; }
			}
		var answer = new Dictionary<string, string> { ["status"] = address != "" ? "success" : "not_found", ["address"] = address };
		return Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer));
	}

	// size=<width>,<height>
	static byte[] MapImage(NameValueCollection query)
	{
		if (string.IsNullOrEmpty(query["key"])) return null;
		float[] size = Numbers(query["size"]);
		if (size.Length != 2 || !(size[0] >= 1 && size[1] >= 1)) return null;
		return new Texture2D((int)size[0], (int)size[1], TextureFormat.ARGB32, false).EncodeToPNG();
	}

	// loginid and password posted: 1001 (input parameter error) when one is missing, else 5001 (the
	// member authentication failed: there are no member accounts).
	static byte[] MemberAuth(WWWForm form)
	{
		bool given = form != null && new[] { "loginid", "password" }.All(name => form.fields.Any(f => f.Key == name && !string.IsNullOrEmpty(f.Value)));
		var answer = new Dictionary<string, object> { ["retstatus"] = given ? "5001" : "1001", ["mlsid"] = "", ["expires"] = 0, ["encuserid"] = "" };
		return Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer));
	}
}
