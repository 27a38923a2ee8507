/*
 * Builds the billing list from BillingLoader's product list. If no products are loaded yet, it
 * requests them first. If that request fails, it hides loading and closes the scene.
 */
using System.Collections;
using UnityEngine;

public class BillingController : SSController {
  [SerializeField]
  private BillingList m_List;

  /// <summary>
  /// Set once the list is built, so later OnSet calls return early. A second build would repeat ids
  /// in BillingList's dictionary, where Add throws.
  /// </summary>
  private bool isSetup;

  public override void OnEnable()
  {
    // The request started in OnSet reports back through these handlers, which OnHide removes
    // again.
    BillingLoader.Instance.onRequestSuccess += OnRequestSuccess;
    BillingLoader.Instance.onRequestFail += OnRequestFail;
  }

  public override void OnHide()
  {
    BillingLoader.Instance.onRequestSuccess -= OnRequestSuccess;
    BillingLoader.Instance.onRequestFail -= OnRequestFail;
  }

  public override void OnSet(object data)
  {
    if (isSetup) { return; }

    if (BillingLoader.Instance.productList == null) {
      SSSceneManager.Instance.ShowLoading(0.5f);
      BillingLoader.Instance.Request();
    } else {
      SetList();
    }
  }

  public override IEnumerator OnStartWithoutSceneManager()
  {
    SetList();
    yield return 0;
  }

  private IEnumerator IESimulate() {
    yield return new WaitForSeconds(1f);
    OnRequestSuccess();
  }

  private void SetList() {
    isSetup = true;

    m_List.Set();
  }

  protected virtual void OnRequestSuccess() {
    SSSceneManager.Instance.HideLoading();
    SetList();
  }

  protected virtual void OnRequestFail() {
    SSSceneManager.Instance.HideLoading();
    SSSceneManager.Instance.Close(false);
  }

  private void OnCloseClick() {
    SSSceneManager.Instance.Close(false);
  }
}
