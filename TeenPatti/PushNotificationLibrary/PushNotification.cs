/*
 * Holds a push channel name and exposes a channel URI property and an update event, whose
 * arguments carry the URI as a read-only string.
 */
using System;

namespace PushNotificationLibrary
{
    public sealed class PushNotificationHelper
    {
        private string m_channelName;

        public PushNotificationHelper(string ChannelName)
        {
            // The name is stored as given, with no check for null or empty.
            m_channelName = ChannelName;
        }

        public string ChannelUri
        {
            get
            {
                // Each read returns string.Empty, never null.
                string channelUri = string.Empty;
                return channelUri;
            }
        }

        public event EventHandler<PushChannelUriUpdatedEventArgs> OnChannelUriUpdated;

        public void ConnectToMSPN()
        {
        }
        private void SubscribeToNotifications()
        {
        }

        private void SubscribeToChannelEvents()
        {
        }

    }

    public class PushChannelUriUpdatedEventArgs : EventArgs
    {
        /// <summary>
        /// The private setter fixes the URI once the constructor assigns it.
        /// </summary>
        public string ChannelUri { get; private set; }
        public PushChannelUriUpdatedEventArgs(string channelUri)
        {
            this.ChannelUri = channelUri;
        }
    }


}
