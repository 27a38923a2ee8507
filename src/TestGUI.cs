/*
 * An immediate-mode debug panel with six stacked buttons, each calling a virtual hook that does
 * nothing unless a subclass overrides it.
 */
using UnityEngine;

public class TestGUI : MonoBehaviour {
	void OnGUI () {
		GUILayout.BeginVertical ();
		
		// The newlines around each label make the buttons taller and easier to hit.
		if(GUILayout.Button("\nButton 1\n")) {
			OnButton1Click ();
		}
		
		if(GUILayout.Button("\nButton 2\n")) {
			OnButton2Click ();
		}
		if(GUILayout.Button("\nButton 3\n")) {
			OnButton3Click ();
		}
		if(GUILayout.Button("\nButton 4\n")) {
			OnButton4Click ();
		}
		if(GUILayout.Button("\nButton 5\n")) {
			OnButton5Click ();
		}
		if(GUILayout.Button("\nButton 6\n")) {
			OnButton6Click ();
		}
		GUILayout.EndVertical ();
	}
	
	/// <summary>
	/// The hooks are empty so a subclass overrides only the buttons it needs.
	/// </summary>
	protected virtual void OnButton1Click () {
	}
	protected virtual void OnButton2Click () {
	}
	
	protected virtual void OnButton3Click () {
	}
	
	protected virtual void OnButton4Click () {
	}
	protected virtual void OnButton5Click () {
	}
	protected virtual void OnButton6Click () {
	}
}
