// Stand-in for MiniJSON (MiniJSON.Json): Serialize and Deserialize handing on to System.Text.Json,
// with MiniJSON's value shapes: objects Dictionary<string,object>, arrays List<object>, integers
// long, fractions double, bools, null; other values are written as their ToString() text. Text
// that is not JSON deserializes to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (var doc = JsonDocument.Parse(json)) return ToValue(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ToValue(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var dict = new Dictionary<string, object>();
					foreach (var p in e.EnumerateObject()) dict[p.Name] = ToValue(p.Value);
					return dict;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (var item in e.EnumerateArray()) list.Add(ToValue(item));
					return list;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					long l;
					if (e.GetRawText().IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64(out l)) return l;
					return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			using (var stream = new MemoryStream())
			{
				using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
					Write(writer, obj);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static void Write(Utf8JsonWriter w, object value)
		{
			switch (value)
			{
				case null: w.WriteNullValue(); break;
				case string s: w.WriteStringValue(s); break;
				case bool b: w.WriteBooleanValue(b); break;
				case IDictionary dict:
					w.WriteStartObject();
					foreach (DictionaryEntry entry in dict)
					{
						w.WritePropertyName(entry.Key.ToString());
						Write(w, entry.Value);
					}
					w.WriteEndObject();
					break;
				case IList list:
					w.WriteStartArray();
					foreach (var item in list) Write(w, item);
					w.WriteEndArray();
					break;
				case float f: w.WriteNumberValue(f); break;
				case double d: w.WriteNumberValue(d); break;
				case decimal m: w.WriteNumberValue(m); break;
				case ulong u: w.WriteNumberValue(u); break;
				case sbyte or byte or short or ushort or int or uint or long: w.WriteNumberValue(Convert.ToInt64(value)); break;
				default: w.WriteStringValue(value.ToString()); break;
			}
		}
	}
}
