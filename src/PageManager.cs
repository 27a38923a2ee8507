/*
 * Implements a horizontal pager: it creates one page object per parameter inside a UIGrid and
 * slides the grid's transform so the chosen page sits at x 0. SetAsync rebuilds every page from a
 * parameter array, and TotalPage is the count of stored parameters. GoToPage clamps an index, then
 * either tweens or snaps the grid there. Press and drag events from pages feed OnPress and OnDrag:
 * drags move the grid directly, and on release the speed or the distance moved decides next,
 * previous or the same page. A finished tween refreshes the index display and tells listeners of
 * any page change.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UIGrid))]
public class PageManager : MonoBehaviour {
  public delegate void OnDragDelegate();
  public delegate void OnPageChangeDelegate(int page);
  public delegate void OnCompleteDelegate();

  [SerializeField] private GameObject pagePrefab;
  public OnPageChangeDelegate onPageChange;
  public OnDragDelegate onDrag;

  /// <summary>
  /// Release speed, in local units per second, at or above which the page turns by drag direction
  /// alone.
  /// </summary>
  protected const float MIN_SPEED_FOR_FAST_DRAG_MODE = 600f;
  protected const float MIN_DISTANCE_FOR_DRAG = 0.03f;

  protected float TIME_CHANGE_PAGE = 0.2f;
  /// <summary>
  /// Multiplying by (1,0,0) keeps only the horizontal part of a drag.
  /// </summary>
  private Vector3 scale = new Vector3(1f, 0f, 0f);
  /// <summary>
  /// Kept index-aligned with pages. Each page's local x gives the grid position that centres that
  /// page.
  /// </summary>
  protected List<Transform> cachePagesTrans;
  protected List<System.Object> pageParams;
  protected List<PageContent> pages;

  protected int curPage;
  /// <summary>
  /// Page last reported to onPageChange; NotifyPageChange only fires when curPage differs from it,
  /// unless forced.
  /// </summary>
  protected int lastPage;
  private bool _isEnable = true;
  protected UIGrid contentTable;
  protected Transform moveTarget;

  protected float lastMouseDown;

  protected Vector3 mLastLocalPos;
  protected Vector3 originPosition;

  protected float uiRootScale;

  protected virtual void Awake() {
    curPage = 0;
    contentTable = GetComponent<UIGrid>();
    // NGUI sorts the grid children by name, so CreatePage's zero-padded suffixes (_000, _001) keep
    // them in creation order.
    contentTable.sorted = true;

    moveTarget = contentTable.transform;
    originPosition = moveTarget.localPosition;

    pages = new List<PageContent>();
    pageParams = new List<System.Object>();
    cachePagesTrans = new List<Transform>();
  }

  private void Update() {
    // Keys A and S also turn pages, subject to the same _isEnable check.
    if (Input.GetKeyDown(KeyCode.A)) {
      PrevPage();
    }

    if (Input.GetKeyDown(KeyCode.S)) {
      NextPage();
    }
  }

  protected virtual void Start() {
    uiRootScale = 1f;
  }

  private void NotifyPageChange(bool force = false) {
    if (force || lastPage != curPage) {
      lastPage = curPage;

      if (onPageChange != null) {
        onPageChange(curPage);
      }
    }
  }

  // Intial configuration for content manager
  public void SetAsync(System.Object[] pageContentParams) {
    SetAsync(null, pageContentParams);
  }

  public void SetAsync(OnCompleteDelegate onComplete, System.Object[] pageContentParams) {
    CoSetData(onComplete, pageContentParams);
  }

  private void CoSetData(OnCompleteDelegate onComplete, System.Object[] pageContentParams) {
    // Move moveTarget out the panel
    moveTarget.localPosition = new Vector3(0, 5000, 0);
    int nPages = pageContentParams == null ? 0 : pageContentParams.Length;
    pageParams.Clear();
    // CreatePages first destroys every existing page, so pages are always rebuilt and never
    // reused.
    CreatePages(nPages);

    // Setup params for each page
    for (int i = 0; i < nPages; i++) {
      pages[i].index = i;
      pages[i].gameObject.SetActive(true);
      System.Object param = pageContentParams[i];
      pages[i].SetAsync(param);
      pageParams.Add(param);
    }

    ResetPosition();
    UpdatePageIndex();
    // Forcing makes listeners hear page 0 even when 0 was the last reported page.
    NotifyPageChange(true);
    if (onComplete != null) {
      onComplete();
    }
  }

  private void CreatePages(int nPages) {
    DeletePages(0, pages.Count);

    pageParams.Clear();

    for (int i = 0; i < nPages; i++) {
      // Create prototype page
      if (i >= pages.Count) {
        PageContent page = CreatePage();
        pages.Add(page);
        cachePagesTrans.Add(page.transform);
      }
    }
  }

  private void DeletePages(int index, int count) {
    // Out-of-range or empty requests return with no change, so deleting from an empty list does
    // nothing.
    bool isOutOfRange = index < 0 ||
        count <= 0 ||
        index > pages.Count - 1 ||
        index + count > pages.Count;

    if (isOutOfRange) { return; }

    for (int i = index; i < index + count; i++) {
      // Unity defers Destroy to the end of the frame. Detaching first takes the page out of the
      // grid now, before the next Reposition.
      pages[i].transform.parent = null;
      Destroy(pages[i].gameObject);
    }
    pages.RemoveRange(index, count);
    cachePagesTrans.RemoveRange(index, count);
  }

  // Clear data and UI
  public void Clear() {
    DeletePages(0, pages.Count);
    pageParams.Clear();
    UpdatePageIndex();
    NotifyPageChange();
  }

  // Move all pages back to first page
  private void ResetPosition() {
    StopTween(moveTarget.gameObject);
    contentTable.Reposition();
    curPage = 0;
    if (curPage < TotalPage) {
      Vector3 position = originPosition;
      // Grid x is minus page 0's local x, so page 0 lands at x 0 while y and z return to the Awake
      // position.
      position.x = -cachePagesTrans[curPage].localPosition.x;
      moveTarget.localPosition = position;
    }
  }

  private PageContent CreatePage() {
    GameObject page = Instantiate(pagePrefab) as GameObject;
    page.transform.parent = contentTable.transform;
    page.transform.localScale = Vector3.one;
    page.transform.localPosition = Vector3.zero;
    page.name = pagePrefab.name + pages.Count.ToString("_000");

    PageContent content = page.GetComponent<PageContent>();
    if (content != null) {
      content.onPress += OnPress;
      content.onDrag += OnDrag;
      return content;
    } else {
      Debug.LogError(
        "Page prefab do not have a 'PageContent' script! " +
        "You must override function 'Set' of this script to setup content of each page.");
      Destroy(page);
    }

    return null;
  }

  /// <summary>
  /// Make content staying on the previous page!
  /// </summary>
  public virtual void PrevPage() {
    if (!_isEnable) {
      return;
    }

    GoToPage(curPage - 1);
  }

  /// <summary>
  /// Make slide go to the next page!
  /// </summary>
  public virtual void NextPage() {
    if (!_isEnable) {
      return;
    }

    GoToPage(curPage + 1);
  }

  /// <summary>
  /// Handles the Next page button click.
  /// </summary>
  private void OnNextButtonClick() {
    if (curPage < TotalPage - 1) {
      NextPage();
    }
  }

  /// <summary>
  /// Handles the Prev page button click.
  /// </summary>
  private void OnPrevButtonClick() {
    if (curPage > 0) {
      PrevPage();
    }
  }

  public virtual void GoToInstantly(int page) {
    // An instant move starts no tween, so no MoveCompleted arrives. The index update and the
    // notification happen here instead.
    GoToPage(page, true);
    UpdatePageIndex();
    NotifyPageChange();
  }

  public virtual void GoTo(int page) {
    GoToPage(page);
  }

  // Make slide go to desired page!
  private void GoToPage(int page, bool isInstantly = false) {
    curPage = MoveToPage(page, isInstantly);
  }

  protected void FixPosition() {
    MoveToPage(curPage, false);
  }

  /// <summary>
  /// Clamps the index to 0 through TotalPage-1; with 3 pages, -2 becomes 0 and 7 becomes 2. With no
  /// pages it yields -1 and returns false.
  /// </summary>
  private bool NormalizePageIndex(int page, out int pageOut) {
    pageOut = page;

    if (page < 0) {
      pageOut = 0;
    }
    if (page >= TotalPage) {
      pageOut = TotalPage - 1;
    }

    if (pageOut >= 0 && pageOut < TotalPage) {
      return true;
    }

    return false;
  }

  private int MoveToPage(int pageIndex, bool isInstantly) {
    int outPageIndex;
    bool isValid = NormalizePageIndex(pageIndex, out outPageIndex);

    if (!isValid) {
      // Reached only when there are no pages: the position is reset and page 0 returned.
      ResetPosition();
      return 0;
    }

    PreMoveToPage(outPageIndex);

    Vector3 position = moveTarget.localPosition;
    position.x = -cachePagesTrans[outPageIndex].localPosition.x;

    if (isInstantly) {
      StopTween(moveTarget.gameObject);
      moveTarget.localPosition = position;
    } else {
      TweenPositionExtend tp = TweenPositionExtend.Begin(
                           moveTarget.gameObject, TIME_CHANGE_PAGE, position);
      tp.method = UITweenerExtend.Method.EaseOutQuad;
      tp.eventReceiver = gameObject;
      // The tween calls MoveCompleted on this object by name, so that method must keep this exact
      // name.
      tp.callWhenFinished = "MoveCompleted";
    }

    return outPageIndex;
  }

  protected virtual void PreMoveToPage(int page) { }

  private void MoveCompleted() {
    UpdatePageIndex();
    NotifyPageChange();
  }

  protected virtual void UpdatePageIndex() { }

  private void StopTween(GameObject obj) {
    UITweenerExtend tp = obj.GetComponent<UITweenerExtend>();
    if (tp != null) {
      tp.enabled = false;
    }
  }

  public int TotalPage {
    get {
      // Counts stored parameters, not page objects.
      return pageParams == null ? 0 : pageParams.Count;
    }
  }

  public void SetEnable(bool isEnable) {
    if (isEnable) {
      // Enabling is refused with one page or none. _isEnable is checked only by PrevPage and
      // NextPage.
      isEnable = TotalPage > 1;
    }
    _isEnable = isEnable;
  }

  public int CurrentPage {
    get {
      return curPage;
    }
  }

  public List<PageContent> Pages {
    get {
      return pages;
    }
  }

  /// <summary>
  /// On press, stops any SpringPosition and records the grid position and real time. On release,
  /// speed is horizontal distance over elapsed time. For example, 120 units in 0.1 s gives 1200,
  /// which is at least 600, so FastSlide turns by direction; slower releases go to SlowSlide.
  /// </summary>
  public void OnPress(bool pressed) {
    if (enabled && NGUITools.GetActive(gameObject) && moveTarget != null) {
      if (pressed) {
        SpringPosition sp = moveTarget.GetComponent<SpringPosition>();
        if (sp != null) sp.enabled = false;

        mLastLocalPos = moveTarget.localPosition;
        lastMouseDown = Time.realtimeSinceStartup;
      } else {
        Vector3 currentMoveTargetPosition = moveTarget.localPosition;
        float time = Time.realtimeSinceStartup - lastMouseDown;
        float distance = Mathf.Abs(mLastLocalPos.x - currentMoveTargetPosition.x);
        float speed = distance / time;

        if (speed >= MIN_SPEED_FOR_FAST_DRAG_MODE) {
          FastSlide(speed, currentMoveTargetPosition);
        } else {
          SlowSlide();
        }
      }
    }
  }

  protected virtual void SlowSlide() {
    if (curPage >= 0 && curPage < TotalPage) {
      Transform pageTrans = cachePagesTrans[curPage];
      Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(pageTrans);

      // The page turns only after moving more than half its width off centre. For a 400-wide page,
      // an offset of -250 goes to the next page, while +150 snaps back.
      float halfWidth = bounds.size.x / 2;
      float pageOffset = pageTrans.localPosition.x + moveTarget.localPosition.x;
      if (Mathf.Abs(pageOffset) > halfWidth) {
        if (pageOffset < 0) {
          NextPage();
        } else {
          PrevPage();
        }
        return;
      }
    }
    FixPosition();
  }

  protected virtual void FastSlide(float speed, Vector3 curPosition) {
    // A smaller x means the content moved left, which selects the next page; no x change leaves
    // the position as it is.
    if (curPosition.x < mLastLocalPos.x) {
      NextPage();
    } else if (curPosition.x > mLastLocalPos.x) {
      PrevPage();
    }
  }

  public void OnDrag(Vector2 delta) {
    delta *= uiRootScale;

    if (enabled && NGUITools.GetActive(gameObject) && moveTarget != null) {
      // Clicks are decided by how far the touch moved, so a drag across a page does not also
      // register as a tap.
      UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

      Vector3 offset = new Vector3(delta.x, delta.y);
      offset.Scale(scale);

      if (offset.x < 0) {
        if (this.PreDrag(SIDE.LEFT, ref offset)) {
          MoveByDrag(offset);
        }
      } else if (offset.x > 0) {
        if (this.PreDrag(SIDE.RIGHT, ref offset)) {
          MoveByDrag(offset);
        }
      }

      if (onDrag != null) {
        onDrag();
      }
    }
  }

  private bool PreDrag(SIDE direction, ref Vector3 offset) {
    OnPreDrag(direction);

    // Dragging right reveals the previous page and dragging left the next one. If that neighbour
    // exists, the drag passes unchanged.
    int neighbourIndex = direction == SIDE.RIGHT ? curPage - 1 : curPage + 1;
    if (neighbourIndex >= 0 && neighbourIndex < TotalPage) { return true; }

    // At the first or last page, movement is allowed only back toward centre and is clipped at
    // offset zero. With pageOffset 30 and offset.x -50, offset becomes -30.
    if (curPage >= 0 && curPage < TotalPage) {
      Transform pageTrans = cachePagesTrans[curPage];
      float pageOffset = pageTrans.localPosition.x + moveTarget.localPosition.x;
      if (pageOffset != 0 && offset.x * pageOffset < 0) {
        if (Mathf.Abs(offset.x) > Mathf.Abs(pageOffset)) {
          offset.x = -pageOffset;
        }
        return true;
      }
    }

    return false;
  }

  protected virtual void OnPreDrag(SIDE side) { }

  private void MoveByDrag(Vector3 offset) {
    // Stops any running page tween so it does not fight the drag.
    StopTween(moveTarget.gameObject);
    moveTarget.localPosition += offset;
  }
}
