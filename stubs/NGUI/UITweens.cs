// Stand-in for NGUI (UI toolkit, 3.x): tweens that run on the frame loop, set their value and report the end through onFinished and eventReceiver; EventDelegate; RealTime.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

	public Method method = Method.Linear;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public GameObject eventReceiver;
	public string callWhenFinished;
	private float m_Factor;

	protected abstract void OnUpdate(float factor, bool isFinished);

	protected void Update()
	{
		float dt = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		m_Factor = duration > 0f ? Mathf.Clamp01(m_Factor + dt / duration) : 1f;
		float f = m_Factor;
		switch (method)
		{
			case Method.EaseIn: f = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - f)); break;
			case Method.EaseOut: f = Mathf.Sin(0.5f * Mathf.PI * f); break;
			case Method.EaseInOut: f = f - Mathf.Sin(2f * Mathf.PI * f) / (2f * Mathf.PI); break;
		}
		bool done = m_Factor >= 1f;
		OnUpdate(f, done);
		if (!done) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T t = go.GetComponent<T>();
		if (t == null) t = go.AddComponent<T>();
		t.m_Factor = 0f;
		t.duration = duration;
		t.eventReceiver = null;
		t.callWhenFinished = null;
		t.enabled = true;
		return t;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from + (to - from) * factor;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition t = Begin<TweenPosition>(go, duration);
		t.from = go.transform.localPosition;
		t.to = pos;
		return t;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIRect r = GetComponent<UIRect>();
		if (r != null) r.alpha = from + (to - from) * factor;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha t = Begin<TweenAlpha>(go, duration);
		UIRect r = go.GetComponent<UIRect>();
		t.from = r != null ? r.alpha : 1f;
		t.to = alpha;
		return t;
	}
}

public class TweenWidth : UITweener
{
	public int from = 100;
	public int to = 100;
	private UIWidget m_Widget;

	public int value
	{
		get { return Widget.width; }
		set { Widget.width = value; }
	}

	private UIWidget Widget
	{
		get
		{
			if (m_Widget == null) m_Widget = GetComponent<UIWidget>();
			return m_Widget;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.RoundToInt(from + (to - from) * factor);
	}

	public static TweenWidth Begin(UIWidget widget, float duration, int width)
	{
		TweenWidth t = Begin<TweenWidth>(widget.gameObject, duration);
		t.m_Widget = widget;
		t.from = widget.width;
		t.to = width;
		return t;
	}
}

public class SpringPosition : MonoBehaviour { }

public class EventDelegate
{
	public delegate void Callback();

	private Callback m_Callback;

	public EventDelegate(Callback call) { m_Callback = call; }

	public void Execute()
	{
		if (m_Callback != null) m_Callback();
	}

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return;
		foreach (EventDelegate d in list)
			if (d != null && d.m_Callback == callback) return;
		list.Add(new EventDelegate(callback));
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
			if (d != null) d.Execute();
	}
}

public static class RealTime
{
	public static float time { get { return Time.time; } }
	public static float deltaTime { get { return Time.deltaTime; } }
}
