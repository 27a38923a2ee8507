/// <summary>
/// Tutorial step that advances when "Tab Store" is pressed down.
/// </summary>
public class WaitButtonMenuStore : WaitState
{
	protected override string ObjectName()
	{
		return "Tab Store";
	}

	protected override void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			NextState();
		}
	}
}
