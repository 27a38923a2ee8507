/*
 * Base for one page of paged content. It relays press and drag events from itself and from child
 * PageItem components to the onPress and onDrag delegates, and holds a parameter passed in through
 * SetAsync.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PageContent : MonoBehaviour
{
	public delegate void OnPressDelegate(bool pressed);
    public delegate void OnDragDelegate(Vector2 delta);
    
    public OnPressDelegate              onPress     = null;
    public OnDragDelegate               onDrag      = null;
    
    [HideInInspector]
    public int                          index       = 0;
    
    protected object                    pageParam   = null;

    
    void OnPress (bool pressed)
    {
        if (onPress != null)
            onPress(pressed);
    }
    

    void OnDrag (Vector2 delta)
    {
        if (onDrag != null)
            onDrag(delta);
    }
    
    protected void SetupItems()
    {
        // Finds PageItem components on this object and its active descendants, so items added
        // later need another call.
        PageItem[] items = GetComponentsInChildren<PageItem>();
        
        foreach (PageItem item in items)
        {
            // Removed first, so calling Set more than once keeps one subscription per item.
            item.onPress -= OnPress;
            item.onPress += OnPress;
            item.onDrag -= OnDrag;
            item.onDrag += OnDrag;
        }
    }
    
    public void SetAsync(object pageParam)
    {
        this.pageParam = pageParam;
        Set();
    }

    /// <summary>
    /// SetAsync stores pageParam before calling this, so overrides can read it. The base version
    /// only wires item events and returns false.
    /// </summary>
    protected virtual bool Set()
    {
        SetupItems();
        
        return false;
    }
    
    protected virtual IEnumerator CoSet()
    {
        yield return null;
    }
    
    public void ResetCache()
    {
        // Only drops the stored parameter; item subscriptions and delegates stay in place.
        pageParam = null;
    }
}
