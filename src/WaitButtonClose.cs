/// <summary>
/// Tutorial step that advances when "Button Close" is clicked.
/// </summary>
public class WaitButtonClose : WaitState
{
	protected override string ObjectName()
	{
		return "Button Close";
	}

	protected override void OnClick()
	{
		NextState();
	}
}
