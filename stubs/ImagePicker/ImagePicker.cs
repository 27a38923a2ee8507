// Stand-in for the native image picker plugin (ImagePicker): there is no photo album or camera, so
// the picker closes as if the player cancelled and the callback is not called.
using System;
using UnityEngine;

public class ImagePicker : MonoBehaviour
{
	public void SelectPictureFromAlbum(Action<string> callback)
	{
		Console.WriteLine("[ImagePicker] no photo album on this device");
	}

	public void CreatePictureFromCamera(Action<string> callback)
	{
		Console.WriteLine("[ImagePicker] no camera on this device");
	}
}
