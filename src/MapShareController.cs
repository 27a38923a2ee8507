/*
 * Share handler for the map screen: the Facebook, Twitter and LINE messages are the same text,
 * built from the tweet label plus fixed links and hashtags, and no image is attached because the
 * image path is empty.
 */
using UnityEngine;

public class MapShareController : ShareController
{
	#region Editor

	[SerializeField]
	private UILabel m_LabelTweet;

	#endregion

	#region override

	protected override string MessageFb ()
	{
		return CommonShare ();
	}

	protected override string MessageTw ()
	{
		return CommonShare ();
	}

	protected override string MessageLine ()
	{
		return CommonShare();
	}

	protected override void OnFbClick ()
	{
		// The SNS event is recorded before the base class performs the share.
		SchemeManager.Instance.SetSNSEvent ();
		base.OnFbClick ();
	}

	protected override void OnTwClick ()
	{
		SchemeManager.Instance.SetSNSEvent ();
		base.OnTwClick ();
	}

	protected override string ImagePath ()
	{
		return string.Empty;
	}

	#endregion

	#region util

	private string CommonShare()
	{
		string message = m_LabelTweet.text + "\n";
		message += "http://share.example/kochineko2\n" + "#こちネコ #ネコ屋台 #kochineko\nhttps://vine.co/v/eYevaQjLPh6";
		return message;
	}

	#endregion
}
