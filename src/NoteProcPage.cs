/*
 * Unlocks processing entries whose numeric id is at most the processing level.
 */
using UnityEngine;

public class NoteProcPage : NotePage<ProcData>
{
	protected override bool IsUnlock (string id)
	{
		int i = int.Parse(id);
		if (i <= SelfProcLogic.Procs.ProcLevel) {
			return true;
		}
		return false;
	}
}
