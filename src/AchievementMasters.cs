/*
 * Holds achievement master rows, each filled from one dictionary of a master file. It also holds a
 * static table that loads that file the first time the Achievement class is used and looks rows up
 * by tag.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class AchievementData : ISData 
{
	#region Properties

	public string Id {get; protected set;}
	public string Tag {get; protected set;}
	public string Description {get; protected set;}
	public string Self {get; protected set;}

	public List<int> RequireQuantity{ get; protected set; }
	public List<int> Gem{ get; protected set; }

	public void LoadFromDict(Dictionary<string, object> dict)
	{
		Id = dict["id"].ToString();
		Tag = dict["tag"].ToString();
		Description = dict["description"].ToString();
		Self = dict["self"].ToString();
		RequireQuantity = dict["require"].ToListInt();
		Gem = dict["gem_get"].ToListInt();
	}

	#endregion
}


public class Achievement 
{
	#region Static Properties

	public static SSListData<AchievementData> Data{ get; protected set; }

	#endregion

	#region Hardcode Zone

	public static string FILE_NAME = "Master/achievement.json";

	static Achievement()
	{
		if (Data == null)
		{
			Data = new SSListData<AchievementData>(FILE_NAME);
		}
	}

	#endregion
	#region Methods

	/// <summary>
	/// Returns the first row whose Tag matches exactly, or null when none does; when tags repeat,
	/// the earlier row in the table wins.
	/// </summary>
	public static AchievementData GetDataByTag(string tag)
	{
		return Data.FirstOrDefault(x => x.Tag == tag);
	}

	#endregion
}
