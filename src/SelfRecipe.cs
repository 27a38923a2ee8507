/*
 * Counts a recipe's RemainTime down and calls the optional callbacks after each step.
 */
using System.Collections.Generic;

public partial class SelfRecipe
{
	public SelfRecipe.OnDone onDone;

	public SelfRecipe.OnUpdateTime onUpdateTime;

	public bool IsDone()
	{
		return this.RemainTime == 0;
	}

	public void NextSeconds(int count)
	{
		// Nothing happens once RemainTime is 0, so onDone fires only on the step that reaches it.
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
