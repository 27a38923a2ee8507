/*
 * Paged content holding treasure cards. Each time the paging base calls Set, it destroys the cards
 * of the previous page, builds one Otakara card per entry of the List<CollectionOtakaraData>
 * passed as pageParam, and then lays them out on the grid. Each card reads its own saved progress
 * when it is built, so revisiting a page shows current counts.
 */
using UnityEngine;
using System.Collections.Generic;

public class OtakaraPage : PageContent
{
    [SerializeField] private GameObject m_OtakaraPrefab;
    [SerializeField] private UIGrid m_Grid;
    [SerializeField] private Transform m_Container;
    
    private List<Otakara> m_List = new List<Otakara>();
    public List<Otakara> OtakaraList {get{return m_List;}}
    
    protected override bool Set()
    {
        //Destroy other pages
        foreach (Otakara item in m_List)
        {
            // Detaching before the deferred Destroy keeps the old cards out of the container when
            // the grid is repositioned below.
            item.transform.parent = null;
            Destroy(item.gameObject);
        }
        m_List.Clear();
        
        //Create specified content
        List<CollectionOtakaraData> otakaraList = (List<CollectionOtakaraData>)pageParam;
        if (otakaraList != null)
        {
            foreach (var otakaraData in otakaraList)
            {
                CreateOtakara(otakaraData);
            }
        }
        
        SetupItems();
        RepositionNow();
        
        return true;
    }
    
    public void RepositionNow()
    {
        m_Grid.Reposition();
    }

    private Otakara CreateOtakara(CollectionOtakaraData otakaraData)
    {
        GameObject go = Instantiate(m_OtakaraPrefab) as GameObject;
        // The object name carries the treasure id, e.g. CollectionOtakara12 for id 12.
        go.name = "CollectionOtakara" + otakaraData.Id.ToString();
        Otakara item = go.GetComponent<Otakara>();
        
        item.Set(otakaraData);        
        
        go.transform.parent = m_Container;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        
        m_List.Add(item);
        
        return item;
    }
}
