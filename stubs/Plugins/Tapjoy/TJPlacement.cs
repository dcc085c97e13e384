// Stand-in of the Tapjoy SDK for Unity (TapjoyUnity.TJPlacement, TJActionRequest): a placement never
// has content; a request or a show is only logged, and none of the events is raised.
using System;
using UnityEngine;

namespace TapjoyUnity
{
    public class TJPlacement
    {
        public static event Action<TJPlacement> OnRequestSuccess;
        public static event Action<TJPlacement, string> OnRequestFailure;
        public static event Action<TJPlacement> OnContentReady;
        public static event Action<TJPlacement> OnContentShow;
        public static event Action<TJPlacement> OnContentDismiss;
        public static event Action<TJPlacement, TJActionRequest, string> OnPurchaseRequest;
        public static event Action<TJPlacement, TJActionRequest, string, int> OnRewardRequest;

        readonly string mName;

        TJPlacement(string name)
        {
            mName = name;
        }

        public static TJPlacement CreatePlacement(string placementName)
        {
            return new TJPlacement(placementName);
        }

        public string GetName()
        {
            return mName;
        }

        public void RequestContent()
        {
            Debug.Log("TJPlacement.RequestContent " + mName + ": no content");
        }

        public void ShowContent()
        {
            Debug.Log("TJPlacement.ShowContent " + mName + ": no content");
        }

        public bool IsContentReady()
        {
            return false;
        }

        public bool IsContentAvailable()
        {
            return false;
        }
    }

    public class TJActionRequest
    {
        public string requestID;

        /// <summary>
        /// In the Tapjoy SDK this tells the SDK that a purchase or reward request was handled; here
        /// it is only logged.
        /// </summary>
        public void Completed()
        {
            Debug.Log("TJActionRequest.Completed " + requestID);
        }
    }
}
