using UnityEngine;

/// <summary>
/// The "Tutorial" guide popup. OnSet gets the talk ids of one guide; each tap shows the next
/// line, and the tap after the last one advances the tutorial (the guide state closes this popup).
/// Opened without talks it only closes on a tap.
/// </summary>
public class SSTutorialController : SSController
{
#region Variables

	[SerializeField] private UILabel m_Label;

	private string[] m_Talks;
	private int m_Line;

#endregion

#region Methods
#region Override(SSController)

	public override void Awake()
	{
		BgmType = Bgm.SAME;
		BgmName = string.Empty;
		IsCache = true;
	}

	public override void OnSet(object data)
	{
		m_Talks = data as string[];
		m_Line = 0;
		ShowLine();
	}

#endregion

#region UI Event

	private void OnNextTap()
	{
		SoundManager.Instance.PlaySE("seBtn");
		if (m_Talks == null)
		{
			SSSceneManager.Instance.Close();
			return;
		}

		m_Line++;
		if (m_Line < m_Talks.Length)
		{
			ShowLine();
		}
		else
		{
			SSTutorialManager.Instance.NextState();
		}
	}

#endregion

#region Private

	private void ShowLine()
	{
		if (m_Talks == null)
		{
			m_Label.text = string.Empty;
			return;
		}

		m_Label.text = Tutorial.GetDataById(m_Talks[m_Line]).Text;
	}

#endregion
#endregion
}
