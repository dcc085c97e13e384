// Stand-in of the Tapjoy SDK for Unity (TapjoyUnity.Tapjoy): there is no offer wall here; it logs what
// it is asked and raises none of its events.
using System;
using UnityEngine;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        public static event Action OnConnectSuccess;
        public static event Action OnConnectFailure;
        public static event Action OnVideoStart;
        public static event Action<string> OnVideoError;
        public static event Action OnVideoComplete;
        public static event Action<string, int> OnAwardCurrencyResponse;
        public static event Action<string> OnAwardCurrencyResponseFailure;
        public static event Action<string, int> OnSpendCurrencyResponse;
        public static event Action<string> OnSpendCurrencyResponseFailure;
        public static event Action<string, int> OnGetCurrencyBalanceResponse;
        public static event Action<string> OnGetCurrencyBalanceResponseFailure;
        /// <summary>
        /// In this stub, a handler added to any of these events is kept but never called, so a
        /// caller waiting for a connection, video or currency answer gets none.
        /// </summary>
        public static event Action<string, int> OnEarnedCurrency;

        public static void SetAppDataVersion(string version)
        {
            Debug.Log("Tapjoy.SetAppDataVersion " + version);
        }

        public static void SetUserID(string userId)
        {
            Debug.Log("Tapjoy.SetUserID " + userId);
        }

        public static void SetUserLevel(int level)
        {
            Debug.Log("Tapjoy.SetUserLevel " + level);
        }

        public static void SetUserCohortVariable(int index, string value)
        {
            Debug.Log("Tapjoy.SetUserCohortVariable " + index + " " + value);
        }

        public static void ShowDefaultEarnedCurrencyAlert()
        {
            Debug.Log("Tapjoy.ShowDefaultEarnedCurrencyAlert");
        }
    }
}
