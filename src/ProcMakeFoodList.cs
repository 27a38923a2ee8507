/*
 * Keeps the slot row of a processing station: a fixed first slot plus one instantiated slot for
 * each further level, each bound to a running recipe or left empty. Set rebuilds the row from a
 * SelfProc, and MakeFood later puts a new recipe in the first empty slot. The plus button for
 * buying a slot is shown until the station's level is at its maximum.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProcMakeFoodList : MonoBehaviour {

	[SerializeField]
	GameObject m_FoodPrefab;
	/// <summary>
	/// The first slot lives in the scene and is reused; it never enters m_List.
	/// </summary>
	[SerializeField]
	ProcMakeFood m_Food1;
	[SerializeField]
	GameObject m_ButtonPlus;
	[SerializeField]
	UIGridDirection m_Grid ;

	List<ProcMakeFood> m_List = new List<ProcMakeFood> ();

	public List<ProcMakeFood> List{
		get{ return m_List ;}
	}

	public void Set(SelfProc data){

		// Extra slots are detached before Destroy because destruction waits until the end of the
		// frame, and the grid would otherwise lay them out again.
		foreach (var i in m_List) {
			i.transform.parent = null ;
			Destroy (i.gameObject);
		}
		m_List.Clear ();
		string procid = data.Id;

		// There is one slot per level, filled from the recipe list in order: level 3 with one
		// recipe gives a filled first slot and empty "Food 2" and "Food 3".
		for (int i = 0; i < data.ProcLevel; ++i) {
			SelfRecipe recipe = null;
			if (i < data.ListRecipe.Count) {
				recipe = data.ListRecipe [i];
			}
			if(i == 0){
				m_Food1.Set(procid,recipe);
				continue;
			}
			// Slot numbers start at 1, so the first created slot is "Food 2".
			int slotId = i + 1;
			CreateSlot(slotId,procid,recipe);
		}
		m_ButtonPlus.SetActive(!SelfProcLogic.IsLevelProcMax (procid));
		m_Grid.Reposition ();
	}

	public void MakeFood(string procId,SelfRecipe data){ 
		// The fixed first slot is tried before the created ones.
		if (m_Food1.IsEmpty ()) {
			m_Food1.CreateFood(procId,data);
			return;
		}
		// If every slot is filled the recipe is not shown anywhere.
		for (int i = 0; i < m_List.Count; ++i) {
			if(m_List[i].IsEmpty()){
				m_List[i].CreateFood(procId,data);
				break;
			}
		}
	}

	public void CreateSlot(int slotId,string procId,SelfRecipe recipe){
		var go = Instantiate(m_FoodPrefab) as GameObject;
		go.name = "Food " + slotId ;
		var foodSlot = go.GetComponent<ProcMakeFood>();
		foodSlot.Set(procId, recipe);
		go.transform.parent = m_Grid.transform;
		go.transform.localScale = Vector3.one ;
		go.transform.localPosition = Vector3.zero ;
		m_List.Add(foodSlot);
	}
}
