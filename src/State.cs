/// <summary>
/// Step indices of the "tutorial" state group (GameManager.SetupTutorial), for NextState(int).
/// 5 is the guide after the bag is full, 16 the guide after an instant finish, 17 the close
/// button that follows it.
/// </summary>
public static class State
{
	public const int FoundTori5 = 5;
	public const int ProudTori16 = 16;
	public const int ProudTori17 = 17;
}
