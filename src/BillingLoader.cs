using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Prime31;

// Base class for control billing. BillingLoader is the only instance, all communication with Android billing will pass through here.
public class BillingLoader : MonoBehaviour
{
    public delegate void OnRequestListDelegate();
    public OnRequestListDelegate onRequestSuccess;
    public OnRequestListDelegate onRequestFail;
    public List<GoogleSkuInfo> productList;
    
#if UNITY_ANDROID
	private string googleIAPPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
#endif
    public static bool billingSupported = true;

#region Set your in-app purchase products
    // Return product ids (product lists) to be used in game
    public virtual string[] productIdentifiers
    {
        get
        {
            return new string[]
            {
                GemStore.Data[0].Id,
                GemStore.Data[1].Id,
                GemStore.Data[2].Id,
                GemStore.Data[3].Id,
                GemStore.Data[4].Id
            };
        }
    }
#endregion

    private static BillingLoader m_Instance;
    public static BillingLoader Instance
    {
        get
        {
            if(m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(BillingLoader)) as BillingLoader;
                if(m_Instance == null)
                {
                    GameObject go = new GameObject("BillingLoader");
                    DontDestroyOnLoad(go);
                    m_Instance = go.AddComponent<BillingLoader>();
                }
            }
            return m_Instance;
        }
    }

    public void Request()
    {
        Debug.Log("Google In App Purchase: Query inventory. First id: " + productIdentifiers[0]);
#if UNITY_ANDROID
        if (billingSupported)
        {
            GoogleIAB.queryInventory(productIdentifiers);
        }
        else if (onRequestFail != null)
        {
            onRequestFail();
        }
#endif
    }

	void Awake () 
    {
        if(m_Instance == null)
        {
            m_Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
#if UNITY_ANDROID
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		Debug.Log("Google In App Purchase: Init");
        GoogleIAB.init(googleIAPPublicKey);
#endif
	}

	void billingSupportedEvent()
    {
        billingSupported = true;
    }

    void billingNotSupportedEvent(string str)
    {
        billingSupported = false;
    }
	
    void OnEnable()
    {
#if UNITY_ANDROID
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
#endif
	}
	
	
    void OnDisable()
    {
#if UNITY_ANDROID
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
#endif
    }
	
    // IIAP google functions
#if UNITY_ANDROID
    void queryInventorySucceededEvent( List<GooglePurchase> purchase, List<GoogleSkuInfo> productList )
    {
        this.productList = productList;
        Debug.Log("Google In App Purchase: queryInventorySucceededEvent. " +
                  "\nList purchase: " + purchase.Count + "\n List product: " + productList.Count);
        
        foreach(GoogleSkuInfo product in productList)
        {
            Debug.Log("Google In App Purchase - product id: " + product.productId);
            if(PlayerPrefs.GetString(product.productId) == "Pending" && IsOwned(purchase, product.productId))
            {
                OnGetGem(product.productId);
            }
        }
        
        foreach(GooglePurchase purchaseInfo in purchase)
        {
            Debug.Log("Google In App Purchase - purchase id: " + purchaseInfo.productId);
            //Consume all purchased items
            GoogleIAB.consumeProduct(purchaseInfo.productId);
        }
        
        if(onRequestSuccess != null)
        {
            Debug.Log("Google In App Purchase: On Request Success!");
            onRequestSuccess();
        }
    }
    
    private static bool IsOwned(List<GooglePurchase> purchase, string productId)
    {
        return purchase != null && purchase.Exists(p => p != null && p.productId == productId);
    }

    void OnGetGem(string id)
    {
        // Get gem data from gem store
        GemStoreData data = GemStore.GetDataById(id);
        int gem = data.Gem;
        SelfCommonLogic.UpdateGem(gem);
        GameManager.Instance.Save();
        PlayerPrefs.SetString(id, string.Empty);
    }

    void queryInventoryFailedEvent( string error )
    {
        Debug.Log("Google In App Purchase: queryInventoryFailedEvent. " + error);
        if(onRequestFail != null)
        {
            onRequestFail();
        }
    }
    
#endif
}
