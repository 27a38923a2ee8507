/// <summary>
/// Tutorial step that advances when "Button Collect" is clicked.
/// </summary>
public class WaitButtonCollect : WaitState
{
	protected override string ObjectName()
	{
		return "Button Collect";
	}

	protected override void OnClick()
	{
		NextState();
	}
}
