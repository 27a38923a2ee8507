/*
 * A debug panel that checks SelfProcs round-tripping through MiniJSON and PlayerPrefs: the first
 * button saves a fixed station with two recipes, and the second loads it back and logs a value.
 * The second button only finds data after the first has saved it. CHoge and SHoge only copy their
 * constructor arguments into public fields.
 */
using UnityEngine;
using System.Collections.Generic;


public class TestData : TestGUI {
	protected override void OnButton1Click ()
	{
		// Two recipes with remaining times 7 and 15 for one station with id "1".
		SelfRecipe recipe0 = new SelfRecipe ();
		recipe0.Id = "1";
		recipe0.RemainTime = 7;
		SelfRecipe recipe1 = new SelfRecipe ();
		recipe1.Id = "2";
		recipe1.RemainTime = 15;
		
		SelfProc p = new SelfProc();
		p.Id = "1";
		p.TotalFood = 20L;
		p.ListRecipe = new List<SelfRecipe>(){ recipe0, recipe1} ;
		
		SelfProcs procs = new SelfProcs ();
		procs.ProcLevel = 1;
		procs.ListProc = new Dictionary<string, SelfProc> (){
			{ "1", p},
		};
		
		// The same dictionary is serialized twice, once to store and once to log.
		PlayerPrefs.SetString ("proc_data_test", MiniJSON.Json.Serialize (procs.ToDict ()));
		Debug.Log ("Save Proc: " + MiniJSON.Json.Serialize (procs.ToDict ()));
	}
	
	protected override void OnButton2Click ()
	{
		SelfProcs procs = new SelfProcs ();
		string jsonProc = PlayerPrefs.GetString ( "proc_data_test");
		Debug.Log ("Load proc: " + jsonProc);
		// With no saved string the load is skipped and nothing more is logged.
		if( !string.IsNullOrEmpty( jsonProc ) ) {
			procs.FromDict (MiniJsonExtension.dictionaryFromJson (jsonProc));
			// After the first button's save this logs 7, the first recipe's remaining time.
			Debug.Log (procs.ListProc["1"].ListRecipe[0].RemainTime);
		}
		
	}
}

public class CHoge {
	public int i;
	public float v;
	public CHoge(int i,float v){
		this.i = i ;
		this.v = v ;
	}
}
public struct SHoge {
	public int i;
	public SHoge(int i){
		this.i = i ;
	}
}
