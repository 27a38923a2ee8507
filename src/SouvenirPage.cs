/*
 * One page of the souvenir book: it rebuilds its Souvenir items from the page's list of
 * CollectionNekoData and repositions the grid. A null list gives an empty page, and Set always
 * reports success.
 */
using UnityEngine;
using System.Collections.Generic;
public class SouvenirPage : PageContent {
	[SerializeField]
	GameObject m_SouvenirPrefab;
	[SerializeField]
	UIGrid m_Grid;
	[SerializeField]
	Transform m_Container;

	List<Souvenir> m_List = new List<Souvenir>() ;
	public List<Souvenir> SouvenirList{ get{ return m_List ; } }

	protected override bool Set(){
		// Old items are detached before the deferred Destroy so the grid no longer counts them.
		foreach (var i in m_List) {
			i.transform.parent = null;
			Destroy (i.gameObject);
		}
		m_List.Clear ();
		// The page parameter is expected to be a List of CollectionNekoData; a null one leaves the
		// page empty.
		var collectionNekoList = (List<CollectionNekoData>)pageParam ;
		if (collectionNekoList != null) {
			foreach (var d in collectionNekoList) {
				CreateSouvenir (d);
			}
		}

		SetupItems();
		RepositionNow();

		return true;
	}
	public void RepositionNow(){
		m_Grid.Reposition () ;
	}

	Souvenir CreateSouvenir(CollectionNekoData souvenirData){
		// prefabを使って作成
		var go = Instantiate(m_SouvenirPrefab) as GameObject;
		// "D2" pads the id to two digits, so id 5 gives "CollectionNeko05".
		go.name = "CollectionNeko" + souvenirData.Id.ToString("D2");

		var souvenir = go.GetComponent<Souvenir>();
		souvenir.Set(souvenirData);
		go.transform.parent = m_Container;
		go.transform.localScale = Vector3.one ;
		go.transform.localPosition = Vector3.zero ;
		// リストに登録
		m_List.Add(souvenir);
		return souvenir;
	}
}
