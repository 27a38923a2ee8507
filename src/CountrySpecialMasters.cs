/*
 * Rows with an id, a name and fever customer ids, plus a static table loaded on first use with
 * lookup by string id; CountryData derives from this row type.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class CountrySpecialData : ISData
{
	#region Properties

	public string Id{ get; protected set; }
	public string Name {get; protected set;}

	public List<string> FeverCustomerId{ get; protected set; }

	/// <summary>
	/// Virtual so that CountryData can read these base keys and then its own coordinates.
	/// </summary>
	public virtual void LoadFromDict(Dictionary<string, object> dict)
	{
		Id = dict["id"].ToString();
		Name = dict["name"].ToString();
		FeverCustomerId = dict["fever_customer_id"].ToListString();
	}

	#endregion
}


public class CountrySpecial 
{
	#region Static Properties

	public static SSListData<CountrySpecialData> Data{ get; protected set; }

	#endregion

	#region Hardcode Zone

	public static string FILE_NAME = "Master/country_special.json";

	static CountrySpecial()
	{
		if (Data == null)
		{
			Data = new SSListData<CountrySpecialData>(FILE_NAME);
		}
	}

	#endregion
	#region Methods

	public static CountrySpecialData GetDataById(string id)
	{
		// Exact, case-sensitive string match; returns null when absent.
		return Data.FirstOrDefault(x => x.Id == id);
	}

	#endregion
}
