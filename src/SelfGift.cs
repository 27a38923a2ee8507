using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Gift for use gem for gift
/// </summary>
public class SelfGift
{
    /// <summary>
    /// Key
    /// </summary>
    const string KEY_LIST_GEM_COUNT = "list_gem_count";
    /// <summary>
    /// These keys form the stored layout; all of them are required by FromDict.
    /// </summary>
    const string KEY_REMAIN_TIME = "remain_time";
    const string KEY_USER_NAME = "user_name";
    const string KEY_USER_IMAGE = "user_image";

    /// <summary>
    /// List gem count
    /// </summary>
    public List<int> ListGemCount = new List<int>();

    /// <summary>
    /// Remain time
    /// </summary>
    public int RemainTime = Default.DEFAULT_DELAY_GIFT;

    /// <summary>
    /// UserName
    /// </summary>
    public string UserName = string.Empty;

    /// <summary>
    /// Userimage
    /// </summary>
    public string UserImage = string.Empty;

    /// <summary>
    /// Constructor
    /// </summary>
    public SelfGift()
    {

    }

    /// <summary>
    /// Load from dict
    /// </summary>
    public void FromDict(Dictionary<string, object> dict)
    {
        // Every key must be present or loading throws.
        ListGemCount = dict[KEY_LIST_GEM_COUNT].ToListInt();
        RemainTime = dict[KEY_REMAIN_TIME].ToInt();
        UserName = dict[KEY_USER_NAME].ToString();
        UserImage = dict[KEY_USER_IMAGE].ToString();
    }

    /// <summary>
    /// Convert to dict
    /// </summary>
    /// <returns>Dict</returns>
    public Dictionary<string, object> ToDict()
    {
        var dict = new Dictionary<string, object>();
        dict[KEY_LIST_GEM_COUNT] = ListGemCount;
        dict[KEY_REMAIN_TIME] = RemainTime;
        dict[KEY_USER_NAME] = UserName;
        dict[KEY_USER_IMAGE] = UserImage;
        return dict;
    }
}
