/*
 * Splits all collection nekos into pages of twelve and hands the page lists to a PageIndexManager,
 * then keeps a "page/total" counter and a sound in step with page changes. The page-change handler
 * is attached only while the object is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
public class SouvenirNekoController : MonoBehaviour {
	const int SOUVENIR_IN_PAGE = 12;
	[SerializeField]
	PageIndexManager pageManager;
	[SerializeField]
	UILabel lblPageCounter;
	void Start(){
		SetPage();
	}

	void OnEnable(){
		if (pageManager != null) {
			pageManager.onPageChange += OnPageChange ;
		}
	}
	void OnDisable(){
		if (pageManager != null) {
			pageManager.onPageChange -= OnPageChange ;
		}
	}

	void SetPage(){
		var nekos = CollectionNeko.GetAll ();
		// The page count rounds up: 25 nekos give 24 / 12 + 1 = 3 pages of 12, 12 and 1; with none
		// it is still one page, whose list stays null.
		var pages = new List<CollectionNekoData>[(nekos.Count - 1) / SOUVENIR_IN_PAGE + 1];
		int counter = 0;
		foreach (var d in nekos) {
			// Nekos fill pages in list order, twelve per page.
			int page = counter / SOUVENIR_IN_PAGE;
			if (pages [page] == null) {
				pages [page] = new List<CollectionNekoData> ();
			}
			pages [page].Add (d);
			counter++;
		}
		pageManager.SetAsync(null,pages);
	}
	void OnPageChange(int page) {
		SoundManager.Instance.PlaySE ("se-btn-note-next");
		// The page index starts at 0, so the first page reads "1/3" for three pages.
		lblPageCounter.text = (page + 1).ToString () + "/" + pageManager.Pages.Count;
	}
}
