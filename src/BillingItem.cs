/*
 * Represents one product row: Set stores the product id and shows its price text, and a buy click
 * hands the row itself to the onBuyTap subscribers.
 */
using UnityEngine;

public class BillingItem : MonoBehaviour {
  public delegate void OnBuyTapDelegate(BillingItem item);

  public OnBuyTapDelegate onBuyTap;

  [SerializeField]
  protected GameObject m_Discount;
  [SerializeField]
  protected UISprite m_SpriteIcon;
  [SerializeField]
  protected UISprite m_SpriteDiscount;
  [SerializeField]
  protected UILabel m_LabelGem;
  [SerializeField]
  protected UILabel m_LabelUnit;
  [SerializeField]
  protected UILabel m_LabelPrice;

  public string Id { get; protected set; }

  public virtual void Set(string id, string price, int index) {
    Id = id;
    m_LabelPrice.text = price;
  }

  /// <summary>
  /// Without a subscriber the click does nothing.
  /// </summary>
  public void OnBuyClick() {
    if (onBuyTap != null) {
      onBuyTap(this);
    }
  }
}
