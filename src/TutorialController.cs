/// <summary>
/// Adds no members, so all behaviour comes from SSTutorialController.
/// </summary>
public class TutorialController : SSTutorialController { }
