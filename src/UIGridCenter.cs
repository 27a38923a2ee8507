using UnityEngine;

/// <summary>
/// A one-row grid whose row is centred on its own origin: with 3 items of width 200 they sit at
/// -200, 0 and 200. Only active children count.
/// </summary>
public class UIGridCenter : MonoBehaviour
{
#region Variables

	[SerializeField] private float m_CellWidth = 200f;

	public bool repositionNow = false;

#endregion

#region Methods

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		Transform trans = transform;
		int count = 0;
		for (int i = 0; i < trans.childCount; i++)
		{
			if (trans.GetChild(i).gameObject.activeSelf) count++;
		}

		float x = -(count - 1) * m_CellWidth * 0.5f;
		for (int i = 0; i < trans.childCount; i++)
		{
			Transform child = trans.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(x, 0f, child.localPosition.z);
			x += m_CellWidth;
		}
	}

#endregion
}
