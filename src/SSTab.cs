using UnityEngine;

/// <summary>
/// One tab of an SSTabController (a child of it). TabName is the scene the tab opens; left empty
/// it is the object's name without its "Tab " prefix ("Tab Proc" opens "Proc").
/// </summary>
public class SSTab : MonoBehaviour
{
#region Variables

	private const string PREFIX = "Tab ";

	[SerializeField] private string m_TabName;

#endregion

#region Properties

	public string TabName
	{
		get
		{
			if (string.IsNullOrEmpty(m_TabName))
			{
				string objName = gameObject.name;
				return objName.StartsWith(PREFIX) ? objName.Substring(PREFIX.Length) : objName;
			}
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
