using UnityEngine;

/// <summary>
/// Sizes of the UI root next to NGUI's UIRoot. The layout is made for 640x960 logical units and
/// is shown whole, scaled to fit the screen: the full layout width in pixels can be narrower than
/// the visible screen width (a wide screen) but never wider.
/// </summary>
public class SSRootScale : MonoBehaviour
{
#region Variables

	[SerializeField] private float m_LogicWidth = 640f;
	[SerializeField] private float m_LogicHeight = 960f;

#endregion

#region Methods

	/// <summary>
	/// Pixels per logical unit.
	/// </summary>
	internal float Scale()
	{
		return Mathf.Min(UnityEngine.Screen.width / m_LogicWidth, UnityEngine.Screen.height / m_LogicHeight);
	}

	public float FullLogicWidth()
	{
		return m_LogicWidth;
	}

	public float FullRealWidth()
	{
		return m_LogicWidth * Scale();
	}

	public float VisibleRealWidth()
	{
		return UnityEngine.Screen.width;
	}

#endregion
}
