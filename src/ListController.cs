using UnityEngine;

/// <summary>
/// Builds a list of m_Count copies of the item prefab under m_Container (or this object),
/// one m_Step apart in the list direction, and reports a tap on an item through onItemTap.
/// </summary>
public class ListController : MonoBehaviour
{
#region Variables

	public delegate void OnItemTapDelegate(int index, GameObject item);
	public OnItemTapDelegate onItemTap;

	[SerializeField] private GameObject m_ItemPrefab;
	[SerializeField] private Transform m_Container;
	[SerializeField] private int m_Count;
	[SerializeField] private float m_Step = 120f;
	[SerializeField] private ListDirection m_Direction = ListDirection.Vertical;

#endregion

#region Methods

	void Start()
	{
		Transform parent = m_Container != null ? m_Container : transform;
		for (int i = 0; i < m_Count; i++)
		{
			GameObject obj = (GameObject)Instantiate(m_ItemPrefab);
			obj.name = m_ItemPrefab.name + i;
			obj.transform.parent = parent;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = (m_Direction == ListDirection.Vertical)
				? new Vector3(0f, -m_Step * i, 0f) : new Vector3(m_Step * i, 0f, 0f);

			obj.GetComponent<ListItemController>().SetList(this, i);
		}
	}

	public void ItemTap(int index, GameObject item)
	{
		if (onItemTap != null) onItemTap(index, item);
	}

#endregion
}
