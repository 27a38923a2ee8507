/*
 * Shows the player's current special order as one item per required food, with the amount required
 * beside the amount the truck holds, plus the reward price and a live countdown. OnSet rebuilds
 * the items from the order's static definition and the player's order state, then subscribes to
 * the order logic's timeout and time-update events, which OnDisable removes again. Tapping OK
 * closes the screen first and then asks the order logic to finish the order, showing either a sold
 * notice or the returned error.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrderSpecialController : SSController
{
    [SerializeField]
    private GameObject m_OrderItemPrefab;
    [SerializeField]
    private UIGridCenter m_Grid;
    [SerializeField]
    private UILabel m_LabelGet;
    [SerializeField]
    private UILabel m_LabelTime;

    /// <summary>
    /// Items made by CreateItem. The controller is cached, so OnSet can run again on the same
    /// instance and must destroy these before building new ones.
    /// </summary>
    private List<OrderItem> m_List = new List<OrderItem>();

    private void AddDelegate()
    {
        SelfOrderLogic.onSpecialTimeOut += OnSpecialTimeOut;
        SelfOrderLogic.onSpecialTimeUpdate += OnSpecialTimeUpdate;
    }

    private void RemoveDelegate()
    {
        SelfOrderLogic.onSpecialTimeOut -= OnSpecialTimeOut;
        SelfOrderLogic.onSpecialTimeUpdate -= OnSpecialTimeUpdate;
    }

    public override void Awake()
    {
        BgmType = Bgm.SAME;
        BgmName = string.Empty;
        IsCache = true;
    }

    public override void OnSet(object data)
    {
        foreach (var item in m_List)
        {
            // Destroy only takes effect later in the frame. Without detaching first, the old items
            // would still be children of the grid when Reposition runs below.
            item.transform.parent = null;
            Destroy(item.gameObject);
        }
        m_List.Clear();

        // The definition is looked up by the id of the player's active special order. Its FoodId
        // and FoodQuantity lists are parallel and are read at the same index below.
        var orderData = OrderSpecial.GetById(SelfOrderLogic.Orders.OrderSpecial.Id);
        var selfData = SelfOrderLogic.Orders.OrderSpecial;
        SetLabelTime(selfData.RemainTime);

        var count = orderData.FoodId.Count;

        for (var i = 0; i < count; i++)
        {
            var foodId = orderData.FoodId[i];
            // This is the amount the truck currently holds. The item shows it next to the required
            // quantity.
            var current = SelfTruckLogic.FoodQuantity(foodId);
            var require = orderData.FoodQuantity[i];
            CreateItem(foodId, require, current);
        }

        // Lays out the grid once, after every item has been parented to it.
        m_Grid.Reposition();

        m_LabelGet.text = orderData.Price.ToString() + Localization.instance.Get("G GET");

        // Subscribing here means the countdown label and the auto-close only react while the
        // screen is set. OnDisable removes both handlers.
        AddDelegate();
    }

    public override void OnDisable()
    {
        RemoveDelegate();
    }

    private void OnOkTap()
    {
        SoundManager.Instance.PlaySE("seBtn");
        SceneManager.Instance.Close(false);

        // FinishSpecial returns DataError.NO_ERROR on success. Any other value is passed to
        // Global.L to get the message text for the no-food notice.
        var error = SelfOrderLogic.FinishSpecial();
        if (error == DataError.NO_ERROR)
        {
            PopUp.NotifyOrderSold(Global.L("ORDER_SOLD"));
        }
        else
        {
            PopUp.NotifyOrderNoFood(Global.L(error));
        }
    }

    private void OnCancelTap()
    {
        SoundManager.Instance.PlaySE("se-btn-close");
        SceneManager.Instance.Close(false);
    }

    private OrderItem CreateItem(string foodId, int require, long current)
    {
        var obj = Instantiate(m_OrderItemPrefab) as GameObject;
        var item = obj.GetComponent<OrderItem>();
        item.Set(foodId, require, current);

        obj.transform.parent = m_Grid.transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;

        m_List.Add(item);
        return item;
    }

    /// <summary>
    /// When the special order expires, the screen closes itself so an expired order can't be
    /// finished.
    /// </summary>
    private void OnSpecialTimeOut()
    {
        SceneManager.Instance.Close(false);
    }

    private void OnSpecialTimeUpdate(int remainTime)
    {
        SetLabelTime(remainTime);
    }

    private void SetLabelTime(int remainTime)
    {
        SSTimeTool.SetTimeLabelHourMinuteSeconds(
            m_LabelTime,
            remainTime,
            Global.SecondChar,
            string.Empty);
    }
}
