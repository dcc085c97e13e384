/*
 * Turns callbacks from the XMPP client (m_jabber) into changes to the app's cached state and into
 * events for the UI. The mini-casino admin handlers find entries in the cached casino info by user
 * or group id, patch string fields in place and raise an event carrying the whole info object. The
 * friend and vCard handlers keep the friend store and avatar images up to date. Login and logout
 * drive the retry timer and the burst of startup requests. Most table and game handlers only pass
 * their data on to the app delegate or to a Fire* method. State shared between handlers includes
 * casinoInfo, m_friendStore, m_gameInvitationList, m_currentUser and PdmList.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.engine;
using TeenPatti.Data;
using TeenPatti.Game;
using TeenPatti.Helpers;
using TeenPatti.Structs;
using TeenPatti.UiScripts;
using TeenPatti.Utils;
using Poker.Structs;

namespace TeenPatti.NetworkInterface
{
    public sealed partial class MainApp : MonoBehaviour, INotifyPropertyChanged
    {
        #region Public/Internal Event Handlers

        /// <summary>
        /// Adds a signed amount to one user's cached balance. Both values are kept as decimal
        /// strings, so each is parsed with Convert.ToInt32, added and turned back into a string.
        /// For example, balance "500" plus amount "-200" gives "300". A non-numeric string or a sum
        /// outside the Int32 range throws.
        /// </summary>
        private void HandleCasinoAdminAddUserBalInfo(MiniCasinoUpdateUserBalance balInfo)
        {
            List<MiniCasinoAdminAllUsersInfoStruct> userList = m_mainApp.casinoInfo.m_minicasinoAdminAllUsersInfoStruct;
            // i moves in step with the foreach, so the indexer at i reaches the same element as
            // infor. Only a field of the element is assigned, so the list itself does not change
            // and the enumeration stays valid.
            int i = 0;
            foreach (MiniCasinoAdminAllUsersInfoStruct infor in userList)
            {
                if (infor.m_userId == balInfo.m_playerId)
                {
                    // make changes to this index of userlist
                    m_mainApp.casinoInfo.m_minicasinoAdminAllUsersInfoStruct[i].m_balance = (Convert.ToInt32(m_mainApp.casinoInfo.m_minicasinoAdminAllUsersInfoStruct[i].m_balance) + (Convert.ToInt32(balInfo.m_amount))).ToString();

                    // Fires once for each matching entry. If no user has this id, nothing is
                    // changed and no event is raised.
                    if (OnUserBalanceUpdateInfoRetrieved != null)
                    {
                        OnUserBalanceUpdateInfoRetrieved(this, new GenericEventArgs1<miniCasinoAdminInfoStruct>(m_mainApp.casinoInfo));
                    }
                }
                ++i;
            }
        }

        /// <summary>
        /// Adds seatInfo.m_users to a group's m_invitesLeft, with the same parse, add and format
        /// steps as the balance handler: "3" plus "2" gives "5". On a match it raises the
        /// balance-update event, not a seat-specific event.
        /// </summary>
        private void HandleCasinoAdminAddUserSeatInfo(MiniCasinoUpdateUserSeats seatInfo)
        {
            int i = 0;
            foreach (MiniCasinoAdminAllGroupsInfoStruct info in m_mainApp.casinoInfo.m_miniCasinoAdminAllGroupsInfoStruct)
            {
                // Groups are matched by m_groupId. The index i lets the update go through the list
                // indexer of m_mainApp.casinoInfo.
                if (info.m_groupId == seatInfo.m_groupId)
                {
                    // make changes to this index of userlist
                    m_mainApp.casinoInfo.m_miniCasinoAdminAllGroupsInfoStruct[i].m_invitesLeft = (Convert.ToInt32(m_mainApp.casinoInfo.m_miniCasinoAdminAllGroupsInfoStruct[i].m_invitesLeft) + (Convert.ToInt32(seatInfo.m_users))).ToString();

                    if (OnUserBalanceUpdateInfoRetrieved != null)
                    {
                        OnUserBalanceUpdateInfoRetrieved(this, new GenericEventArgs1<miniCasinoAdminInfoStruct>(m_mainApp.casinoInfo));
                    }
                }
                ++i;
            }
        }

        /// <summary>
        /// Raises a user's credit limit by creditInfo.m_amount using integer arithmetic on the
        /// stored strings, for example "1000" plus "500" gives "1500". Listeners of the
        /// credit-limit event are told once for each matching user.
        /// </summary>
        private void HandleCasinoAdminAddUserCreditLimitInfo(MiniCasinoUpdateCreditLimitStruct creditInfo)
        {
            List<MiniCasinoAdminAllUsersInfoStruct> userList = m_mainApp.casinoInfo.m_minicasinoAdminAllUsersInfoStruct;
            int i = 0;
            foreach (MiniCasinoAdminAllUsersInfoStruct infor in userList)
            {
                if (infor.m_userId == creditInfo.m_playerId)
                {
                    // make changes to this index of userlist
                    m_mainApp.casinoInfo.m_minicasinoAdminAllUsersInfoStruct[i].m_creditLimit = (Convert.ToInt32(m_mainApp.casinoInfo.m_minicasinoAdminAllUsersInfoStruct[i].m_creditLimit) + (Convert.ToInt32(creditInfo.m_amount))).ToString();
                    if (OnUserCreditLimitUpdateInfoRetrieved != null)
                    {
                        OnUserCreditLimitUpdateInfoRetrieved(this, new GenericEventArgs1<miniCasinoAdminInfoStruct>(m_mainApp.casinoInfo));
                    }
                }
                ++i;
            }
        }

        /// <summary>
        /// Settling a group's rake clears its pending turnover to "0" and marks the group active
        /// again. Listeners get the settle-rake event and can redraw from the full casino info.
        /// </summary>
        private void HandleCasinoAdminSettleRakeInfo(MiniCasinoSettleRakeStruct settleInfo)
        {
            int i = 0;
            foreach (MiniCasinoAdminAllGroupsInfoStruct info in m_mainApp.casinoInfo.m_miniCasinoAdminAllGroupsInfoStruct)
            {
                if (info.m_groupId == settleInfo.m_groupId)
                {
                    // make changes to this index of userlist
                    m_mainApp.casinoInfo.m_miniCasinoAdminAllGroupsInfoStruct[i].m_pendingTurnOver = "0";
                    m_mainApp.casinoInfo.m_miniCasinoAdminAllGroupsInfoStruct[i].m_isActive = true;

                    if (OnAdminSettleRakeInfoRetrieved != null)
                    {
                        OnAdminSettleRakeInfoRetrieved(this, new GenericEventArgs1<miniCasinoAdminInfoStruct>(m_mainApp.casinoInfo));
                    }
                }
                ++i;
            }
        }

        /// <summary>
        /// Merges the new admin data into casinoInfo before anything is shown, so the casino panel
        /// and listeners read the updated values. The loading dialog is hidden first. The panel is
        /// opened only when it is not already active in the hierarchy.
        /// </summary>
        private void HandleCasinoAdminGroupInfo(miniCasinoAdminInfoStruct info)
        {
            casinoInfo.UpdateInfoData(info);
            Util.HideSceneLoadingDialog();
            if (!MainApplication.mApp.casinoPanel.activeInHierarchy)
            {
                MainApplication.mApp.showCasinoPanel();
            }
            FireOnManageCasinoInformationReceived(casinoInfo);
        }

        /// <summary>
        /// A new coupon is added to the invite list, which is created on first use. The matching
        /// group's m_invitesLeft then drops by one, for example "4" becomes "3". The invite event
        /// fires even when no group id matches.
        /// </summary>
        private void HandleCasinoAdminGroupCouponCodeInfo(MiniCasinoAdminAllUsersInviteInfoStruct couponInfo)
        {
            if (casinoInfo.m_minicasinoAllUsersInviteInfoStruct == null)
            {
                casinoInfo.m_minicasinoAllUsersInviteInfoStruct = new List<MiniCasinoAdminAllUsersInviteInfoStruct>();
            }
            casinoInfo.m_minicasinoAllUsersInviteInfoStruct.Add(couponInfo);
            foreach (MiniCasinoAdminAllGroupsInfoStruct groupInfo in casinoInfo.m_miniCasinoAdminAllGroupsInfoStruct)
            {
                if (groupInfo.m_groupId == couponInfo.m_groupId)
                {
                    // one invite of this casino is used by the new coupon
                    groupInfo.m_invitesLeft = (Convert.ToInt32(groupInfo.m_invitesLeft) - 1).ToString();
                }
            }

            if (OnInviteUserInfoRetrieved != null)
            {
                OnInviteUserInfoRetrieved(this, new GenericEventArgs1<miniCasinoAdminInfoStruct>(casinoInfo));
            }
        }

        /// <summary>
        /// Finds the invite that still holds the old coupon code and gives it the new code and
        /// deeplink. Every invite with that code is updated, and the invite event then fires once.
        /// </summary>
        private void HandleCasinoAdminRegenerateCouponCodeInfo(MiniCasinoRegenerateCouponStruct couponInfo)
        {
            foreach (MiniCasinoAdminAllUsersInviteInfoStruct invite in casinoInfo.m_minicasinoAllUsersInviteInfoStruct)
            {
                if (invite.m_couponCode == couponInfo.m_couponCode)
                {
                    invite.m_couponCode = couponInfo.m_newCouponCode;
                    invite.m_deeplink = couponInfo.m_deeplink;
                }
            }

            if (OnInviteUserInfoRetrieved != null)
            {
                OnInviteUserInfoRetrieved(this, new GenericEventArgs1<miniCasinoAdminInfoStruct>(casinoInfo));
            }
        }

        /// <summary>
        /// Block and unblock share SetCasinoUserStatus and differ only in the status string they
        /// store.
        /// </summary>
        private void HandleCasinoBlockUserInfo(MiniCasinoGroupAdminBlockUserStruct blockInfo)
        {
            SetCasinoUserStatus(blockInfo, "removed");
        }

        private void HandleCasinoUnBlockUserInfo(MiniCasinoGroupAdminBlockUserStruct unblockInfo)
        {
            SetCasinoUserStatus(unblockInfo, "active");
        }

        /// <summary>
        /// Writes the status to every cached user whose id matches, then raises the block-user
        /// event whether or not any user matched.
        /// </summary>
        private void SetCasinoUserStatus(MiniCasinoGroupAdminBlockUserStruct userInfo, string status)
        {
            foreach (MiniCasinoAdminAllUsersInfoStruct user in casinoInfo.m_minicasinoAdminAllUsersInfoStruct)
            {
                if (user.m_userId == userInfo.m_playerId)
                {
                    user.m_status = status;
                }
            }

            if (OnBlockUserInfoRetrieved != null)
            {
                OnBlockUserInfoRetrieved(this, new GenericEventArgs1<miniCasinoAdminInfoStruct>(casinoInfo));
            }
        }

        /// <summary>
        /// Settling a user's used credit resets m_creditUsed to "0". The change is reported through
        /// the credit-limit event, so the same listeners refresh limit and usage.
        /// </summary>
        private void HandleCasinoSettleUserInfo(MiniCasinoSettleCreditUsedStruct settleInfo)
        {
            foreach (MiniCasinoAdminAllUsersInfoStruct user in casinoInfo.m_minicasinoAdminAllUsersInfoStruct)
            {
                if (user.m_userId == settleInfo.m_playerId)
                {
                    user.m_creditUsed = "0";
                }
            }

            if (OnUserCreditLimitUpdateInfoRetrieved != null)
            {
                OnUserCreditLimitUpdateInfoRetrieved(this, new GenericEventArgs1<miniCasinoAdminInfoStruct>(casinoInfo));
            }
        }

        /// <summary>
        /// Adds the amount to the matching group's balance string, for example "10000" plus "2500"
        /// gives "12500". Unlike the user handlers, the event fires once after the loop, even if no
        /// group matched.
        /// </summary>
        private void HandleCasinoAdminAddGroupBalInfo(MiniCasinoUpdateGroupBalance balInfo)
        {
            foreach (MiniCasinoAdminAllGroupsInfoStruct groupInfo in casinoInfo.m_miniCasinoAdminAllGroupsInfoStruct)
            {
                if (groupInfo.m_groupId == balInfo.groupId)
                {
                    groupInfo.m_groupBalance = (Convert.ToInt32(groupInfo.m_groupBalance) + Convert.ToInt32(balInfo.m_amount)).ToString();
                }
            }

            if (OnUserBalanceUpdateInfoRetrieved != null)
            {
                OnUserBalanceUpdateInfoRetrieved(this, new GenericEventArgs1<miniCasinoAdminInfoStruct>(casinoInfo));
            }
        }

        /// <summary>
        /// Stores the user's group list before the casino dialog is told to proceed, so
        /// playSelected can read userGroupInfo. GameObject.Find needs an active object named
        /// Const.CASINO_DIALOG, or GetComponent is called on null.
        /// </summary>
        private void HandleCasinoUserGroupInfo(MiniCasinoUserInfoVectorStruct info)
        {
            userGroupInfo = info;
            CasinoDialog dialog = GameObject.Find(Const.CASINO_DIALOG).GetComponent<CasinoDialog>();
            dialog.playSelected();
        }

        /// <summary>
        /// Applies the user's own vCard locally. If the image file is missing, imageBytes stays
        /// null and the current avatar is cleared. The nickname and image path are also saved as
        /// the guest's name and image in AppSettings before the application tile is refreshed.
        /// </summary>
        private void HandleSetVCard(VCardInfoStrt vcard)
        {
            byte[] imageBytes = null;
            string imageFilePath = vcard.m_imagePath;
            if (File.Exists(imageFilePath))
            {
                imageBytes = FileHelper.ReadAllBytes(imageFilePath);
            }

            m_currentUser.AvatarImage = imageBytes;

            m_currentUser.FriendName = vcard.m_nick;
            AppSettings.Instance.GuestName = vcard.m_nick;
            AppSettings.Instance.GuestImagePath = vcard.m_imagePath;
            UpdateApplicationTile();
        }

        /// <summary>
        /// Handles a fetched avatar. VCardManager is told the request finished before the null
        /// checks, so an empty result still ends the pending request. The hash is stored before the
        /// file write, and a failed write is silently dropped without updating the avatar time. The
        /// bytes then go to the current user or to a friend, and onPlayerImage is always called
        /// with them at the end.
        /// </summary>
        private void HandleFriendVCard(string fbId, string hash, string fileName, byte[] imageBytes, bool ifFileNeedToBeSaved = false)
        {
            VCardManager.OnVcardRetrieved(fbId);

            if (string.IsNullOrEmpty(fbId) || imageBytes == null)
                return;

            AppSettings.Instance.SetBuddyHash(fbId, hash);

            if (ifFileNeedToBeSaved)
            {
                try
                {
                    FileHelper.WriteAllBytes(fileName, imageBytes);
                    AppSettings.Instance.SetAvatarTime(fbId);
                }
                catch (Exception)
                {
                }
            }

            string facebookAccountId = AppSettings.Instance.FacebookAccountId;

            // A guest has no Facebook account id, so the guest id is used as the local user's id.
            if (string.IsNullOrEmpty(facebookAccountId))
                facebookAccountId = AppSettings.Instance.GuestId;

            Jid friendJid = null;

            // The image belongs to the local user if the id equals the account id or the node of
            // the user's own Jid.
            if (fbId.Equals(facebookAccountId) || (CurrentUser.FriendJid != null && fbId.Equals(CurrentUser.FriendJid.Node)))
            {
                if (m_currentUser != null)
                {
                    m_currentUser.AvatarImage = imageBytes;
                    friendJid = MyId;
                }
                UpdateApplicationTile();
            }
            else
            {
                // Friends are looked up by id first and then by Jid node, because the incoming id
                // may be either form.
                Friend friend = m_friendStore.GetFriend(fbId);
                if (friend == null)
                {
                    friend = m_friendStore.getFriendByNode(fbId);
                }
                if (friend != null)
                {
                    friend.AvatarImage = imageBytes;
                    friendJid = friend.FriendJid;

                    foreach (GameInvitationData invitation in m_gameInvitationList)
                    {
                        if (friendJid != null && invitation.Sender.BareEquals(friendJid))
                        {
                            break;
                        }
                    }
                }
            }
            getAppDelegate().onPlayerImage(fbId, imageBytes, fileName);
        }

        /// <summary>
        /// Called after a successful login. The login flag is cleared and the retry timer stopped
        /// so no new login attempt starts. The user's Jid is set before the requests below, which
        /// rely on MyId.
        /// </summary>
        private void HandleLoggedIn()
        {
            m_isLoggingIn = false;
            m_loginRetryTimer.Stop();

            if (m_currentUser != null)
            {
                m_currentUser.FriendJid = MyId;
            }

            // A pending guest name and avatar are pushed to the server once as the guest's own
            // vCard. guestAvatarData_ is then cleared so later logins do not send it again.
            if (guestAvatarData_ != null)
            {
                // the guest's chosen name and avatar become the guest's vCard
                VCardInfoStrt vcard = new VCardInfoStrt();
                vcard.m_id = AppSettings.Instance.GuestId;
                vcard.m_nick = guestAvatarData_.getName();
                vcard.m_imagePath = guestAvatarData_.getFileName();
                if (File.Exists(vcard.m_imagePath))
                {
                    vcard.image = FileHelper.ReadAllBytes(vcard.m_imagePath);
                }
                vcard.m_mine = true;
                m_jabber.SetVCard(vcard);
                guestAvatarData_ = null;
            }

            // Starts the lobby data requests: push token, game settings, table levels, products,
            // PDMs, invitations, gifts, promotions, dealer store, active tables and game info.
            // Their answers come back through the matching handlers in this class.
            SetPushToken();
            getGameStuff();
            getTableLevels();
            GetInAppProductList();
            GetPdmsList();
            GetGameInvitationsList();
            getGiftsStoreHash();
            m_jabber.GetPromotionalGames("teenpattiliveandroid");
            m_jabber.getDealerStoreHash();
            GetActiveTables();
            getCrickPokerGameInfo();

            if (setUserIDInTapjoy != null)
            {
                setUserIDInTapjoy(this, new GenericEventArgs1<string>(MyId.Node));
            }

            // at a table the active table decides (rejoin); else go on to the lobby
            if (TeenPattiGame.getInstance() == null && OnShowMainActivity != null)
            {
                OnShowMainActivity(this, EventArgs.Empty);
            }
        }

        private void HandleStateChange()
        {
            FireOnJabberStateChange(m_jabber.GetJabberState());
        }

        /// <summary>
        /// Handles a dropped or ended session. serverLogout carries a server code.
        /// </summary>
        private void HandleLoggedOut(XmppError error, int serverLogout, bool firstTime)
        {
            m_isLoggingIn = false;

            if (serverLogout == 100)
            {
                // the account was logged in from another device
                PlayerPrefs.SetInt(Const.PANEL_DIFFERENT_SIGNIN_KEY, 1);
            }

            // When dologout_ is false, the invitation list and screens are left as they are and
            // the retry timer logs in again.
            if (!m_jabber.dologout_)
            {
                // not a real logout: log in again when the timer ticks
                m_loginRetryTimer.Start();
                return;
            }

            // A real logout clears the invitation state so the next user does not see the previous
            // user's invitations. The login page is loaded directly only while the first scene
            // (index 0) is loaded.
            gotinvitationList_ = false;
            m_gameInvitationList.Clear();
            if (OnShowLoginActivity != null)
            {
                OnShowLoginActivity(this, EventArgs.Empty);
            }
            if (Application.loadedLevel == 0)
            {
                ShowLoginPage();
            }
        }

        private void HandleMessageReceived(Jid jid, string text, bool delayed, string delay, MessageReceivedType type)
        {
            m_appDelegate.OnMessageReceived(jid, text, type, delayed);
        }

        /// <summary>
        /// Merges the roster into the friend store. Unknown Jids get a new Friend, and every
        /// friend's money and vCard hash are refreshed. vCards are requested only when asked for.
        /// Listeners are told once, after the whole list is merged.
        /// </summary>
        private void HandleFriendList(List<FriendInfo> friends, bool shouldFetchVCard)
        {
            foreach (FriendInfo info in friends)
            {
                Jid jid = new Jid(info.jabberId_);
                Friend storeFriend = m_friendStore.GetFriendByJabberId(jid);
                if (storeFriend == null)
                {
                    storeFriend = new Friend(info.Gender, info.name_, JidTOidConvertor.getIdFromJabberId(jid), info.jabberId_);
                    m_friendStore.AddFriend(storeFriend);
                }
                storeFriend.Money = info.Money.ToString();
                storeFriend.Hash = info.vcardhash_;

                if (shouldFetchVCard)
                {
                    VCardManager.GetVCard(jid.Node, info.vcardhash_, jid.Domain);
                }
            }

            FireOnFriendListRetrieved();
        }

        /// <summary>
        /// Attaches the leaderboard table info to the friend if that friend is known. The event is
        /// raised either way, with the same data.
        /// </summary>
        private void HandlePlayerLeaderBoardInfo(PlayerTableInfo playerTableInfo)
        {
            Friend friend = FriendStore.GetFriendByJabberId(playerTableInfo.m_player);
            if (friend != null)
            {
                friend.PlayerTableInfo = playerTableInfo;
            }

            if (OnLeaderBoardPlayerInfoRetrieved != null)
            {
                OnLeaderBoardPlayerInfoRetrieved(this, new GenericEventArgs1<PlayerTableInfo>(playerTableInfo));
            }
        }

        private void HandleFriendVCardError(string fbId, string hash, string fileName)
        {
            VCardManager.OnVcardRetrieveError(fbId);
        }

        /**
         *On admin message received.
         */
        private void HandleAdminMessage(AdminMessageStruct msg)
        {
            // Invoke OnAdminMsgReceived event.
            if (OnAdminMsgReceived != null)
                OnAdminMsgReceived(this,
                                   new GenericEventArgs1<AdminMessageStruct>(
                                       msg));
        }

        private void HandleInviteCodeMessage(RedeemCouponInfoStruct msg)
        {
            // Invoke OnInviteCodeMsgReceived event.
            if (OnInviteCodeMsgReceived != null)
                OnInviteCodeMsgReceived(this, new GenericEventArgs1<RedeemCouponInfoStruct>(msg));
        }

        ///<summary>
        ///Handles event of success of getting list of promotional games completely.
        ///</summary>
        private void HandlePromotionGamesSuccess(List<PromotionalGame> games)
        {
            // The delegate receives the list before the images are downloaded, so it may run
            // before any image file exists.
            m_appDelegate.onPromotionalGamesList(games);
            // Load the images of best overall promotional games to local storage.
            if (games.Count >= 0)
                dowloadPromoImages(games);
        }

        ///<summary>
        ///Downloads and saves promotional image to local storage.
        ///</summary>
        private void dowloadPromoImages(List<PromotionalGame> games)
        {
            // Images are cached in persistentDataPath as "<game name>.jpg". A game whose file
            // already exists is skipped. Each missing image gets its own coroutine, so downloads
            // run side by side.
            foreach (PromotionalGame game in games)
            {
                // Skipping if file already exists.
                if (File.Exists(Application.persistentDataPath + "/" + game.Name + ".jpg"))
                    continue;

                // Loading image if not already loaded.
                StartCoroutine(downloadAndSavePromoImage(game));
            }
        }

        ///<summary>
        ///Downloads and saves promotional image to local storage.
        ///</summary>
        private IEnumerator<WWW> downloadAndSavePromoImage(PromotionalGame game)
        {
            // Unity coroutine: yielding the WWW waits until the request finishes. The file is
            // written only when error is null, under the same path the caller checks, so a failed
            // download is retried the next time the list arrives.
            WWW www = new WWW(game.ImageUrl);
            yield return www;
            if (www.error == null)
            {
                byte[] bytes = www.bytes;

                // Save image to local storage.
                FileHelper.WriteAllBytes(Application.persistentDataPath + "/" + game.Name + ".jpg", bytes);
            }

            // The request is disposed and unused assets are unloaded whether the download worked
            // or not, to free the downloaded texture memory.
            www.Dispose();
            www = null;

            Resources.UnloadUnusedAssets();
        }

        ///<summary>
        ///Handles event of failure in getting list of promotional games.
        ///</summary>
        private void HandlePromotionGamesError(string error)
        {
            m_appDelegate.onPromotionalGamesListError(error);
        }

        ///<summary>
        ///Handles event of retrieval of PDMs messages from server.
        ///</summary>
        private void HandlePdmsList(List<string> pdms)
        {
            // Remove all previous PDMs.
            PdmList.Clear();
            // Add new PDMs to the end of list.
            foreach (string pdm in pdms)
            {
                // Each server string becomes a PDMMessage with false and -1 as its other
                // arguments. The list is replaced as a whole, not merged.
                PdmList.Add(new PDMMessage(pdm, false, -1));
            }
        }

        ///<summary>
        ///Handles event of failure in getting list of PDMs.
        ///</summary>
        private void HandlePdmsListError(string error)
        {
            // Ideal thing to show something on dialog.
            // But, just clearing the PDM list for fewer complexity.
            PdmList.Clear();
        }


        private void HandleActiveTableRetrieved(Jid tableId)
        {
            FireOnActiveTableRetrieveSuccess(tableId);
        }

        private void HandleActiveTableRetrieveError(string error)
        {
            FireOnActiveTableRetrieveError(error);
        }

        /// <summary>
        /// The new player info replaces TournamentInfoData. The enableTournament flag is compared
        /// with its old value, and the change event fires only on a real change: false to true
        /// fires with true, true to true fires nothing. The delegate gets the money update first.
        /// </summary>
        private void HandlePlayerMoneyUpdate(PlayerInfoData infoData)
        {
            bool oldTournamentValue = TournamentInfoData.enableTournament;
            TournamentInfoData = infoData;
            bool isTournamentValueChanged = (oldTournamentValue != TournamentInfoData.enableTournament);

            m_appDelegate.OnPlayerUpdateMoneyReceived(infoData);

            if (isTournamentValueChanged)
                FireOnTournamentEnableChangeEvent(TournamentInfoData.enableTournament);
        }

        private void HandleJoinTableSuccess(string tableId)
        {
        }

        /**
         * on join public table error
         */
        private void HandleJoinTableError(string error, bool showInAppDialog)
        {
            FireOnJoinPublicTableError(error, showInAppDialog);
        }

        private void HandleJoinPremiumTableSuccess(string tableId)
        {
            FireOnJoinPremiumTableSuccess();
        }

        private void HandleJoinPremiumTableError(string error, bool showInAppDialog)
        {
            FireOnJoinPremiumTableError(error, showInAppDialog);
        }

        /// <summary>
        /// Presence updates change only friends already in the store. Unknown Jids are ignored.
        /// </summary>
        private void HandleStatusUpdate(Status status)
        {
            Friend frnd = FriendStore.GetFriendByJabberId(status.jid);
            if (frnd != null)
            {
                frnd.IsOnline = status.Available;
            }
        }

        /// <summary>
        /// Stamps the friend store with the time of this refresh. Each leaderboard entry other than
        /// the local user is added to the store if needed and gets level, money, rank and hash. A
        /// vCard request is made for every entry, the local user included.
        /// </summary>
        private void HandleLeaderBoardSuccess(LeaderboardItemInfoList leaderboard)
        {
            FriendStore.CreatedAt = DateTime.Now;
            foreach (LeaderboardItemInfo leaderboardItem in leaderboard)
            {
                // Check existance in my friends list
                bool isCurrentUser = CurrentUser.FriendJid.BareEquals(new Jid(leaderboardItem.JidStr));
                Friend storeFriend = FriendStore.GetFriendByJabberId(leaderboardItem.JidStr);

                string nodeId = JidTOidConvertor.getIdFromJabberId(new Jid(leaderboardItem.JidStr));
                if (!isCurrentUser)
                {
                    if (storeFriend == null)
                    {
                        storeFriend = new Friend(
                            GenderParser.GetGenderFromString(leaderboardItem.Gender),
                            leaderboardItem.Name, nodeId, leaderboardItem.JidStr);
                        FriendStore.AddFriend(storeFriend);
                    }

                    // Update friend values
                    storeFriend.Level = leaderboardItem.Level;
                    storeFriend.Money = leaderboardItem.Money;
                    storeFriend.Rank = leaderboardItem.Rank;
                    storeFriend.Hash = leaderboardItem.Hash;
                }

                string id = nodeId;
                string hash = leaderboardItem.Hash;
                string jidStr = leaderboardItem.JidStr;
                Jid jid = string.IsNullOrEmpty(jidStr) ? null : new Jid(jidStr);

                // Nodes starting with "fb_" are requested by the raw node. Other entries use the
                // id converted from the Jid.
                if (jid.Node.StartsWith("fb_"))
                    VCardManager.GetVCard(jid.Node, hash, jid.Domain, isCurrentUser);
                else
                    VCardManager.GetVCard(id, hash, jid.Domain, isCurrentUser);
            }

            // Listeners receive a new list copied from RealBuddyList, so they do not hold the
            // store's own list.
            FireOnLeaderBoardSuccess(new List<Friend>(FriendStore.RealBuddyList));
        }

        private void HandleLeaderBoardError(string error)
        {
            FireOnLeaderBoardError(error);
        }

        private void HandlePlayerInfoSuccess(GetPlayerInfoTaskData playerInfo)
        {
            getAppDelegate().OnGetPlayerInfoSuccess(playerInfo);
        }

        private void HandlePlayerInfoError(GetPlayerInfoTaskData playerInfo)
        {
            m_appDelegate.OnGetPlayerInfoError(playerInfo.tableId, playerInfo.player);
        }

        ///<summary>
        /// Handles friend invitation receiving.
        ///</summary>
        private void HandleFriendInvitationReceived(string tableId, string sender, string tableType, string pointValue, bool forDestroy)
        {
            // Generate the object.
            GameInvitationData invitation = new GameInvitationData(new Jid(tableId));
            // Builds an invitation keyed by table Jid. Time is the current time from TimeParser
            // divided by 1000. forDestroy decides whether the invitation is added or withdrawn.
            invitation.Sender = new Jid(sender);
            invitation.BootValue = Convert.ToInt64(pointValue);
            invitation.Time = TimeParser.getCurrentTime() / 1000;


            // If invitation is not for remove then, Add it to list News for UI updation.
            if (!forDestroy)
            {
                if (AudioManager.INSTANCE != null)
                    AudioManager.INSTANCE.playNotificationAudio();

                Friend storedFriend = m_friendStore.GetFriendByJabberId(sender);

                string senderMsg = null;
                // A sender who is not in the friend store is shown as "Someone".
                if (storedFriend == null)
                    senderMsg = "Someone";
                else
                    senderMsg = storedFriend.FriendName;

                invitation.SenderName = senderMsg;
                // Remove the previous similar node invitations from list
                if (m_gameInvitationList.Contains(invitation))
                    m_gameInvitationList.Remove(invitation);
                m_gameInvitationList.Add(invitation);
                getAppDelegate().onInvitationChanged(new Jid(tableId));
            }
            else
            {
                // A withdrawal notifies the delegate only if an invitation was actually removed.
                if (m_gameInvitationList.Remove(invitation))
                    getAppDelegate().onInvitationChanged(new Jid(tableId));
            }
        }

        private void HandleInvitationListRetrieved()
        {
            FireOnInvitationListRetrieveSuccess();
        }

        private void HandleInvitationListRetrieveError()
        {
            FireOnInvitationListRetrieveError();
        }

        /// <summary>
        /// Receiving the table info is what signals a successful public join. The success event
        /// fires before the delegate gets the table, while HandleJoinTableSuccess itself does
        /// nothing.
        /// </summary>
        private void HandleTableInformationReceived(TeenPattiTableInfoStruct tableInfo)
        {
            FireOnJoinPublicTableSuccess();
            m_appDelegate.OnTableInformationReceived(tableInfo);
        }

        /// <summary>
        /// When a seat is freed at a tournament or 6-patti tournament table, the update is held for
        /// three seconds by DelayedTableSeatUpdate. All other seat updates are passed on at once.
        /// </summary>
        private void HandleTableSeatUpdate(string tableId, SeatInfoStruct seat, bool destroy)
        {
            TeenPattiGame tpGame = TeenPattiGame.getInstance();
            if (destroy && tpGame != null && (tpGame.isTournamentTable() || tpGame.is6PattiTournament()))
            {
                StartCoroutine(DelayedTableSeatUpdate(tableId, seat, destroy));
            }
            else
            {
                getAppDelegate().OnTableSeatUpdateReceived(tableId, seat, destroy);
            }
        }

        /// <summary>
        /// Unity coroutine: waits three seconds of game time, then sends the same seat update to
        /// the delegate.
        /// </summary>
        private IEnumerator<WaitForSeconds> DelayedTableSeatUpdate(string tableId, SeatInfoStruct seat, bool destroy)
        {
            yield return new WaitForSeconds(3);
            getAppDelegate().OnTableSeatUpdateReceived(tableId, seat, destroy);
        }

        private void HandlePlayerTurn(TeenPattiPlayerTurnStruct playerTurn)
        {
            m_appDelegate.OnPlayerTurnReceived(playerTurn);
        }

        private void handleForceBet(BetInfo info)
        {
            m_appDelegate.OnForceBetReceived(info);
        }

        /// <summary>
        /// Packs the boot message fields into a BootInfo so the delegate gets one object.
        /// </summary>
        private void HandleBootReceived(string tableId, string dealerIndex, string bootValue, List<string> playerIdsList)
        {
            BootInfo info = new BootInfo();
            info.tableId_ = tableId;
            info.dealerIndex_ = dealerIndex;
            info.bootValue_ = bootValue;
            info.playerIdsList_ = playerIdsList;

            getAppDelegate().OnBootReceived(info);
        }

        private void HandleSixCardReceived(SixCardInfo sixCardInfo)
        {
            getAppDelegate().OnSixCardReceived(sixCardInfo);
        }

        /// <summary>
        /// Used when diamonds are converted outside a table. The lobby chip label is rewritten from
        /// m_currentUser.Money, formatted by NumberFormatter, and the store panel is closed.
        /// </summary>
        private void handleConvertDiamondSuccess()
        {
            StoreUI storePanel = MainApplication.mApp.storePanel.GetComponent<OpenIABTest>().storeHolder.GetComponent<StoreUI>();
            TeenPatti.UiScripts.MainActivity m_deskBoard = MainApplication.mApp.mainPanel.GetComponent<TeenPatti.UiScripts.MainActivity>();
            m_deskBoard.userChips.GetComponent<UILabel>().text = string.Format("{0}", NumberFormatter.FormatNumber(m_currentUser.Money));
            storePanel.onCloseButtonClicked();
        }

        #region Side Show Event Handler

        private void HandleSideShowReplyReceived(string tableId, string toPlayer, string fromPlayer, bool reply)
        {
            m_appDelegate.OnSideShowReplyReceived(tableId, toPlayer, fromPlayer, reply);
        }

        private void HandleSideShowReceived(string tableId, string toPlayer, string fromPlayer, string bet, long timeout)
        {
            m_appDelegate.OnSideShowReceived(tableId, toPlayer, fromPlayer, bet, timeout);
        }

        private void HandleShowSuccess(string tableId, string bet)
        {
            m_appDelegate.OnShowSuccess(tableId, bet);
        }

        #endregion Side Show Event Handler

        #region Card Seen Event Handler

        private void HandleCardsSeenError(string tableId, string error)
        {
            getAppDelegate().OnSeeMyCardsError(tableId, error);
        }

        private void HandleCardsSeenSuccess(string tableId)
        {
            getAppDelegate().OnSeeMyCardsSuccess(tableId);
        }

        private void HandleGameChatActionSuccess(GameChatActionStruct data)
        {
            getAppDelegate().onGameChatActionSetSuccess(data);
        }

        private void HandleGameChatActionError(GameChatActionStruct data)
        {
            getAppDelegate().onGameChatActionSetError(data);
        }

        #endregion Card Seen Event Handler

        #region Show/Side Show Error Event Handler

        /// <summary>
        /// Each finished hand also counts one game toward the app-rating prompt.
        /// </summary>
        private void HandleWinnerReceived(TeenPattiResultStruct result)
        {
            m_appDelegate.OnWinnerReceived(result);
            AppRater.IncrementGameCount();
        }

        private void HandleShowError(string tableId, string bet, string error)
        {
            m_appDelegate.OnShowError(tableId, bet, error);
        }

        public void HandleSideShowSuccess(string tableId, string bet, string toPlayer, string fromPlayer)
        {
            m_appDelegate.OnSideShowSuccess(tableId, bet, toPlayer, fromPlayer);
        }

        public void HandleSideShowError(string tableId, string bet, string error)
        {
            m_appDelegate.OnSideShowError(tableId, bet, error);
        }

        public void HandleSideShowReplySuccess(string tableId, string fromPlayerId, string toPlayerId, bool reply)
        {
            m_appDelegate.OnSideShowReplySuccess(tableId, fromPlayerId, toPlayerId, reply);
        }

        public void HandleSideShowReplyError(string tableId, string error)
        {
            m_appDelegate.OnSideShowReplyError(tableId, error);
        }

        #endregion Show/Side Show Error Event Handler

        /// <summary>
        /// Bundles the table, player, money and diamond strings into one struct for the delegate.
        /// </summary>
        private void HandleTablePlayerMoneyUpdateReceived(string tableId, string playerId, string money, string diamond)
        {
            Debug.LogError("inside HandleTablePlayerMoneyUpdateReceived=======================");
            getAppDelegate().handleTablePlayerMoneyUpdateReceived(new UpdateMoneyAndDiamondStruct(tableId, playerId, money, diamond));
        }

        /// <summary>
        /// Unlike the admin add handlers, this copies the server's absolute values into the
        /// matching group instead of adding to them. No event is raised, so listeners see the
        /// change on their next redraw.
        /// </summary>
        private void HandleGroupMoneyUpdateReceived(Poker.Structs.MiniCasinoGroupInformationUpdateStruct info)
        {
            foreach (MiniCasinoAdminAllGroupsInfoStruct groupInfo in casinoInfo.m_miniCasinoAdminAllGroupsInfoStruct)
            {
                if (groupInfo.m_groupId == info.m_groupId)
                {
                    groupInfo.m_groupBalance = info.m_groupBalance;
                    groupInfo.m_isActive = info.m_isActive;
                    groupInfo.m_invitesLeft = info.m_invitesLeft;
                    groupInfo.m_registeredUsers = info.m_registeredUsers;
                    groupInfo.m_pendingTurnOver = info.m_pendingTurnover;
                }
            }
        }

        /// <summary>
        /// The dealer store hash is sent back to the server to ask for the dealer store items.
        /// </summary>
        private void HandleDealerStoreHash(string dealerStoreHash)
        {
            m_jabber.getDealerStoreItems(dealerStoreHash);
        }

        private void HandlePlayerTurnUpdateReceived(TeenPattiPlayerTurnStruct turnInfo)
        {
            getAppDelegate().OnPlayerTurnUpdateReceived(turnInfo);
        }

        private void HandleTipDealerReceived(GameDealerInfo info)
        {
            getAppDelegate().OnTipDealerReceived(info);
        }

        private void HandleChangeDealerReceived(GameDealerInfo info)
        {
            getAppDelegate().OnChangeDealerReceived(info);
        }

        private void HandleSideShowResultReceived(TeenPattiResultStruct result)
        {
            m_appDelegate.OnSideShowResultReceived(result);
        }

        private void HandleDealerMessage(GameDealerInfo gameDealerInfo)
        {
            getAppDelegate().OnDealerMessageReceived(gameDealerInfo);
        }

        #region Table Now Event Handler

        private void HandlePlayerLeaveReceived(string tableId, string player)
        {
            m_appDelegate.OnTableLeaveReceived(tableId, player);
        }

        private void HandleLeaderPlayerReceived(string tableId, string player)
        {
            m_appDelegate.OnLeaderPlayerReceived(tableId, player);
        }

        private void HandleChooseIndexSuccess(string tableId, string index)
        {
            getAppDelegate().OnSelectDesiredSeatSuccess(tableId, index);
        }

        private void HandleSelectDesiredSeatError(string tableId, string index, string error)
        {
            getAppDelegate().OnSelectDesiredSeatError(tableId, index, error);
        }

        private void HandleLeaveTableSuccess(string tableId)
        {
            getAppDelegate().OnPlayerLeaveTableSuccess(tableId);
        }

        private void HandleLeaveTableError(string tableId)
        {
            getAppDelegate().OnPlayerLeaveTableError(tableId);
        }

        private void HandleStandUpSuccess(string tableId, bool now)
        {
            getAppDelegate().OnPlayerStandUpFromTableSuccess(tableId, now);
        }

        private void HandleStandUpError(string tableId)
        {
            getAppDelegate().OnPlayerStandUpFromTableError(tableId);
        }

        #endregion Table Now Event Handler

        private void HandleTipToDealerSuccess(GameDealerInfo gameDealerInfo)
        {
            getAppDelegate().OnTipDealerSuccess(gameDealerInfo);
        }

        private void HandleTipToDealerError(GameDealerInfo gameDealerInfo)
        {
            getAppDelegate().OnTipDealerError(gameDealerInfo);
        }

        /// <summary>
        /// Success and error carry only ids and strings, so a GameDealerInfo is built to give the
        /// delegate one object.
        /// </summary>
        private void HandleChangeDealerSuccess(string tableId, string dealerCost)
        {
            GameDealerInfo gameDealerInfo = new GameDealerInfo();
            gameDealerInfo.m_tableId = tableId;
            gameDealerInfo.m_dealerCost = dealerCost;
            getAppDelegate().OnChangeDealerSuccess(gameDealerInfo);
        }

        private void HandleChangeDealerError(string tableId, string dealerCost, string error)
        {
            GameDealerInfo gameDealerInfo = new GameDealerInfo();
            gameDealerInfo.m_tableId = tableId;
            gameDealerInfo.m_dealerCost = dealerCost;
            gameDealerInfo.m_error = error;
            getAppDelegate().OnChangeDealerError(gameDealerInfo);
        }

        /// <summary>
        /// A TeenPattiViewController instance means the user is at a table, so the delegate handles
        /// the result. Otherwise the conversion happened in the lobby store and
        /// handleConvertDiamondSuccess refreshes the lobby and closes the store.
        /// </summary>
        private void HandleRedeemDiamondSuccess(string money, string tableID)
        {
            long imoney = Convert.ToInt64(money);

            if(TeenPattiViewController.getInstance() != null)
            getAppDelegate().OnRedeemDiamondSuccess(money, tableID);
            else
            handleConvertDiamondSuccess();
        }

        /// <summary>
        /// Outside a table the error is shown in the alert dialog and the store panel is closed.
        /// The error is logged in both cases.
        /// </summary>
        private void HandleRedeemDiamondError(string error, string tableID)
        {
            if(TeenPattiViewController.getInstance() != null)
                getAppDelegate().OnRedeemDiamondError(error, tableID);
            else
            {
                MainApplication.mApp.alertDialogue.GetComponent<AlertDialog>().showDialogue(error);
                StoreUI storePanel = MainApplication.mApp.storePanel.GetComponent<OpenIABTest>().storeHolder.GetComponent<StoreUI>();
                storePanel.onCloseButtonClicked();
            }
            Debug.LogError("HandleRedeemDiamondError  " + error);
        }

        private void HandlePlayerBetError(BetInfo info)
        {
            getAppDelegate().OnPlayerBetSetError(info.tableId, info.bet, info.error);
        }

        private void HandlePlayerBetSuccess(BetInfo info, bool isRaised)
        {
            getAppDelegate().OnPlayerBetSetSuccess(info.tableId, info.bet, info.cardlist, isRaised);
        }

        private void HandlePlayerUseCreditError(string info)
        {
            getAppDelegate().OnPlayerUseCreditError(info);
        }

        private void HandlePlayerUseCreditSuccess(MiniCasinoUseCreditLimitStruct info)
        {
            getAppDelegate().OnPlayerUseCreditSuccess(info.m_tableId, info.m_amount);
        }

        private void HandlePlayerBetReceived(TeenPattiBetInfoStruct betInfo)
        {
            getAppDelegate().OnPlayerBetReceived(betInfo);
        }

        private void HandleDistributeCardsReceived(DistributeCards info)
        {
            getAppDelegate().OnDistributeCardsReceived(info);
        }

        private void HandleCardsSeendReceived(string tableId, string playerId, List<string> cards, int chaalMin, int chaalInc, int chaalMax, ShowSideShowState state)
        {
            m_appDelegate.OnCardsSeenReceived(tableId, playerId, cards, chaalMin, chaalInc, chaalMax, state);
        }

        private void HandleShowReceived(string tableId, string toplayer, string fromplayer, string bet)
        {
            m_appDelegate.OnShowReceived(tableId, toplayer, fromplayer, bet);
        }

        private void HandleTableLevelListSuccess(List<TeenPattiLevelStruct> levels)
        {
            m_appDelegate.OnGetTeenPattiLevelsListSuccess(levels);
        }

        private void HandleTableLevelListError(string error)
        {
            m_appDelegate.OnGetTeenPattiLevelsListError(error);
        }

        /**
         * GameStuffData success
         */
        private void HandleGameStuffSuccess(GameStuffData aditemMap)
        {
            // The game settings are stored in msg_url before the main panel check, so they are
            // kept even when the panel does not exist. backToLobbyAdKeyMap and diamondConversion
            // are assigned only after that return, so they stay unchanged when mainPanel is null.
            msg_url = aditemMap;
            if (MainApplication.mApp.mainPanel == null)
                return;
            TeenPatti.UiScripts.MainActivity  m_aScript = MainApplication.mApp.mainPanel.GetComponent<TeenPatti.UiScripts.MainActivity >();
            
            if (m_aScript != null)
            {
                // The invite-code button is hidden when the settings carry no invite code. When a
                // code is present, the button is shown and its label shows the incentive read from
                // m_mainApp.msg_url.
                if (aditemMap.invite_code == null)
                {
                    m_aScript.DynamicUI.gameObject.transform.FindChild("Btn_inviteCode").gameObject.SetActive(false);
                }
                else
                {
                    m_aScript.DynamicUI.gameObject.transform.FindChild("Btn_inviteCode").gameObject.SetActive(true);
                    m_aScript.DynamicUI.gameObject.transform.FindChild("Btn_inviteCode").transform.FindChild("UPPER_TEXT").gameObject.GetComponent<UILabel>().text = "GET UPTO [E8F505FF]" + NumberFormatter.FormatNumber(m_mainApp.msg_url.invite_incentive) + "[-] CHIPS FOR FREE";

                }

            }

            backToLobbyAdKeyMap = aditemMap.aditemMap;
            diamondConversion = aditemMap.diamond_chips;
        }

        /**
         * GameStuffData error
         */
        private void HandleGameStuffError(string error)
        {
            m_appDelegate.OnGetGameStuffError(error);
        }

        /**
         * Rejoin table success
         */
        private void HandleRejoinTableSuccess(Jid tableId, bool rejoin)
        {
            FireOnRejoinTableSuccess(tableId, rejoin);
        }

        /**
         * Rejoin table error
         */
        private void HandleRejoinTableError(Jid tableId, bool rejoin, string error)
        {
            FireOnRejoinTableError(error);
        }

        /**
         * Create table success.
         */
        private void HandleCreateTableSuccess(TableData data)
        {
            // Raises the create-table event before passing the table data to the delegate.
            FireOnCreateTableSuccess(data);
            m_appDelegate.onCreateTableSuccess(data);
        }

        /**
         * Handle invite code new success
         */
        private void HandleInviteCodeSuccess(String data)
        {

        }

        private void HandleInviteCodeError(String error, bool showInAppDialog)
        {

        }

        /**
         * Create table error.
         */
        private void HandleCreateTableError(String error, bool showInAppDialog)
        {
            FireOnCreateTableError(error, showInAppDialog);
        }

        /**
         * Join tournament success.
         */
        private void HandleJoinTournamentSuccess(string tableId, string level)
        {
            FireOnJoinTournamentTableSuccess(tableId, level);
        }

        /**
         * Join tournament error
         */
        private void HandleJoinTournamentError(string error)
        {
            // The loading dialog is closed and the join-tournament dialog opened again, so the
            // user can retry before listeners get the error.
            Util.HideSceneLoadingDialog();
            MainApplication.mApp.dialogJoinTournament.SetActive(true);
            FireOnJoinTournamentTableError(error);
        }

        /**
         * Join tournament success.
         */
        private void HandleJoin6PattiTournamentSuccess(string tableId, string level)
        {
            FireOnJoin6PattiTournamentTableSuccess(tableId, level);
        }

        /**
         * Join tournament error
         */
        private void HandleJoin6PattiTournamentError(string error)
        {

            // Same steps as the tournament join error, using the 6-patti tournament dialog.
            Util.HideSceneLoadingDialog();
            MainApplication.mApp.dialogJoin6PattiTournament.SetActive(true);
            FireOnJoin6PattiTournamentTableError(error);
        }

        /// <summary>
        /// Stores the variation list before raising the event, so listeners and later readers of
        /// Variations see the same list.
        /// </summary>
        public void HandleVariationListSuccess(List<TeenPatti.Structs.Variation> variation)
        {
            Variations = variation;

            if (OnVariationInfoRetrieved != null)
            {
                OnVariationInfoRetrieved(this, new GenericEventArgs1<List<TeenPatti.Structs.Variation>>(variation));
            }
        }

        private void HandleVariationListError(string error)
        {

        }

        /// <summary>
        /// The invite status is set to true on error as well as on success, and the error message
        /// is then shown in the alert dialog.
        /// </summary>
        public void HandleRedeemCodeError(String message)
        {
            AppSettings.Instance.FacebookInviteStatus = true;
            MainApplication.mApp.alertDialogue.GetComponent<AlertDialog>().showDialogue(message);

        }

        public void HandleRedeemCodeSuccess()
        {
            AppSettings.Instance.FacebookInviteStatus = true;
        }

        #endregion Public/internal Event Handlers
    }
}
