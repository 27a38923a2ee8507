/*
 * A TimeManager on the default order delay. The date-based tick advances the order countdown to
 * cur, and the count-based tick creates that many order steps. A duplicate destroys itself before
 * running base.Awake.
 */
using UnityEngine;
using System;

public class ShopOrderManager : TimeManager
{
    protected static ShopOrderManager m_Instance;
    public static ShopOrderManager Instance
    {
        get
        {
            return m_Instance;
        }
    }

    protected override void Awake()
    {
        if (m_Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        m_Instance = this;

        base.Awake();
    }

    protected override float DeltaTime()
    {
        return Default.DEFAULT_ORDER_DELAY;
    }

    protected override void OnTime(DateTime last, DateTime cur)
    {
        SelfOrderLogic.NextOrderRemain(cur);
    }

    protected override void OnTime(int count)
    {
        SelfOrderLogic.NextOrder(count);
    }
}
