/*
 * Splits every treasure record from CollectionOtakara.GetAll into pages of three and hands them to
 * the page manager, then keeps the page counter label in step with it. Start builds the pages
 * once, while the page-change handler, attached only while enabled, plays the page sound and
 * rewrites the label on each change.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionOtakaraController : MonoBehaviour
{
    const int ITEM_IN_PAGE = 3;
    [SerializeField] private PageIndexManager pageManager;
    [SerializeField] private UILabel lblPageCounter;

    void Start()
    {
        SetPage();
    }

    void OnEnable()
    {
        if(pageManager != null)
        {
            pageManager.onPageChange += OnPageChange;
        }
    }

    void OnDisable()
    {
        if(pageManager != null)
        {
            pageManager.onPageChange -= OnPageChange;
        }
    }

    void SetPage()
    {
        var treasures = CollectionOtakara.GetAll();
        // Ceiling division: 7 treasures give (6/3)+1 = 3 pages, the last holding one item.
        var pages = new List<CollectionOtakaraData>[((treasures.Count - 1) / ITEM_IN_PAGE) + 1];

        var count = 0;
        foreach (var data in treasures)
        {         
            var page = count / ITEM_IN_PAGE;
            if(pages[page] == null)
            {
                pages[page] = new List<CollectionOtakaraData>();
            }

            pages[page].Add(data);
            count++;
        }

        pageManager.SetAsync(null, pages);
    }

    void OnPageChange(int page)
    {
        SoundManager.Instance.PlaySE("se-btn-note-next");

        lblPageCounter.text = (page + 1).ToString()  + "/" + pageManager.Pages.Count;  
    }
}
