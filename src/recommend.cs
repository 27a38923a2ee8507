/*
 * Holds the recommendation table loaded from its JSON file by the static constructor, and finds a
 * record by Id.
 */
using System.Linq;

public class Recommend
{
    public static string FILE_NAME = "Master/recommend.json";
    static Recommend()
    {
        if (Data == null)
        {
            Data = new SSListData<RecommendData>(FILE_NAME);
        }
    }
    public static SSListData<RecommendData> Data { get; protected set; }

    public static RecommendData GetDataById(string id)
    {
        // Returns null when no record has that Id.
        return Data.FirstOrDefault(x => x.Id == id);
    }
}
