using UnityEngine;

/// <summary>
/// Moves the local position along a Catmull-Rom curve. The first and last slots of the path are
/// control points and are computed here (callers leave them zero), so the curve runs from the
/// second point to the second to last.
/// </summary>
public class TweenPositionPath : UITweenerExtend
{
	Vector3[] m_Path;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (m_Path == null || m_Path.Length < 4) return;
		transform.localPosition = PointOnPath(m_Path, factor);
	}

	/// <summary>
	/// steeperCurves is the last flag: it sharpens the EaseIn/EaseOut/EaseInOut methods only.
	/// </summary>
	public static TweenPositionPath Begin(GameObject go, float duration, Vector3[] path,
		GameObject eventReceiver, string callWhenFinished, UITweenerExtend.Method method, bool steeperCurves = false)
	{
		TweenPositionPath comp = UITweenerExtend.Begin<TweenPositionPath>(go, duration);
		comp.m_Path = ControlPath(path);
		comp.method = method;
		comp.steeperCurves = steeperCurves;
		comp.eventReceiver = eventReceiver;
		comp.callWhenFinished = callWhenFinished;

		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	static Vector3[] ControlPath(Vector3[] path)
	{
		Vector3[] p = (Vector3[])path.Clone();
		int n = p.Length;
		if (n >= 4)
		{
			// Mirrors the neighbour through the end point, so the curve leaves and arrives straight.
			p[0] = p[1] * 2f - p[2];
			p[n - 1] = p[n - 2] * 2f - p[n - 3];
		}
		return p;
	}

	static Vector3 PointOnPath(Vector3[] p, float t)
	{
		int segments = p.Length - 3;
		int i = Mathf.Min(Mathf.FloorToInt(t * segments), segments - 1);
		if (i < 0) i = 0;
		float u = t * segments - i;

		Vector3 a = p[i], b = p[i + 1], c = p[i + 2], d = p[i + 3];
		return 0.5f * ((2f * b) + (-a + c) * u + (2f * a - 5f * b + 4f * c - d) * u * u + (-a + 3f * b - 3f * c + d) * u * u * u);
	}
}
