using UnityEngine;

/// <summary>
/// Holds the SSTab children. A tapped tab is reported through onTap; the highlight follows Select,
/// which the owner calls on each scene change. A name without a tab deselects them all.
/// </summary>
public class SSTabController : MonoBehaviour
{
#region Variables

	public delegate void OnTapDelegate(SSTab tab);
	public OnTapDelegate onTap;

#endregion

#region Methods

	public void Select(string tabName)
	{
		foreach (SSTab tab in GetComponentsInChildren<SSTab>(true))
		{
			if (tab.TabName == tabName)
			{
				tab.OnTabSelect();
			}
			else
			{
				tab.OnTabDeselect();
			}
		}
	}

	public void Tap(SSTab tab)
	{
		if (onTap != null) onTap(tab);
	}

#endregion
}
