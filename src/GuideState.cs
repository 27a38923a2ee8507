/// <summary>
/// GuideStateData sends the given talks to GuideState in the Tutorial scene without waiting for it,
/// and GuideState closes the current scene before each advance.
/// </summary>
public class GuideStateData : SSStateData
{
    public GuideStateData(params string[] talks)
        : base(typeof(GuideState), "Tutorial", talks, false)
    {

    }
}

public class GuideState : SSTutorialState
{
    public override void NextState(int step)
    {
        SceneManager.Instance.Close(true);
        base.NextState(step);
    }

    public override void NextState()
    {
        SceneManager.Instance.Close(true);
        base.NextState();
    }
}
