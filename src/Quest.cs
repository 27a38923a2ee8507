/*
 * Holds the quest records, loaded once from a Resources JSON file, in a static list.
 */
using UnityEngine;

public class Quest
{
	public static string FILE_NAME = "Data/Dummy/quest";

    static Quest()
    {
        if (Data == null)
        {
            Data = new SSListData<QuestData>(FILE_NAME);
        }
    }

    public static SSListData<QuestData> Data { get; protected set; }
    /// <summary>
    /// Replaces the list's contents with records parsed from the given JSON array string.
    /// </summary>
    public static void SetData(string json)
    {
        Data.Set (json);
    }
}
