/*
 * Supplies the store car table as this note section's item list.
 */
using System.Collections.Generic;

public class NoteCarController : NoteSubController<StoreCarData> {
	protected override List<StoreCarData> Data () {
		return StoreCar.Data ;
	}
}
