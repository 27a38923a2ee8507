/*
 * Popup for one shop order that lists each required food as held/required and shows the order's
 * gold reward. OnSet takes a ShopOrder, looks up the order now in its slot and builds one row per
 * food from the truck's quantities. OK closes the popup and tries to finish the order, reporting
 * success or the error. Give Up closes it and asks for confirmation before deleting the order in
 * that slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrderController : SSController
{
#region Variables

    [SerializeField]
    private GameObject m_OrderItemPrefab;
    [SerializeField]
    private UIGridCenter m_Grid;
    [SerializeField]
    private UILabel m_LabelGet;

    private ShopOrder m_Data;
    private List<OrderItem> m_List = new List<OrderItem>();

#endregion

#region Methods
#region Override(SSController)

    public override void Awake()
    {
        BgmType = Bgm.SAME;
        BgmName = string.Empty;
        IsCache = true;
    }

    public override void OnSet(object data)
    {
        foreach (OrderItem item in m_List)
        {
            item.transform.parent = null;
            GameObject.Destroy(item.gameObject);
        }
        m_List.Clear();

        m_Data = (ShopOrder)data;
        // The order id comes from the live order list at the slot, not from the passed ShopOrder.
        OrderData orderData = Order.GetById(SelfOrderLogic.Orders.ListOrder[m_Data.SlotId].Id);
        for (int i = 0, count = orderData.FoodId.Count; i < count; i++)
        {
            string foodId = orderData.FoodId[i];
            // Held amounts are the truck's total food quantities.
            long current = SelfTruckLogic.FoodQuantity(foodId);
            int require = orderData.FoodQuantity[i];
            CreateItem(foodId, require, current);
        }

        m_Grid.Reposition();
        // The label is the price followed by the localized "G GET" text.
        m_LabelGet.text = orderData.Price.ToString() + Global.L("G GET");
    }
#endregion

#region UI Event

    private void OnOkTap()
    {
        SoundManager.Instance.PlaySE("seBtn");
        // The popup is closed before FinishOrder runs, so the result is shown in a new popup.
        SceneManager.Instance.Close();

        DataError error = SelfOrderLogic.FinishOrder(m_Data.SlotId);
        if (error == DataError.NO_ERROR)
        {
            PopUp.NotifyOrderSold(Global.L("ORDER_SOLD"));
        }
        else
        {
            // The returned error is localized and shown as the no-food notice.
            PopUp.NotifyOrderNoFood(Global.L(error));
        }
    }

    private void OnCancelTap()
    {
        SoundManager.Instance.PlaySE("se-btn-close");
        SceneManager.Instance.Close();
    }

    private void OnGiveUpTap()
    {
        SoundManager.Instance.PlaySE("se-btn-close");
        SceneManager.Instance.Close(true);
        // The callback reads m_Data when it runs, so it uses the slot from the latest OnSet.
        PopUp.ConfirmGiveUpOrder(Global.L("ARE_YOU_SURE_GIVE_UP_ORDER"), () =>
        {
            DataError error = SelfOrderLogic.DeleteOrder(m_Data.SlotId);

            // A successful delete shows nothing.
            if (error == DataError.NO_ERROR)
            {
                
            }
            else
            {
                PopUp.Notify(Global.L(error), "img-error");
            }
        });
    }
#endregion

#region Private
    /// <summary>
    /// Creates a row under the grid, resets its transform for the grid layout, and tracks it in
    /// m_List for removal on the next OnSet.
    /// </summary>
    private OrderItem CreateItem(string foodId, int require, long current)
    {
        GameObject itemObj = (GameObject)Instantiate(m_OrderItemPrefab);
        OrderItem item = itemObj.GetComponent<OrderItem>();
        item.Set(foodId, require, current);
        itemObj.transform.parent = m_Grid.transform;
        itemObj.transform.localScale = Vector3.one;
        itemObj.transform.localPosition = Vector3.zero;
        m_List.Add(item);
        return item;
    }
#endregion
#endregion
}
