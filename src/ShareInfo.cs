/// <summary>
/// A share waiting for the text input or the login: type 1 is Facebook, 2 is Twitter.
/// </summary>
public class ShareInfo
{
	public int type;
	public string text;
	public string imgPath;

	public ShareInfo(int type, string text, string imgPath)
	{
		this.type = type;
		this.text = text;
		this.imgPath = imgPath;
	}
}
