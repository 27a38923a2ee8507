using System.Collections.Generic;

/// <summary>
/// Typed reads over MiniJSON.Json.Deserialize. Each returns null when the text is not JSON of that
/// shape. Callable as an extension of string or as a plain static method.
/// </summary>
public static class MiniJsonExtension
{
	#region Deserialize

	public static Dictionary<string, object> dictionaryFromJson(this string json)
	{
		return MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
	}

	public static List<object> listFromJson(this string json)
	{
		return MiniJSON.Json.Deserialize(json) as List<object>;
	}

	#endregion
}
