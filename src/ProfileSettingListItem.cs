/*
 * A list cell that loads the streaming-assets avatar image for its index when it starts, with
 * index 0 loading avatar1.png. The texture becomes visible at alpha 1 only after a successful
 * load.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class ProfileSettingListItem : ListItemController
{
	UITexture texture;

	protected override void Awake ()
	{
		texture = transform.FindChild ("Texture").GetComponent<UITexture> ();
	}

	protected override void Start ()
	{
		SetData ();
	}

	void SetData ()
	{
		StartCoroutine (LoadImage ());
	}

	IEnumerator LoadImage ()
	{
		var index = _index + 1;
		// This matches the path ProfileSettingController.SetAvata builds for the same index.
		var path = Path.Combine (Application.streamingAssetsPath, "avatar" + index + ".png");
		WWW www = new WWW (path);
		yield return www;
		if (string.IsNullOrEmpty (www.error) && www.texture != null) {
			texture.mainTexture = www.texture;
			texture.mainTexture.name = "avatar" + index;
			texture.alpha = 1;
		}
	}
}
