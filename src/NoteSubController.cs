/*
 * A base screen for paged note lists. Subclasses supply Data and optionally ItemInPage, and
 * SetPage splits that list into pages for the PageManager whenever the screen is set or started
 * without a scene manager. Awake marks the screen cached and keeps the current BGM. The
 * page-change handler rewrites the n/total label and plays the page sound on every change except
 * the first after each enable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NoteSubController<T> : SSController where T: BasicData
{
	private const int ITEM_IN_PAGE = 4;
	
	[SerializeField] private PageManager m_PageManager;
	[SerializeField] private UILabel m_LabelCount;

	private bool firstChangePage = true;

	public override void Awake()
	{
		BgmType = Bgm.SAME;
		BgmName = string.Empty;
		IsCache = true;
	}
	
	public override void OnSet (object data)
	{
		Set();
	}
	
	public override IEnumerator OnStartWithoutSceneManager ()
	{
		Set();
		yield return 0;
	}
	
	protected virtual void Set()
	{
		SetPage();
	}
	
	public override void OnEnable()
	{
		firstChangePage = true;
			
		m_PageManager.onPageChange += OnPageChange;
	}
	
	public override void OnDisable()
	{
		if (m_PageManager != null)
		{
			m_PageManager.onPageChange -= OnPageChange;
		}
	}
	
	protected virtual List<T> Data()
	{
		return null;
	}

	protected virtual int ItemInPage()
	{
		return ITEM_IN_PAGE;
	}
	
	private void SetPage()
	{
		// The base Data returns null, so a subclass must override it; items.Count is read next.
		List<T> items = Data();
		
		// Ceiling division with at least one slot: 9 items at 4 per page give (8/4)+1 = 3 pages,
		// and an empty list gives (-1/4)+1 = 1 slot left null.
		List<T>[] pages = new List<T>[((items.Count - 1) / ItemInPage()) + 1];
		
		int index = 0;
		foreach (T data in items)
		{			
			// Item index goes on page index / ItemInPage, so pages fill in order and only the last one can
			// be partial.
			int page = index / ItemInPage();
			if (pages[page] == null)
			{
				pages[page] = new List<T>();
			}
			pages[page].Add(data);
			index++;
		}
		
		m_PageManager.SetAsync(OnPagesLoaded, pages);
	}
	
	private void OnPagesLoaded()
	{
	
	}
	
	private void OnPageChange(int page)
	{
		if (!firstChangePage)
		{
			SoundManager.Instance.PlaySE("se-btn-note-next");
		}
		if (firstChangePage)
		{
			firstChangePage = false;
		}

		m_LabelCount.text = (page + 1).ToString() + "/" + m_PageManager.Pages.Count;
	}
}
