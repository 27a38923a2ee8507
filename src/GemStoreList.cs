/*
 * Handles completed gem purchases by adding the product's gem amount to the player, saving, and
 * showing a popup. Real store purchases and simulated ones both end in OnGetGem. A real purchase
 * first writes the Pending mark under the product id, and OnGetGem overwrites it only after the
 * gems are added and the game is saved.
 */
using UnityEngine;
using Prime31;

public class GemStoreList : BillingList
{
#region Constants

    public const string PENDING = "Pending";

#endregion

#region Variables

    static private GemStoreList _instance;

#endregion

#region Properties

    static public GemStoreList Instance
    {
        get
        {
            return _instance;
        }
    }

#endregion

#region Methods

    void Awake()
    {
        // Instance always points at the most recently awakened list, so only one should exist at a
        // time.
        _instance = this;
    }

#region Override(billing list)

    override protected void purchaseSucceededEvent(GooglePurchase purchase)
    {
        // The mark is written before any gems are granted.
        PlayerPrefs.SetString(purchase.productId, PENDING);

        string id = purchase.productId;
        OnGetGem(id);

        base.purchaseSucceededEvent(purchase);
    }

    override protected void OnSimulatePurchaseSuccess(string id)
    {
        // Simulated purchases grant gems directly and never write the Pending mark.
        OnGetGem(id);
    }

    private void OnGetGem(string id)
    {
        GemStoreData data = GemStore.GetDataById(id);
        int value = data.Gem;
        
        SelfCommonLogic.UpdateGem(value);
        GameManager.Instance.Save();

        // This overwrites the Pending mark only after UpdateGem and Save have run.
        PlayerPrefs.SetString(id, string.Empty);
        
        PopUp.NotifyGetGem(Global.L("you got gems", value));
    }

#endregion

#endregion
}
