using System.Collections;
using UnityEngine;

/// <summary>
/// Counts m_Time down by one each second and shows it through SetText until it reaches zero.
/// </summary>
public class AutoCountDown : MonoBehaviour
{
#region Variables

	[SerializeField] protected UILabel m_Label;
	protected int m_Time;

#endregion

#region Methods

	public void Set(int seconds)
	{
		StopAllCoroutines();
		m_Time = seconds;
		SetText();
		// A coroutine stops with the object, so the count pauses while it is inactive.
		if (gameObject.activeInHierarchy) StartCoroutine(IECountDown());
	}

	IEnumerator IECountDown()
	{
		while (m_Time > 0)
		{
			yield return new WaitForSeconds(1f);
			m_Time--;
			SetText();
		}
	}

	protected virtual void SetText()
	{
		m_Label.text = m_Time.ToString();
	}

#endregion
}
