using System.Collections.Generic;

/// <summary>
/// One queued dish; RemainTime reaching 0 means finished.
/// </summary>
public class SelfRecipe
{
	private const string KEY_ID = "id";

	private const string KEY_REMAIN_TIME = "remain_time";

	public string Id;

	public int RemainTime;

	public SelfRecipe.OnDone onDone;

	public SelfRecipe.OnUpdateTime onUpdateTime;

	public void FromDict(Dictionary<string, object> dict)
	{
		this.Id = dict["id"].ToString();
		this.RemainTime = dict["remain_time"].ToInt();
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

	public bool IsDone()
	{
		return this.RemainTime == 0;
	}

	/// <summary>
	/// A finished recipe is left unchanged and does not fire its callbacks again; remain time is
	/// clamped at 0.
	/// </summary>
	public void NextSeconds(int count)
	{
		if (this.RemainTime > 0)
		{
			this.RemainTime -= count;
			if (this.RemainTime < 0)
			{
				this.RemainTime = 0;
			}
			if (this.RemainTime > 0 && this.onUpdateTime != null)
			{
				this.onUpdateTime();
			}
			if (this.RemainTime == 0 && this.onDone != null)
			{
				this.onDone();
			}
		}
	}

	public delegate void OnDone();

	public delegate void OnUpdateTime();
}
