/*
 * Builds a list of records from a JSON array, turning each element object into a new T through
 * LoadFromDict. The constructor loads a TextAsset from Resources, and Set replaces the contents
 * from a JSON string.
 */
using System.Collections.Generic;
using UnityEngine;

public class SSListData<T> : List<T> where T : ISData, new()
{
    public SSListData(string fileName)
    {
        if (! string.IsNullOrEmpty(fileName))
        {
            SetList(GetListFromJsonFile(fileName));
        }
    }

    public void Set(string data)
    {
        Clear();
        // Clears the list first, so a string that parses to null leaves the list empty instead of
        // keeping the old records.
        SetList(GetListFromJsonString(data));
    }

    protected void SetList(List<object> list)
    {
        if (list == null)
            return;
        // Every element must be a Dictionary<string, object>. Any other element type makes the
        // foreach cast throw.
        foreach (Dictionary<string, object> dict in list)
        {
            T item = (typeof(T).IsValueType) ? default(T) : new T();
            item.LoadFromDict(dict);
            this.Add(item);
        }
    }

    protected List<object> GetListFromJsonFile(string fileName)
    {
        if (string.IsNullOrEmpty(fileName)) return null;
        TextAsset asset = Resources.Load(fileName) as TextAsset;
        // A missing asset gives null, which SetList ignores, so the list stays empty.
        if (asset == null) return null;

        return GetListFromJsonString(asset.text);
    }

    protected List<object> GetListFromJsonString(string json)
    {
        return MiniJsonExtension.listFromJson(json);
    }
}
