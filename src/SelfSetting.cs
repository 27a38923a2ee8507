/*
 * Holds the push-notification flag and the ids of bonuses already claimed, converted to and from a
 * dictionary under two keys; before FromDict runs, push is on and the list is empty.
 */
using System.Collections.Generic;

public class SelfSetting
{
	private const string KEY_SETTING_PUSH = "setting_push";

	private const string KEY_SETTING_BONUS = "setting_bonus";

	public bool IsPush = true;

	public List<string> GotBonuses = new List<string>();

	public void FromDict(Dictionary<string, object> dict)
	{
		this.IsPush = dict[KEY_SETTING_PUSH].ToBool();
		this.GotBonuses = dict[KEY_SETTING_BONUS].ToListString();
	}

	public Dictionary<string, object> ToDict()
	{
		return new Dictionary<string, object>
		{
			{
				KEY_SETTING_PUSH,
				this.IsPush
			},
			{
				KEY_SETTING_BONUS,
				this.GotBonuses
			}
		};
	}
}
