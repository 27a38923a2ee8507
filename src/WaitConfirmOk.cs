/// <summary>
/// Tutorial step targeting "Button Ok"; its click handling is inherited from WaitState.
/// </summary>
public class WaitConfirmOk : WaitState
{
	protected override string ObjectName()
	{
		return "Button Ok";
	}
}
