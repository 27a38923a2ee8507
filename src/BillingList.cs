/*
 * Builds one BillingItem row per product in BillingLoader's list, ordered by price, and runs the
 * Google in-app purchase for a tapped row. A tap goes from BillingItem.onBuyTap to Purchase, which
 * shows loading and starts the purchase. The GoogleIABManager events are subscribed only while
 * this component is enabled. They consume a successful purchase or show an alert on failure, and
 * both paths hide loading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[RequireComponent(typeof(UIGrid))]
public class BillingList : MonoBehaviour {
  [SerializeField]
  private GameObject m_PrefabItem;
  [SerializeField]
  private UIGrid m_Grid;

  /// <summary>
  /// Maps product id to its row. Dictionary.Add throws on a repeated id, so Set must run only once
  /// for a given list.
  /// </summary>
  private Dictionary<string, BillingItem> m_Dict = new Dictionary<string, BillingItem>();

  public void Set() {
    if (BillingLoader.Instance == null) {
      Debug.LogError("Billing Loader's instance is null!");
    } else if (BillingLoader.Instance.productList == null) {
      Debug.LogError("ProductList is null!");
    } else {
      Debug.Log("Google In App Purchase: Set List with count = " + 
        BillingLoader.Instance.productList.Count.ToString());

      // Sorts the loader's shared list in place by the integer made from all digit runs of the
      // price text joined together; for example, digits 1 and 99 give 199. A price with no digits,
      // or whose joined digits overflow int, fails TryParse and counts as 0, so it sorts first.
      BillingLoader.Instance.productList.Sort((x, y)=>{
        int priceX = 0;
        string pX = string.Empty;
        pX = string.Join("", System.Text.RegularExpressions.Regex
                              .Matches(x.price, @"\d+")
                              .OfType<System.Text.RegularExpressions.Match>()
                              .Select(m => m.Value)
                              .ToArray());
        int.TryParse(pX, out priceX);

        int priceY = 0;
        pX = string.Join("", System.Text.RegularExpressions.Regex
                              .Matches(y.price, @"\d+")
                              .OfType<System.Text.RegularExpressions.Match>()
                              .Select(m => m.Value)
                              .ToArray());
        int.TryParse(pX, out priceY);

        if (priceX == priceY) {
          return 0;
        } else if (priceX < priceY) {
          return -1;
        } else {
          return 1;
        }
      });

      int index = 0;
      for (int i = 0; i < BillingLoader.Instance.productList.Count; i++) {
        var p = BillingLoader.Instance.productList[i];
        // The row index always equals the position in the sorted list.
        CreateItem(p.productId, p.price, index);
        index++;
      }
    }

    // Reposition runs even when the list could not be built, and lays out whatever rows are
    // already children.
    m_Grid.Reposition();
  }

  private void CreateItem(string id, string price, int index) {
    var obj = Instantiate(m_PrefabItem) as GameObject;
    var trans = obj.transform;
    // The row is parented under this object with its local transform reset, so the grid alone
    // decides where it sits.
    trans.parent = transform;
    trans.localScale = Vector3.one;
    trans.localRotation = Quaternion.identity;
    trans.localPosition = Vector3.zero;

    var item = obj.GetComponent<BillingItem>();
    item.Set(id, price, index);
    item.onBuyTap += OnItemBuyTap;

    m_Dict.Add(id, item);
  }

  #region Google purchase events

  void OnEnable() {
    Prime31.GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
    Prime31.GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
    Prime31.GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
    Prime31.GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
  }

  private void OnDisable()
  {
    // Remove all the event handlers
    Prime31.GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
    Prime31.GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
    Prime31.GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
    Prime31.GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
  }

  protected virtual void purchaseSucceededEvent(Prime31.GooglePurchase purchase)
  {
    // Consumes the product straight after purchase so it can be bought again. The consume result
    // only reaches the two log handlers below.
    Prime31.GoogleIAB.consumeProduct(purchase.productId);
    SSSceneManager.Instance.HideLoading();
  }

  private void purchaseFailedEvent(string error, int response)
  {
    string title = string.Empty;
    string msg = string.Empty;
    // Failures whose message contains "User canceled" skip the alert. Loading is hidden on every
    // failure.
    if (error.Contains("User canceled")) {
    } else {
      msg =  Localization.instance.Get("PURCHASE_GEM_FAIL") + "\n" + response;

      EtceteraAndroid.showAlert(
        title,
        msg,
        "OK"
      );
    }
    
    SSSceneManager.Instance.HideLoading();
  }

  private void consumePurchaseSucceededEvent(Prime31.GooglePurchase purchase)
  {
    Debug.Log("consumePurchaseSucceededEvent: " + purchase.productId);
  }

  private void consumePurchaseFailedEvent(string er)
  {
    Debug.Log("consumePurchaseFailedEvent: " + er);
  }

  #endregion

  private void OnItemBuyTap(BillingItem item) {
    Purchase(item.Id);
  }

  private void Purchase(string id) {
    SSSceneManager.Instance.ShowLoading(0.5f);
    Debug.Log("will purchase product: " + id);
    // When billing is not supported no purchase is started, so no purchase event will follow. The
    // alert is shown and loading hidden here instead.
    if (BillingLoader.billingSupported) {
      Prime31.GoogleIAB.purchaseProduct(id);
    } else {
      string msg =  Localization.instance.Get("PURCHASE_GEM_FAIL");
      EtceteraAndroid.showAlert(
        string.Empty,
        msg,
        "OK"
      );
      SSSceneManager.Instance.HideLoading();
    }
  }

  private IEnumerator IESimulatePurchase(string id) {
    yield return new WaitForSeconds(0.5f);
    SSSceneManager.Instance.HideLoading();
    OnSimulatePurchaseSuccess(id);
  }

  protected virtual void OnSimulatePurchaseSuccess(string id) {
  }
}
