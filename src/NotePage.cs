/*
 * A generic page that, each time the paging base calls Set, destroys its previous items, creates
 * one NoteItem per entry of the list passed as pageParam, and lays them out on the grid. The base
 * IsUnlock returns false, so unless a subclass overrides it, every entry is shown locked.
 */
using UnityEngine;
using System.Collections.Generic;

public class NotePage<T> : PageContent where T : BasicData {
	[SerializeField] private GameObject m_ItemPrefab;
	[SerializeField] private UIGrid m_Grid;
	[SerializeField] private Transform m_Container;

	private List<NoteItem> m_List = new List<NoteItem>();
	public List<NoteItem> List {get{return m_List;}}

    protected override bool Set()
    {
		//他のページがないか確認
		foreach (NoteItem item in m_List)
		{
			item.transform.parent = null;
			Destroy(item.gameObject);
		}
		m_List.Clear();

		//指定コンテンツ作成
		List<T> items = (List<T>) pageParam;
		if (items != null)
		{
			foreach (var data in items)
			{
				CreateItem(data);
			}
		}

		SetupItems();
		RepositionNow();

		return true;
    }

	public void RepositionNow()
	{
		m_Grid.Reposition();
	}

    public NoteItem CreateItem(T t)
    {
		GameObject go = Instantiate(m_ItemPrefab) as GameObject;
		// t.Id must parse as an integer: "7" gives Item_007, and a non-numeric id throws
		// FormatException.
		go.name = "Item" + int.Parse(t.Id).ToString("_000");
		NoteItem item = go.GetComponent<NoteItem>();

        //開放条件を満たしていなかったら、シークレット情報表示する
        item.Set(t, IsUnlock(t.Id));
		
		go.transform.parent = m_Container;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;

		m_List.Add(item);

		return item;
    }

    protected virtual bool IsUnlock(string id)
    {
        return false;
    }

}
