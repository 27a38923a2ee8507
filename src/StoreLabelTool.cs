using UnityEngine;

public class StoreLabelTool
{
	/// <summary>
	/// Prefixes black colour and turns placeholders 0 to 4 that are directly followed by 両 orange,
	/// back to black after the 両, before formatting.
	/// </summary>
	public static string Change(string s, params object[] args)
	{
		string toReturn = "[000000]" + s;
		
		for (int i = 0; i < 5; i++)
		{
			toReturn = toReturn.Replace("{" + i + "}両",  "[FF9C00]{" + i + "}両[-]");			
		}
		
		toReturn = string.Format(toReturn, args);
		
		return toReturn;
	}
}
