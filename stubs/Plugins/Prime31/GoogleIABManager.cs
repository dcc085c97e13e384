// Stand-in of Prime31's GoogleIABManager: the events by which the billing plug-in answers (raised by
// the GoogleIAB stand-in).
using System;
using System.Collections.Generic;

namespace Prime31
{
    public static class GoogleIABManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        /// <summary>
        /// No method in this stub raises this event.
        /// </summary>
        public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;
        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        /// <summary>
        /// A handler runs inside the GoogleIAB call that asked, before that call returns, unlike
        /// Prime31's plug-in, whose answers arrive later as messages from the Java side.
        /// </summary>
        internal static void billingSupported()
        {
            if (billingSupportedEvent != null) billingSupportedEvent();
        }

        internal static void billingNotSupported(string error)
        {
            if (billingNotSupportedEvent != null) billingNotSupportedEvent(error);
        }

        internal static void queryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
        {
            if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
        }

        internal static void queryInventoryFailed(string error)
        {
            if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error);
        }

        internal static void purchaseSucceeded(GooglePurchase purchase)
        {
            if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
        }

        internal static void purchaseFailed(string error, int response)
        {
            if (purchaseFailedEvent != null) purchaseFailedEvent(error, response);
        }

        internal static void consumePurchaseSucceeded(GooglePurchase purchase)
        {
            if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
        }

        internal static void consumePurchaseFailed(string error)
        {
            if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
        }
    }
}
