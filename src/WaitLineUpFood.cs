/// <summary>
/// Tutorial step that advances when "LineUpFood1" is pressed down.
/// </summary>
public class WaitLineUpFood : WaitState
{
	protected override string ObjectName()
	{
		return "LineUpFood1";
	}

	protected override void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			NextState();
		}
	}
}
