/// <summary>
/// Step indices of the "tutorial" state group (GameManager.SetupTutorial), for NextState(int).
/// 16 is the guide after an instant finish, 17 the close button that follows it.
/// </summary>
public static class State
{
	public const int ProudTori16 = 16;
	public const int ProudTori17 = 17;
}
