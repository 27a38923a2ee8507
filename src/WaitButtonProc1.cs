/// <summary>
/// Tutorial step that advances when "Processor02" is clicked.
/// </summary>
public class WaitButtonProc1 : WaitState
{
	protected override string ObjectName()
	{
		return "Processor02";
	}

	protected override void OnClick()
	{
		NextState();
	}
}
