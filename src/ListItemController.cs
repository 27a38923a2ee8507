using UnityEngine;

/// <summary>
/// One row of a ListController: knows its 0-based row and relays NGUI's click to the list.
/// </summary>
public class ListItemController : MonoBehaviour
{
#region Variables

	protected int _index;
	private ListController m_List;

#endregion

#region Methods

	protected virtual void Awake() { }

	protected virtual void Start() { }

	public void SetList(ListController list, int index)
	{
		m_List = list;
		_index = index;
	}

	void OnClick()
	{
		m_List.ItemTap(_index, gameObject);
	}

#endregion
}
