/*
 * Keeps a grid of ProcMat cells keyed by material id. Set rebuilds it from the truck's held
 * materials. ShowRequires marks what a recipe needs and adds black placeholder cells for materials
 * not held; HideAllRequires clears those marks and removes the placeholders. The grid is
 * repositioned only when cells were added or removed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProcMatList : MonoBehaviour {
	[SerializeField] private GameObject m_MatPrefab;
	
	[SerializeField] private UIGrid m_Grid;
	
	private Dictionary<string, ProcMat> m_Mats = new Dictionary<string, ProcMat>();
	
	public void Set() {
		foreach(KeyValuePair<string, ProcMat> keyValue in m_Mats) {
			keyValue.Value.transform.parent = null;
			Destroy(keyValue.Value.gameObject);
		}
		m_Mats.Clear();
		
		SelfTruck truck = SelfTruckLogic.Truck;
		foreach(KeyValuePair<string, long> keyValue in truck.ListMat) {
			this.CreateMat(keyValue.Key, keyValue.Value);
		}
		
		this.RepositionNow();
	}
	public void RepositionNow() {
		m_Grid.Reposition();
	}
	public ProcMat CreateBlackMat(string matId) {
		return this.CreateMat(matId, 0, true);
	}
	public ProcMat CreateMat(string matId, long quantity, bool isBlack = false) {
		GameObject obj = Instantiate(m_MatPrefab) as GameObject;
		// Object names use the id as a three-digit number, so "7" becomes "Mat007"; int.Parse
		// throws on an id that is not an integer.
		obj.name = "Mat" + int.Parse(matId).ToString("D3");
		ProcMat mat = obj.GetComponent<ProcMat>();
		mat.Set(matId, quantity, isBlack);
		
		obj.transform.parent = this.transform;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;
		// Add throws if the id already has a cell.
		m_Mats.Add(matId, mat);
		return mat;
	}
	
	/// <summary>
	/// Returns true when placeholders were destroyed, meaning the layout changed. They are removed
	/// after the loop because a dictionary cannot change while it is being enumerated.
	/// </summary>
	private bool HideRequires() {
		List<string> removeNewbieList = new List<string>();
		foreach(KeyValuePair<string, ProcMat> keyValue in m_Mats) {
			if(keyValue.Value.IsBlack) {
				removeNewbieList.Add(keyValue.Key);
			}
			keyValue.Value.HideRequire();
		}
		foreach(string matId in removeNewbieList) {
			m_Mats[matId].transform.parent = null;
			Destroy(m_Mats[matId].gameObject);
			m_Mats.Remove(matId);
		}
		
		return removeNewbieList.Count > 0;
	}
	
	public void HideAllRequires() {
		bool dirty = this.HideRequires();
		if(dirty) {
			this.RepositionNow();
		}
	}
	
	public void ShowRequires(string recipeId) {
		bool dirty = this.HideRequires();
		
		bool isNewbie = false;
		RecipeData recipe = Recipe.GetById(recipeId);
		// MatId and MatQuantity are parallel lists read at the same index.
		int matCount = recipe.MatId.Count;
		int newbieQuantity = 0;
		for(int i = 0; i < matCount; i++) {
			string recipeMatId = recipe.MatId[i];
			int recipeQuantity = recipe.MatQuantity[i];
			if(m_Mats.ContainsKey(recipeMatId)) {
				m_Mats[recipeMatId].ShowRequire(recipeQuantity);
			} else {
				ProcMat newbie = this.CreateBlackMat(recipeMatId);
				newbie.ShowRequire(recipeQuantity);
				newbieQuantity++;
			}
		}
		
		// Any placeholder added, or any removed by HideRequires, leaves the grid out of date.
		if(newbieQuantity > 0) {
			isNewbie = true;
		}
		
		if(dirty || isNewbie) {
			this.RepositionNow();
		}
	}
}
