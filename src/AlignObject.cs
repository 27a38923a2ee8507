/*
 * Moves the target so the bounds of the NGUI widgets under it sit at the chosen pivot, plus an
 * offset. Reposition does the work, and Update and OnEnable call it while auto is set, in the
 * editor as well as in play mode. The last bounds and pivot are cached, so the position is only
 * rewritten when either changes or before the first alignment. Frozen axes keep the target's
 * current local value.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class AlignObject : MonoBehaviour
{
	[SerializeField] private Transform target;
    [SerializeField] private UIWidget.Pivot pivot = UIWidget.Pivot.Center;
    [SerializeField] private Vector3 offset = Vector3.zero;
    /// <summary>
    /// A set axis keeps the target's current local value instead of the aligned one.
    /// </summary>
    [SerializeField] private Freeze freeze;
    [SerializeField] private bool auto = true;
    /// <summary>
    /// When set, the component destroys itself at the end of the first Reposition call.
    /// </summary>
    [SerializeField] private bool runOnlyOnce = false;
    
    [Serializable]
    public class Freeze
    {
        public bool x = false;
        public bool y = false;
    }
    
    
	Vector3 originPosition;
    Bounds lastBound;
    bool isAligned = false;
    UIWidget.Pivot lastPivot;
    bool isInited = false;
    
	void Awake()
	{
		Init();
	}
	
	void Init()
	{
        originPosition = target.localPosition;
        // A zero-size start value for the cache. isAligned is still false here, so the first
        // Reposition aligns even if the real bounds match this.
        lastBound = new Bounds(Vector3.zero, Vector3.zero);
        
		isInited = true;
	}

	void Update()
	{
        if (auto == true)
            Reposition();
	}
    
    void OnEnable()
    {
        if (auto == true)
            Reposition();
    }
    
    public void Reposition()
    {
        if (!isInited)
            Init();
        
        // Read again on every call, so z and the frozen axes follow where the target is now, not
        // where it was at Awake.
        originPosition = target.localPosition;
        
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(target);
        
        if (lastBound != bounds || lastPivot != pivot || !isAligned)
        {
            Vector3 center = -bounds.center;
            Vector3 localPosition = center;
            
            switch (pivot)
            {
                case UIWidget.Pivot.Center:      localPosition = center;
                        break;
                        
                // Example: bounds center (10, 20) and size (40, 60) give center (-10, -20), and
                // Top sets y to -20 - 30 = -50. With unit scale, the top edge at 20 + 30 = 50 then
                // lands on y 0 of the parent.
                case UIWidget.Pivot.Top:         localPosition.y = center.y - bounds.size.y/2f;
                        break;
                        
                case UIWidget.Pivot.Bottom:      localPosition.y = center.y + bounds.size.y/2f;
                        break;
                        
                case UIWidget.Pivot.Left:        localPosition.x = center.x + bounds.size.x/2f;
                        break;
                        
                case UIWidget.Pivot.Right:       localPosition.x = center.x - bounds.size.x/2f;
                        break;
                        
                case UIWidget.Pivot.TopLeft:        localPosition.y = center.y - bounds.size.y/2f;
                                                    localPosition.x = center.x + bounds.size.x/2f;
                        break;
                        
                case UIWidget.Pivot.TopRight:       localPosition.y = center.y - bounds.size.y/2f;
                                                    localPosition.x = center.x - bounds.size.x/2f;
                        break;
                        
                case UIWidget.Pivot.BottomLeft:        localPosition.y = center.y + bounds.size.y/2f;
                                                    localPosition.x = center.x + bounds.size.x/2f;
                        break;
                        
                case UIWidget.Pivot.BottomRight:       localPosition.y = center.y + bounds.size.y/2f;
                                                    localPosition.x = center.x - bounds.size.x/2f;
                        break;
            }
            
            localPosition.z = originPosition.z;
            localPosition += offset;
            if (freeze.x) localPosition.x = originPosition.x;
            if (freeze.y) localPosition.y = originPosition.y;
            target.localPosition = localPosition;
            
            isAligned = true;
            lastPivot = pivot;
            lastBound = bounds;
        }
        
        if (runOnlyOnce == true)
        {
            GameObject.Destroy(this);
        }
	}
}
