/*
 * Shows the pattern for a data table: a record type and a static holder that loads it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SSData : ISData
{
    public void LoadFromDict(Dictionary<string, object> dict)
    {
    }
}

public class SSTemplate
{
    public static string FILE_NAME = string.Empty;

    // Static constructor for data
    static SSTemplate()
    {
        // FILE_NAME is empty, so SSListData skips loading and Data starts as an empty list.
        if (Data == null)
        {
            Data = new SSListData<SSData>(FILE_NAME);
        }
    }

    public static SSListData<SSData> Data { get; protected set; }

}
