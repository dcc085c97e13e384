/*
 * reacts to the replies that the jabber connection delivers for variation tables, gifts, dealers,
 * themes, in-app payments, betting matches and cricket poker, and to vCard and maintenance checks.
 * Each reply is either stored on this MainApp instance (GiftStore, ThemeStore, BettingInfo,
 * matchInfoStruct, cricketInfo and others) or turned into an event or an m_appDelegate call.
 * Several flows take two steps: a store hash reply triggers the items request, and a bet-matches
 * reply triggers the match-info request. Later bet replies read the match and betting state those
 * earlier steps saved. It also holds the outbound request wrappers, logout, push-token,
 * login-retry timer and navigation back to level 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Timers;
using UnityEngine;
using TeenPatti.Helpers;
using TeenPatti.UiScripts;
using Analytics;
using TeenPatti.Structs;
using System.IO;
using TeenPatti.Game;
using System.Text;
using TeenPatti.Data;
using SimpleJSON;
using TeenPatti.Extensions;
using TeenPatti.Utils;
using System.Xml.Serialization;
using DeviceHelperLibrary;

namespace TeenPatti.NetworkInterface
{
    public sealed partial class MainApp : MonoBehaviour, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// the event is raised before ButtonOrder is assigned, so handlers get the new list through
        /// the event args while the property still holds the previous order.
        /// </summary>
        private void HandleButtonOrderReceived(List<TeenPattiButtonsOrderStruct> buttonOrder)
        {
            FireOnButtonOrderReceived(buttonOrder);
            ButtonOrder = buttonOrder;
        }

        private void FireOnButtonOrderReceived(List<TeenPattiButtonsOrderStruct> buttonOrder)
        {
            // the delegate is copied to a local first, so an unsubscribe between the null check
            // and the call cannot leave a null to invoke; the same pattern is used for every event
            // raised here.
            var eventToFire = OnButtonOrderReceived;

            if (eventToFire != null)
            {
                eventToFire(this, new libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<List<TeenPattiButtonsOrderStruct>>(buttonOrder));
            }
        }

        private void HandleJoinVariationTableSuccess()
        {
            FireOnJoinVariationTableInfoSuccess();
        }

        private void HandleJoinVariationTableError(string error, bool showInAppDialog)
        {
            FireOnJoinVariationTableInfoError(error, showInAppDialog);
        }

        private void HandleJoinPremiumVariationTableSuccess()
        {
            FireOnJoinPremiumVariationTableInfoSuccess();
        }

        private void HandleJoinPremiumVariationTableError(string error, bool showInAppDialog)
        {
            FireOnJoinPremiumVariationTableInfoError(error, showInAppDialog);
        }

        private void HandleSelectVariationSuccess(string tableId)
        {
            m_appDelegate.onSelectVariationSuccess(tableId);
        }

        private void HandleSelectVariationError(string tableId)
        {
            m_appDelegate.onSelectVariationError();
        }

        private void HandleChooseVariation(ChooseVariationStruct cvs)
        {
            m_appDelegate.onChooseVariationRecieved(cvs);
        }

        private void HandleVariationSelected(SelectedVariation sv)
        {
            m_appDelegate.onSelectedVariationRecieved(sv);
        }

        private void HandleTournamentInfo(TournamentInfoStruct info)
        {
            m_appDelegate.onTournamentInfoReceived(info);
        }

        /// <summary>
        /// first step of the gift store: the hash the server returns goes straight into the items
        /// request, whose reply arrives at HandleGiftsStoreItemsSuccess with that same hash.
        /// </summary>
        private void HandleGiftsStoreHashSuccess(string hash)
        {
            m_jabber.getGiftsStoreItems(hash);
        }

        private void HandleGiftsStoreHashError()
        {
            m_appDelegate.showMessageNotification("Gifts retrieving error");
        }

        /// <summary>
        /// a null store or one with no items is reported to the user and GiftStore keeps whatever
        /// it held before.
        /// </summary>
        private void HandleGiftsStoreItemsSuccess(VirtualGiftsStore store, string hash)
        {
            if (store == null || store.getVirtualItemsStore().Count == 0)
            {
                m_appDelegate.showMessageNotification("Retrieving gift items error.");
                return;
            }
            GiftStore = store;
            string giftImage = AppData.GIFTS_IMAGE;
            string giftHash = AppSettings.Instance.GiftsHash;
            // the sprite image is fetched again unless the cached file exists and the saved hash
            // equals the server's; e.g. saved "abc", server "abc", file present means no download,
            // while server "abd" starts a download and saves "abd". The new hash is saved as soon
            // as the download is started.
            if (File.Exists(giftImage) && !string.IsNullOrEmpty(giftHash) && giftHash.Equals(hash))
            {
            }
            else
            {
                ImageHelper.DownloadImage(this, store.getImageUrl());
                AppSettings.Instance.GiftsHash = hash;
            }
                        
        }
        private IEnumerator checkGiftImage()
        {
            WWW img = new WWW("file://" + AppData.GIFTS_IMAGE);
            yield return img;
            if (img.error == null)
            {
            }
            yield return null;
            img.Dispose(); img = null;
            Resources.UnloadUnusedAssets();
        }
        private void HandleGiftsStoreItemsError()
        {
            m_appDelegate.showMessageNotification("Retrieving gift store items error.");
        }

        /// <summary>
        /// the product list is split into the chips and diamonds properties before
        /// OnProductsReceived is raised with empty args, so subscribers read the products from
        /// those properties.
        /// </summary>
        private void HandleInAppProducts(ProductListStruct inappProducts)
        { 
            InAppProducts_Chips = inappProducts.InAppChipsProduct;
            InAppProducts_Diamonds = inappProducts.InAppDiamondProduct;
            if (OnProductsReceived != null)
                OnProductsReceived(this, EventArgs.Empty);
        }

        /// <summary>
        /// a confirmed payment is finished by consuming the product through the OpenIABTest
        /// component on the store panel.
        /// </summary>
        private void HandlePaymentSuccess(string productId)
        {
            MainApplication.mApp.storePanel.GetComponent<OpenIABTest>().consumeProduct(productId);
        }

        private void HandlePaymentError(string productId, string error, string errorCode)
        {
            // the error code "409" is handled exactly like a successful payment, so the product is
            // consumed.
            if (!string.IsNullOrEmpty(errorCode) && errorCode.Equals("409"))
            {
                HandlePaymentSuccess(productId);
            }
            else
            {
            }
        }

		/// <summary>
		/// a null store or one with no dealers is ignored and m_dealersStore keeps its previous
		/// value; otherwise the store is kept, given its fixed image size and local image path, and
		/// only then is the download decided.
		/// </summary>
		private void HandleDealerStoreItemSuccess(GameDealerStoreStruct dealersStore)
        {
            if (dealersStore == null || dealersStore.dealersList.Count == 0)
            {
                return;
            }
            m_dealersStore = dealersStore;
            setDealerImageWidthHeight();
            m_dealersStore.m_imageName = AppData.DEALERS_IMAGE;

            string dealerHash = AppSettings.Instance.DealerStoreHash;
            // a download starts when no hash is saved, the saved hash differs from the store's, or
            // the image file is missing.
            if (string.IsNullOrEmpty(dealerHash) || !dealerHash.Equals(m_dealersStore.m_hash) || !File.Exists(AppData.DEALERS_IMAGE))
            {
                StartCoroutine(downloadDealerPreview());
            }
        }
        /// <summary>
        /// reads m_dealersStore when it starts; on a failed request nothing is written and the
        /// saved hash stays as it was, so the next store reply tries again. The hash is saved only
        /// after the bytes are on disk.
        /// </summary>
        private IEnumerator downloadDealerPreview()
        {
            string link = m_dealersStore.m_imageUrl;
            WWW w = new WWW(link);
            yield return w;
            if (w.error != null)
            {
            }
            else
            {
                byte[] bytes = w.bytes;
                FileHelper.WriteAllBytes(AppData.DEALERS_IMAGE, bytes);
                AppSettings.Instance.DealerStoreHash = m_dealersStore.m_hash;

            }
            w.Dispose(); w = null;
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// the cost text is turned into a number with Convert.ToInt64, which gives 0 for null and
        /// throws on text that is not a number. A negative value means the purchase was refused: an
        /// analytics event is logged and the buy-chips dialogue opens. Otherwise, e.g. "500", the
        /// value 500 goes to the view controller's updateMyMoney and to the delegate.
        /// </summary>
        private void HandleBuyGiftSuccess(string cost)
        {
            long costVal = Convert.ToInt64(cost);
            if (costVal < 0)
            {
                GameObject dialogManager = GameObject.Find(Const.GO_DIALOGS);
                if (dialogManager != null)
                {
                    DialogManager _DialogManager = dialogManager.GetComponent<DialogManager>();
                    Dictionary<string, string> gamePlayEvent = FlurryParameters.getMainPanelParams();
                    // the source reads "InGame__" followed by the current table type's name.
                    string source = "InGame__" + TeenPattiViewController.getInstance().TableType.ToString();
                    gamePlayEvent.Add("Source", source);
                    gamePlayEvent.Add("reason", "No money to buy gifts");
                    FlurryHelper.LogEvent("Buy_Chips_PopUp",gamePlayEvent);
                    _DialogManager.buyChipsDialogue.GetComponent<BuyChipsDialogue>().showDialogue("Gift purchase failed. You don't have sufficient chips.");
                }
                return;
            }

            if (TeenPattiViewController.getInstance() != null)
            {
                TeenPattiViewController.getInstance().updateMyMoney(costVal);
            }
            if (m_appDelegate != null)
            {
                m_appDelegate.buyGiftItemSuccess(costVal);
            }
        }

        /// <summary>
        /// the raw strings and gift index are wrapped into a RecvGiftInfo for the delegate.
        /// </summary>
        private void HandleReceivedGift(string from, string to, int giftIndex, string buyAmount)
        {
            m_appDelegate.onDistributeReceivedGift(new TeenPatti.Structs.RecvGiftInfo(from, to, giftIndex, buyAmount));
        }

        private void HandleReceivedDiamond(string playerId, string playerName, string diamond)
        {
            m_appDelegate.onRedeemDiamondReceived(new RedeemDiamondStruct(playerId, playerName, diamond));
        }

        private void downloadDealersImage()
        {
        }
        /// <summary>
        /// the dealer preview size is fixed at 225 by 225 whatever the server sends.
        /// </summary>
        private void setDealerImageWidthHeight()
        {
            m_dealersStore.m_dealerImageWidth = 225;
            m_dealersStore.m_dealerImageHeight = 225;
        }

        /// <summary>
        /// second step of the theme store, like the gifts: the returned hash is used for the items
        /// request.
        /// </summary>
        private void HandleThemeStoreHashSuccess(string hash)
        {
            GetThemeStoreItems(hash);
        }

        private void HandleThemeStoreHashError(string error)
        {

        }

        /// <summary>
        /// the received store replaces ThemeStore, and every theme's URLs get their file extensions
        /// added in place: the detail URL ends in ".jpg" and the theme URL in ".zip", e.g.
        /// "themes/12" becomes "themes/12.zip". Null or empty URLs are left unchanged.
        /// </summary>
        private void HandleThemeStoreItemsSuccess(string hash, VirtualThemeStore themes)
        {
            ThemeStore = themes;
            foreach (VirtualThemeCategory cat in ThemeStore.m_themeCategories)
            {
                foreach (VirtualTheme th in cat.m_virtualThemes)
                {
                    string detailImgUrl = th.ThemeDetailUrl;
                    if (!string.IsNullOrEmpty(detailImgUrl))
                    {
                        th.ThemeDetailUrl = string.Format("{0}.jpg",detailImgUrl);
                    }
                    string themeUrl = th.ThemeUrl;
                    if (!string.IsNullOrEmpty(themeUrl))
                    {
						th.ThemeUrl = string.Format("{0}.zip",themeUrl);
                    }
                }
            }

            // the event carries the same object now held in ThemeStore, so edits by subscribers
            // show up in the cached store.
            var evt1 = ThemeStoreItemsSuccess;
            if (evt1 != null)
                evt1(this, new libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<VirtualThemeStore>(themes));
        }

        private void HandleThemeStoreItemsError(string error)
        {
            var evt = ThemeStoreItemsError;
            if (evt != null)
                evt(this, new libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string>(error));
        }

        /// <summary>
        /// does nothing until a theme store has been loaded. The cost is read with TryParse, so
        /// text that is not a number counts as 0. The first theme whose index matches gets the new
        /// ".zip" URL and hash. Only a cost above 0 tells the delegate and raises
        /// PurchaseThemeSuccess, so a free theme is updated silently. An index found in no category
        /// changes nothing.
        /// </summary>
        private void HandleBuyThemeSuccess(int index, string themeUrl, string themeCostStr, string themeHash)
        { 

            if (this.ThemeStore == null)
            {
                return;
            }

            long themeCost = 0;
            long.TryParse(themeCostStr, out themeCost);

            foreach (VirtualThemeCategory cat in ThemeStore.m_themeCategories)
            {
                foreach (VirtualTheme th in cat.m_virtualThemes)
                {
                    if (th.ThemeIndex == index)
                    {
                        th.ThemeUrl = string.Format("{0}.zip",themeUrl);
                        th.ThemeHash = themeHash;
                        // theme need to be paid
                        if (themeCost > 0)
                        {
                            m_appDelegate.onPurchaseThemeSuccess(themeCost);
                            var evt = PurchaseThemeSuccess;
                            if (evt != null)
                                evt(this, new libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<VirtualTheme>(th));
                        }
                        return;
                    }
                }
            }

            return;
        }

        private void HandleBuyThemeError(string error)
        {
            var evt = PurchaseThemeError;
            if (evt != null)
                evt(this, new libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string>(error));
        }

        private void HandleReplyInviteToFriendError(string tableId, string accept)
        {
            FireOnReplyInviteToFriendError(tableId, accept);
        }

        private void HandlePayPerEventReceived(string eventId)
        {
            FireOnPayPerEventReceived(eventId);
        }

        /// <summary>
        /// the error is shown as a middle notification only while a view controller instance
        /// exists.
        /// </summary>
        private void HandleSwitchTableError(string error)
        {
            if (TeenPattiViewController.getInstance() != null)
            {
                TeenPattiViewController.getInstance().ShowMiddileNotificatoin(error);
            }
        }

        /// <summary>
        /// a null reply is ignored. Otherwise BettingInfo is replaced and the main panel's
        /// MainActivity refreshes the betting icon, when both are present.
        /// </summary>
        private void HandleBetStuffReceived(BetStuffStruct bss)
        {
            //Enable or disable icons/botton for betting tournamnet.
            if (bss == null)
            {
                return;
            }
			BettingInfo = bss;
            if (MainApplication.mApp.mainPanel != null)
            {
                MainActivity mMainObj = MainApplication.mApp.mainPanel.GetComponent<MainActivity>();
                if (mMainObj != null)
                {
                    mMainObj.SetBetIcon();
                }
            }
        }

        /// <summary>
        /// each entry's team flag URL and name are filled in from the current match's teams before
        /// the event. matchInfoStruct must therefore already be set by HandleGetMatchInfoSuccess.
        /// </summary>
        private void HandleGetBetHistorySuccess(List<BetHistoryInfoStruct> betHistoryList)
        {
            foreach (BetHistoryInfoStruct bhis in betHistoryList)
            {
                bhis.mTeamFlagUrl = getTeamFlagUrl(bhis.mTeamId);
                bhis.mTeamName = getTeamName(bhis.mTeamId);
            }
            FireOnGetBetHistorySuccess(betHistoryList);
        }

        /// <summary>
        /// linear search of the current match's teams by id; an unmatched id gives an empty string
        /// here, while getTeamName gives "Unknown".
        /// </summary>
        private string getTeamFlagUrl(string teamId)
        {
            List<TeamStruct> teams = matchInfoStruct.m_teams;
            foreach (TeamStruct ts in teams)
            {
                if (ts.m_teamId.Equals(teamId))
                {
                    return ts.m_teamFlagUrl;
                }
            }
            return string.Empty;
        }

        private string getTeamName(string teamId)
        {
            List<TeamStruct> teams = matchInfoStruct.m_teams;
            foreach (TeamStruct ts in teams)
            {
                if (ts.m_teamId.Equals(teamId))
                {
                    return ts.m_teamName;
                }
            }
            return "Unknown";
        }

        private void HandleGetBetHistoryError(string error)
        {
            FireOnGetBetHistoryError(error);
        }

        /// <summary>
        /// the reply is stored even when it fails the check. Match info is then requested only when
        /// a non-empty default match id and at least one match id are present, and it goes to
        /// BettingInfo.bettingServer, so BettingInfo must be set. Anything else is reported as a
        /// bet-matches error.
        /// </summary>
        private void HandleGetBetMatchesSuccess(BetMatchIdsStruct bmis)
        {
            betMatchIdsStruct = bmis;

            if (betMatchIdsStruct != null && betMatchIdsStruct.m_defaultMatchId != null && betMatchIdsStruct.m_defaultMatchId.Length > 0 && betMatchIdsStruct.m_matchIds.Count() > 0)
            {
                m_jabber.getMatchInfo(BettingInfo.bettingServer, getMatchId(betMatchIdsStruct));
            }
            else
            {
                HandleGetBetMatchesError("Error in getting match info");
            }

        }

        private void HandleGetBetMatchesError(string error)
        {
            FireOnGetBetMatchesError(error);
        }

        private void HandleGetBetNotificationCountSuccess(string notificationCount)
        {

        }

        private void HandleGetBetNotificationCountError(string error)
        {

        }

        /// <summary>
        /// the notification is cached in betNotificationStruct before subscribers are told.
        /// </summary>
        private void HandleGetBetNotificationSuccess(BetNotificationStruct betNotification)
        {
            betNotificationStruct = betNotification;
            FireOnGetBetNotificationSuccess(betNotification);
        }

        private void HandleGetBetNotificationError(string error)
        {
            FireOnGetBetNotificationError(error);
        }

        private void HandleGetBetStuffSuccess(BetStuffStruct bss)
        {

        }

        private void HandleGetBetStuffError(string error)
        {

        }

        /// <summary>
        /// same team resolution as the own bet history, applied to every bet of every friend, so it
        /// also needs matchInfoStruct loaded.
        /// </summary>
        private void HandleGetFriendBetHistorySuccess(List<FriendBetStruct> fbs)
        {
            foreach (FriendBetStruct fbis in fbs)
            {
                foreach (BetHistoryInfoStruct bhis in fbis.Bets)
                {
                    bhis.mTeamFlagUrl = getTeamFlagUrl(bhis.mTeamId);
                    bhis.mTeamName = getTeamName(bhis.mTeamId);
                }
            }
            FireOnGetFriendsBetHistorySuccess(fbs);
        }

        private void HandleGetFriendBetHistoryError(string error)
        {
            FireOnGetFriendsBetHistoryError(error);
        }

        /// <summary>
        /// both matchInfoStruct and currentMatchInfo are pointed at the same object. The match id
        /// is written back as the default match id, which needs betMatchIdsStruct to be set. A null
        /// reply is turned into a match-info error.
        /// </summary>
        private void HandleGetMatchInfoSuccess(MatchInfoStruct mis)
        {
            if (mis != null)
            {
                matchInfoStruct = mis;
                currentMatchInfo = mis;
                this.betMatchIdsStruct.m_defaultMatchId = mis.m_matchInfo.matchId;

                FireSetMatchInfo(mis, CurrentUser.Money, false);
            }
            else
            {
                HandleGetMatchInfoError("Match info retrieve error.");
            }

        }

        private void HandleGetMatchInfoError(string error)
        {
            FireOnGetMatchInfoError(error);
        }

        /// <summary>
        /// odds are applied only when they are for the match currently held; odds for any other
        /// match are dropped without an event. Timeout, betting flag, message and status are
        /// copied, then each team's odds go to the team with the same id; teams unknown to the
        /// current match are skipped. The refresh uses matchInfoStruct, which
        /// HandleGetMatchInfoSuccess set to the same object.
        /// </summary>
        private void HandleGetMatchOddsSuccess(MatchOddsStruct mos)
        {
            if (currentMatchInfo != null && currentMatchInfo.m_matchInfo.matchId.Equals(mos.matchId))
            {
                currentMatchInfo.m_betData.m_oddsTimeout = mos.oddsTimeout;
                currentMatchInfo.m_matchDetails.bettingAllowed = mos.bettingAllowed;
                currentMatchInfo.m_matchDetails.bettingNotAllowedMsg = mos.bettingNotAllowedMsg;
                currentMatchInfo.m_matchDetails.matchStatus = mos.matchStatus;

                foreach (TeamStruct ts in mos.teams)
                {
                    foreach (TeamStruct ts2 in currentMatchInfo.m_teams)
                    {
                        if (ts2.m_teamId.Equals(ts.m_teamId))
                        {
                            ts2.m_teamOdds = ts.m_teamOdds;
                            break;
                        }
                    }
                }
                FireSetMatchInfo(matchInfoStruct, CurrentUser.Money, false);
            }
        }

        private void HandleGetMatchOddsError(string error)
        {
            FireOnGetMatchOddsError(error);
        }

        /// <summary>
        /// only a positive amount counts. For example "1500" adds 1500 to the user's money, clears
        /// BettingInfo.m_noNotification and raises the event with a message built from the
        /// formatted number. Zero or negative amounts raise nothing.
        /// </summary>
        private void HandleWithdrawMoneySuccess(string withDrawAmt)
        {
            long wAmt = Convert.ToInt64(withDrawAmt);
            if (wAmt > 0)
            {
                string message = string.Format("{0} chips withdrawn successfully", NumberFormatter.FormatNumber(wAmt));
                this.m_currentUser.Money += wAmt;
                this.BettingInfo.m_noNotification = 0;
                FireOnWithdrawMoneySuccess(message);
            }
        }

        private void HandleWithdrawMoneyError(string error)
        {
            FireOnWithdrawMoneyError(error);
        }

        /// <summary>
        /// the bet amount is taken off the local balance before subscribers are told, so they see
        /// the reduced money.
        /// </summary>
        private void HandleSetBetSuccess(SetBetResult sbr)
        {
            this.m_currentUser.Money -= sbr.m_betAmt;
            FireOnBetPlaceSuccess(sbr);
        }

        private void HandleSetBetError(string error)
        {
            FireOnBetPlaceError(error);
        }

        private void HandleClearNotificationSuccess(string result)
        {
            FireOnClearNotificationSuccess(result);
        }

        private void HandleClearNotificationError(string error)
        {
            FireOnClearNotificationError(error);
        }

        /// <summary>
        /// HandleCrickPokerPlay copies fields into this object, so this info must arrive before any
        /// play reply.
        /// </summary>
        private void HandleCrickPokerGameInfo(CricketInfoStruct info)
        {
            cricketInfo = info;
            FireOnCrickInfoSuccess();
        }

        // the play's cards and shot windows join the game info; a game that is not free costs its gems
        private void HandleCrickPokerPlay(CricketInfoStruct playInfo)
        {
            cricketGamePlayInfo = playInfo;
            cricketInfo.cardIndexToOpen = cricketGamePlayInfo.cardIndexToOpen;
            cricketInfo.oneRun = cricketGamePlayInfo.oneRun;
            cricketInfo.twoRun = cricketGamePlayInfo.twoRun;
            cricketInfo.threeRun = cricketGamePlayInfo.threeRun;
            cricketInfo.goodShot = cricketGamePlayInfo.goodShot;
            cricketInfo.perfectShot = cricketGamePlayInfo.perfectShot;
            if (!cricketInfo.isCurrentlyFree)
            {
                // the gem cost comes from cricketInfo, i.e. the amount given by the last game-info
                // reply.
                CurrentUser.Gems -= cricketInfo.diamondForNextGame;
            }
            if (ScreenManager.Instance != null)
            {
                ScreenManager.Instance.SetGameScreen(ScreenModeEnum.RESUMESCREEN);
            }
        }

        // the result answered: the winning screen counts up the chips, the game info (free game, gems) is asked again
        private void HandleCrickPokerWin(CricketWinStruct win)
        {
            cricketWinStruct_ = win;
            if (ScreenManager.Instance != null)
            {
                // the flag is cleared before the winning texts are set.
                ScreenManager.Instance.isWinPacketRequiredToSend = false;
                ScreenManager.Instance.menuScreen.setWinningScreenTexts();
            }
            getCrickPokerGameInfo();
        }

        /// <summary>
        /// the logout request is sent first. Without a main panel the method stops there and
        /// BettingInfo is not reset; otherwise betting state is reset and the invitation and unread
        /// counters are set to "0" with their buttons hidden.
        /// </summary>
        internal void DoLogout(bool logout)
        {
            m_jabber.DoLogout(logout);

            if (MainApplication.mApp.mainPanel == null)
            {
                return;
            }

            BettingInfo.Reset();
            MainActivity mMainObj = MainApplication.mApp.mainPanel.GetComponent<MainActivity>();
            if (mMainObj != null)
            {
                mMainObj.goInvitationCounterLabel.GetComponent<UILabel>().text = "0";
                mMainObj.goGameInviteBtn.SetActive(false);
                mMainObj.unreadMessageCountLabel.GetComponent<UILabel>().text = "0";
                mMainObj.unreadMessageButton.SetActive(false);
                mMainObj.resetBetIcon();
            }
        }

        /// <summary>
        /// a null or empty message is dropped and nothing is sent.
        /// </summary>
        internal void SendMessage(libjingleCSharp.Source.XMPP.Jid jid, string msg)
        {
            if (string.IsNullOrEmpty(msg))
            {
                return;
            }
            m_jabber.SendMessage(jid, msg);
        }

        internal void StartFacebookLoggingIn(string accessToken, string expirationTime)
        {
        }

        /// <summary>
        /// the setting is saved before SetPushToken reads it.
        /// </summary>
        internal void ChangePushNotificationSetting(bool on)
        {
            AppSettings.Instance.PushNotificationOn = on;
            SetPushToken();
        }

        /// <summary>
        /// with push turned off an empty token is sent, which is how the server is told to stop.
        /// Nothing is sent while not logged in, even though the setting was already saved.
        /// </summary>
        private void SetPushToken()
        {
            string pushToken = string.Empty;
            bool pushOn = AppSettings.Instance.PushNotificationOn;
            if (pushOn)
            {
                pushToken = AppSettings.Instance.PushToken;
            }

            if (!IsLoggedIn())
            {
                return;
            }
            m_jabber.SetPushToken(pushToken);

        }

        /// <summary>
        /// builds the retry timer with a 2000 ms interval; each tick runs TryLogin, and
        /// IsRetryingLogin reports whether it has been started.
        /// </summary>
        private void InitializeLoginTimer()
        {
            m_loginRetryTimer = new TimerEx();
            m_loginRetryTimer.Elapsed += new ElapsedEventHandler(TryLogin);
            m_loginRetryTimer.Interval = 2000;
        }

        private void CheckAndLockScreen()
        {
        }

        /// <summary>
        /// the tick does not log in itself: it posts MSG_TRY_LOGIN to the Dispatcher, with the
        /// message array wrapped inside a second object array.
        /// </summary>
        private void TryLogin(object sender, ElapsedEventArgs e)
        {
            var args = new object[] { CallbackMessages.MSG_TRY_LOGIN };
            Dispatcher.BeginInvoke(new object[] { args });
        }

        #region Navigation

        /// <summary>
        /// in level 0 the login panel is shown at once. From any other level the wanted panel is
        /// saved in PlayerPrefs under Const.LOAD_PANEL before level 0 is loaded.
        /// </summary>
        internal void ShowLoginPage()
        {
            if (Application.loadedLevel == 0)
            {
                MainApplication mp = GameObject.FindWithTag(Const.TAG_GAME_CONTROLLER).GetComponent<MainApplication>();
                mp.showLoginPanel();
            }
            else
            {
                PlayerPrefs.SetInt(Const.LOAD_PANEL, Const.PANEL_LOGIN);
                Application.LoadLevel(0);
            }
        }

        /// <summary>
        /// like ShowLoginPage, but in level 0 every open overlay is closed first and the loading
        /// panel is shown.
        /// </summary>
        internal void ShowMainPage()
        {
            if (Application.loadedLevel == 0)
            {
                MainApplication mp = GameObject.FindWithTag(Const.TAG_GAME_CONTROLLER).GetComponent<MainApplication>();
                DeactivateAllActiveScreen(mp);
                mp.showLoadingPanel();
            }
            else
            {
                PlayerPrefs.SetInt(Const.LOAD_PANEL, Const.PANEL_LOADING);
                Application.LoadLevel(0);
            }
        }

        /// <summary>
        /// acts only in level 0 and closes each overlay that is open, through its own close method
        /// where it has one or by deactivating it. The leaderboard panel, the main panel and its
        /// rating dialogue are used without null checks, so they must exist.
        /// </summary>
        private void DeactivateAllActiveScreen(MainApplication mp)
        {
            if (Application.loadedLevel != 0)
            {
                return;
            }
            if (mp.betting != null && mp.betting.activeInHierarchy)
            {
                mp.betting.GetComponent<BettingController>().CloseBetting();
            }
            if (mp.leaderboardPanel.activeInHierarchy)
            {
                mp.closeLeaderboard();
            }
            if (mp.dialogVipFeature != null && mp.dialogVipFeature.activeInHierarchy)
            {
                mp.hideVipFeatureDialog();
            }
            if (mp.chatPanel != null && mp.chatPanel.activeInHierarchy && mp.chatPanel.GetComponent<ChatDialog>().isOpen)
            {
                mp.chatPanel.GetComponent<ChatDialog>().onCloseButtonPressed();
            }
            if (mp.alertDialogue != null && mp.alertDialogue.activeSelf)
            {
                AlertDialog m_alertDialog = mp.alertDialogue.GetComponent<AlertDialog>();
                m_alertDialog.closeDialogue();
            }
            if (mp.storePanel != null && mp.storePanel.activeSelf && mp.storePanel.GetComponent<OpenIABTest>().storeHolder != null && mp.storePanel.GetComponent<OpenIABTest>().storeHolder.activeSelf)
            {
                mp.storePanel.GetComponent<OpenIABTest>().storeHolder.GetComponent<StoreUI>().onCloseButtonClicked();
            }
            if (mp.goWebview != null && mp.goWebview.activeSelf)
            {
                WebViewManager w = mp.goWebview.GetComponent<WebViewManager>();
                w.closeView();
            }
            if (mp.CrossPromoAndMoneyUpdate != null && mp.CrossPromoAndMoneyUpdate.activeInHierarchy)
            {
                mp.CrossPromoAndMoneyUpdate.SetActive(false);
            }
            if (mp.dailyBonusPanel != null && mp.dailyBonusPanel.activeInHierarchy)
            {
                mp.dailyBonusPanel.SetActive(false);
            }
            if (mp.dialogVariationTable != null && mp.dialogVariationTable.activeInHierarchy)
            {
                mp.dialogVariationTable.SetActive(false);
            }
            MainActivity mp_script = mp.mainPanel.GetComponent<MainActivity>();
            if (mp_script.isUserProfileOpen)
            {
                mp_script.closeUserProfile();
            }
            if (mp_script.ratingDialogue.activeInHierarchy)
            {
                mp_script.OnCloseRatingDialogue();
            }
            if (mp.dialogJoinTournament != null && mp.dialogJoinTournament.activeSelf)
            {
                mp.dialogJoinTournament.SetActive(false);
            }

            if (mp.dialogJoin6PattiTournament != null && mp.dialogJoin6PattiTournament.activeSelf)
            {
                mp.dialogJoin6PattiTournament.SetActive(false);
            }

            if (mp.createPrivateTablePanel != null && mp.createPrivateTablePanel.activeSelf)
            {
                mp.createPrivateTablePanel.SetActive(false);
            }
        }

        #endregion

        #region JABBER CALLBACKS
        /// <summary>
        /// the avatar path is the avatar directory, "//", the user id and ".jpg". Ids starting with
        /// "fb_" are fetched from Facebook; all other ids ask the server for the vCard with that
        /// path, hash and domain.
        /// </summary>
        private void OnGetVCard(object sender, libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<VCardGetData> e)
        {
            VCardGetData vcard = e.data_;
            string fileName = AppData.AVATAR_DIRECTORY + "//" + vcard.UserId + ".jpg";
            if (vcard.UserId.StartsWith("fb_"))
            {
                HandleFacebookImage(vcard.UserId, fileName, vcard.Hash);
            }
            else
            {
                m_jabber.GetVCard(vcard.UserId, fileName, vcard.Hash, vcard.Domain);
            }
        }

		/// <summary>
		/// the image is marked for saving when the id belongs to a known friend or is the current
		/// user's own "fb_" id. A cached file whose bytes read back and whose time has not expired
		/// is handed over with saving off and no download. In every other case, including a failed
		/// read, the download coroutine starts.
		/// </summary>
		public void HandleFacebookImage(string fbId, string fileName, string hash)
		{
			bool ifFileToBeSave = false;
			Friend f = FriendStore.getFriendByNode(fbId);
			if (f != null)
			{
				ifFileToBeSave = true;
			}
			string strImgFile = "fb_" + CurrentUser.FriendId;
			if (strImgFile.Equals(fbId))
			{
				ifFileToBeSave = true;
			}


			bool settingImage = true;
			if (System.IO.File.Exists(fileName))  //Image previously downloaded and file exist
			{
				byte[] bytes = FileHelper.ReadAllBytes(fileName);
				bool hasHashChanged = IsAvatarImageTimeExpires(fbId); //24 hours elapsed, image is to be updated again.

				if (bytes != null && !hasHashChanged) // Just set the avatar image from file, No need to download again
				{
					ifFileToBeSave = false;
					settingImage = false;
					HandleFriendVCard(fbId, hash, fileName, bytes, ifFileToBeSave);

				}

			}
			if (settingImage)
			{
				StartCoroutine(downloadFacebookPic(fbId, fileName, hash, ifFileToBeSave));
			}
		}

        /// <summary>
        /// the stored avatar time is compared with the current local time as an OLE Automation date
        /// (days as a number) cast to float. The image counts as expired when the stored time is
        /// earlier than now. Both values are kept in the avatarTime and sysTime fields.
        /// </summary>
        public bool IsAvatarImageTimeExpires(string playerFacebookID)
        {            
				bool ifavatarTimeExpires = false;
				avatarTime = AppSettings.Instance.GetAvatarTime(playerFacebookID);
				sysTime = (float)(System.DateTime.Now.ToOADate());
				if (avatarTime < sysTime) //Fetch the profile picture FB ID, 24 hours are completed
				{
					ifavatarTimeExpires = true;
				}
			return ifavatarTimeExpires;
        }

		/// <summary>
		/// the first three characters ("fb_") are dropped to get the Facebook id. A first request
		/// asks the Graph API for the picture's data as JSON instead of a redirect. If it fails,
		/// the second request is sent to that same data link. A failed picture request waits 3
		/// seconds and starts a new coroutine with the same arguments, so it keeps retrying until a
		/// download succeeds.
		/// </summary>
		public IEnumerator downloadFacebookPic(string fbId, string fileName, string hash, bool ifFileToBeSave = false)
		{
			string latestHash = null;
			string friendID = fbId.Substring(3);
			string link = "";

			link = "https://graph.facebook.com/v2.5/" + friendID + "/picture?width=200&height=200&redirect=false";

			//Get the url of the image from FB

			WWW firstDownload = new WWW(link);

			yield return firstDownload;

			if (firstDownload.error == null)
			{
				// the picture URL is read from the first element of the JSON reply, under its
				// "url" key.
				link = SimpleJSON.JSONNode.Parse(firstDownload.text)[0]["url"];
				latestHash = link; //If Hash is to be set.
			}

			firstDownload.Dispose();
			firstDownload = null;

			WWW pic = new WWW(link);
			yield return pic;

			if (pic.error == null)
			{
				HandleFriendVCard(fbId, hash, fileName, pic.bytes, ifFileToBeSave);
				pic.Dispose(); pic = null;
				Resources.UnloadUnusedAssets();
			}
			else
			{
				pic.Dispose(); pic = null;
				Resources.UnloadUnusedAssets();
				yield return new WaitForSeconds(3.0f);
				StartCoroutine(downloadFacebookPic(fbId, fileName, hash, ifFileToBeSave));
			}
		}

        private void OnFacebookLogginInError()
        {
        }

        /// <summary>
        /// the handler detaches itself from the WebClient first. A result of exactly "true" marks
        /// the jabber logout flag, logs out and then raises the maintenance event. Any other
        /// result, or a failed request, only logs out, with the same no-error arguments.
        /// </summary>
        private void OnMaintainanceModeChecked(object sender, System.Net.DownloadStringCompletedEventArgs e)
        {
            WebClient client = sender as WebClient;

            client.DownloadStringCompleted -= new DownloadStringCompletedEventHandler(OnMaintainanceModeChecked);

            if (e.Error == null)
            {
                if (e.Result.Equals("true"))
                {
                    m_jabber.dologout_ = true;
                    libjingleCSharp.Source.talk_base.TalkEventArgs.LoggedOutEventArgs args = new libjingleCSharp.Source.talk_base.TalkEventArgs.LoggedOutEventArgs(libjingleCSharp.Source.XMPP.XmppError.ERROR_NONE, -1, false);
                    OnLoggedOut(this, args);
                    FireOnInMaintainanceMode();
                }
                else
                {
                    libjingleCSharp.Source.talk_base.TalkEventArgs.LoggedOutEventArgs args = new libjingleCSharp.Source.talk_base.TalkEventArgs.LoggedOutEventArgs(libjingleCSharp.Source.XMPP.XmppError.ERROR_NONE, -1, false);
                    OnLoggedOut(this, args);
                }
            }
            else
            {
                libjingleCSharp.Source.talk_base.TalkEventArgs.LoggedOutEventArgs args = new libjingleCSharp.Source.talk_base.TalkEventArgs.LoggedOutEventArgs(libjingleCSharp.Source.XMPP.XmppError.ERROR_NONE, -1, false);
                OnLoggedOut(this, args);
            }

        }

        #endregion

        internal bool IsRetryingLogin()
        {
            return m_loginRetryTimer.IsStarted;
        }

        private void NotifyPropertyChanged(String propertyName)
        {
            var eventNotify = PropertyChanged;
            if (eventNotify != null)
            {
                eventNotify(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// once a theme store is cached it is announced again through ThemeStoreItemsSuccess
        /// without asking the server. Only the first call starts the hash-then-items requests.
        /// </summary>
        public void GetThemeStoreHash()
        {
            if (this.ThemeStore != null)
            {
                var evt = ThemeStoreItemsSuccess;
                if (evt != null)
                    evt(this, new libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<VirtualThemeStore>(ThemeStore));
                return;
            }
            m_jabber.getThemeStoreHash();
        }
        public void GetThemeStoreItems(string themeHash)
        {
            m_jabber.getThemeStoreItems(themeHash);
        }
        public void PurchaseTheme(string tableId, int index)
        {
            m_jabber.purchaseTheme(tableId, index);
        }
        public void getGiftsStoreHash()
        {
            m_jabber.getGiftsStoreHash();
        }
        public void getGiftsStoreItems(string giftsHash)
        {
            m_jabber.getGiftsStoreItems(giftsHash);
        }

        public void buyGiftItem(SendGiftInfo sendGiftInfo)
        {
            m_jabber.buyGiftItem(sendGiftInfo);
        }

        /// <summary>
        /// on Android and WP8 the receipt is UTF-8 encoded and then Base64 encoded before sending,
        /// e.g. "ab" becomes "YWI="; on other platforms it is sent as given. The device id, a fixed
        /// app name and the fixed version "v3" go with it.
        /// </summary>
        internal void SendPaymentReceiptToServer(string productId, string receipt,string signature)
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player)
            {
                byte[] encodedDataAsBytes = Encoding.UTF8.GetBytes(receipt);
                receipt = Convert.ToBase64String(encodedDataAsBytes);
            }
            string appVersion = "v3";
            m_jabber.SendPaymentReceiptToServer(DeviceHelper.GetDeviceId(), "teenpattiliveandroid", productId, receipt,appVersion,signature);
        }
    }


}
