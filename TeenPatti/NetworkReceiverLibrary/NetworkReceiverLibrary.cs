/*
 * Offers static events for network connect and disconnect, and an availability flag fixed at true.
 */
using System;


namespace NetworkReceiverLibrary
{
    public class NetworkReceiverHelper
    {
        public static event EventHandler OnNetworkConnected;
        public static event EventHandler OnNetworkDisconnected;


        public static bool IsNetworkAvailable { get { return true; } } 

    }
}
