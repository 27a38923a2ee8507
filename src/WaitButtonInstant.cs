/// <summary>
/// Tutorial step that advances when "Button Instant" is clicked.
/// </summary>
public class WaitButtonInstant : WaitState
{
	protected override string ObjectName()
	{
		return "Button Instant";
	}

	protected override void OnClick()
	{
		NextState();
	}
}
