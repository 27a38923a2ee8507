/*
 * Holds tutorial text rows loaded from JSON into a static table, and finds a row by string Id.
 */
using System.Collections.Generic;
using System.Linq;

public class TutorialData : ISData
{
    public string Id { get; protected set; }
    public string Text { get; protected set; }

    public void LoadFromDict(Dictionary<string, object> dict)
    {
        Id = dict["id"].ToString();
        Text = dict["text"].ToString();
    }
}

public class Tutorial
{
    public static string FILE_NAME = "Master/tutorial.json";
    static Tutorial()
    {
        if (Data == null)
        {
            Data = new SSListData<TutorialData>(FILE_NAME);
        }
    }
    public static SSListData<TutorialData> Data { get; protected set; }

    public static TutorialData GetDataById(string id)
    {
        // Matches Id with string equality. Returns null when no row matches.
        return Data.FirstOrDefault(x => x.Id == id);
    }
}
