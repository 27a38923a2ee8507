/*
 * Unlocks car entries whose numeric id is at most the shop's car level.
 */
using UnityEngine;

public class NoteCarPage : NotePage<StoreCarData>
{
	protected override bool IsUnlock (string id)
	{
		int i = int.Parse(id);
		if (i <= SelfShopLogic.Shop.CarLevel) {
			return true;
		}
		return false;
	}
}
