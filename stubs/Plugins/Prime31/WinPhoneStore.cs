// Stand-in of Prime31's Windows Phone store plug-in (Prime31.WinPhoneStore): there is no store here,
// so there is no listing, no licence and no receipt, and every purchase fails.
using System;
using UnityEngine;

namespace Prime31.WinPhoneStore
{
    public class ListingInformation
    {
    }

    public class LicenseInformation
    {
    }

    public static class Store
    {
        public static void loadTestingLicenseXml(string xml)
        {
            Debug.Log("WinPhoneStore: testing licence ignored");
        }

        public static void loadListingInformation(Action<ListingInformation> completionHandler)
        {
            completionHandler(null);
        }

        public static LicenseInformation getLicenseInformation()
        {
            return new LicenseInformation();
        }

        public static void requestProductPurchase(string productId, Action<string, Exception> completionHandler)
        {
            completionHandler(null, new Exception("The store is not available: " + productId + " was not purchased"));
        }

        public static string getProductReceipt(string productId)
        {
            return null;
        }

        public static void reportProductFulfillment(string productId)
        {
            Debug.Log("WinPhoneStore.reportProductFulfillment " + productId);
        }
    }
}
