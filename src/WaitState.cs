using System.Collections;
using UnityEngine;

/// <summary>
/// Waits for the player to touch the object named ObjectName: points the guide arrow at it and
/// passes its NGUI click and press to OnClick and OnPress. Both do nothing here; a subclass
/// decides which one advances.
/// </summary>
public abstract class WaitState : SSTutorialState
{
#region Variables

	private Relay m_Relay;

#endregion

#region Properties

	public string Target
	{
		get
		{
			return ObjectName();
		}
	}

#endregion

#region Methods

	public override void Set(GameObject host, object data = null)
	{
		StartCoroutine(IERun());
	}

	protected abstract string ObjectName();

	protected virtual void OnClick()
	{
	}

	protected virtual void OnPress(bool isPressed)
	{
	}

	/// <summary>
	/// Waits until the target exists (its scene may still be opening).
	/// </summary>
	protected virtual IEnumerator IERun()
	{
		GameObject target = null;
		while ((target = GameObject.Find(ObjectName())) == null)
		{
			yield return null;
		}

		m_Relay = target.AddComponent<Relay>();
		m_Relay.m_State = this;
		SSTutorialManager.Instance.ShowArrow(target.transform.parent, target);
	}

	void OnDestroy()
	{
		if (m_Relay != null) Destroy(m_Relay);
	}

	/// <summary>
	/// Sits on the target and receives NGUI's messages next to the target's own handlers.
	/// </summary>
	private class Relay : MonoBehaviour
	{
		public WaitState m_State;

		void OnClick()
		{
			if (m_State != null) m_State.OnClick();
		}

		void OnPress(bool isPressed)
		{
			if (m_State != null) m_State.OnPress(isPressed);
		}
	}

#endregion
}
