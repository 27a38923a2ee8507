// Stand-in for the native image picker plugin (ImagePicker): a device whose photo album holds one
// blank picture and whose camera takes blank pictures. The picture is saved as a PNG file in the
// app's folder (Application.persistentDataPath) and its path handed to the callback, as the plugin does.
using System;
using System.IO;
using UnityEngine;

public class ImagePicker : MonoBehaviour
{
	public void SelectPictureFromAlbum(Action<string> callback)
	{
		callback(Picture("album.png"));
	}

	public void CreatePictureFromCamera(Action<string> callback)
	{
		callback(Picture("camera.png"));
	}

	static string Picture(string name)
	{
		string path = Path.Combine(Application.persistentDataPath, name);
		File.WriteAllBytes(path, new Texture2D(128, 128, TextureFormat.ARGB32, false).EncodeToPNG());
		Console.WriteLine("[ImagePicker] picture " + path);
		return path;
	}
}
