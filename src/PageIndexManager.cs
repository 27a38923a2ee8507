/*
 * Adds page indicator icons and next/prev buttons to PageManager by overriding UpdatePageIndex.
 * Each update keeps one icon per page, gives the current page the on sprite, and shows the buttons
 * according to position. When the page count changes, the icons are laid out at once and again
 * after a fixed-update wait.
 */
using UnityEngine;

public class PageIndexManager : PageManager {
  [SerializeField] private GameObject buttonPrev;
  [SerializeField]  private GameObject buttonNext;

  [SerializeField] private AlignObject pageIndexAliner;
  [SerializeField] private UITable pageIndexsTable;
  [SerializeField] private GameObject pageIndexImagePrefab;
  [SerializeField] private string pageOn = "pager_on";
  [SerializeField] private string pageOff = "pager_off";

  private UIPanel indexPanel;
  private System.Collections.Generic.List<UISprite> pageIcons;
  /// <summary>
  /// Page count at the last layout; a different TotalPage triggers a fresh reposition.
  /// </summary>
  private int lastIndexCount = 0;

  protected override void Awake() {
    base.Awake();
    pageIcons = new System.Collections.Generic.List<UISprite>();

    if (pageIndexsTable != null) {
      indexPanel = UIPanel.Find(pageIndexsTable.transform);
    }
  }

  protected override void UpdatePageIndex() {
    UpdateIndex();
    UpdateButtonNextPrev();

    if (lastIndexCount != TotalPage) {
      RepositionIndexes();

      // Unity cannot start a coroutine on an inactive object, so the delayed pass is skipped then.
      if (this.gameObject.activeInHierarchy) {
        StartCoroutine(DelayReposition());
      }

      this.lastIndexCount = this.TotalPage;
    }
  }

  protected virtual void UpdateIndex() {
    if (pageIndexImagePrefab == null) { return; }

    int i;
    // Icons are reused by index, and new ones are created only for pages past the end of the list.
    for (i = 0; i < TotalPage; i++) {
      // Create prototype page
      if (i >= pageIcons.Count) {
        GameObject page = Instantiate(pageIndexImagePrefab) as GameObject;
        page.name = pageIndexImagePrefab.name + i.ToString("_000");

        // Keeps the prefab's own z and zeroes x and y under the table.
        float z = page.transform.localPosition.z;
        page.transform.parent = pageIndexsTable.transform;
        page.transform.localPosition = new Vector3(0, 0, z);

        pageIcons.Add(page.GetComponent<UISprite>());
      }

      if (i == CurrentPage) {
        pageIcons[i].spriteName = pageOn;
      } else {
        pageIcons[i].spriteName = pageOff;
      }
      pageIcons[i].MakePixelPerfect();

      if (!pageIcons[i].gameObject.activeSelf) {
        pageIcons[i].gameObject.SetActive(true);
      }
    }

    int j;
    // Destroys surplus icons. The j-- after RemoveAt keeps j on the same slot, which now holds the
    // next icon.
    for (j = TotalPage; j < pageIcons.Count; j++) {
      Destroy(pageIcons[j].gameObject);
      pageIcons.RemoveAt(j--);
    }
  }

  System.Collections.IEnumerator DelayReposition() {
    yield return new WaitForFixedUpdate();
    RepositionIndexes();
    if (indexPanel) {
      indexPanel.Refresh();
    }
  }

  void RepositionIndexes() {
    if (pageIndexsTable) {
      pageIndexsTable.Reposition();
    }

    if (pageIndexAliner) {
      pageIndexAliner.Reposition();
    }
  }

  protected virtual void UpdateButtonNextPrev() {
    if (buttonNext != null) {
      // With 3 pages, Next shows on pages 0 and 1 and Prev on pages 1 and 2.
      buttonNext.SetActive(CurrentPage < TotalPage - 1);
    }

    if (buttonPrev != null) {
      buttonPrev.SetActive(CurrentPage > 0);
    }
  }
}
