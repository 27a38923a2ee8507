/*
 * Holds one talk record and fills it from one parsed JSON object through LoadFromDict.
 */
using UnityEngine;
using System.Collections.Generic;

public class TalkData : ISData
{
    public TalkData()
    {
    }

    public int Id { get; protected set; }
    public string Talk { get; protected set; }

    public void LoadFromDict(Dictionary<string, object> dict)
    {
        // Unboxed as long before narrowing to int. A missing key throws KeyNotFoundException.
        this.Id = (int)(long)dict ["id"];
        this.Talk = (string)dict ["talk"];
    }
}
