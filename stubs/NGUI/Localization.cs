// Stand-in for NGUI (UI toolkit, 3.x): Localization reads the `key = text` lines of Resources/Localization.txt; a missing key shows itself.
using System.Collections.Generic;
using UnityEngine;

public class Localization
{
	private static Localization m_Instance;
	private Dictionary<string, string> m_Dict;

	public static Localization instance
	{
		get
		{
			if (m_Instance == null) m_Instance = new Localization();
			return m_Instance;
		}
	}

	public string Get(string key)
	{
		if (m_Dict == null) Load();
		string text;
		return key != null && m_Dict.TryGetValue(key, out text) ? text : key;
	}

	private void Load()
	{
		m_Dict = new Dictionary<string, string>();
		TextAsset asset = Resources.Load("Localization") as TextAsset;
		if (asset == null) return;
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.TrimEnd('\r');
			int i = line.IndexOf(" = ");
			if (line.StartsWith("//") || i <= 0) continue;
			m_Dict[line.Substring(0, i).Trim()] = line.Substring(i + 3).Replace("\\n", "\n");
		}
	}
}
