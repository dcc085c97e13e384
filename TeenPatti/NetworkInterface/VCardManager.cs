/*
 * Runs vCard fetches one at a time. Requests go into a shared static list, and only the head entry
 * is handed to OnGetVCard subscribers, guarded by the IsGettingVCard flag. A caller adds work
 * through GetVCard and the subscriber does the fetch. The success or error path must then call
 * OnVcardRetrieved or OnVcardRetrieveError, which drop the entry, clear the flag and start the
 * next one. Without that completion call the queue stalls, since every later GetNextVCard returns
 * early while the flag is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

namespace TeenPatti.NetworkInterface
{
    public class VCardGetData
    {
        public VCardGetData()
        {
            UserId = String.Empty;
            Hash = String.Empty;
            Domain = String.Empty;
        }

        public String UserId
        {
            get;
            set;
        }

        public String Hash
        {
            get;
            set;
        }

        public String Domain
        {
            get;
            set;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override String ToString()
        {
            return String.Format("VCard User = {0}, Domain = {1}, Hash = {2}", UserId, Domain, Hash);
        }

        /// <summary>
        /// Two entries are equal when UserId, Domain and Hash all match by ordinal string
        /// comparison. List.Remove in OnVcardRetrieved relies on this to drop the first entry with
        /// the same three values.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (null == obj || !(obj is VCardGetData))
            {
                return false;
            }

            VCardGetData data2 = (VCardGetData)obj;
            String otherDomain = data2.Domain;
            String otherHash = data2.Hash;
            String otherUser = data2.UserId;

            return Object.ReferenceEquals(this, obj) || (UserId.Equals(otherUser) && Domain.Equals(otherDomain) && Hash.Equals(otherHash));
        }
    }

    public class VCardManager
    {
        /// <summary>
        /// The queue holds all the VCards which are requested to GET. Class ensures one by one processing of the VCards from this queue.
        /// </summary>
        protected static List<VCardGetData> queue_;

        /// <summary>
        /// Whether a VCard is currently being retrieved.
        /// </summary>
        protected internal static bool IsGettingVCard { get; protected set; }

        // Event to Listen on when the vCard should be retrieved from the server.
        public static event EventHandler<GenericEventArgs1<VCardGetData>> OnGetVCard;

        /// <summary>
        /// Static Constructor.
        /// </summary>
        static VCardManager()
        {
            queue_ = new List<VCardGetData>();
            IsGettingVCard = false;
        }

        internal static void GetVCard(String userId, String hash, String domain, bool insert = false)
        {
            GetVCard(new VCardGetData() { Domain = domain, Hash = hash, UserId = userId }, insert);
        }

        internal static void GetVCard(VCardGetData data, bool insert = false)
        {
            // Inserting at index 0 makes this the next request sent, but it does not interrupt one
            // already in progress.
            if (insert)
            {
                queue_.Insert(0, data);
            }
            else
            {
                queue_.Add(data);
            }
            GetNextVCard();
        }

        /// <summary>
        /// Finds the first queued entry with this user id. If none matches, data stays null, but
        /// the flag is still cleared and the next request still starts.
        /// </summary>
        internal static void OnVcardRetrieved(String fbId)
        {
            VCardGetData data = null;
            foreach (VCardGetData d in queue_)
            {
                if (d.UserId.Equals(fbId))
                {
                    data = d;
                    break;
                }
            }

            OnVcardRetrieved(data);
        }

        internal static void OnVcardRetrieved(VCardGetData data)
        {
            if (data != null)
            {
                queue_.Remove(data);
            }
            IsGettingVCard = false;
            GetNextVCard();
        }

        internal static void OnVcardRetrieveError(String fbId)
        {
            VCardGetData data = null;
            foreach (VCardGetData d in queue_)
            {
                if (d.UserId.Equals(fbId))
                {
                    data = d;
                    break;
                }
            }

            OnVcardRetrieveError(data);
        }

        /// <summary>
        /// A failed fetch is handled like a successful one: the entry is removed, not retried.
        /// </summary>
        internal static void OnVcardRetrieveError(VCardGetData data)
        {
            OnVcardRetrieved(data);
        }

        protected static void GetNextVCard()
        {
            EventHandler<GenericEventArgs1<VCardGetData>> h = OnGetVCard;
            // Nothing is raised while the queue is empty, a fetch is in progress or no one
            // listens. Queued entries then wait for the next GetVCard or completion call.
            if (queue_.Count < 1 || IsGettingVCard || h == null)
            {
                return;
            }

            IsGettingVCard = true;
            h(null, new GenericEventArgs1<VCardGetData>(queue_[0]));
        }

        internal static void Clear()
        {
            queue_.Clear();
            IsGettingVCard = false;
        }
    }
}
