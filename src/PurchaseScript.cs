/*
 * Spawns shop customers on a timer. It overrides the TimeManager hooks: DeltaTime supplies the
 * interval and OnTime converts elapsed time into a tick count. Only a single elapsed interval
 * creates a customer on m_Table. The first instance becomes the static Instance, and any later
 * copy destroys its own GameObject.
 */
using UnityEngine;
using System;

public class PurchaseScript : TimeManager
{
    private const float CUSTOMER_WALK_TIME_1 = 1.0f;
    private const float CUSTOMER_WALK_TIME_2 = 2.0f;
    private const float CUSTOMER_STAY_TIME = 1.0f;
    private const float CUSTOMER_CAME_TO_NEKO_THANK_TIME = 0.5f;

    [SerializeField]
    private GameObject m_Neko;

    [SerializeField]
    private ShopTable m_Table;

    // プロパティ
    #region Property

    public float CustomerTime { get; set; }

    #endregion

    #region Singleton

    protected static PurchaseScript m_Instance;
    public static PurchaseScript Instance
    {
        get
        {
            return m_Instance;
        }
    }

    #endregion

    #region Override

    protected override void Awake()
    {
        if (m_Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        m_Instance = this;

        // The customer interval starts at the default value but can be changed later through
        // CustomerTime.
        CustomerTime = Default.DEFAULT_SHOP_CUSTOMER_TIME;
    }

    protected override void OnApplicationPause(bool isPause)
    {
        // e.タイムアプリ復帰時のバグ対応
    }

    protected override float DeltaTime()
    {
        // While moving, the interval is fixed at CUSTOMER_WALK_TIME_1 (1 s) instead of
        // CustomerTime.
        if (SelfMoveLogic.IsMovingNow())
        {
            return CUSTOMER_WALK_TIME_1;
        }
        return CustomerTime;
    }

    protected override void OnTime(DateTime last, DateTime cur)
    {
        // Elapsed seconds divided by the interval, rounded. With a 1 s interval, 1.2 s gives 1 and
        // one customer; 3 s gives 3 and no customer, so long gaps spawn nothing.
        int count = Mathf.RoundToInt((float)(cur - last).TotalSeconds / DeltaTime());
        if (count == 1)
        {
            m_Table.CreateCustomer();
        }
    }
    #endregion
}
