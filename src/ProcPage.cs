/*
 * One page of processors: Set destroys the previous Processor objects and creates one per entry in
 * the pageParam dictionary. It then lets PageContent set up its items and repositions the grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProcPage : PageContent {
	[SerializeField] private GameObject m_ProcPrefab;
	[SerializeField] private UIGrid m_Grid;
	[SerializeField] private Transform m_Container;
	
	private Dictionary<string, Processor> m_List = new Dictionary<string, Processor>();
	
	public Dictionary<string, Processor> ProcList { get { return m_List; } }
	
	protected override bool Set () {
		foreach(KeyValuePair<string, Processor> keyValue in m_List) {
			keyValue.Value.transform.parent = null;
			Destroy(keyValue.Value.gameObject);
		}
		m_List.Clear();
		
		// A null pageParam leaves the page empty.
		Dictionary<string, SelfProc> procs = (Dictionary<string, SelfProc>)pageParam;
		if(procs != null) {
			List<string> ids = new List<string>(procs.Keys);
			foreach(string id in ids) {
				CreateProc(procs[id], id);
			}
		}
		
		this.SetupItems();
		this.RepositionNow();
		return true;
	}
	
	public void RepositionNow() {
		m_Grid.Reposition();
	}
	
	private Processor CreateProc(SelfProc procData, string key) {
		GameObject obj = Instantiate(m_ProcPrefab) as GameObject;
		// The page key only names the object; m_List is keyed by the processor's own id, which
		// ProcController relies on when it reads ProcList.
		obj.name = "Processor" + key;
		Processor proc = obj.GetComponent<Processor>();
		proc.Set(procData, SelfProcLogic.IsProcessing(procData.Id));
		obj.transform.parent = m_Container;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;
		
		m_List.Add(procData.Id, proc);
		return proc;
	}
}
