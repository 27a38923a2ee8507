using System.Collections.Generic;

/// <summary>
/// One food kind in the shop; each list entry is one unit's remaining sell time, so Quantity is the
/// list length.
/// </summary>
public class SelfFood
{
	private const string KEY_ID = "id";

	private const string KEY_REMAIN_TIME = "remain_time";

	public string Id;

	public List<int> RemainTime = new List<int>();

	public long Quantity
	{
		get
		{
			return (long)this.RemainTime.Count;
		}
	}

	public void FromDict(Dictionary<string, object> dict)
	{
		this.Id = dict["id"].ToString();
		this.RemainTime = dict["remain_time"].ToListInt();
	}

	public Dictionary<string, object> ToDict()
	{
		return new Dictionary<string, object>
		{
			{
				"id",
				this.Id
			},
			{
				"remain_time",
				this.RemainTime
			}
		};
	}

	/// <summary>
	/// Only finished units at the front are taken; a finished unit behind an unfinished one stays
	/// queued.
	/// </summary>
	public int FoodToGold()
	{
		int num = 0;
		if (this.RemainTime.Count == 0)
		{
			return 0;
		}
		while (this.RemainTime.Count > 0 && this.RemainTime[0] == 0)
		{
			this.RemainTime.RemoveAt(0);
			num++;
		}
		return num;
	}

	public int CountWaitFood()
	{
		int num = 0;
		for (int i = 0; i < this.RemainTime.Count; i++)
		{
			if (this.RemainTime[i] == 0)
			{
				num++;
			}
		}
		return num;
	}

	public bool FirstFoodToGold()
	{
		if (this.RemainTime.Count > 0 && this.RemainTime[0] == 0)
		{
			this.RemainTime.RemoveAt(0);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Sells every unit whether its time is up or not.
	/// </summary>
	public int AllFoodToGold()
	{
		int count = this.RemainTime.Count;
		this.RemainTime.Clear();
		return count;
	}

	/// <summary>
	/// Units sell one after another, like SelfProcLogic.NextBase: each gets only the time left
	/// after the units ahead of it, with the remain time clamped at 0.
	/// </summary>
	public void NextSeconds(int count)
	{
		int count2 = this.RemainTime.Count;
		if (count2 > 0)
		{
			int num = 0;
			for (int i = 0; i < count2; i++)
			{
				int num2 = count - num;
				if (num2 < 0)
				{
					break;
				}
				num += this.RemainTime[i];
				this.RemainTime[i] = this.RemainTime[i] - num2;
				if (this.RemainTime[i] < 0)
				{
					this.RemainTime[i] = 0;
				}
			}
		}
	}

	public int TotalRemainTime()
	{
		int num = 0;
		for (int i = 0; i < this.RemainTime.Count; i++)
		{
			num += this.RemainTime[i];
		}
		return num;
	}
}
