/*
 * Holds one recommended-app row: its order index, name, description, two links, launch scheme,
 * Android package name and gem amount, filled from a parsed dictionary.
 */
using System;
using System.Collections.Generic;

public class RecommendData : ISData {

    public string Id { get; protected set; }
    public int Index { get; protected set; }
    public string AppName { get; protected set; }
    public string AppDescription { get; protected set; }
    public string Url { get; protected set; }
    public string AndroidUrl { get; protected set; }
    public string UrlScheme { get; protected set; }
    public string AndroidPackageName { get; protected set; }
    public int Gem { get; protected set; }

    public void LoadFromDict(Dictionary<string, object> dict) {
        Id = dict["id"].ToString();
        Index = dict["index"].ToInt();
        AppName = dict["app_name"].ToString();
        AppDescription = dict["app_description"].ToString();
        Url = dict["url"].ToString();
        AndroidUrl = dict["android_url"].ToString();
        UrlScheme = dict["url_scheme"].ToString();
        // The package name is read from the "android_packet_name" key; every key here must be
        // present, since each is read by indexer.
        AndroidPackageName = dict["android_packet_name"].ToString();
        Gem = dict["gem"].ToInt();
    }
}
