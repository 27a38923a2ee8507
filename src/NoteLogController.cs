/*
 * Builds the city log as a grid of NoteLog rows, one per entry in the map's city list, with the
 * key as the city name and the value as the count. Both the scene manager's OnSet and the
 * standalone start rebuild the whole list, and any data passed in is ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NoteLogController : SSController {
	[SerializeField]
	GameObject m_ItemPrefab;
	[SerializeField]
	UIGrid m_Container;

	List<NoteLog> m_List = new List<NoteLog>() ;

	public override void OnSet (object data){
		Set ();
	}
	public override IEnumerator OnStartWithoutSceneManager(){
		Set ();
		yield return 0;
	}

	void Set(){

		// Rows are detached before Destroy because Unity only removes them at the end of the
		// frame, and the Reposition below would otherwise still lay them out.
		foreach (var item in m_List) {
			item.transform.parent = null;
			Destroy (item.gameObject);
		}
		m_List.Clear ();

		// The running index only names the rows in enumeration order.
		int id = 0;
		foreach (var data in SelfMapLogic.Map.ListCity) {
			CreateItem (id,data.Key,data.Value) ;
			++id ;
		}


		m_Container.Reposition () ;
	}

	NoteLog CreateItem(int id,string city,int count){
		// prefabを使って作成
		var go = Instantiate(m_ItemPrefab) as GameObject;
		// The format "_000" zero-pads the index, so row 7 is named "Item_007".
		go.name = "Item" + id.ToString("_000");

		var item = go.GetComponent<NoteLog>();
		item.Set(city,count);
		go.transform.parent = m_Container.transform;
		go.transform.localScale = Vector3.one ;
		go.transform.localPosition = Vector3.zero ;
		// リストに登録
		m_List.Add(item);
		return item;
	}
}
