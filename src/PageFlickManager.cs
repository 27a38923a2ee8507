/*
 * Picks the page to snap to after a horizontal drag. A fast flick may skip several pages in the
 * drag direction, and a slow drag snaps to the page nearest the scroll position.
 */
using UnityEngine;

public class PageFlickManager : PageIndexManager
{
    [SerializeField] private float speedStep = 600f;
    [SerializeField] private int maxPageSlideInFlick = 3;
    
    protected override void FastSlide(float speed, Vector3 curPosition)
    {
        // Each speedStep above the threshold adds one page. Example: 1300 over the threshold with
        // step 600 gives level 2.
        int level = (int)((speed - MIN_SPEED_FOR_FAST_DRAG_MODE) / speedStep);
        level = Mathf.Min(level, maxPageSlideInFlick);
        
        int direction = (curPosition.x < mLastLocalPos.x) ? 1 : -1;
        int nextPage = CurrentPage + direction * level;
        
        // The nearest page acts as a floor in the moving direction, so a small level never lands
        // behind the content.
        int nearPage = GetNearPage();
        if (direction > 0)
        {
            if (nextPage < nearPage) nextPage = nearPage;
        }
        else
        {
            if (nextPage > nearPage) nextPage = nearPage;
        }
        
        /// Validation
        if (nextPage >= TotalPage) nextPage = TotalPage - 1;
        if (nextPage < 0) nextPage = 0;
        
        GoTo(nextPage);
    }
    
    protected override void SlowSlide()
    {
        int nearPage = GetNearPage();
        GoTo(nearPage);
        
        return;
    }
    
    private int GetNearPage()
    {
        Vector3 curPosition = moveTarget.localPosition;
        float px = curPosition.x;
        
        /// Find as-is page
        float nearDistance = Mathf.Abs(px + pages[0].transform.localPosition.x);
        int nearIndex = 0;
        
        for (int i = 1; i < TotalPage; i++)
        {
            float tempDist = Mathf.Abs(px + pages[i].transform.localPosition.x);
            if (tempDist < nearDistance)
            {
                nearDistance = tempDist;
                nearIndex = i;
            }
        }
        
        return nearIndex;
    }
}
