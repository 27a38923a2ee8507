/*
 * Registers LitJson importers that let JSON ints and strings fill bool, int and long properties,
 * such as "0" becoming false, and removes them again.
 */
using LitJson;

public class LitJsonSupport
{
	private static bool StringToBool(string s) {
		if (s == "0")
			return false;
		return true;
	}
	
	private static int StringToInt(string s) {
		// Throws on text that is not a whole number, such as "1.5".
		return int.Parse(s);
	}
	
	private static long StringToLong(string s) {
		return long.Parse(s);
	}

	private static bool IntToBool(int i) {
		if (i == 0)
			return false;
		return true;
	}
	
	private static long IntToLong(int i) {
		return i;
	}
	
	public static void Register() {
		JsonMapper.RegisterImporter<int, bool>(IntToBool);
		JsonMapper.RegisterImporter<int, long>(IntToLong);
		JsonMapper.RegisterImporter<string, bool>(StringToBool);
		JsonMapper.RegisterImporter<string, int>(StringToInt);
		JsonMapper.RegisterImporter<string, long>(StringToLong);
	}
	
	public static void UnRegister() {
		// Clears every registered importer, including any not added by Register.
		JsonMapper.UnregisterImporters();
	}
}
