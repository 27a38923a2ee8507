/*
 * One walking customer. Set stores the sale data and chooses a sprite from the trip state and the
 * food. Rarely, it instead turns the customer into a tappable regular. IEPlayAnim walks the
 * customer from point 0 to a stop, waits, calls onBuy, walks to point 3 and then calls onGoOut.
 * StopAnim cuts this short and calls onGoOut at once.
 */
using UnityEngine;
using System.Collections;

public class ShopCustomer : MonoBehaviour
{
    private const float CUSTOMER_WALK_TIME = 4.0f;
    private const float CUSTOMER_STAY_TIME = 1.0f;
    private const float CUSTOMER_CAME_TO_NEKO_THANK_TIME = 0.5f;
    /// <summary>
    /// This is a percentage: a roll from 0 to 100 below 3 gives a chance of about 3 %.
    /// </summary>
    private const float BUSINESS_MAN_RATE = 3f;	//お得意さんの出現率(通常旅)
    private const float BUSINESS_MAN_FEVER_RATE = 3f;  //お得意さんの出現率(祭旅)

    public string SlotId { get; protected set; }
    public string FoodId { get; protected set; }
    public int Gold { get; protected set; }

    /// <summary>
    /// When set, the customer stops at this slot's x position; when null, it stops at a random x.
    /// </summary>
    public Transform Slot { get; protected set; }

    public bool Bought { get; protected set; }

	//お得意さんかどうか
	public bool IsBusinessMan { get; protected set; }

    public delegate void OnGoOutDelegate(ShopCustomer customer);
    public delegate void OnBuyDelegate(ShopCustomer customer);

    public OnGoOutDelegate onGoOut;
    public OnBuyDelegate onBuy;

    [SerializeField]
    private UISprite m_Sprite;

    /// <summary>
    /// Needs at least four points: 0 is the start, 1 and 2 bound the random stop, and 3 is the
    /// exit.
    /// </summary>
    private Transform[] m_Points;

    private Animator m_CustomerAnim;
    private TweenPosition m_TweenPos;

	[SerializeField]
	BoxCollider _collider;

    private void Awake()
    {
        m_CustomerAnim = GetComponentInChildren<Animator>();
    }

    private void Start()
    {
        PlayAnim();
    }

    public void Set(string slotId, string foodId, int gold, Transform[] points, Transform slot) {

        m_Points = points;
        SlotId = slotId;
        FoodId = foodId;
        Gold = gold;
        Slot = slot;
        Bought = false;

        //お客さんのスプライトをランダムで入れかえる

		bool isCustomerNormal = false;
		string id = "1"; //デフォルガール
		// Fever and special-fever trips draw a customer by country. Otherwise the customer is
		// chosen by the food, or at random from the non-fever customers when there is no food.
		if( SelfMoveLogic.IsMovingNow() ) {

            string countryId = SelfMoveLogic.Moving.CurrentCountryId;
            if (SelfMoveLogic.Moving.Type == MoveType.Fever) {
                id = SelfShopLogic.GetRandomCustomerFeverByCountryId(countryId, MoveType.Fever);
            } else if (SelfMoveLogic.Moving.Type == MoveType.FeverSpecial) {
                id = SelfShopLogic.GetRandomCustomerFeverByCountryId(countryId, MoveType.FeverSpecial);
			} else {
				isCustomerNormal = true;
			}
		} else {
			isCustomerNormal = true;
		}

		//旅行中以外
		if( isCustomerNormal ) {
			if (foodId != null)
			{
				id = SelfShopLogic.GetRandomCustomerIdByFood(foodId).Id;
			}
			else
			{
				id = SSMath.RandomOfList<CustomerData>(Customer.GetDataNotFever()).Id;
			}
		}

		//お得意さんを出現させる
		float rnd = Random.Range(0f, 100f);

		float businessManAppearRate = BUSINESS_MAN_RATE;
		if( SelfMoveLogic.Moving.Type == MoveType.Fever || SelfMoveLogic.Moving.Type == MoveType.FeverSpecial ) {
			businessManAppearRate = BUSINESS_MAN_FEVER_RATE;
		}

		//お得意さんの出現率を上げる
		if( rnd < businessManAppearRate && SelfShopLogic.IsNothingSell() == false ) {
			m_Sprite.depth = 0;
			m_Sprite.spriteName = Global.CustomerSpriteNameBusinessMan();
			_collider.enabled = true;
			IsBusinessMan = true;
		} else {

			// An empty id from any of the lookups falls back to "1".
			if( string.IsNullOrEmpty(id) ) {
				id = "1";
			}

			// The regular is drawn at depth 0. Customers without food use depth -2 and those with
			// food use -1. Only the regular's collider is on, so only the regular can be tapped.
			m_Sprite.depth = (foodId == null ? -2 : -1);
			m_Sprite.spriteName = Global.CustomerSpriteNameById(id);
			_collider.enabled = false;
			IsBusinessMan = false;
		}

		m_Sprite.MakePixelPerfect();
    }

