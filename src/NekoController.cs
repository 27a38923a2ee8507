/*
 * Drives a wandering cat sprite on the map. PlayAnim starts a self-repeating coroutine that picks
 * a random target inside the rectangle spanned by the two cat points, tweens there at a speed that
 * rises during fever, then stays or digs before starting again. StopAnim removes the tween and all
 * coroutines, and Lock only blocks new PlayAnim calls. Update sets the sprite depth from its z
 * position so it draws behind or in front relative to the car points.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NekoController : MonoBehaviour
{
	#region Constants

	private const float 	NEKO_TIME 		    = 2f;
	private const float 	NEKO_SPEED			= 225f;
	private const float 	NEKO_TIME_FEVER 	= 0.5f;
	private const float 	NEKO_SPEED_FEVER	= 900f;

	#endregion

	#region Editor

	[SerializeField]
	private Transform 		m_PointStart;

	[SerializeField]
	private Transform[]		m_PointsCar;

	[SerializeField]
	private Transform[]		m_PointsNeko;

	[SerializeField]
	private Transform		m_Transform;

	[SerializeField]
	private Transform		m_LobiUser;

	[SerializeField]
	private Animator		m_Anim;

	[SerializeField]
	private UISprite		m_NekoSprite;

	#endregion

	#region Member

	private TweenPosition	m_TweenPos;
	/// <summary>
	/// Checked only in PlayAnim, so locking does not stop a cycle that is already running.
	/// </summary>
	private bool			m_IsLock = false;

	#endregion

	#region public

	// ロックすると制御が Stay状態のまま固定される
	public void							Lock()
	{
		m_IsLock = true;
	}

	// ロックを解除する
	public void							Unlock()
	{
		m_IsLock = false;
	}

	// アニメーション開始
	public void 						PlayAnim()
	{
		if(m_IsLock){
			return;
		}
		TurnLeft();
		StartCoroutine (IENextAnim ());
	}

	// アニメーションストップ
	public void							StopAnim()
	{
		if(m_TweenPos != null){
			Destroy(m_TweenPos);
		}
		StopAllCoroutines ();
	}

	// 初期位置にリセットする
	public void							ResetPos()
	{
		transform.localPosition = m_PointStart.localPosition;
	}

	// 望遠鏡で覗く
	public void 						PlayTelescope()
	{
		m_Anim.Play ("Stay1");
	}

	// ポチポチする
	public void							PlayPocPoc()
	{
		m_Anim.Play ("PocPoc");
	}

	// みためフリー状態に
	public void							PlayFree()
	{
		m_Anim.Play ("Free");
	}

	// ごはんを食べる
	public void							PlayTakeFood()
	{
		m_Anim.Play ("TakeFood");
	}

	#endregion

	#region private

	private IEnumerator					IENextAnim()
	{
		Vector3 n0 = m_PointsNeko [0].localPosition;
		Vector3 n1 = m_PointsNeko [1].localPosition;
		Vector3 c0 = m_PointsCar [0].localPosition;
		Vector3 c1 = m_PointsCar [1].localPosition;
		bool isCut = true;
		Vector3 point = Vector3.zero;
		Vector3 start = Vector3.zero;
		// Targets are resampled until the straight path from the current position does not cross
		// the segment between the two car points.
		while (isCut) {
			float x		= Random.Range (n0.x, n1.x);
			float z		= Random.Range (n0.z, n1.z);
			float y		= n0.y;
			point = new Vector3 (x, y, z);

			start = transform.localPosition;

			isCut = SSMath.IntersectionSegments (start, point, c0, c1);
		}

		if (point.z < start.z)
		{
			WalkToNear();
		}
		else
		{
			WalkToFar();
		}

		float distance	= Vector3.Distance(start, point);
		// Duration keeps the speed constant: 450 units at 225 per second gives a 2 second tween,
		// or 0.5 seconds at the fever speed of 900.
		float time		= distance / NekoSpeed ();

		m_TweenPos = TweenPosition.Begin (gameObject, time, point);
		yield return new WaitForSeconds (time);

		int rand	= Random.Range (0, 2);

		if (rand == 0) {
			Stay ();
		} else if (rand == 1) {
			Dig ();
		}
		yield return new WaitForSeconds (NekoTime ());

		// Each cycle starts a fresh coroutine instead of looping, and StopAllCoroutines in
		// StopAnim ends the chain.
		StartCoroutine (IENextAnim ());
	}

	private void						Stay()
	{
		// The upper bound is exclusive, so one of Stay1 to Stay4 is played.
		int rand	= Random.Range (1, 5);

		m_Anim.Play ("Stay" + rand);
	}

	private void						WalkToNear()
	{
		m_Anim.Play ("WalkToNear");
	}

	private void						WalkToFar()
	{
		m_Anim.Play ("WalkToFar");
	}

	private void						Dig()
	{
		m_Anim.Play ("Dig");
	}

	private void						TurnRight()
	{
		Vector3 scale	= transform.localScale;
		scale.x			= -1f * Mathf.Abs(scale.x);
		transform.localScale = scale;
	}

	private void						TurnLeft()
	{
		Vector3 scale	= transform.localScale;
		scale.x			= 1f * Mathf.Abs(scale.x);
		transform.localScale = scale;
	}

	private void						Update()
	{
		// Past the first car point's z the sprite draws at depth -1, between that and z -136 at
		// depth 1, and below -136 at depth 3.
		if (m_Transform.localPosition.z > m_PointsCar [0].localPosition.z)
		{
			m_NekoSprite.depth = -1;
		}
		else if (m_Transform.localPosition.z > -136f)
		{
			m_NekoSprite.depth = 1;
		}
		else
		{
			m_NekoSprite.depth = 3;
		}

	}

	#endregion

	#region speed

	private float			NekoTime()
	{
		if(SelfMoveLogic.IsFeverNow())
		{
			return NEKO_TIME_FEVER;
		}
		return NEKO_TIME;
	}

	private float			NekoSpeed()
	{
		if(SelfMoveLogic.IsFeverNow())
		{
			return NEKO_SPEED_FEVER;
		}
		return NEKO_SPEED;
	}

	#endregion
}
