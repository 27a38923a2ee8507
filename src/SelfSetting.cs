using System.Collections.Generic;

/// <summary>
/// Settings saved as JSON; push defaults to on and no bonuses are claimed yet.
/// </summary>
public class SelfSetting
{
	private const string KEY_SETTING_PUSH = "setting_push";

	private const string KEY_SETTING_BONUS = "setting_bonus";

	public bool IsPush = true;

	public List<string> GotBonuses = new List<string>();

	public void FromDict(Dictionary<string, object> dict)
	{
		this.IsPush = dict["setting_push"].ToBool();
		this.GotBonuses = dict["setting_bonus"].ToListString();
	}

	public Dictionary<string, object> ToDict()
	{
		return new Dictionary<string, object>
		{
			{
				"setting_push",
				this.IsPush
			},
			{
				"setting_bonus",
				this.GotBonuses
			}
		};
	}
}
