// Stand-in for the OpenIAB billing plug-in (OnePF): no store is reached. Every purchase is answered unpaid,
// unless a test's own call to SetPaidForTest made the stand-in answer paid.
using System;
using System.Collections.Generic;
using UnityStub;

namespace OnePF
{
    public enum OptionsVerifyMode
    {
        VERIFY_EVERYTHING,
        VERIFY_SKIP,
        VERIFY_ONLY_KNOWN
    }

    public enum SearchStrategy
    {
        INSTALLER,
        BEST_FIT,
        INSTALLER_THEN_BEST_FIT
    }

    public class Options
    {
        public int checkInventoryTimeoutMs;
        public int discoveryTimeoutMs;
        public bool checkInventory;
        public OptionsVerifyMode verifyMode;
        public Dictionary<string, string> storeKeys;
        public SearchStrategy storeSearchStrategy;
    }

    public class Inventory
    {
    }

    /// <summary>
    /// Only Sku is kept here; OpenIAB's Purchase also holds the order id and token.
    /// </summary>
    public class Purchase
    {
        public string Sku { get; internal set; }

        public override string ToString()
        {
            return "SKU:" + Sku;
        }
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public static class OpenIAB_iOS
    {
        public const string STORE = "appstore";
    }

    public static class OpenIAB_WP8
    {
        public const string STORE = "wp8";
    }

    public static class OpenIABEventManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;
        public static event Action<Purchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        internal static void Supported()
        {
            if (billingSupportedEvent != null) billingSupportedEvent();
        }

        internal static void Purchased(Purchase purchase)
        {
            if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
        }

        internal static void Failed(int code, string message)
        {
            if (purchaseFailedEvent != null) purchaseFailedEvent(code, message);
        }

        internal static void Consumed(Purchase purchase)
        {
            if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
        }
    }

    public static class OpenIAB
    {
        private static bool _paid;

        public static void SetPaidForTest(bool paid)
        {
            _paid = paid;
        }

        /// <summary>
        /// Empty here, so nothing is mapped; OpenIAB records the store-specific SKU to use in
        /// purchases.
        /// </summary>
        public static void mapSku(string sku, string storeName, string storeSku)
        {
        }

        /// <summary>
        /// Ignores options and reports billing as supported at once, before init returns; OpenIAB
        /// answers only after reaching a store.
        /// </summary>
        public static void init(Options options)
        {
            Engine.Print("[billing] init");
            OpenIABEventManager.Supported();
        }

        public static void purchaseProduct(string sku, string developerPayload)
        {
            Answer(sku);
        }

        public static void purchaseSubscription(string sku, string developerPayload)
        {
            Answer(sku);
        }

        /// <summary>
        /// Always raises success here; in OpenIAB a consume can fail and raise
        /// consumePurchaseFailedEvent.
        /// </summary>
        public static void consumeProduct(Purchase purchase)
        {
            OpenIABEventManager.Consumed(purchase);
        }

        private static void Answer(string sku)
        {
            Engine.Print("[billing] purchase " + sku);
            if (_paid) OpenIABEventManager.Purchased(new Purchase {Sku = sku});
            else OpenIABEventManager.Failed(1, "not paid");
        }
    }
}
