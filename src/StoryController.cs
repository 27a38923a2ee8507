/*
 * Plays the story as a slideshow of preloaded textures. Each Next fades the new page in over the
 * previous one. onFinishStory runs after the last page, on skip, or when an animation end is
 * reported. StoryData gives the page range; OnSet loads those textures into m_Textures, m_CurIndex
 * tracks the page shown and m_MaxIndex the last page.
 */
using UnityEngine;
using System.Collections;

public class StoryData
{
	public int IndexFrom;
	public int IndexTo;
	public StoryData(int f, int t) { IndexFrom = f; IndexTo = t; }
}

public class StoryController : SSController
{
	public delegate void OnFinishStoryDelegate();
	public OnFinishStoryDelegate onFinishStory;

	[SerializeField] private UITexture m_Now;
	[SerializeField] private UITexture m_Prepare;
	[SerializeField] private GameObject m_ButtonNext;

	private int m_CurIndex = -1;
	private int m_MaxIndex;
	/// <summary>
	/// IndexTo must stay below 200; a higher value makes the loading loop throw
	/// IndexOutOfRangeException.
	/// </summary>
	private Texture2D[] m_Textures = new Texture2D[200];

	public override void Awake()
	{
		BgmType     = Bgm.PLAY;
		BgmName     = "bgmOp";
		IsCache     = false;
	}

	public override void OnSet(object data)
	{
		m_CurIndex  = -1;
		m_MaxIndex  = 15;
		if (data != null)
		{
			StoryData info = (StoryData)data;
			// For example, StoryData(0, 3) sets m_CurIndex to -1 and loads slots 0 to 3 from story
			// ids 1 to 4. OnSet shows slot 0, three taps reach slot 3, and the fourth tap ends the
			// story.
			m_CurIndex = info.IndexFrom - 1;
			m_MaxIndex = info.IndexTo;
			int from = m_CurIndex < 0 ? 0 : m_CurIndex;
			for (int i = from; i <= m_MaxIndex; i++)
			{
				m_Textures[i] = Resources.Load(Global.StoryTextureNameById((i + 1).ToString())) as Texture2D;
			}
		}
		Next();
	}

	public override IEnumerator OnStartWithoutSceneManager()
	{
		OnSet(null);
		yield return 0;
	}

	private void OnSkipTap()
	{
		if (onFinishStory != null) onFinishStory();
	}

	public void OnStoryAnimationEnd()
	{
		if (onFinishStory != null) onFinishStory();
	}

	public void OnNextTap()
	{
		SoundManager.Instance.PlaySE("seBtn", 1.0f);
		Next();
	}

	private void Next()
	{
		if (m_CurIndex == m_MaxIndex)
		{
			StartCoroutine(IEEnd());
		}
		else
		{
			StartCoroutine(IENext());
		}
	}

	private IEnumerator IEEnd()
	{
		m_ButtonNext.SetActive(false);
		TweenAlpha.Begin(m_Now.gameObject, 1.0f, 0.0f);
		yield return new WaitForSeconds(1.0f);
		if (onFinishStory != null) onFinishStory();
	}

	private IEnumerator IENext()
	{
		m_ButtonNext.SetActive(false);

		// On the first page there is no previous texture to fade out.
		if (m_CurIndex >= 0)
		{
			m_Prepare.mainTexture = m_Textures[m_CurIndex];
			m_Prepare.MakePixelPerfect();
			m_Prepare.alpha = 1.0f;
			TweenAlpha.Begin(m_Prepare.gameObject, 2.0f, 0.0f);
		}

		m_Now.mainTexture = m_Textures[m_CurIndex + 1];
		m_Now.MakePixelPerfect();
		m_Now.alpha = 0.0f;
		yield return new WaitForSeconds(1.0f);

		TweenAlpha.Begin(m_Now.gameObject, 1.0f, 1.0f);
		yield return new WaitForSeconds(1.0f);

		// m_CurIndex advances only after both waits, and the next button stays hidden until then,
		// so a tap can't start another page during a fade.
		m_CurIndex++;
		m_ButtonNext.SetActive(true);
	}

	public override void OnDisable()
	{
		m_Prepare.mainTexture = null;
		m_Now.mainTexture = null;
		// Drops the texture references before calling UnloadResources, so this controller no
		// longer holds the story images.
		System.Array.Clear(m_Textures, 0, m_Textures.Length);
		GameManager.Instance.UnloadResources();
	}
}
