using UnityEngine;

/// <summary>
/// One tab of an SSTabController (a child of it). TabName is the scene the tab opens.
/// </summary>
public class SSTab : MonoBehaviour
{
#region Variables

	[SerializeField] private string m_TabName;

#endregion

#region Properties

	public string TabName
	{
		get
		{
			return m_TabName;
		}
	}

#endregion

#region Methods

	public virtual void OnTabSelect()
	{
	}

	public virtual void OnTabDeselect()
	{
	}

	/// <summary>
	/// NGUI's click on the tab goes to the nearest SSTabController above it.
	/// </summary>
	void OnClick()
	{
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			SSTabController controller = t.GetComponent<SSTabController>();
			if (controller != null)
			{
				controller.Tap(this);
				return;
			}
		}
	}

#endregion
}
