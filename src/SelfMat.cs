/*
 * Represents one pending material: an id and the seconds left before it is found, with dictionary
 * conversion for saving.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelfMat {
	// const value
	const string KEY_ID = "id";
	const string KEY_REMAIN_TIME = "remain_time";

	// data
	public string Id;
	public int RemainTime;

	public SelfMat(string id, int remainTime)
	{
		Id = id;
		RemainTime = remainTime;
	}

	/// <summary>
	/// Only use for deserilize
	/// </summary>
	public SelfMat()
	{
	}

	public void FromDict(Dictionary<string, object> dict)
	{
		Id = dict[KEY_ID].ToString();
		RemainTime = (dict[KEY_REMAIN_TIME]).ToInt();
	}

	public Dictionary<string, object> ToDict()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict[KEY_ID] = Id;
		dict[KEY_REMAIN_TIME] = RemainTime;

		return dict;
	}

	/// <summary>
	/// Time passed, delta material
	/// </summary>
	/// <param name="count"></param>
	public int NextSeconds(int count)
	{
		// Returns the seconds actually used: with 5 remaining, count 8 returns 5 and leaves 0,
		// while count 3 returns 3 and leaves 2.
		int remain = count;
		int delta = 0;
		if (RemainTime >= remain)
		{
			RemainTime -= remain;
			delta = remain;
		}
		else
		{
			delta = RemainTime;
			RemainTime = 0;
		}
		return delta;
	}
}
