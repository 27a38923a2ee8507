/// <summary>
/// Tutorial step that advances when "Button Make" is clicked.
/// </summary>
public class WaitButtonMake : WaitState
{
	protected override string ObjectName()
	{
		return "Button Make";
	}

	protected override void OnClick()
	{
		NextState();
	}
}
