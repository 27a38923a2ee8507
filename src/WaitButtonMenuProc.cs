/// <summary>
/// Tutorial step that advances when "Tab Proc" is pressed down.
/// </summary>
public class WaitButtonMenuProc : WaitState
{
	protected override string ObjectName()
	{
		return "Tab Proc";
	}

	protected override void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			NextState();
		}
	}
}
