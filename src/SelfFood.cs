/*
 * Keeps one food type's stock as a list of per-item remaining seconds; Quantity is the list length
 * and 0 marks a finished item. NextSeconds runs the items one after another, and the ToGold
 * methods remove entries and report how many. FromDict and ToDict map Id and the list to 'id' and
 * 'remain_time'.
 */
using System.Collections.Generic;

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
			return this.RemainTime.Count;
		}
	}

	public void FromDict(Dictionary<string, object> dict)
	{
		this.Id = dict[KEY_ID].ToString();
		this.RemainTime = dict[KEY_REMAIN_TIME].ToListInt();
	}

	public Dictionary<string, object> ToDict()
	{
		return new Dictionary<string, object>
		{
			{
				KEY_ID,
				this.Id
			},
			{
				KEY_REMAIN_TIME,
				this.RemainTime
			}
		};
	}

	public int FoodToGold()
	{
		int soldCount = 0;
		if (this.RemainTime.Count == 0)
		{
			return 0;
		}
		// Removes only leading zeros, so a finished item behind an unfinished one stays.
		while (this.RemainTime.Count > 0 && this.RemainTime[0] == 0)
		{
			this.RemainTime.RemoveAt(0);
			soldCount++;
		}
		return soldCount;
	}

	public int CountWaitFood()
	{
		int waitCount = 0;
		for (int i = 0; i < this.RemainTime.Count; i++)
		{
			if (this.RemainTime[i] == 0)
			{
				waitCount++;
			}
		}
		return waitCount;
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

	public int AllFoodToGold()
	{
		int count = this.RemainTime.Count;
		this.RemainTime.Clear();
		return count;
	}

	/// <summary>
	/// Items count down in list order. timeAhead holds the earlier items' times, so each item gets
	/// only the seconds left after them. Example: [3,5] with count 4 gives [0,4], because the
	/// second item gets 4-3=1 second.
	/// </summary>
	public void NextSeconds(int count)
	{
		int foodCount = this.RemainTime.Count;
		if (foodCount > 0)
		{
			int timeAhead = 0;
			for (int i = 0; i < foodCount; i++)
			{
				int secondsLeft = count - timeAhead;
				if (secondsLeft < 0)
				{
					break;
				}
				timeAhead += this.RemainTime[i];
				this.RemainTime[i] = this.RemainTime[i] - secondsLeft;
				if (this.RemainTime[i] < 0)
				{
					this.RemainTime[i] = 0;
				}
			}
		}
	}

	public int TotalRemainTime()
	{
		int total = 0;
		for (int i = 0; i < this.RemainTime.Count; i++)
		{
			total += this.RemainTime[i];
		}
		return total;
	}
}
