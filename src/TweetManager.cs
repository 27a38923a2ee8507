/*
 * Singleton TimeManager subclass: the first instance becomes Instance and later ones destroy their
 * game object, DeltaTime supplies the tweet delay, and OnTime forwards each call to onChangeTweet
 * listeners.
 */
using UnityEngine;

public class TweetManager : TimeManager
{
	#region Property

	public delegate	void					OnChangeTweetDelegate();
	public	OnChangeTweetDelegate			onChangeTweet;


	#endregion

	#region Member

	protected static TweetManager		m_Instance;

	#endregion

	#region
	
	public static TweetManager				Instance
	{
		get{ return m_Instance; }
	}

	#endregion

	#region override

	protected override void 		Awake ()
	{
		if(m_Instance != null){
			Destroy(gameObject);
			return;
		}
		m_Instance			= this;
	}

	protected override float		DeltaTime ()
	{
		return Default.DEFAULT_DELAY_TWEET;
	}

	protected override void		OnTime (System.DateTime last, System.DateTime cur)
	{
		// Listeners are optional; with none subscribed the call does nothing.
		if (onChangeTweet != null) {
			onChangeTweet();		
		}
	}

	#endregion
}
