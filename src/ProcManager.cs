/*
 * Singleton time source for processing: the first instance is kept and any later one destroys its
 * own GameObject. DeltaTime reports 1 to TimeManager, and each OnTime call passes its last and
 * current times to SelfProcLogic.NextSeconds.
 */
using UnityEngine;
using System;

public class ProcManager : TimeManager {
	#region Const
	private const float UPDATE_TIME = 1;
	#endregion
	
	#region Variable
	protected static ProcManager m_Instance;
	#endregion
	
	#region Property
	public static ProcManager Instance{ get{ return m_Instance; } }
	#endregion
	
	#region Init
	protected override void Awake() {
		if(m_Instance != null) {
			Destroy(this.gameObject);
			return;
		}
		
		m_Instance = this;
	}
	#endregion
	
	protected override float DeltaTime() {
		return UPDATE_TIME;
	}
	
	protected override void OnTime(DateTime last, DateTime cur) {
		this.NextSeconds(last, cur);
	}
	
	private void NextSeconds(DateTime last, DateTime cur) {
		SelfProcLogic.NextSeconds(last, cur);
	}
}
