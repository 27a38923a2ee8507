/// <summary>
/// One step of a tutorial group. NextState ends it and starts the following step; NextState(step)
/// jumps to that index of the group.
/// </summary>
public class SSTutorialState : SSState
{
#region Methods

	public virtual void NextState()
	{
		SSTutorialManager.Instance.GoTo(this, -1);
	}

	public virtual void NextState(int step)
	{
		SSTutorialManager.Instance.GoTo(this, step);
	}

#endregion
}
