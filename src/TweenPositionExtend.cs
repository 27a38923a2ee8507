using UnityEngine;

/// <summary>
/// NGUI's TweenPosition on UITweenerExtend: moves the local position from 'from' to 'to'.
/// </summary>
public class TweenPositionExtend : UITweenerExtend
{
	public Vector3 from;
	public Vector3 to;

	Transform m_Trans;

	public Transform cachedTransform { get { if (m_Trans == null) m_Trans = transform; return m_Trans; } }

	public Vector3 value
	{
		get { return cachedTransform.localPosition; }
		set { cachedTransform.localPosition = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}

	/// <summary>
	/// Starts from the current local position. Receiver and easing are set by the caller afterwards,
	/// because Begin<T> resets them.
	/// </summary>
	public static TweenPositionExtend Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPositionExtend comp = UITweenerExtend.Begin<TweenPositionExtend>(go, duration);
		comp.from = comp.value;
		comp.to = pos;

		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	public override void SetStartToCurrentValue() { from = value; }

	public override void SetEndToCurrentValue() { to = value; }
}
