// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI. Nothing is drawn; a button reports a press the host queued for its label.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class GUI
	{
		internal static readonly List<string> s_Presses = new List<string>(), s_Drawn = new List<string>();
		public static void QueuePress(string label) => s_Presses.Add(label);
		// The buttons of the last OnGUI pass, by label without its line breaks; a label drawn again is numbered ("Down #2").
		public static IReadOnlyList<string> drawn => s_Drawn;
		internal static bool Pressed(string label)
		{
			string name = label.Trim();
			int n = s_Drawn.Count(d => d == name || d.StartsWith(name + " #"));
			s_Drawn.Add(name = n > 0 ? name + " #" + (n + 1) : name);
			return s_Presses.Remove(name);
		}

		public static bool Button(Rect position, string text) => Pressed(text);
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) => scrollPosition;
		public static void EndScrollView() { }
	}

	public sealed class GUILayoutOption { }

	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) => GUI.Pressed(text);
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
	}
}
