/*
 * Holds one quest record and fills it from one parsed JSON object through LoadFromDict.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestData : ISData
{
    public QuestData()
    {
    }

    public int Id { get; protected set; }
    public string Quest { get; protected set; }

    public void LoadFromDict(Dictionary<string, object> dict)
    {
        // The value is unboxed as long before narrowing to int. A missing key throws
        // KeyNotFoundException.
        this.Id = (int)(long)dict ["id"];
        this.Quest = (string)dict ["quest"];
    }
}
