using UnityEngine;

/// <summary>
/// A state component for SSStateController and the tutorial manager. Set hands it its host
/// object and data when it starts.
/// </summary>
public class SSState : MonoBehaviour
{
#region Methods

	public virtual void Set(GameObject host, object data = null)
	{
	}

	public virtual void OnPressAnywhere_()
	{
	}

#endregion
}
