/*
 * A 1-second TimeManager that passes each tick count to SelfOrderLogic.NextSpecial. A duplicate
 * destroys itself before running base.Awake.
 */
using UnityEngine;

public class ShopOrderSpecialManager : TimeManager
{
    private const float UPDATE_TIME = 1;

    protected static ShopOrderSpecialManager m_Instance;
    public static ShopOrderSpecialManager Instance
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
        return UPDATE_TIME;
    }

    protected override void OnTime(int count)
    {
        NextSeconds(count);
    }

    private void NextSeconds(int count)
    {
        SelfOrderLogic.NextSpecial(count);
    }
}
