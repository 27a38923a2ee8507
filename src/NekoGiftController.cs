/*
 * Animates the gift cat that runs in from the first point to the second, labelled with a user name
 * and avatar. Come fills the label and avatar, faces the sprite left and tweens it in; when that
 * tween finishes OnGiftCame enables the collider so the cat can be tapped. Out disables the
 * collider and tweens back to the first point, while Reset or disabling the object destroys any
 * running tween.
 */
using UnityEngine;

public class NekoGiftController : MonoBehaviour
{
	#region Constants

	private const float 	RUN_TIME 		= 1f;

	#endregion

	#region Editor

	[SerializeField]
	private Transform[]			m_Points;

	[SerializeField]
	private Transform			m_NekoSprite;

	[SerializeField]
	private Animator			m_Anim;

	[SerializeField]
	private UILabel				m_LabelName;

	[SerializeField]
	private UITexture			m_Avatar;

	#endregion

	#region Member

	private TweenPositionExtend	m_Tween;
	#endregion

	#region string

	private string				m_UserName;
	private string				m_ImagePath;

	#endregion

	#region public

	public void					Come()
	{
		Set ();
		TurnLeft ();
		WalkIn ();
		transform.localPosition = m_Points [0].localPosition;
		// Completion is delivered by message name, so OnGiftCame must keep exactly that name.
		m_Tween = TweenPositionExtend.Begin (gameObject, RUN_TIME, m_Points [1].localPosition);
		m_Tween.eventReceiver = gameObject;
		m_Tween.callWhenFinished = "OnGiftCame";
	}

	private void				Set()
	{
		// With no stored gift user name, a new user is started and the label and avatar are filled
		// only in its callback; otherwise the avatar is loaded first only when GameManager has
		// none yet.
		if (string.IsNullOrEmpty (SelfMapLogic.Map.Gifts.UserName)) {
			SelfMapLogic.StartNewLobiUser (delegate() {
				m_LabelName.text		= SelfMapLogic.Map.Gifts.UserName; 
				m_Avatar.mainTexture	= GameManager.Instance.UserAvatar; 
			});
		} else {
			m_LabelName.text		= SelfMapLogic.Map.Gifts.UserName;

			if(GameManager.Instance.UserAvatar == null){
				GameManager.Instance.LoadAvatar(delegate() {
					m_Avatar.mainTexture	= GameManager.Instance.UserAvatar; 
				});
			}else{
				m_Avatar.mainTexture	= GameManager.Instance.UserAvatar;
			}
		}
	}

	public void					Out()
	{
		TurnLeft ();
		WalkOut ();
		// The collider is turned off before leaving so the cat cannot be tapped again on its way
		// out.
		collider.enabled	= false;
		transform.localPosition = m_Points [1].localPosition;
		m_Tween = TweenPositionExtend.Begin (gameObject, RUN_TIME, m_Points [0].localPosition);
		m_Tween.eventReceiver = gameObject;
		m_Tween.callWhenFinished = "OnGiftOut";
	}

	public void					Reset()
	{
		DestroyTween ();
		transform.localPosition	= m_Points [0].localPosition;
	}

	#endregion

	#region private

	private void				OnDisable()
	{
		DestroyTween ();
	}

	private void				DestroyTween()
	{
		if (m_Tween != null) {
			m_Tween.enabled		= false;
			Destroy (m_Tween);
		}
	}

	private void				OnGiftCame()
	{
		collider.enabled	= true;
		Stay ();
	}

	private void				OnGiftOut()
	{

	}

	private void				WalkIn()
	{
		m_Anim.Play ("NekoGiftComeIn");
	}

	private void				WalkOut()
	{
		m_Anim.Play ("NekoGiftComeOut");
	}

	private void				Stay()
	{
		m_Anim.Play ("NekoGiftStay");
	}

	private void				TurnRight()
	{
		Vector3 scale	= m_NekoSprite.localScale;
		scale.x			= -1f * Mathf.Abs(scale.x);
		m_NekoSprite.localScale = scale;
	}
	
	private void				TurnLeft()
	{
		Vector3 scale	= m_NekoSprite.localScale;
		scale.x			= 1f * Mathf.Abs(scale.x);
		m_NekoSprite.localScale = scale;
	}

	#endregion
}
