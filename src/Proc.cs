/*
 * Loads processor rows, which add nothing to the shared base row, once on first use, and offers
 * lookup by id and the row count.
 */
using System.Linq;

public class ProcData : BasicData {
    
}

public class Proc {

    public static string FILE_NAME = "Master/processor.json";

    static Proc ()
	{
       	if (Data == null) {
			Data = new SSListData<ProcData>(FILE_NAME);
		}
    }

	public static SSListData<ProcData> Data { get; protected set; }

    public static ProcData GetById(string id) {
        return Data.FirstOrDefault(x => x.Id == id);
    }

    public static int Count() {
        return Data.Count;
    }
}
