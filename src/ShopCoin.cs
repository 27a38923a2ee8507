/*
 * A tappable coin showing one of eleven fixed denominations. Set stores the amount and picks the
 * matching sprite. The collider starts disabled in Awake and is enabled by FallLeft, FallRight or
 * OnAnimFinish. OnTap disables it again, recentres the container and reports the coin through
 * onTap.
 */
using UnityEngine;

public class ShopCoin : MonoBehaviour
{
    public delegate void OnTapDelegate(ShopCoin coin);
    /// <summary>
    /// Receives this coin when it is tapped, after the collider is disabled and the container is
    /// reset.
    /// </summary>
    public OnTapDelegate onTap;

    [SerializeField]
    private UISprite m_Sprite;

    [SerializeField]
    private Transform m_Container;
    /// <summary>
    /// The amount passed to Set, and the value read back by tap handlers.
    /// </summary>
    public int Gold { get; protected set; }

    public const int YEN_1 = 1;
    public const int YEN_10 = 10;
    public const int YEN_100 = 100;
    public const int YEN_500 = 500;
    public const int YEN_1000 = 1000;
    public const int YEN_5000 = 5000;
    public const int YEN_10000 = 10000;
    public const int YEN_50000 = 50000;
    public const int YEN_100000 = 100000;
    public const int YEN_500000 = 500000;
    public const int YEN_1000000 = 1000000;

    void Awake()
    {
        m_Container.collider.enabled = false;
    }

    public void Set(int gold)
    {
        // Gold is stored even for amounts without a case below; such amounts keep whatever sprite
        // was already set.
        Gold = gold;

        switch (gold)
        {
            case YEN_1:
                m_Sprite.spriteName = "cash-1";
                break;
            case YEN_10:
                m_Sprite.spriteName = "cash-2";
                break;
            case YEN_100:
                m_Sprite.spriteName = "cash-3";
                break;
            case YEN_500:
                m_Sprite.spriteName = "cash-4";
                break;
            case YEN_1000:
                m_Sprite.spriteName = "cash-5";
                break;
            case YEN_5000:
                m_Sprite.spriteName = "cash-6";
                break;
            case YEN_10000:
                m_Sprite.spriteName = "cash-7";
                break;
            case YEN_50000:
                m_Sprite.spriteName = "cash-8";
                break;
            case YEN_100000:
                m_Sprite.spriteName = "cash-9";
                break;
            case YEN_500000:
                m_Sprite.spriteName = "cash-10";
                break;
            case YEN_1000000:
                m_Sprite.spriteName = "cash-11";
                break;
        }
        // Resizes the sprite to the pixel size of the chosen image.
        m_Sprite.MakePixelPerfect();
    }

    public void OnTap()
    {
        // Disabling the collider first stops a second tap from firing onTap again.
        m_Container.collider.enabled = false;
        m_Container.localPosition = Vector3.zero;

        if (onTap != null) onTap(this);
    }

    public void FallLeft()
    {
        // The coin becomes tappable as soon as the fall starts, not only when it ends.
        m_Container.collider.enabled = true;
        animation.Play("FallLeft");
    }

    public void FallRight()
    {
        m_Container.collider.enabled = true;
        animation.Play("FallRight");

    }
    public void OnAnimFinish()
    {
        m_Container.collider.enabled = true;
    }
}
