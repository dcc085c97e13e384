// Stand-in of Prime31's Google In-App Billing plug-in (GoogleIAB): there is no Google Play here, so
// billing is not supported and every purchase and consumption fails (answered through GoogleIABManager).
// Only a test's own call to setPaidForTest makes a product paid; nothing in the game or the Player calls it.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public static class GoogleIAB
    {
        const string NOT_SUPPORTED = "Billing is not supported on this device";
        const int BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE = 3;

        static readonly List<string> s_paidForTest = new List<string>();

        // For tests only: billing becomes supported and the product's next purchase succeeds.
        public static void setPaidForTest(string sku)
        {
            s_paidForTest.Add(sku);
        }

        public static void init(string publicKey)
        {
            Debug.Log("GoogleIAB.init");
            if (s_paidForTest.Count > 0) GoogleIABManager.billingSupported();
            else GoogleIABManager.billingNotSupported(NOT_SUPPORTED);
        }

        public static void queryInventory(string[] skus)
        {
            if (s_paidForTest.Count == 0)
            {
                GoogleIABManager.queryInventoryFailed(NOT_SUPPORTED);
                return;
            }
            List<GoogleSkuInfo> skuInfos = new List<GoogleSkuInfo>();
            foreach (string sku in skus) skuInfos.Add(new GoogleSkuInfo(sku));
            GoogleIABManager.queryInventorySucceeded(new List<GooglePurchase>(), skuInfos);
        }

        public static void purchaseProduct(string sku, string developerPayload)
        {
            Debug.Log("GoogleIAB.purchaseProduct " + sku);
            if (s_paidForTest.Contains(sku)) GoogleIABManager.purchaseSucceeded(new GooglePurchase(sku, developerPayload));
            else GoogleIABManager.purchaseFailed(NOT_SUPPORTED, BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE);
        }

        public static void consumeProduct(string sku)
        {
            if (s_paidForTest.Remove(sku)) GoogleIABManager.consumePurchaseSucceeded(new GooglePurchase(sku, null));
            else GoogleIABManager.consumePurchaseFailed(NOT_SUPPORTED);
        }
    }
}
