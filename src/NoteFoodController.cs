/*
 * Supplies the food table as this note section's item list.
 */
using System.Collections.Generic;

public class NoteFoodController : NoteSubController<FoodData> {
	protected override List<FoodData> Data () {
		return Food.Data ;
	}
}
