/*
 * Loads material rows, which add nothing to the shared base row, and finds one by id, returning
 * null when no id matches.
 */
using System.Linq;

public class MatData : BasicData {

}

public class Mat {


    public static string FILE_NAME = "Master/material.json";

    static Mat ()
	{
       	if (Data == null) {
			Data = new SSListData<MatData>(FILE_NAME);
		}
    }

	public static SSListData<MatData> Data { get; protected set; }

    public static MatData GetById(string id) {
        return Data.FirstOrDefault(x => x.Id == id);
    }
}
