/*
 * Unlocks a food entry once the truck's all-time made count for it is above zero.
 */
using UnityEngine;

public class NoteFoodPage : NotePage<FoodData> {
	protected override bool IsUnlock (string id)
	{
		if (SelfTruckLogic.Truck.ListFoodMadeTotal.Quantity (id) > 0) {
			return true;
		}
		return false;
	}
}
