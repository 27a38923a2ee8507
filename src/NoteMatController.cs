/*
 * Supplies the material table as this note section's item list.
 */
using System.Collections.Generic;

public class NoteMatController : NoteSubController<MatData> {
	protected override List<MatData> Data () {
		return Mat.Data ;
	}
}
