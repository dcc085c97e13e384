//**************************************************************************
// FriendStore.cs
//**************************************************************************
//**************************************************************************
// using directives

using System;
using System.Collections.Generic;
using libjingleCSharp.Source.XMPP;





    #region namespace TeenPatti.Data

    namespace TeenPatti.Data
    {
        //######################################################################
        // class FriendStore
        public class FriendStore
        {
            // Fields

            /// <summary>
            /// FriendListSorter.
            /// </summary>
            protected static readonly
            FriendListSorter FRIEND_LIST_SORTER = new FriendListSorter();

            /// <summary>
            /// Master friend list that every lookup scans in order. AddFriend keeps it ordered by
            /// Friend.CompareTo, while SortFriendList reorders it with FRIEND_LIST_SORTER (online
            /// friends first, then by name).
            /// </summary>
            private
            List<Friend> m_friendList;

            /// <summary>
            /// Holds the result of the last FindFriendByName call. Only that method and ClearStore
            /// change it, so friends added later do not appear until the search runs again.
            /// </summary>
            private
            List<Friend> m_findList;

            // Properties

            internal
            DateTime CreatedAt
            { get; set; }

            /// <summary>
            /// Friend Normalization if a character other than Digits, Delete
            /// the complete Character 
            /// </summary>
            /// <param name="buddyName"></param>
            private void Normalize(ref string buddyName)
            {
                // Walks from the end so that removing a character never shifts an index still to
                // be visited. For example, "a1b2" keeps '2', drops 'b' to give "a12", keeps '1',
                // then drops 'a', which yields "12".
                for (int i = buddyName.Length-1; i >=0; i--)
                {
                    // Removes every character outside '0'..'9', so input with no digits ends up
                    // empty.
                    if (buddyName[i] > '9' || buddyName[i] < '0')
                        buddyName = buddyName.Remove(i, 1);
                }
            }


            /// <summary>
            /// Constructor
            /// </summary>
            public
            FriendStore()
            {
                // ClearStore resets CreatedAt to this same DateTime.MinValue.
                CreatedAt = DateTime.MinValue;

                m_friendList = new List<Friend>();
                m_findList = new List<Friend>();
            }

            public
            void
            ClearStore()
            {
                m_friendList.Clear();
                m_findList.Clear();
                CreatedAt = DateTime.MinValue;
            }

            public
                Friend
                getFriendByNode(string inId)
            {
                // A null or empty id returns null without scanning the list.
                if ((inId == null) || (inId.Length < 1))
                {
                    return null;
                }
                foreach (Friend tmpBuddy in m_friendList)
                {
                    Jid dstJid = tmpBuddy.FriendJid;
                    // Compares only the Node part of each friend's Jid, exactly and
                    // case-sensitively. Friends with no Jid are skipped, and the first match wins.
                    if ((dstJid != null) && inId.Equals(dstJid.Node))
                    {
                        return tmpBuddy;
                    }
                }
                return null;
            }

            public
                IList<Friend>
                RealBuddyList
            {
                get
                {
                    // Returns the field itself rather than a copy, so a caller that changes this
                    // list changes the store.
                    return m_friendList;
                }
            }

            public
                static IList<Friend> GetGameFriends(IList<Friend> allFrnds)
            {
                var gameFrnds = new List<Friend>();
                // A null list throws. An empty list yields a new empty list. The result is always
                // a new list that keeps the input order.
                if (allFrnds == null)
                    throw new ArgumentNullException();

                if (allFrnds.Count < 1)
                    return gameFrnds;

                foreach (Friend frnd in allFrnds)
                {
                    if (frnd.IsGameFriend)
                        gameFrnds.Add(frnd);
                }
                return gameFrnds;
            }

            public
                static IList<Friend> GetNonGameFriends(IList<Friend> allFrnds)
            {
                var nonGameFrnds = new List<Friend>();
                // Mirror of GetGameFriends with the flag test inverted, so the two results
                // together partition the input.
                if (allFrnds == null)
                    throw new ArgumentNullException();

                if (allFrnds.Count < 1)
                    return nonGameFrnds;

                foreach (Friend frnd in allFrnds)
                {
                    if (!frnd.IsGameFriend)
                        nonGameFrnds.Add(frnd);
                }
                return nonGameFrnds;
            }

            public
                IList<Friend>
                FindList
            {
                get
                {
                    return m_findList;
                }
            }

            /// <param name="text"></param>
            public
                void
                FindFriendByName(string text)
            {
                // Cleared first so that results never pile up across searches.
                m_findList.Clear();

                foreach (Friend friend in m_friendList)
                {
                    // Null or empty text copies every friend. Otherwise the match is a
                    // case-insensitive prefix test, so "ac" matches "Ace". Results follow the
                    // order of m_friendList.
                    if (String.IsNullOrEmpty(text) ||
                        friend.FriendName.ToLower().StartsWith(text.ToLower()))
                    {
                        m_findList.Add(friend);
                    }
                }
            }

            /// <param name="inId"></param>
            public
                Friend
                GetFriend(string inId)
            {
                if (String.IsNullOrEmpty(inId))
                {
                    return null;
                }

                Friend fnd = null;

                foreach (Friend tmpFnd in m_friendList)
                {
                    // Ids match ordinally with case ignored, and the loop stops at the first hit.
                    if ((inId.Equals(tmpFnd.FriendId,
                        StringComparison.OrdinalIgnoreCase)))
                    {
                        fnd = tmpFnd;
                        break;
                    }
                }

                return fnd;
            }

            /// <param name="inId"></param>
            public
                Friend
                GetFriendByJabberId(string inId)
            {
                if (String.IsNullOrEmpty(inId))
                {
                    return null;
                }

                // Builds a Jid from the string and defers to the Jid overload.
                return GetFriendByJabberId(new Jid(inId));
            }

            /// <param name="inId"></param>
            public
                Friend
                GetFriendByJabberId(Jid inId)
            {
                if (inId == null)
                {
                    return null;
                }

                Friend fnd = null;

                foreach (Friend tmpFnd in m_friendList)
                {
                    Jid p31Fnd = tmpFnd.FriendJid;
                    // Matching uses inId.BareEquals against each friend's Jid, skipping friends
                    // that have none.
                    if ((p31Fnd != null) && inId.BareEquals(p31Fnd))
                    {
                        fnd = tmpFnd;
                        break;
                    }
                }

                return fnd;
            }

            /// <param name="refe"></param>
            public
                bool
                AddFriend(Friend refe)
            {
                Friend tobeAddedFnd = refe;
                bool isPresent = false;

                foreach (Friend tmpFnd in m_friendList)
                {
                    // A friend counts as already present when an existing FriendId equals the new
                    // one, ignoring case. In that case nothing is inserted and true is returned,
                    // while false means the friend was added.
                    if ((tmpFnd.FriendId.Equals(tobeAddedFnd.FriendId,
                        StringComparison.OrdinalIgnoreCase)))
                    {
                        refe = tmpFnd;
                        isPresent = true;
                        break;
                    }
                }

                if (!isPresent)
                    AddFriendToSortedList(refe);

                return isPresent;
            }

            private
                void
                AddFriendToSortedList(Friend inFriend)
            {
                bool isAdded = false;
                if (m_friendList.Count > 0)
                {
                    foreach (Friend fND in m_friendList)
                    {
                        // Inserts before the first friend that the new one compares less than, so
                        // equal friends go after the existing ones. For [A, C] and new B, B<A is
                        // false and B<C is true, so B lands at index 1. The break stops the
                        // enumeration right after the list has been modified.
                        if (inFriend.CompareTo(fND) < 0)
                        {
                            m_friendList.Insert(m_friendList.IndexOf(fND), inFriend);
                            isAdded = true;
                            break;
                        }
                    }
                }

                // Reached for an empty list, or when no existing friend sorts after the new one,
                // so the new friend is appended.
                if (!isAdded)
                {
                    m_friendList.Add(inFriend);
                }
            }

            internal
                void
                SortFriendList()
            {
                // Sorts a copy and then refills the same list instance, so references obtained
                // through RealBuddyList see the new order. List.Sort is not stable, so friends
                // that tie under the sorter may change places.
                var copiedList = new List<Friend>(m_friendList);
                copiedList.Sort(FRIEND_LIST_SORTER);
                m_friendList.Clear();

                foreach (Friend frnd in copiedList)
                {
                    m_friendList.Add(frnd);
                }
            }
        }

        //######################################################################
        // class FriendListSorter
        public
        class FriendListSorter : IComparer<Friend>
        {
            // Constructors and Finalizers

            /// <summary>
            /// Constructor
            /// </summary>
            public
            FriendListSorter()
                : base()
            {

            }

            /// <summary>
            /// <see cref="IComparer{T}"/>
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <returns></returns>
            public int Compare(Friend x, Friend y)
            {
                bool xOnline = x.IsOnline;
                bool yOnline = y.IsOnline;
                // Online status decides first, which puts an online "Zed" ahead of an offline
                // "Ace". When the status is the same, FriendName.CompareTo settles the order.
                if (xOnline != yOnline)
                {
                    return ((xOnline == true) ? -1 : 1);
                }
                else
                {
                    return (x.FriendName.CompareTo(y.FriendName));
                }
            }
        }
    }

    #endregion
