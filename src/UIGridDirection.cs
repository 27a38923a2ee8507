using UnityEngine;

/// <summary>
/// A grid that lines its active children up from its origin, one step apart; the step vector
/// gives the direction (downward by default).
/// </summary>
public class UIGridDirection : MonoBehaviour
{
#region Variables

	[SerializeField] private Vector3 m_Step = new Vector3(0f, -120f, 0f);

#endregion

#region Methods

	void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		Transform trans = transform;
		int index = 0;
		for (int i = 0; i < trans.childCount; i++)
		{
			Transform child = trans.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = m_Step * index;
			index++;
		}
	}

#endregion
}
