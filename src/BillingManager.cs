/*
 * Wraps OpenIAB in-app billing for a single product, the "admob" SKU. The scene's instance
 * registers itself in the static Instance field and subscribes to OpenIAB events while enabled.
 * IsInitialized is set only when billingSupportedEvent fires after Init. A purchase call made
 * before that only starts initialization, so the caller must repeat it. A successful purchase is
 * consumed at once; for the admob SKU it also disables the menu's purchase button, stores a
 * PlayerPrefs flag and calls DisableAdmob.
 */
using OnePF;
using Assets._Scripts.Menu;
using UnityEngine;
using System.Collections.Generic;

public class BillingManager : MonoBehaviour
{
  /// <summary>
  /// Refers to whichever instance ran Awake last, and is not cleared when that instance is
  /// destroyed.
  /// </summary>
  public static BillingManager Instance;

  public const string SKU_ADMOB = "admob";
  private const string PUBLIC_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
  /// <summary>
  /// Becomes true only in billingSupportedEvent, and no code here sets it back to false.
  /// </summary>
  public bool IsInitialized { get { return bIsInitialized; } }

  private bool bIsInitialized = false;
  private OnePF.Inventory Inventory;

  void Awake()
  {
    Instance = this;
  }

  /// <summary>
  /// Handlers are added here and removed in OnDisable, so a disabled manager gets no callbacks and
  /// re-enabling does not register them twice.
  /// </summary>
  void OnEnable()
  {
    // Listen to all events for illustration purposes
    OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
    OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
    OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
    OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
    OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
    OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
    OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
    OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
  }

  void OnDisable()
  {
    OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
    OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
    OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
    OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
    OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
    OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
    OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
    OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
  }

  /// <summary>
  /// Maps SKU_ADMOB to the same product id in the Google Play, iOS and WP8 stores.
  /// </summary>
  public void MapSKU()
  {
    OpenIAB.mapSku(SKU_ADMOB, OpenIAB_Android.STORE_GOOGLE, SKU_ADMOB);
    OpenIAB.mapSku(SKU_ADMOB, OpenIAB_iOS.STORE, SKU_ADMOB);
    OpenIAB.mapSku(SKU_ADMOB, OpenIAB_WP8.STORE, SKU_ADMOB);
  }

  public void Init()
  {
    // Create options while mapping publishKey for different stores
    Options options = new Options();

    // Check inventory in 20 secs
    options.checkInventoryTimeoutMs = 20000;

    // Wait for 10 secs before checking different store availability
    options.discoveryTimeoutMs = 10000;

    // Do not check inventory on startup, just fail on Purchase attempts
    options.checkInventory = false;

    // Verify purchase signatures for stores whose public key is known
    options.verifyMode = OptionsVerifyMode.VERIFY_ONLY_KNOWN;

    // Put key for Google Play
    options.storeKeys = new Dictionary<string, string> { { OpenIAB_Android.STORE_GOOGLE,
              PUBLIC_KEY },
        };

    // Prefer the installer store, then the best fitting one
    options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;

    // Initialize OpenIAB
    OpenIAB.init(options);
  }

  /// <summary>
  /// If billing is not ready, this only starts initialization and drops the request; the caller
  /// must call again after billingSupportedEvent.
  /// </summary>
  public void Purchase(string SKU)
  {
    if (bIsInitialized)
    {
      OpenIAB.purchaseProduct(SKU, string.Empty);
    }
    else
    {
      Init();
    }
  }

  /// <summary>
  /// Follows the same pattern as Purchase, but for subscription products.
  /// </summary>
  public void PurchaseSubscription(string SKU)
  {
    if (bIsInitialized)
    {
      OpenIAB.purchaseSubscription(SKU, string.Empty);
    }
    else
    {
      Init();
    }
  }

  #region EventHandlers

  /// <summary>
  /// Raised by OpenIAB after Init succeeds, which opens the purchase paths in Purchase and
  /// PurchaseSubscription.
  /// </summary>
  void billingSupportedEvent()
  {
    bIsInitialized = true;
    Debug.Log("billingSupportedEvent");
  }

  void billingNotSupportedEvent(string error)
  {
    Debug.Log("billingNotSupportedEvent: " + error);
  }

  void queryInventorySucceededEvent(OnePF.Inventory inventory)
  {
    Debug.Log("queryInventorySucceededEvent: " + inventory);
    if (inventory != null)
    {
      this.Inventory = inventory;
    }
  }

  void queryInventoryFailedEvent(string error)
  {
    Debug.Log("queryInventoryFailedEvent: " + error);
  }

  /// <summary>
  /// Every successful purchase is consumed immediately so the product can be bought again. The
  /// admob unlock persists through the PlayerPrefs key named SKU_ADMOB, which is set to 1.
  /// </summary>
  void purchaseSucceededEvent(OnePF.Purchase purchase)
  {
    Debug.Log("purchaseSucceededEvent: " + purchase);
    OpenIAB.consumeProduct(purchase);

    switch (purchase.Sku)
    {
      case SKU_ADMOB:
        // The PlayerPrefs flag is written only after DisablePurchaseButton returns, and
        // DisableAdmob runs last.
        MenuController.Instance.DisablePurchaseButton();
        PlayerPrefs.SetInt(SKU_ADMOB, 1);
        ManagerGoogle.Instance.DisableAdmob();
        break;

      default: break;
    }
  }

  void purchaseFailedEvent(int errorCode, string errorMessage)
  {
    Debug.Log("purchaseFailedEvent: " + errorMessage);
  }

  void consumePurchaseSucceededEvent(OnePF.Purchase purchase)
  {
    Debug.Log("consumePurchaseSucceededEvent: " + purchase);
  }

  void consumePurchaseFailedEvent(string error)
  {
    Debug.Log("consumePurchaseFailedEvent: " + error);
  }

  #endregion
}
