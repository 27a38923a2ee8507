// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI. Nothing is drawn; a button reports a press the host queued for its label.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		internal static readonly List<string> s_Presses = new List<string>();
		public static void QueuePress(string label) => s_Presses.Add(label);
		internal static bool Pressed(string label) => s_Presses.Remove(label);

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
