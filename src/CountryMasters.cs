/*
 * Country rows extend the special-country row with x and y floats, read after the base keys;
 * Country keeps its own table, loaded from its own file on first use.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class CountryData : CountrySpecialData
{
	#region Properties

	public float X{ get; protected set; }
	public float Y{ get; protected set; }

	public override void LoadFromDict (Dictionary<string, object> dict)
	{
		// The base reads id, name and fever customer ids first, so a country row needs those keys
		// as well.
		base.LoadFromDict(dict);
		X = dict["x"].ToFloat();
		Y = dict["y"].ToFloat();
	}

	#endregion
}

public class Country 
{
	#region Static Properties

	public static SSListData<CountryData> Data{ get; protected set; }

	#endregion

	#region Hardcode Zone

	public static string FILE_NAME = "Master/country.json";

	static Country()
	{
		if (Data == null)
		{
			Data = new SSListData<CountryData>(FILE_NAME);
		}
	}

	#endregion
	#region Methods

	public static CountryData GetDataById(string id)
	{
		return Data.FirstOrDefault(x => x.Id == id);
	}

	#endregion
}
