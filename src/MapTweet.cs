/*
 * Loads map tweet rows, each a tag, a required number, tweet text and a neko value, and filters
 * them by tag alone or by tag and requirement. On first use it also builds MoveLevels, the
 * distinct requirements of rows tagged "Move", ordered from highest to lowest.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class MapTweetData : ISData {

    public string Tag { get; protected set; }
    public int Require { get; protected set; }
    public string Tweet { get; protected set; }
    public string Neko { get; protected set; }

    public void LoadFromDict(Dictionary<string, object> dict) {
        Tag = dict["tag"].ToString();
        Require = dict["require"].ToInt();
        Tweet = dict["tweet"].ToString();
        Neko = dict["neko"].ToString();
    }
}

public class MapTweet {

    public static string FILE_NAME = "Master/map_tweet.json";

    static MapTweet ()
	{
       	if (Data == null) {
			Data = new SSListData<MapTweetData>(FILE_NAME);
		}
        // Runs after Data is assigned because it filters Data by tag.
        GetMoveLevels();
    }

	public static SSListData<MapTweetData> Data { get; protected set; }

    public static List<int> MoveLevels { get; protected set; }

    public static List<MapTweetData> GetDataByTagAndRequire(string tag, int require) {
        return Data.FindAll(x => x.Tag == tag && x.Require == require);
    }

    public static List<MapTweetData> GetDataByTag(string tag) {
        return Data.FindAll(x => x.Tag == tag);
    }

    private static void GetMoveLevels() {
        MoveLevels = new List<int>();
        List<MapTweetData> listData = GetDataByTag("Move");
        foreach (MapTweetData x in listData) {
            if (!MoveLevels.Contains(x.Require)) MoveLevels.Add(x.Require);
        }
        // The comparer returns 1 when a is smaller, giving descending order: requirements 3, 1, 3,
        // 5 become 5, 3, 1 once duplicates are skipped.
        MoveLevels.Sort(delegate (int a, int b) {
            if (a < b) { 
                return 1;
            } else if (a == b) {
                return 0;
            } else {
                return -1;
            }
            
        });
    }
}
