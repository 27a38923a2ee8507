/*
 * Draws a debug Play button that plays this object's default animation.
 */
using UnityEngine;

public class AnimDebug : MonoBehaviour
{
	private void OnGUI()
	{
		if (GUI.Button(new Rect(0f, 0f, 200f, 100f), "Play"))
		{
			base.animation.Play();
		}
	}
}
