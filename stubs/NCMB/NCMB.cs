// Stand-in for the NIFTY Cloud mobile backend SDK (namespace NCMB): a small in-memory data store
// (NCMBBackend) that really evaluates the queries the game sends; push notifications never arrive.
// It starts with the records in backend.json (the partner stores' coupons and points, as the
// operator entered them) and serves the public files those records name as blank images on the
// WWW stand-in. The SDK's delegates are in src/NCMB/NCMBDelegates.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace NCMB
{
	public static class NCMBManager
	{
		public static Action<string> onSendPush;
		public static Action<string> onRegistration;
		public static Action<NCMBPushPayload> onNotificationReceived;
	}

	public class NCMBPushPayload
	{
		public string PushId { get; set; }
		public string Message { get; set; }
		public string Title { get; set; }
	}

	public class NCMBException : Exception
	{
		public string ErrorCode { get; set; }
		public string ErrorMessage { get; set; }
	}

	public struct NCMBGeoPoint
	{
		public double Latitude { get; set; }
		public double Longitude { get; set; }

		public NCMBGeoPoint(double latitude, double longitude) : this()
		{
			Latitude = latitude;
			Longitude = longitude;
		}

		internal double KilometersTo(NCMBGeoPoint other)
		{
			const double rad = Math.PI / 180;
			double dLat = (other.Latitude - Latitude) * rad, dLon = (other.Longitude - Longitude) * rad;
			double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(Latitude * rad) * Math.Cos(other.Latitude * rad) * Math.Pow(Math.Sin(dLon / 2), 2);
			return 2 * 6371 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
		}
	}

	public class NCMBObject
	{
		readonly Dictionary<string, object> m_Data = new Dictionary<string, object>();

		public NCMBObject(string className) { ClassName = className; }

		public string ClassName { get; private set; }
		public string ObjectId { get; set; }

		public object this[string key]
		{
			get { return m_Data[key]; }
			set { m_Data[key] = value; }
		}

		internal bool TryGet(string key, out object value) { return m_Data.TryGetValue(key, out value); }
	}

	public static class NCMBBackend
	{
		const string PublicFiles = "https://mb.api.cloud.nifty.com/";
		static readonly Dictionary<string, List<NCMBObject>> s_Classes = new Dictionary<string, List<NCMBObject>>();
		static readonly HashSet<string> s_Files = new HashSet<string>();
		static int s_NextId;

		static NCMBBackend()
		{
			string path = Path.Combine(AppContext.BaseDirectory, "NCMB", "backend.json");
			if (File.Exists(path))
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
					foreach (JsonProperty c in doc.RootElement.EnumerateObject())
						foreach (JsonElement row in c.Value.EnumerateArray())
						{
							var obj = new NCMBObject(c.Name);
							foreach (JsonProperty p in row.EnumerateObject())
								if (p.Name == "objectId") obj.ObjectId = p.Value.GetString();
								else obj[p.Name] = Value(p.Value);
							Add(obj);
						}
			UnityEngine.WWW.RegisterHost(new Uri(PublicFiles).Host, (url, form) => s_Files.Contains(url) ? new UnityEngine.Texture2D(200, 150, UnityEngine.TextureFormat.ARGB32, false).EncodeToPNG() : null);
		}

		// A value as the REST API gives it: GeoPoint objects become NCMBGeoPoint, numbers long or double.
		static object Value(JsonElement v)
		{
			switch (v.ValueKind)
			{
				case JsonValueKind.Object: return new NCMBGeoPoint(v.GetProperty("latitude").GetDouble(), v.GetProperty("longitude").GetDouble());
				case JsonValueKind.Number: return v.TryGetInt64(out long l) ? (object)l : v.GetDouble();
				case JsonValueKind.String:
					if (v.GetString().StartsWith(PublicFiles)) s_Files.Add(v.GetString());
					return v.GetString();
				default: return v.ValueKind == JsonValueKind.True;
			}
		}

		public static void Add(NCMBObject obj)
		{
			if (string.IsNullOrEmpty(obj.ObjectId)) obj.ObjectId = "obj" + (++s_NextId);
			List<NCMBObject> list;
			if (!s_Classes.TryGetValue(obj.ClassName, out list)) s_Classes[obj.ClassName] = list = new List<NCMBObject>();
			list.Add(obj);
		}

		public static void Clear() { s_Classes.Clear(); }

		internal static List<NCMBObject> Objects(string className)
		{
			List<NCMBObject> list;
			return s_Classes.TryGetValue(className, out list) ? list : new List<NCMBObject>();
		}
	}

	public class NCMBQuery<T> where T : NCMBObject
	{
		readonly string m_ClassName;
		string m_GeoKey;
		NCMBGeoPoint m_GeoCenter;
		double m_GeoKilometers;

		public NCMBQuery(string className)
		{
			m_ClassName = className;
			Limit = 100;
		}

		public int Limit { get; set; }

		public NCMBQuery<T> WhereGeoPointWithinKilometers(string key, NCMBGeoPoint point, double maxDistance)
		{
			m_GeoKey = key;
			m_GeoCenter = point;
			m_GeoKilometers = maxDistance;
			return this;
		}

		public void FindAsync(NCMBQueryCallback<T> callback)
		{
			IEnumerable<T> found = NCMBBackend.Objects(m_ClassName).OfType<T>();
			if (m_GeoKey != null)
				found = found
					.Select(o => { object v; return new { o, km = o.TryGet(m_GeoKey, out v) && v is NCMBGeoPoint ? m_GeoCenter.KilometersTo((NCMBGeoPoint)v) : double.MaxValue }; })
					.Where(x => x.km <= m_GeoKilometers)
					.OrderBy(x => x.km)
					.Select(x => x.o);
			callback(found.Take(Limit).ToList(), null);
		}
	}
}
