/*
 * Runs a notice popup with one button. NotifyData carries the text and the sprite name, which
 * defaults to img_border. OnSet shows both and resizes the sprite to its native size, and OK plays
 * a sound and closes the popup.
 */
using UnityEngine;

public class NotifyData
{
	public string Text { get; protected set; }
	public string Image { get; protected set; }
	public NotifyData(string text, string image = "img_border") { Text = text; Image = image; }
}

public class NotifyController : SSController
{
	[SerializeField] private UISprite m_Image;
	[SerializeField] private UILabel m_Label;

	public override void Awake()
	{
		BgmType       = Bgm.SAME;
		BgmName       = string.Empty;
		IsCache       = true;
	}

	public override void OnSet(object data)
	{
		NotifyData info = (NotifyData)data;
		m_Label.text    = info.Text;
		m_Image.spriteName = info.Image;
		m_Image.MakePixelPerfect();
	}

	private void OnOkTap()
	{
		SoundManager.Instance.PlaySE("seBtn", 1.0f);
		SceneManager.Instance.Close(false);
	}
}
