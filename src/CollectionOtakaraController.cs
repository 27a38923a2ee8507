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
        var l = CollectionOtakara.GetAll();
        // Same ceiling split at 3 per page: 7 treasures give (6/3)+1 = 3 pages; an empty list
        // leaves a single null page.
        var a = new List<CollectionOtakaraData>[((l.Count - 1) / ITEM_IN_PAGE) + 1];

        var c = 0;
        foreach (var data in l)
        {         
            var i = c / ITEM_IN_PAGE;
            if(a[i] == null)
            {
                a[i] = new List<CollectionOtakaraData>();
            }

            a[i].Add(data);
            c++;
        }

        pageManager.SetAsync(null, a);
    }

    /// <summary>
    /// Unlike the notebook pages, the sound plays on every change, including the first one.
    /// </summary>
    void OnPageChange(int page)
    {
        SoundManager.Instance.PlaySE("se-btn-note-next");

        lblPageCounter.text = (page + 1).ToString()  + "/" + pageManager.Pages.Count;  
    }
}
