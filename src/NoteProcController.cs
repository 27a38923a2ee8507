/*
 * Supplies the processing table as this note section's item list.
 */
using System.Collections.Generic;

public class NoteProcController : NoteSubController<ProcData> {
	protected override List<ProcData> Data () {
		return Proc.Data ;
	}
}
