/*
 * A 1-second TimeManager that passes each elapsed interval's start and end times to
 * SelfShopLogic.NextSeconds. The first instance becomes the static Instance, and any later copy
 * destroys its own GameObject.
 */
using UnityEngine;
using System;

public class ShopManager : TimeManager
{
    private const float UPDATE_TIME = 1;

    protected static ShopManager m_Instance;
    public static ShopManager Instance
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
    }

    protected override float DeltaTime()
    {
        return UPDATE_TIME;
    }

    protected override void OnTime(DateTime last, DateTime cur)
    {
        NextSeconds(last, cur);
    }

    private void NextSeconds(DateTime last, DateTime cur)
    {
        SelfShopLogic.NextSeconds(last, cur);
    }
}
