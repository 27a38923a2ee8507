/*
 * Holds talk records, loaded once from a Resources JSON file, in a static list.
 */
using UnityEngine;

public class Talk
{
	public static string FILE_NAME = "Data/Master/talk";

    static Talk()
    {
        if (Data == null)
        {
            Data = new SSListData<TalkData>(FILE_NAME);
        }
    }

    public static SSListData<TalkData> Data { get; protected set; }

}