    public void PlayAnim()
    {
        StartCoroutine(IEPlayAnim());
    }

    public void StopAnim()
    {
        if (m_TweenPos != null)
        {
            // Removing the tween and the coroutines stops the walk before the customer is put back
            // at the start.
            Destroy(m_TweenPos);
        }
        StopAllCoroutines();
        ResetPosition();
        // The tap notice of a regular stopped at the stall goes with him.
        if( IsBusinessMan ) {
            ShopController.Instance.tapNotify.SetActive(false);
        }

        if (onGoOut != null) onGoOut(this);
    }

    private IEnumerator IEPlayAnim()
    {
        // 初期の設定
        ResetPosition();

        // 歩く
        m_CustomerAnim.Play("Walk");

#region 移動する

        // 移動パターンの設定
        Vector3 p1 = m_Points[1].localPosition;
        Vector3 p2 = m_Points[2].localPosition;
        Vector3 p;
        if (Slot == null)
        {
            // The y and z of the stop always come from point 1.
            p = new Vector3(Random.Range(p1.x, p2.x), p1.y, p1.z);
        }
        else
        {
            Vector3 a = Slot.localPosition;
            p = new Vector3(a.x, p1.y, p1.z);
        }

        Vector3 p3 = m_Points[3].localPosition;
        float len = p3.x - m_Points[0].localPosition.x;
        float len1 = p.x - m_Points[0].localPosition.x;

        // The 4 s walk is split by distance. With start x 0, exit x 400 and stop x 100, t1 = 1 s
        // in and t2 = 3 s out.
        float t1 = len1 / len * CUSTOMER_WALK_TIME;
        float t2 = CUSTOMER_WALK_TIME - t1;

        // 着くときのアニメーション

        m_TweenPos = TweenPosition.Begin(gameObject, t1, p);

        yield return new WaitForSeconds(t1);

#endregion

        // 止まる
        m_CustomerAnim.Play("Stay");

		if( IsBusinessMan ) {
			ShopController.Instance.tapNotify.SetActive(true);
		}

        // 待機
        yield return new WaitForSeconds(CUSTOMER_CAME_TO_NEKO_THANK_TIME);

        // 買われた場合
        yield return new WaitForSeconds(CUSTOMER_CAME_TO_NEKO_THANK_TIME);

        if (onBuy != null) {
            onBuy(this);
            // Bought becomes true only when an onBuy handler is attached.
            Bought = true;
        }

        yield return new WaitForSeconds(CUSTOMER_CAME_TO_NEKO_THANK_TIME);
        if( IsBusinessMan ) {
            ShopController.Instance.tapNotify.SetActive(false);
        }
        m_CustomerAnim.Play("Walk");

        // 立ち去る
        m_TweenPos = TweenPosition.Begin(gameObject, t2, m_Points[3].localPosition);

        yield return new WaitForSeconds(t2);

        // The customer waits a further 2 s past the exit before onGoOut lets the next customer
        // appear.
        yield return new WaitForSeconds(2f);

        // 注文状況に合わせて新しく出現

        if (onGoOut != null) onGoOut(this);
    }

    private void ResetPosition()
    {
        transform.localPosition = m_Points[0].localPosition;
        m_CustomerAnim.transform.localPosition = Vector3.zero;
    }

	//お客さんをタップしたとき
    private void OnCustomerTouch() {
		// On confirmation, shows a video ad and sells everything at once.
		PopUp.Confirm(Global.L("confirm_business_man"), () => {
			AdManager.ShowVideoAd();
			SelfShopLogic.SellAllNow();
		}, "img-komon");
   }

}
