/*
 * Turns UI requests into calls on the m_jabber client, and answers a few locally: cached
 * leaderboard data, table info for offline friends, avatar files on disk and chat history in
 * m_databaseManager. Many table calls add a fixed platform string, and several also add
 * AppData.VERSION, before forwarding. Server results come back through the private Fire… methods,
 * each of which raises one event on this MainApp. Chat storage and lookups are keyed by the
 * current user's bare JID, so they do nothing, or return empty lists, until CurrentUser and its
 * FriendJid are set. BeginInvoke(object[]) puts incoming data on m_jabberMessagesQueue under a
 * lock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.ComponentModel;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source;
using TeenPatti.Game;
using TeenPatti.Data;
using TeenPatti.Helpers;
using Poker.Structs;
using TeenPatti.Structs;
using EmailTaskLibrary;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.Linq;


namespace TeenPatti.NetworkInterface
{
    public sealed partial class MainApp : MonoBehaviour, INotifyPropertyChanged
    {
        internal void SendPaymentReceiptEmail()
        {
            // Passes the recpt field with a fixed subject and recipient to
            // EmailTaskHelper.ComposeEmail, with null for the last two arguments.
            EmailTaskHelper.ComposeEmail("WP8 Payment Receipt", recpt, "receipts@mail.example", null, null);
        }

        /// <summary>
        /// Answers table-info requests in one of two ways, and either way the answer reaches the
        /// caller through the same handling path.
        /// </summary>
        public void getLeaderboardFriendTableInfo(string jabberId)
        {
            // The friend is looked up by JID; a null result (unknown JID) is treated the same as
            // an offline friend.
            Friend frnd = FriendStore.GetFriendByJabberId(jabberId);
            if (frnd != null && frnd.IsOnline)
            {
                // Only online friends are queried on the server, so the reply arrives later and
                // asynchronously.
                m_jabber.getLeaderboardFriendTableInfo(jabberId);
            }
            else
            {
                // For unknown or offline friends, a PlayerTableInfo with only m_player set is
                // handed straight to HandlePlayerLeaderBoardInfo, with no server round trip.
                PlayerTableInfo playerTableInfo = new PlayerTableInfo();
                playerTableInfo.m_player = jabberId;
                HandlePlayerLeaderBoardInfo(playerTableInfo);
            }
        }

        /*
         * getAdminGroupInfo is a method has been added for providing  admin functionalities - 
         * like - Get casino information,get coupon info for a year, get all redeemed coupon info,get user list info etc.
         */
        public void getAdminGroupInfo(string version, string platform, string infoType, string groupId)
        {
            // A plain pass-through. Every admin method from here to setCreateGroupInfo forwards
            // its arguments to m_jabber unchanged. All values, including amounts and limits,
            // travel as strings, and none are checked here.
            m_jabber.getAdminGroupInfo(version, platform, infoType, groupId);
        }
        //To generate one coupon code of this year
        public void getAdminGroupCreateCoupon(string version, string platform, string groupId)
        {
            m_jabber.getAdminGroupCreateCoupon(version, platform, groupId);
        }
        //To generate bulk coupon code of this year
        public void getAdminGroupCreateBulkCouponCode(string version, string platform, string groupId)
        {
            m_jabber.getAdminGroupCreateBulkCouponCode(version, platform, groupId);
        }
        //To regenerate a unused coupon code
        public void getadminRegenerateCouponcode(string version, string platform, string groupId, string couponCode)
        {
            m_jabber.getAdminRegenerateCouponCode(version, platform, groupId, couponCode);
        }
        //To block a user 
        public void blockUser(string version, string platform, string groupId, string userId)
        {
            m_jabber.blockUser(version, platform, groupId, userId);
        }
        //To unblock a user 
        public void unblockUser(string version, string platform, string groupId, string userId)
        {
            m_jabber.unblockUser(version, platform, groupId, userId);
        }
        //To settle credit used feature of a user 
        public void settlePlayerCreditUsed(string version, string platform, string groupId, string userId)
        {
            m_jabber.settlePlayerCreditUsed(version, platform, groupId, userId);
        }
        //To set the diamonds and balance to deposit more money or to reduce the amount from player's account
        public void setCasinoBalance(string version, string platform, string diamonds, string amount, string groupId)
        {
            m_jabber.setCasinoBalance(version, platform, diamonds, amount, groupId);
        }
        //To set user limit to add more user
        public void addUserseat(string version, string platform, string amount, string groupId)
        {
            m_jabber.addUserseat(version, platform, amount, groupId);
        }
        //To settle server cost of casino from admin balance
        public void adminSettleCasinofee(string version, string platform, string groupId)
        {
            m_jabber.adminSettleCasinofee(version, platform, groupId);
        }
        //To set user balance 
        public void setUserBalance(string version, string platform, string groupId, string userId, string userBalance)
        {
            m_jabber.setUserBalance(version, platform, groupId, userId, userBalance);
        }
        //To set user creditmoney 
        public void setUserCreditLimit(string version, string platform, string groupId, string userId, string userCreditLimit)
        {
            m_jabber.setUserCreditLimit(version, platform, groupId, userId, userCreditLimit);
        }
        /*
        getUserGroupInfo is a method has been added for providing user group information
        */
        public void getUserGroupInfo(string version, string platform)
        {
            m_jabber.getUserGroupInfo(version, platform);
        }

        /// <summary>
        /// Player count, admin rake and group type are forwarded as strings, exactly as given.
        /// </summary>
        public void setCreateGroupInfo(string version, string platform, string groupName, string players, string adminRake, string groupType)
        {
            m_jabber.setCreateGroupInfo(version, platform, groupName, players, adminRake, groupType);
        }


        internal void RejoinTable(Jid tableId, bool join)
        {
            // Forwards the join flag together with the fixed platform string that the other table
            // calls use.
            m_jabber.RejoinActiveTable(tableId, join, "teenpattiliveandroid");
        }

        internal void GetActiveTables()
        {
            m_jabber.GetActiveTable();
        }

        public void InviteFriendToPrivateTable(string tableId, List<Jid> frndList)
        {
            // The friend list is passed by reference, so changes the caller makes afterwards are
            // not isolated from the jabber layer.
            m_jabber.InviteFriendToPrivateTable(tableId, frndList);
        }

        public byte[] GetPlayerVCard(String id)
        {
            // Builds the cached avatar path from the id. For example, id "abc" gives
            // AVATAR_DIRECTORY + "//abc.jpg".
            String path_1 = AppData.AVATAR_DIRECTORY + "//" + id + ".jpg";

            // Returns null when no cached file exists, so callers must handle a missing avatar.
            if (File.Exists(path_1))
            {
                return FileHelper.ReadAllBytes(path_1);
            }

            return null;
        }

        public void getLeaderBoard()
        {
            // Update Leaderboard over here
            if (DateTime.Now.Subtract(FriendStore.CreatedAt) > new TimeSpan(0, 30, 0))
            {
                m_jabber.getLeaderBoard();
            }
            else
            {
                // Fires success synchronously with a copy of RealBuddyList, so handlers that
                // change the list don't change the store.
                FireOnLeaderBoardSuccess(new List<Friend>(FriendStore.RealBuddyList));
            }

        }

        public void applyInviteCode(RedeemCouponStruct inviteCode)
        {
            m_jabber.applyInviteCode(inviteCode);
        }

        public void CreateTeenPattiTable(TableData data)
        {
            // Adds the platform string and AppData.VERSION to the caller's table data.
            m_jabber.CreateTeenPattiTable(data, "teenpattiliveandroid", AppData.VERSION);
        }

        public void getTableLevels()
        {
            m_jabber.getTableLevels();
        }

        public void getGameStuff()
        {
            m_jabber.getGameStuff();
        }

        public void getDiamonds(int diamonds, string tableId = null)
        {
            // tableId defaults to null and is forwarded unchanged.
            m_jabber.getDiamonds(diamonds, tableId);
        }

        /// <summary>
        /// Asks for invitations once per gotinvitationList_ lifetime. It returns true only on the
        /// call that actually sent the request.
        /// </summary>
        public bool GetGameInvitationsList()
        {

            bool b = false;
            if (!gotinvitationList_)
            {
                m_jabber.getInvitationList();
                // The flag is set right after sending, before any reply, so later calls return
                // false even if the request fails.
                gotinvitationList_ = true;
                b = true;
            }

            return b;
        }

        internal void JoinVariationTable()
        {
            m_jabber.joinVariationTable("teenpattiliveandroid", AppData.VERSION);
        }

        internal void SelectVariation(string tableId, string variation)
        {
            m_jabber.selectVariation(tableId, variation, "teenpattiliveandroid", AppData.VERSION);
        }

        internal void joinTable(string tableId = null, string groupId = null)
        {
            // Both ids default to null and are forwarded as-is, with the fixed platform string.
            m_jabber.JoinPublicTable(tableId, groupId, "teenpattiliveandroid");
        }

        internal void JoinTournamentTable(int level)
        {
            // Adds AppData.VERSION to the tournament level; the 6-Patti variant below does the
            // same.
            m_jabber.JoinTournament(level, AppData.VERSION);
        }

        internal void Join6PattiTournamentTable(int level)
        {
            m_jabber.Join6PattiTournament(level, AppData.VERSION);
        }

        internal void joinPremiumTable(string tableId = null)
        {
            m_jabber.JoinPublicPremiumTable(tableId, "teenpattiliveandroid");
        }

        internal void JoinPremiumVariationTable()
        {
            m_jabber.JoinPremiumVariationTable("teenpattiliveandroid", AppData.VERSION);
        }

        internal AppDelegate getAppDelegate()
        {
            // Returns the shared delegate reference, not a copy.
            return m_appDelegate;
        }

        public bool IsVirtualGiftsAvailable()
        {

            // The null check comes first, so the Count call is never made on a missing store.
            return GiftStore != null && GiftStore.getVirtualItemsStore().Count > 0;
        }

        internal bool isCurrentUser(string jid)
        {
            // Each link in the chain is null-checked before the bare JID string is compared.
            // string.Equals is ordinal and case-sensitive, so a full JID with a resource part does
            // not match.
            return m_currentUser != null && m_currentUser.FriendJid != null && m_currentUser.FriendJid.BareJid.Str().Equals(jid);
        }

        internal void replyInviteToPrivateTable(string tableId, bool accept)
        {
            m_jabber.replyInviteToPrivateTable(tableId, accept);
        }

        internal void leaveTable(string tableId)
        {
            m_jabber.LeaveTeenPattiTable(tableId);
        }

        internal void SwitchTable(string currentTableId)
        {
            m_jabber.switchTable(currentTableId);
        }

        internal void playerStandupFromTable(string tableId, bool now, int set)
        {
            m_jabber.PlayerStandupFromTable(tableId, now, set);
        }

        internal void selectMySeatIndex(string tableId, string index)
        {
            m_jabber.SelectMySeat(tableId, index);
        }

        internal void seeMyTeenPattiCards(string tableId)
        {
            m_jabber.SeeMyTeenPattiCards(tableId);
        }

        internal void sideShowReply(ShowReplyData showReplyData)
        {
            m_jabber.gameSideShowReply(showReplyData);
        }

        internal void sideShow(string tableId, string bet)
        {
            m_jabber.gameSideShow(tableId, bet);
        }
        internal void gameShow(string tableId, string bet)
        {
            m_jabber.gameShow(tableId, bet);
        }
        internal void PlayerInfo(Jid tableId, string player)
        {
            m_jabber.PlayerInfo(tableId, player);
        }

        /// <summary>
        /// cards defaults to null; the bet amount travels as a string.
        /// </summary>
        internal void PlayerBetset(string tableId, string bet, bool isRaised, List<string> cards = null)
        {
            m_jabber.getPlayerBetset(tableId, bet, isRaised, cards);
        }

        internal void PlayerCredituse(string version, string platform, string playerId, string amount)
        {
            m_jabber.getPlayerCreditUse(version, platform, playerId, amount);
        }



        internal void changeDealer(string tableId, string dealerCost, int index)
        {
            // Converts the zero-based int index to text with string concatenation. For example, 2
            // becomes "2".
            m_jabber.changeDealer(tableId, dealerCost, index + "");
        }


        internal void tipDealer(string tableId, string tipAmount)
        {
            m_jabber.tipDealer(tableId, tipAmount);
        }


        internal void setGameChatAction(string tableId, string playerId, string action)
        {
            m_jabber.setGameChatAction(tableId, playerId, action);
        }

        internal bool isApplicationRunningInBackground()
        {
            // Reads the IsApplicationRunningInBackground property of this class.
            return IsApplicationRunningInBackground;
        }


        public void GetInAppProductList()
        {

            // Sends the same fixed platform string that the table join calls use.
            m_jabber.getInAppProductList("teenpattiliveandroid");
        }
        
        public void GetPdmsList()
        {
            m_jabber.GetPdmsList();
        }

        public void getCrickPokerGameInfo()
        {
            m_jabber.getCrickPokerGameInfo();
        }

        public void playCrickPoker()
        {
            m_jabber.playCrickPoker();
        }

        public void sendCrickPokerResult(CricketWinStruct cricketWinStruct)
        {
            m_jabber.sendCrickPokerResult(cricketWinStruct);
        }
        internal List<GameInvitationData> getGamesList()
        {
            // Returns the live m_gameInvitationList reference, so callers that change it change
            // this object's list.
            return m_gameInvitationList;
        }

        internal bool createDealersBitmap()
        {
            // Always returns false.
            return false;
        }

        internal void DestroyDealers()
        {

            // Forces a full garbage collection; nothing else is released here.
            GC.Collect();
        }

        private void showNotification(String msg)
        {

            // The message is shown only when the app delegate's friendsActivityNotificationKey is
            // set; otherwise it is dropped.
            if (m_appDelegate.friendsActivityNotificationKey)
            {

                m_appDelegate.showMessageNotification(msg);
            }
        }

        internal void SetLoggingInAsFacebook()
        {
            // Overwrites m_config.Host with a fixed host name; the previous value is lost.
            m_config.Host = "chat.game-server.example";
        }

        /// <summary>
        /// The body is empty, so m_config keeps its current server and the arguments are ignored.
        /// </summary>
        internal void SetServer(string server, ushort port)
        {
        }

        internal void ShowServer()
        {
            // Shows the configured server, converted with ToString, in a message notification.
            m_appDelegate.showMessageNotification(m_config.Server.ToString());
        }

        internal void StartSinglePing()
        {
            m_jabber.StartSinglePing();
        }

        internal void doDisconnect()
        {
            // Logs out by calling DoLogout with false.
            DoLogout(false);
        }

        private void UpdateApplicationTile()
        {
        }

        /// <summary>
        /// giftIndex does not affect the result.
        /// </summary>
        internal Texture getGiftBitmap(int giftIndex)
        {

            try
            {
                // A new, empty Texture is returned on every call. null is returned only if
                // construction throws, because the catch swallows the exception.
                Texture t2d = new Texture();
                return t2d;
            }
            catch (Exception)
            {

            }

            return null;
        }

        internal List<GameMessageStruct> getAllChatMessages(string friendJid)
        {
            // With no current user, an empty list is returned instead of null, so callers can
            // iterate without a check.
            if (CurrentUser != null && CurrentUser.FriendJid != null)
            {

                // History is looked up by the pair of the user's bare JID and the friend's JID.
                return m_databaseManager.GetMessages(CurrentUser.FriendJid.BareJid.Str(), friendJid);
            }

            return new List<GameMessageStruct>();
        }

        public List<GameMessageStruct> getUnreadMessage()
        {
            if (CurrentUser != null && CurrentUser.FriendJid != null)
            {
                // A missing database manager yields an empty list, just like a missing user.
                if (m_databaseManager != null)
                {
                    return m_databaseManager.getUnreadMessage(CurrentUser.FriendJid.BareJid.Str());
                }
                return new List<GameMessageStruct>();
            }

            return new List<GameMessageStruct>();
        }

        public void markMessagesFromFriendAsRead(string senderJid)
        {
            // Does nothing when no user is signed in; the read flags are scoped to the user's bare
            // JID.
            if (CurrentUser != null && CurrentUser.FriendJid != null)
            {
                m_databaseManager.markMessagesAsRead(CurrentUser.FriendJid.BareJid.Str(), senderJid);
            }
        }

        public void markMessagesIdAsRead(string messageID)
        {
            if (CurrentUser != null && CurrentUser.FriendJid != null)
            {
                // Marks a single message id, scoped to the current user's bare JID.
                m_databaseManager.markMessagesIdAsRead(CurrentUser.FriendJid.BareJid.Str(), messageID);
            }
        }
        public void markAllMessagesAsRead()
        {
            if (CurrentUser != null && CurrentUser.FriendJid != null)
            {
                // Clears unread state for every conversation of the current user.
                m_databaseManager.markAllMessagesAsRead(CurrentUser.FriendJid.BareJid.Str());
            }

        }

        public void updateChatInDataBase(string friendJid)
        {
        }
        internal void updateChatInDataBase(string friendJid, int key)
        {
        }

        /// <summary>
        /// Nothing is stored unless a current user exists. read defaults to false, so messages are
        /// stored as unread unless the caller says otherwise.
        /// </summary>
        internal void addChatToDataBase(string sender, string receiver, string playerName, GameMessageType type, string msg, bool read = false) 
        {
            if (CurrentUser != null && CurrentUser.FriendJid != null)
            {
                GameMessageStruct gms = new GameMessageStruct();
                gms.m_playerName = playerName;
                gms.m_sender = sender;
                gms.m_type = type;
                gms.m_message = msg;
                gms.m_read = read;
                gms.m_receiver = receiver;
                // The key returned by the database is written into the struct before the event is
                // raised, so subscribers receive the stored key.
                gms.m_key = m_databaseManager.AddChatItem(gms);

                EventHandler<GenericEventArgs1<GameMessageStruct>> handler = onChatDataBaseUpdated;
                if (handler != null)
                {
                    // Only received messages raise the event, and only while
                    // AppSettings.Instance.isChatON is true. Sent messages, or any message with
                    // chat off, are stored without notifying anyone.
                    if (type == GameMessageType.RECEIVED_MSG && AppSettings.Instance.isChatON) 
                        handler(this, new GenericEventArgs1<GameMessageStruct>(gms));
                }
            }
        }

        internal void CreateGifts()
        {
        }

        internal void DestroyGifts()
        {

        }

        /// <summary>
        /// The Action is ignored; only the object[] overload queues work.
        /// </summary>
        void BeginInvoke(Action act)
        {
        }

        void BeginInvoke(object[] data)
        {
            // Wraps the raw payload in a JabberEvent for later processing.
            JabberEvent je = new JabberEvent(data);
            // Queue<T> is not thread-safe, so enqueues are serialised on the queue object itself.
            // Any code that dequeues must lock the same object.
            lock (m_jabberMessagesQueue)
            {
                m_jabberMessagesQueue.Enqueue(je);
            }
        }

        #region Invoke Implementation Methods

        /// <summary>
        /// Every Fire… method follows one pattern: copy the event field to a local, test it for
        /// null, then invoke the local. Taking the copy means an unsubscribe between the test and
        /// the call cannot cause a null dereference. Handlers run on the calling thread.
        /// </summary>
        private void FireOnJabberStateChange(XmppState state)
        {
            EventHandler<GenericEventArgs1<XmppState>> handler = OnJabberStateChange;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<XmppState>(state));
            }
        }

        /// <summary>
        /// Both the server path and the cache path in getLeaderBoard end up here.
        /// </summary>
        private void FireOnLeaderBoardSuccess(List<Friend> list)
        {
            EventHandler<GenericEventArgs1<List<Friend>>> handler = OnLeaderBoardSuccess;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<List<Friend>>(list));
            }
        }

        private void FireOnLeaderBoardError(string error)
        {
            EventHandler<GenericEventArgs1<string>> handler = OnLeaderBoardError;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<string>(error));
            }
        }

        private void FireOnCreateTableSuccess(TableData data)
        {
            EventHandler<GenericEventArgs1<TableData>> handler = OnCreateTableSuccess;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<TableData>(data));
            }
        }

        /// <summary>
        /// showInAppDialog is passed through untouched; subscribers decide whether to show a
        /// dialog.
        /// </summary>
        private void FireOnCreateTableError(string error, Boolean showInAppDialog)
        {
            EventHandler<GenericEventArgs2<string, Boolean>> handler = OnCreateTableError;
            if (handler != null)
            {
                handler(this, new GenericEventArgs2<string, Boolean>(error, showInAppDialog));
            }
        }

        /// <summary>
        /// Parameterless events carry EventArgs.Empty instead of a fresh instance.
        /// </summary>
        private void FireOnJoinPublicTableSuccess()
        {
            EventHandler handler = OnJoinPublicTableSuccess;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void FireOnJoinPublicTableError(string error, Boolean showInAppDialog)
        {
            EventHandler<GenericEventArgs2<string, Boolean>> handler = OnJoinPublicTableError;
            if (handler != null)
            {
                handler(this, new GenericEventArgs2<string, Boolean>(error, showInAppDialog));
            }
        }

        private void FireOnJoinPremiumTableSuccess()
        {
            EventHandler handler = OnJoinPublicPremiumTableSuccess;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        private void FireOnJoinPremiumTableError(string error, Boolean showInAppDialog)
        {
            EventHandler<GenericEventArgs2<string, Boolean>> handler = OnJoinPublicPremiumTableError;
            if (handler != null)
            {
                handler(this, new GenericEventArgs2<string, Boolean>(error, showInAppDialog));
            }
        }

        /// <summary>
        /// Carries the table JID and the rejoin flag to subscribers as a pair.
        /// </summary>
        private void FireOnRejoinTableSuccess(Jid jid, Boolean rejoin)
        {
            EventHandler<GenericEventArgs2<Jid, Boolean>> handler = OnRejoinTableSuccess;
            if (handler != null)
            {
                handler(this, new GenericEventArgs2<Jid, Boolean>(jid, rejoin));
            }
        }

        private void FireOnRejoinTableError(string error)
        {
            EventHandler<GenericEventArgs1<string>> handler = OnRejoinTableError;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<string>(error));
            }
        }

        /// <summary>
        /// The level is raised as a string, even though JoinTournamentTable takes an int level.
        /// </summary>
        private void FireOnJoinTournamentTableSuccess(String tableId, String level)
        {
            EventHandler<GenericEventArgs2<String, String>> handler = OnJoinTournamentTableSuccess;
            if (handler != null)
            {
                handler(this, new GenericEventArgs2<String, string>(tableId, level));
            }
        }

        private void FireOnJoinTournamentTableError(string error)
        {
            EventHandler<GenericEventArgs1<string>> handler = OnJoinTournamentTableError;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<string>(error));
            }
        }

        /// <summary>
        /// Mirrors the regular tournament event, but raises the separate 6-Patti event.
        /// </summary>
        private void FireOnJoin6PattiTournamentTableSuccess(String tableId, String level)
        {
            EventHandler<GenericEventArgs2<String, String>> handler = OnJoin6PattiTournamentTableSuccess;
            if (handler != null)
            {
                handler(this, new GenericEventArgs2<String, string>(tableId, level));
            }
        }

        private void FireOnJoin6PattiTournamentTableError(string error)
        {
            EventHandler<GenericEventArgs1<string>> handler = OnJoin6PattiTournamentTableError;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<string>(error));
            }
        }

        private void FireOnJoinVariationTableInfoSuccess()
        {
            EventHandler handler = OnJoinVariationTableInfoSuccess;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void FireOnJoinVariationTableInfoError(string error, Boolean showInAppDialog)
        {
            EventHandler<GenericEventArgs2<string, Boolean>> handler = OnJoinVariationTableInfoError;
            if (handler != null)
            {
                handler(this, new GenericEventArgs2<string, Boolean>(error, showInAppDialog));
            }
        }

        private void FireOnJoinPremiumVariationTableInfoSuccess()
        {
            EventHandler handler = OnJoinPremiumVariationTableInfoSuccess;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void FireOnJoinPremiumVariationTableInfoError(string error, Boolean showInAppDialog)
        {
            EventHandler<GenericEventArgs2<string, Boolean>> handler = OnJoinPremiumVariationTableInfoError;
            if (handler != null)
            {
                handler(this, new GenericEventArgs2<string, Boolean>(error, showInAppDialog));
            }
        }

        private void FireOnInvitationListRetrieveSuccess()
        {
            EventHandler handler = OnInvitationListRetrieveSuccess;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The error event carries no reason, only EventArgs.Empty.
        /// </summary>
        private void FireOnInvitationListRetrieveError()
        {
            EventHandler handler = OnInvitationListRetrieveError;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Reports the table as a Jid, unlike the string ids used by most join events.
        /// </summary>
        private void FireOnActiveTableRetrieveSuccess(Jid table)
        {
            EventHandler<GenericEventArgs1<Jid>> handler = OnActiveTableRetrieveSuccess;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<Jid>(table));
            }
        }

        private void FireOnActiveTableRetrieveError(string error)
        {
            EventHandler<GenericEventArgs1<string>> handler = OnActiveTableRetrieveError;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<string>(error));
            }
        }

        private void FireOnFriendListRetrieved()
        {
            EventHandler handler = OnFriendListRetrieved;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Same pattern as above, written on a single line.
        /// </summary>
        private void FireOnInMaintainanceMode()
        {
            EventHandler handler = OnInMaintainanceMode;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// The enabled flag is raised as is.
        /// </summary>
        private void FireOnTournamentEnableChangeEvent(bool enabled)
        {
            EventHandler<GenericEventArgs1<bool>> handler = OnTournamentEnableChange;
            if (handler != null) handler(this, new GenericEventArgs1<bool>(enabled));
        }

        /// <summary>
        /// Both values are raised as strings, including accept.
        /// </summary>
        private void FireOnReplyInviteToFriendError(string tableId, string accept)
        {
            EventHandler<GenericEventArgs2<string, string>> handler = OnReplyInviteToFriendError;
            if (handler != null)
            {
                handler(this, new GenericEventArgs2<string, string>(tableId, accept));
            }
        }

        /// <summary>
        /// Bundles three values into a GenericEventArgs3 for subscribers.
        /// </summary>
        private void FireSetMatchInfo(MatchInfoStruct matchInfo, long userMoney, bool animateOdds)
        {
            EventHandler<GenericEventArgs3<MatchInfoStruct, long, bool>> handler = onGetMatchInfoSuccess;
            if (handler != null)
            {
                handler(this, new GenericEventArgs3<MatchInfoStruct, long, bool>(matchInfo, userMoney, animateOdds));
            }
        }

        /// <summary>
        /// The SetBetResult is passed through without inspection.
        /// </summary>
        private void FireOnBetPlaceSuccess(SetBetResult sbr)
        {
            EventHandler<GenericEventArgs1<SetBetResult>> handler = onBetPlaceSuccess;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<SetBetResult>(sbr));
            }
        }

        private void FireOnBetPlaceError(String msg)
        {
            EventHandler<GenericEventArgs1<String>> handler = onBetPlaceError;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<String>(msg));
            }
        }

        private void FireOnGetBetNotificationSuccess(BetNotificationStruct betNotification)
        {
            EventHandler<GenericEventArgs1<BetNotificationStruct>> handler = onGetBetNotificationSuccess;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<BetNotificationStruct>(betNotification));
            }
        }

        private void FireOnWithdrawMoneySuccess(string msg)
        {
            EventHandler<GenericEventArgs1<String>> handler = onWithdrawMoneySuccess;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<String>(msg));
            }
        }

        /// <summary>
        /// The history list reference is handed over as-is.
        /// </summary>
        private void FireOnGetBetHistorySuccess(List<BetHistoryInfoStruct> betHistoryList)
        {
            EventHandler<GenericEventArgs1<List<BetHistoryInfoStruct>>> handler = onGetBetHistorySuccess;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<List<BetHistoryInfoStruct>>(betHistoryList));
            }
        }

        private void FireOnGetBetHistoryError(String error)
        {
            EventHandler<GenericEventArgs1<String>> handler = onGetBetHistoryError;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<String>(error));
            }
        }

        private void FireOnGetFriendsBetHistorySuccess(List<FriendBetStruct> fbs)
        {
            EventHandler<GenericEventArgs1<List<FriendBetStruct>>> handler = onGetFriendsBetHistorySuccess;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<List<FriendBetStruct>>(fbs));
            }
        }

        private void FireOnGetFriendsBetHistoryError(String error)
        {
            EventHandler<GenericEventArgs1<String>> handler = onGetFriendsBetHistoryError;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<String>(error));
            }
        }

        private void FireOnGetBetMatchesError(String error)
        {
            EventHandler<GenericEventArgs1<String>> handler = onGetBetMatchesError;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<String>(error));
            }
        }

        private void FireOnGetBetNotificationError(String error)
        {
            EventHandler<GenericEventArgs1<String>> handler = onGetBetNotificationError;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<String>(error));
            }
        }

        private void FireOnGetMatchInfoError(String error)
        {
            EventHandler<GenericEventArgs1<String>> handler = onGetMatchInfoError;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<String>(error));
            }
        }

        private void FireOnGetMatchOddsError(String error)
        {
            EventHandler<GenericEventArgs1<String>> handler = onGetMatchOddsError;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<String>(error));
            }
        }

        private void FireOnWithdrawMoneyError(String error)
        {
            EventHandler<GenericEventArgs1<String>> handler = onWithdrawMoneyError;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<String>(error));
            }
        }

        private void FireOnClearNotificationSuccess(String result)
        {
            EventHandler<GenericEventArgs1<String>> handler = onClearNotificationSuccess;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<String>(result));
            }
        }

        private void FireOnClearNotificationError(String error)
        {
            EventHandler<GenericEventArgs1<String>> handler = onClearNotificationError;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<String>(error));
            }
        }

        /// <summary>
        /// Only the event id string is forwarded.
        /// </summary>
        private void FireOnPayPerEventReceived(String eventId)
        {
            EventHandler<GenericEventArgs1<String>> handler = OnPayPerEventReceived;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<String>(eventId));
            }
        }

        /// <summary>
        /// Carries no data.
        /// </summary>
        private void FireOnCrickInfoSuccess()
        {
            EventHandler handler = OnCrickInfoReceived;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Hands the admin info struct to OnManageCasinoInfoReceived.
        /// </summary>
        private void FireOnManageCasinoInformationReceived(miniCasinoAdminInfoStruct info)
        {
            EventHandler<GenericEventArgs1<miniCasinoAdminInfoStruct>> handler = OnManageCasinoInfoReceived;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<miniCasinoAdminInfoStruct>(info));
            }
        }

        #endregion
    }
}
