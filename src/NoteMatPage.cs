/*
 * Unlocks a material entry once the truck's all-time found count for it is above zero.
 */
using UnityEngine;

public class NoteMatPage : NotePage<MatData> {
	protected override bool IsUnlock (string id)
	{
		if (SelfTruckLogic.Truck.ListMatFoundTotal.Quantity (id) > 0) {
			return true;
		}
		return false;
	}
}
