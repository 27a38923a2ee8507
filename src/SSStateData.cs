/*
 * Describes a state to enter: its type, scene name, payload, whether to wait for the scene to be
 * active, and scene type, all set only by constructors or subclasses; omitted arguments default to
 * null, null, true and POPUP.
 */
using System;

public class SSStateData
{
    public Type Type { get; protected set; }
    public string Scene { get; protected set; }
    public object Data { get; protected set; }
    public bool IsWaitSceneActive { get; protected set; }
    public SceneType SceneType { get; protected set; }

    public SSStateData()
    {
    }

    public SSStateData(Type type, string sceneName = null, object data = null,
        bool isWaitSceneActive = true, SceneType sceneType = SceneType.POPUP)
    {
        Type = type;
        Scene = sceneName;
        Data = data;
        IsWaitSceneActive = isWaitSceneActive;
        SceneType = sceneType;
    }
}
