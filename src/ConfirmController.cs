/*
 * Shows a yes/no popup with a NotifyData text and sprite. Either button plays its sound, closes
 * the popup and then calls the matching delegate if one was set. PopUp.Confirm assigns onOkTap
 * when it opens this popup.
 */
using UnityEngine;

public class ConfirmController : SSController
{
	public delegate void OnOkTapDelegate();
	public delegate void OnCancelTapDelegate();

	public OnOkTapDelegate     onOkTap;
	public OnCancelTapDelegate onCancelTap;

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
	}

	private void OnOkTap()
	{
		SoundManager.Instance.PlaySE("seBtn", 1.0f);
		SceneManager.Instance.Close(true);
		if (onOkTap != null) onOkTap();
	}

	private void OnCancelTap()
	{
		SoundManager.Instance.PlaySE("se-btn-close", 1.0f);
		SceneManager.Instance.Close(true);
		if (onCancelTap != null) onCancelTap();
	}
}
