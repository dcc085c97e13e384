/*
 * Coordinates the table screen's pop-up dialogs from one MonoBehaviour that tracks which dialog is
 * open, mostly through public flags and partly through each dialog object's activeInHierarchy.
 * Most open methods first ask isAnyDialogOpen and refuse while something else is showing, so only
 * one of those dialogs is up at a time. onBackPressed and showTournamentLeaderBoard(int) close the
 * current dialog and, when asked, record what was closed in the temp fields and
 * was...ClosedForcefully flags. After the interrupting event, such as the variation menu or the
 * tournament leaderboard, reOpenDialoguesAfterTurn reads those fields after a half-second delay
 * and reopens the recorded dialog. The gift and user-profile dialogs are loaded from Resources on
 * first use and destroyed on close; the rest are scene objects that are toggled on and off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using libjingleCSharp.Source.XMPP;
using TeenPatti.Data;
using TeenPatti.Game;
using TeenPatti.Helpers;
using TeenPatti.NetworkInterface;
using TeenPatti.UiScripts.GameScreens;
using TeenPatti.Utils;
using UnityEngine;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

namespace TeenPatti.UiScripts
{
    /// <summary>
    /// Every GameObject checked in isAnyDialogOpen has to be assigned in the scene, because that
    /// method dereferences each one on every call.
    /// </summary>
    public class DialogManager : MonoBehaviour
    {
        public GameObject chatDialog;
        public GameObject inviteFriendsDialog;
        
        /// <summary>
        /// Loaded from Resources on first use and kept afterwards; goLeaderBoard holds the instance
        /// created from it.
        /// </summary>
        private UnityEngine.Object prefabLeaderBoard;
        private GameObject goLeaderBoard;

        /// <summary>
        /// Loaded from Resources on first use by showGiftDialog; goGiftDialog is the live instance,
        /// destroyed and set back to null by closeGiftDialog.
        /// </summary>
        private UnityEngine.Object prefabGiftDialog;
        private GameObject goGiftDialog;



        /// <summary>
        /// Same lazy pattern as the gift dialog: LoadUserProfile fills both fields, and
        /// closeUserProfile destroys the instance and nulls it.
        /// </summary>
        private UnityEngine.Object UserProfilePrefab;
        private GameObject UserProfileGO;

        public GameObject goTableInfoDialog;
        
        public GameObject chatUIDialogue;
      
        public GameObject sideShowPanel;
        public GameObject unreadMessageDialog;
      
        public GameObject goGameInvitationDialog;

        public GameObject selectionVariationMenu;

        public GameObject goVariationJockerCard;
        public GameObject dialogWaitingNetwork;
        public GameObject dialogTournamentLeaderBoard;
        public GameObject tournamentInfoPanel;
        public GameObject storePanel;
        public GameObject soundSettingPanel;
        public GameObject buyChipsDialogue;
        public GameObject buyDiamondDialogue;
        public GameObject convertDiamondDialogue;
        public GameObject variationInfoDialogue;
        public GameObject tourneyRankingDialog;
        public GameObject roundCounter;
        public GameObject changeDealer;
        public GameObject themeDialogue;
        public GameObject goCenterMessage;
        public GameObject useCreditLimitBtn;
        public GameObject creditLimitPanel;
        private AudioManager audioManager_;
       
        /// <summary>
        /// Each flag is set when its dialog opens and cleared when it closes. isAnyDialogOpen reads
        /// most of them, so a flag left true keeps the guarded open methods from opening anything.
        /// </summary>
        public bool isChatActive;
        public bool isLeaderBoardActive;
        public bool isGiftDialogActive;
        public bool isSixcardDialogActive;
        public bool isUserProfileActive;
        public bool isInviteFriendDialogActive;
        public bool isTableInfoDialogActive; 

        public bool isBackMenuOpen;
        public bool isUnreadMessageDialogueOpen;
        public bool isGameInvitationDialogueOpen;
        public bool isVariationsMenuOpen;
        public bool isDialogWaitingNetworkActive;
        public bool isStoreOpen;
        public bool isSoundSettingsOpen;
        public bool isTourneyLeaderBoardOpen;
        public bool isTourneyRankingOpen;
        
        /// <summary>
        /// Decides whether reOpenDialoguesAfterTurn restores anything. onBackPressed sets it from
        /// its argument, and hideTournamentLeaderBoard forces it to true.
        /// </summary>
        public bool reinstateDialog;
        // Temporary variables
        public static bool wasThemeDialogClosedForcefully = false;
        /// <summary>
        /// A non-null value outranks every other reopen flag in reOpenDialoguesAfterTurnWithDelay.
        /// </summary>
        private TeenPatti3DPlayer tempUserProfilePlayer = null;// stores which user's profile is to be reopened after the action;
        private bool wasChatClosedForcefully = false;
        /// <summary>
        /// The reopen code tries the friend first, then the player, and opens public chat when both
        /// are null.
        /// </summary>
        private TeenPatti.Data.Friend tempChatWithFriend = null;
        private TeenPattiPlayer tempChatWithPlayer = null;
        private bool wasGiftClosedForcefully = false;
        private TeenPattiPlayer tempGiftPlayer = null;
        private bool wasLeaderboardClosedForcefully = false;
        private bool wasInviteDialogClosedForcefully = false;
        private bool wasTorneyLeaderBoardClosedForcefully = false;
        /// <summary>
        /// Static like the theme flag. openChangeDealer reads it to keep the stored DealerId
        /// instead of resetting it, then clears it.
        /// </summary>
        public static bool wasDealerDialogClosedForcefully;
        /// <summary>
        /// Copies of the invite dialog's selections taken when it is closed forcefully, so they can
        /// be put back before the dialog reopens.
        /// </summary>
        List<Jid> tempSelectedGameFriendJids = new List<Jid>();
        List<string> tempSelectedNonGameFriendIDs = new List<string>();
        private int networkCounter;
        
	    /// <summary>
	    /// Returns true only when the dialog was actually opened. It returns false while another
	    /// dialog is open, and also for a guest login, which only gets a notification. The same
	    /// dialog serves as both leaderboard and invite list. isLeaderBoard picks the mode, and
	    /// onBackPressed later reads that mode back to choose the leaderboard flag or the invite
	    /// flag.
	    /// </summary>
	    public bool OpeninviteFriendsDialog(bool isLeaderBoard)
	    {
            if (isAnyDialogOpen())
                return false;

		    // Guests get a message that matches the requested mode and nothing opens.
		    if (MainApp.m_mainApp.isGuestLoggedIn())
		    {
			    var notificationManager_ = GameObject.Find(Const.GO_NOTIFICATION).GetComponent<NotificationManager>();
			    if (isLeaderBoard)
				    notificationManager_.showMiddleNotification("Login with facebook to see Leaderboard");
			    else
				    notificationManager_.showMiddleNotification("Login with facebook to invite friend");

			    return false;
            }

            GameObject.Find(Const.GO_NOTIFICATION).GetComponent<NotificationManager>().hideBottomNotification();
            // Set before SetActive so the dialog already knows its mode when it is enabled.
            inviteFriendsDialog.GetComponent<InviteFriendDialog>().isLeaderboard = isLeaderBoard;
	        inviteFriendsDialog.SetActive(true);
            isInviteFriendDialogActive = true;
		    return isInviteFriendDialogActive;
	    }

        /// <summary>
        /// Sets the player whose profile the reopen coroutine will restore, ahead of chat, gift or
        /// any other recorded dialog.
        /// </summary>
        public void SetUserProfilePlayer(TeenPatti3DPlayer player)
        {
            tempUserProfilePlayer = player;
        }

        /// <summary>
        /// Hands the close to the dialog component and leaves isInviteFriendDialogActive unchanged;
        /// _closeInviteFriendsDialog is the variant that clears the flag.
        /// </summary>
        public void closeInviteFriendsDialog()
        {
            inviteFriendsDialog.GetComponent<InviteFriendDialog>().closeDialog();
        }
        public void _closeInviteFriendsDialog()
        {
            isInviteFriendDialogActive = false;
            inviteFriendsDialog.GetComponent<InviteFriendDialog>().OnCloseClicked();
        }
        
        /// <summary>
        /// timeout is an absolute time compared with TimeParser.getCurrentTime(). For example,
        /// timeout 1000 at current time 990 leaves 10 units, and the menu shows. A result of 0 or
        /// less, or having no own player at the table, leaves the menu hidden. Dialogs already open
        /// are closed first with reopen requested, so hideVariationSelectionMenu can restore them
        /// afterwards.
        /// </summary>
        public void showVariationSelectionMenu(string dealerID,long timeout)
        {

            if (isAnyDialogOpen())
            {
                // If the waiting-network dialog is the open one, onBackPressed reloads scene 0
                // instead of only closing it.
                onBackPressed(true);
            }
            
            selectionVariationMenu.GetComponent<SelectVariation>().dealerID = dealerID;
            selectionVariationMenu.GetComponent<SelectVariation>().timeOut = timeout - TimeParser.getCurrentTime();

            TeenPatti3DTable table = TeenPattiViewController.getInstance().gameUi.getTeenPattiTable();
            TeenPattiPlayer player = table.getMyPlayer();
            
            // Switching the menu off before switching it on means a menu that was already showing
            // is disabled and enabled again, rather than left as it was.
            selectionVariationMenu.SetActive(false);
            if (selectionVariationMenu.GetComponent<SelectVariation>().timeOut > 0 && player != null)
            {
                selectionVariationMenu.SetActive(true);
                // The flag is still true from an earlier call, so the menu was already open; its
                // timer is restarted for the new dealer and timeout.
                if (isVariationsMenuOpen)
                {
                    selectionVariationMenu.GetComponent<SelectVariation>().PlayTimer();
                }
                isVariationsMenuOpen = true;
            }

        }
        
        /// <summary>
        /// Called when the menu closes. It restores dialogs that were closed to make room, but only
        /// if reinstateDialog is true.
        /// </summary>
        public void hideVariationSelectionMenu()
        {
            isVariationsMenuOpen = false;
            reOpenDialoguesAfterTurn();
        }

        /// <summary>
        /// Applies the chosen variation: it shows it on the table, closes the menu and shows a
        /// notification 0.4 s later. It also fills the info dialog with the description of the
        /// first variation whose name matches. If the list is null or has no match, the info dialog
        /// keeps its previous text.
        /// </summary>
        public void hideVariationSelectionMenu(string variationName , string wildcard)
        {
            TeenPattiViewController.getInstance().showVariationMenuOnTable(variationName, wildcard);
            selectionVariationMenu.GetComponent<SelectVariation>().onClosePressed();
            StartCoroutine(showSelectedVariation(variationName,wildcard));
            if(MainApp.m_mainApp.Variations !=null)
            {
                foreach(var variation in MainApp.m_mainApp.Variations)
                {
                    if(variation.m_variationName==variationName)
                    {
                        variationInfoDialogue.GetComponent<variationInfo>().setInfo(variation.m_variationDescription);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The short wait lets the menu close before the notification appears.
        /// </summary>
        IEnumerator showSelectedVariation(string variationName, string wildCard)
        {
            yield return new WaitForSeconds(0.4f);
            
            var notificationMgr = GameObject.Find(Const.GO_NOTIFICATION).GetComponent<NotificationManager>();
            notificationMgr.showMiddleNotification("Selected variation is "+variationName);
        }

        public GameObject getChatDialog()
        {
            return chatDialog;
        }

        /// <summary>
        /// Returns true only when chat was opened by this call; the chat entry points use that
        /// result to decide whether to set up the chat view. The isChatActive flag is also part of
        /// isAnyDialogOpen, so an open chat is rejected by the first check.
        /// </summary>
        public bool animateChatDialog()
        {
            if (isAnyDialogOpen())
                return false;
            
            
            if (isChatActive)             
                return false;
            
            // A chat object that is still active has earlier been tweened off screen. The tween is
            // reversed by making its old end point the new start and the origin the new end, then
            // replayed from the beginning. An inactive chat is simply enabled.
            if (chatDialog.activeInHierarchy)
            {
                chatDialog.GetComponent<TweenPosition>().from = chatDialog.GetComponent<TweenPosition>().to;
                chatDialog.GetComponent<TweenPosition>().to = new Vector3(0, 0, 0);
                chatDialog.GetComponent<TweenPosition>().ResetToBeginning();
                chatDialog.GetComponent<TweenPosition>().PlayForward();
               
            }
            else
            {
                chatDialog.SetActive(true);
            }
            
            StartCoroutine(chatDialog.GetComponent<ChatDialog>().animateTranparentBG());
            isChatActive = true;
            return isChatActive;
        }

        /// <summary>
        /// Removes the old message rows from the chat holder. Destroy takes effect at the end of
        /// the frame, so childCount does not drop immediately.
        /// </summary>
        void clearChatData()
        {
            if (chatDialog.GetComponent<ChatDialog>().chatHolder.transform.childCount == 0)
            {
                return;
            }

            foreach (Transform child in chatDialog.GetComponent<ChatDialog>().chatHolder.transform)
            {
                Destroy(child.gameObject);
            }
        }

        /// <summary>
        /// Opens the table's public chat, keyed by a Jid built from the table id. A seat index of 0
        /// from getMyIndex is treated as not sitting at the table.
        /// </summary>
        public void onChatPublicClicked()
        {
            clearChatData();
            if (animateChatDialog())
            {
                if (TeenPattiViewController.getInstance().getMyIndex() == 0)
                {
                    chatDialog.GetComponent<ChatDialog>().isPlayerSitting = false;
                }
                else
                {
                    chatDialog.GetComponent<ChatDialog>().isPlayerSitting = true;
                }
                chatDialog.GetComponent<ChatDialog>().initChatView(new Jid(TeenPattiViewController.getInstance().m_tableId));

            }
		}

        /// <summary>
        /// Waits until no dialog is open before opening the friend chat, because animateChatDialog
        /// would refuse otherwise. The check repeats every frame for as long as some dialog stays
        /// open.
        /// </summary>
        public void openChatWithFriendsFromLeaderboard(Friend frnd)
        {
            StartCoroutine(openChat(frnd));
        }

        IEnumerator openChat(Friend frnd)
        {
            while (isAnyDialogOpen())
            {
                yield return null;
            }
            onChatWithFriendClicked(frnd);
        }
        /// <summary>
        /// Opening a friend chat marks that friend's messages as read, keyed by the bare Jid
        /// string, then refreshes the unread-message button. The friend is kept so the chat can be
        /// restored later.
        /// </summary>
        public void onChatWithFriendClicked(Friend frnd)
        {
            clearChatData();
            if (animateChatDialog())
            {
                TeenPatti.NetworkInterface.MainApp.m_mainApp.markMessagesFromFriendAsRead(frnd.FriendJid.BareJid.Str());
                TeenPattiViewController.getInstance().prefabeMenuButtons.GetComponent<GamePlayMenu>().showUnreadMessageButton();
                chatDialog.GetComponent<ChatDialog>().isPlayerSitting = true;
                
                tempChatWithFriend = frnd;
                chatDialog.GetComponent<ChatDialog>().initChatView(frnd);
            }
        }

        /// <summary>
        /// A table player who is also in the friend store is routed to the friend chat, and the
        /// player is still recorded. Otherwise the chat is set up for the player directly.
        /// tempChatWithPlayer is set even when the chat could not open.
        /// </summary>
        public void onChatPrivateClicked(TeenPattiPlayer player)
        {
			Friend friend = MainApp.m_mainApp.FriendStore.GetFriendByJabberId(player.contact.FriendJid);
			if(friend!=null){
				tempChatWithPlayer = player;
				onChatWithFriendClicked(friend);
				return;
			}
            clearChatData();
            if (animateChatDialog())
            {
                if (TeenPattiViewController.getInstance().getMyIndex() == 0)
                {
                    chatDialog.GetComponent<ChatDialog>().isPlayerSitting = false;
                }
                else
                {
                    chatDialog.GetComponent<ChatDialog>().isPlayerSitting = true;
                }
                chatDialog.GetComponent<ChatDialog>().initChatView(player);
            }
            tempChatWithPlayer = player;
		}

        /// <summary>
        /// Sets the flag and shows the chat with no isAnyDialogOpen check and no tween.
        /// </summary>
        public void showChatDialog()
        {
            isChatActive = true;            
            chatDialog.SetActive(true);
        }

        /// <summary>
        /// Clears the reopen targets, so a later restore of chat falls back to public chat.
        /// </summary>
        public void OnCloseChat()
        {
            tempChatWithFriend = null;
            tempChatWithPlayer = null;
        }

        /// <summary>
        /// Passes the chat line straight to the on-table chat UI handler.
        /// </summary>
        public void setUIChatatIndex(string message, int index, bool isPublic, string PlayerId)
        {
            
                chatUIDialogue.GetComponent<ChatUiHandler>().setChatText(message, index, isPublic, PlayerId);
           
        }

        /// <summary>
        /// Does nothing while any dialog is open or while a gift instance already exists. On first
        /// use it loads the prefab. It then instantiates the prefab under the "Dialogs" object,
        /// resets the local position and scale, and fills in the player's Jid, avatar and name. The
        /// player is kept for a possible reopen.
        /// </summary>
        public void showGiftDialog(TeenPattiPlayer player)
        {
            if (isAnyDialogOpen())
                return;
            if (prefabGiftDialog == null)
            {
                prefabGiftDialog = Resources.Load("VirtualGiftDialog");
            }
            
            if (goGiftDialog == null)
            {
                // Setting the parent keeps the world transform, so the local position and scale
                // are reset right after to place the dialog in the Dialogs container.
                goGiftDialog = (GameObject)Instantiate(prefabGiftDialog);
                goGiftDialog.transform.parent = GameObject.Find("Dialogs").transform;
                goGiftDialog.transform.localPosition = Vector3.zero;
                goGiftDialog.transform.localScale = new Vector3(1, 1, 1);
                isGiftDialogActive = true;
                goGiftDialog.SetActive(true);
                tempGiftPlayer = player;
                goGiftDialog.GetComponent<VirtualGiftDialog>().playerJid = player.contact.FriendJid;
                goGiftDialog.GetComponent<VirtualGiftDialog>().setUserProfilePic(player.contact.AvatarImage);
                goGiftDialog.GetComponent<VirtualGiftDialog>().setUserName(player.contact.FriendName);
            }
        }

        /// <summary>
        /// DestroyImmediate removes the instance at once and the field is nulled, so the next
        /// showGiftDialog builds a new one. UnloadUnusedAssets then frees assets that nothing
        /// references any more.
        /// </summary>
        public void closeGiftDialog()
        {
            if (goGiftDialog != null)
            {
                isGiftDialogActive = false;
                DestroyImmediate(goGiftDialog);
                goGiftDialog = null;
                Resources.UnloadUnusedAssets();
            }
        }

        /// <summary>
        /// Closes through the panel component and clears the flag only when the panel reference is
        /// assigned.
        /// </summary>
        public void closeSixCardDialog()
        {
            if (tournamentInfoPanel != null)
            {
                tournamentInfoPanel.GetComponent<SixCardTournamentPanel>().closePanel();
                isSixcardDialogActive = false;
            }
        }
        public GameObject getGiftDialog()
        {
            return goGiftDialog;
        }

        /// <summary>
        /// Ignored while any dialog is open, when the seat has no player, or when a profile
        /// instance already exists. In a 6-patti tournament the chips field shows rounds won over
        /// total rounds, for example 3 and "5" gives "3/5". An empty total is first written back to
        /// the view controller as "0". Other games show total chips. The 3D player is recorded for
        /// reopening.
        /// </summary>
        public void LoadUserProfile(TeenPatti3DPlayer player3D)
        {
            if (isAnyDialogOpen() || player3D.Player == null)
                return;
            if (UserProfilePrefab == null)
            {
                UserProfilePrefab = Resources.Load("UserProfile");
            }
            if (UserProfileGO == null)
            {
                UserProfileGO = (GameObject)Instantiate(UserProfilePrefab);
                UserProfileGO.transform.parent = GameObject.Find("Dialogs").transform;
                UserProfileGO.transform.localPosition = Vector3.zero;
                UserProfileGO.transform.localScale = new Vector3(1, 1, 1);

                var userProfile_ = UserProfileGO.GetComponent<UserProfile>();
                userProfile_.player = player3D.Player;
                userProfile_.isMe = player3D.isMe;
                userProfile_.ChangeUserName(player3D.Player.contact.FriendName);
                
                if (TeenPattiViewController.getInstance().is6PattiTournament())
                {
                    if (string.IsNullOrEmpty(TeenPattiViewController.getInstance().m_total_round_count))
                        TeenPattiViewController.getInstance().m_total_round_count ="0";
                    
                    userProfile_.ChangeUserChips(player3D.Player.roundsWon+"/"+ TeenPattiViewController.getInstance().m_total_round_count, true);
                    
                }
                else
                {
                    userProfile_.ChangeUserChips(player3D.Player.totalChips.ToString(), false);
                }
                
                userProfile_.ChangeUserDiamond(player3D.Player.getTotalDiamonds().ToString(), false);
                userProfile_.LoadUserProfilePic(player3D.Player.contact.AvatarImage);
                userProfile_.ChangeUserLevel(player3D.Player.getPlayerLevel());
                
                UserProfileGO.SetActive(true);
                isUserProfileActive = true;
                tempUserProfilePlayer = player3D;
            }
            
            
            
        }

        /// <summary>
        /// A normal open resets the stored DealerId to 0. A reopen after a forced close skips the
        /// reset so the earlier choice survives. The flag is then cleared either way.
        /// </summary>
        public void openChangeDealer()
        {
            if (isAnyDialogOpen())
                return;
            if (!wasDealerDialogClosedForcefully)
            {
                PlayerPrefs.SetInt("DealerId", 0);
            }

            wasDealerDialogClosedForcefully = false;
            changeDealer.SetActive(true);
        }

        public void closeChangeDealer()
        {
            changeDealer.SetActive(false);
        }

        /// <summary>
        /// Opens only when no other dialog is showing. There is no flag for this dialog;
        /// isAnyDialogOpen reads the object's activeInHierarchy instead.
        /// </summary>
        public void openChangeThemeDialogue()
        {
            if (isAnyDialogOpen())
                return;
            themeDialogue.SetActive(true);
        }

        /// <summary>
        /// Sets the flag and shows the tournament panel; closeSixCardDialog undoes both.
        /// </summary>
        public void open6CardTounInfoDialogue()
        {
            if (isAnyDialogOpen())
                return;
            isSixcardDialogActive = true;
            tournamentInfoPanel.SetActive(true);
        }

        /// <summary>
        /// Closing is left to ThemeManager.Close, which decides how the dialog goes away.
        /// </summary>
        public void closeChangeThemeDialog()
        {
            themeDialogue.GetComponent<ThemeManager>().Close();
        }
        public GameObject getUserProfile()
        {
            return UserProfileGO;
        }


        /// <summary>
        /// Destroy is deferred to the end of the frame, but the field is nulled now, so
        /// LoadUserProfile can create a new instance. tempUserProfilePlayer is kept, so the profile
        /// can still be restored.
        /// </summary>
        public void closeUserProfile()
        {
            isUserProfileActive = false;
            Destroy(UserProfileGO);
            isUserProfileActive = false;
            UserProfileGO = null;
        }

        /// <summary>
        /// Returns true when the dialog opened and false when another dialog blocked it.
        /// </summary>
        public bool showTableInfoDialog()
        {
            if (isAnyDialogOpen())
                return false;

            goTableInfoDialog.SetActive(true);
            isTableInfoDialogActive = true;
            
            
            return isTableInfoDialogActive;
        }

        public void closeTableInfoDialog()
        {
            goTableInfoDialog.GetComponent<TableInfoDialog>().close();
            isTableInfoDialogActive = false;
        }

        /// <summary>
        /// Opens without checking isAnyDialogOpen. closeUnreadMessagesDialogue only clears the flag
        /// and leaves the object's active state to the dialog itself.
        /// </summary>
        public void ShowUnreadMsgDialog()
        {
            isUnreadMessageDialogueOpen = true;
            unreadMessageDialog.SetActive(true);
        }

        public void closeUnreadMessagesDialogue()
        {
            isUnreadMessageDialogueOpen = false;
        }

        /// <summary>
        /// Looks the dialog up by name among this object's children, so it has to be a direct child
        /// with the name in Const.GO_PRIVATE_CHAT_DIALOG.
        /// </summary>
        public GameObject getPrivateDialog()
        {
            return transform.Find(Const.GO_PRIVATE_CHAT_DIALOG).gameObject;
        }
        public void ShowPrivateMsgDialog()
        {
            transform.Find(Const.GO_PRIVATE_CHAT_DIALOG).gameObject.SetActive(true);
        }

        /// <summary>
        /// This is the guard that most open methods use. Dialogs without a flag are detected
        /// through activeInHierarchy, so they count as open while active even if no code here
        /// recorded it. isTourneyRankingOpen is not checked, nor are the credit-limit,
        /// variation-info and center-message objects, so those never block other dialogs.
        /// </summary>
        public bool isAnyDialogOpen()
        {
            return isStoreOpen || isUserProfileActive || isChatActive || isGiftDialogActive || isInviteFriendDialogActive || isTableInfoDialogActive
                   || isBackMenuOpen || convertDiamondDialogue.activeInHierarchy || isUnreadMessageDialogueOpen || isGameInvitationDialogueOpen
                   || isDialogWaitingNetworkActive || isSoundSettingsOpen || isTourneyLeaderBoardOpen
                   || selectionVariationMenu.activeInHierarchy || changeDealer.activeInHierarchy || themeDialogue.activeInHierarchy || buyChipsDialogue.activeInHierarchy || buyDiamondDialogue.activeInHierarchy||tournamentInfoPanel.activeInHierarchy;
        }

        /// <summary>
        /// Does nothing unless reinstateDialog was set by onBackPressed(true) or by
        /// hideTournamentLeaderBoard.
        /// </summary>
        public void reOpenDialoguesAfterTurn()
        {
            if (!reinstateDialog)
                return;
            StartCoroutine(reOpenDialoguesAfterTurnWithDelay());
        }

        /// <summary>
        /// After 0.5 s it restores at most one of the profile, chat, gift, leaderboard, invite,
        /// tournament leaderboard and theme, in that order. The dealer dialog is checked on its own
        /// afterwards. Each reopen goes through the normal open method, so isAnyDialogOpen can
        /// still block it after its flag has been cleared. For example, if both the profile and the
        /// dealer are recorded, the profile opens and openChangeDealer then returns early.
        /// </summary>
        IEnumerator reOpenDialoguesAfterTurnWithDelay()
        {
            yield return new WaitForSeconds(.5f);
            // tempUserProfilePlayer stays set after this call. Later reopens restore the profile
            // again until onBackPressed(false) clears it.
            if (tempUserProfilePlayer != null)
            {
                LoadUserProfile(tempUserProfilePlayer);
            }
            else if (wasChatClosedForcefully)
            {
                if (tempChatWithFriend != null)
                {
                    onChatWithFriendClicked(tempChatWithFriend);
                }
                else if (tempChatWithPlayer != null)
                {
                    onChatPrivateClicked(tempChatWithPlayer);
                }
                else
                {
                    onChatPublicClicked();
                }
                wasChatClosedForcefully = false;
            }
            else if (wasGiftClosedForcefully)
            {
                showGiftDialog(tempGiftPlayer);
                wasGiftClosedForcefully = false;
            }
            else if (wasLeaderboardClosedForcefully)
            {
                OpeninviteFriendsDialog(true);
                wasLeaderboardClosedForcefully = false;
                
            }

            else if (wasInviteDialogClosedForcefully)
            {
                // The selections saved at close time go back into the dialog before it reopens, so
                // checked friends stay checked.
                inviteFriendsDialog.GetComponent<InviteFriendDialog>().selectedGameFriendJids = tempSelectedGameFriendJids;
                inviteFriendsDialog.GetComponent<InviteFriendDialog>().selectedNonGameFriendIDs = tempSelectedNonGameFriendIDs;
                OpeninviteFriendsDialog(false);
                wasInviteDialogClosedForcefully = false;
            }
            else if (wasTorneyLeaderBoardClosedForcefully)
            {
                showTournamentLeaderBoard();
                wasTorneyLeaderBoardClosedForcefully = false;
            }
            else if (wasThemeDialogClosedForcefully)
            {
                openChangeThemeDialogue();
            }

            if (wasDealerDialogClosedForcefully )
            {
                openChangeDealer();
            }
        }

        /// <summary>
        /// Closes the current dialog. With reOpenDialgue true it records what was closed so
        /// reOpenDialoguesAfterTurn can restore it; with false it drops earlier records. Most
        /// branches return after one close, but chat, the 6-card panel and the theme dialog fall
        /// through, so one call can close several dialogs. Each recording branch resets the other
        /// single-dialog flags, so the last one recorded wins. For example, with chat and gift both
        /// open, the chat flag is set and the gift branch then clears it and sets its own.
        /// </summary>
        public void onBackPressed(bool reOpenDialgue)
        {
            // While reconnecting, a back press reloads scene 0 with the loading panel requested.
            // Execution still continues through the rest of the method in this frame.
            if (isDialogWaitingNetworkActive)
            {
                PlayerPrefs.SetInt(Const.LOAD_PANEL,Const.PANEL_LOADING);
                Application.LoadLevel(0);
            }
            
            reinstateDialog = reOpenDialgue;
            // Clears only the profile, chat, gift, invite and leaderboard records. The theme,
            // dealer and tournament-leaderboard flags are left as they are.
            if (!reOpenDialgue)
            {
                tempUserProfilePlayer = null;
                wasChatClosedForcefully = false;
                wasGiftClosedForcefully = false;
                wasInviteDialogClosedForcefully = false;
                wasLeaderboardClosedForcefully = false;
            }
            // The profile is closed first and alone. tempUserProfilePlayer survives when reopen is
            // true, because it was only cleared above for false.
            if (isUserProfileActive)
            {
                closeUserProfile();
                return;
            }

            // No return follows this branch, so a gift or later dialog can also be closed in the
            // same call.
            if (isChatActive)
            {
                chatDialog.GetComponent<ChatDialog>().onCloseButtonPressed();
                isChatActive = false;
                Util.HideKeyboard();
                
                if (reOpenDialgue)
                {
                    tempUserProfilePlayer = null;
                    wasChatClosedForcefully = true;
                    wasGiftClosedForcefully = false;
                    wasInviteDialogClosedForcefully = false;
                    wasLeaderboardClosedForcefully = false;
                }
                else
                {
                    wasChatClosedForcefully = false;
                    tempChatWithFriend = null;
                    tempChatWithPlayer = null;
                }
            }

            // The gift instance is destroyed here and rebuilt from tempGiftPlayer if it is
            // restored.
            if (isGiftDialogActive)
            {
                closeGiftDialog();
                if (reOpenDialgue)
                {
                    tempUserProfilePlayer = null;
                    wasChatClosedForcefully = false;
                    wasGiftClosedForcefully = true;
                    wasInviteDialogClosedForcefully = false;
                    wasLeaderboardClosedForcefully = false;
                }
                else
                {
                    wasGiftClosedForcefully = false;
                    tempGiftPlayer = null;
                }
                return;
            }

            if (isSixcardDialogActive)
            {
                closeSixCardDialog();

            }
            
            // The dialog's mode decides which flag is set. Only the invite mode also saves the
            // current friend selections.
            if (isInviteFriendDialogActive)
            {
                if (reOpenDialgue)
                {
                    
                    tempUserProfilePlayer = null;
                    wasChatClosedForcefully = false;
                    wasGiftClosedForcefully = false;
                    if (inviteFriendsDialog.GetComponent<InviteFriendDialog>().isLeaderboard)
                    {
                        wasInviteDialogClosedForcefully = false;
                        wasLeaderboardClosedForcefully = true;
                    }
                    else
                    {
                        wasInviteDialogClosedForcefully = true;
                        tempSelectedGameFriendJids = inviteFriendsDialog.GetComponent<InviteFriendDialog>().selectedGameFriendJids;
                        tempSelectedNonGameFriendIDs = inviteFriendsDialog.GetComponent<InviteFriendDialog>().selectedNonGameFriendIDs;
                        wasLeaderboardClosedForcefully = false;
                    }
                    
                }
                else
                {
                    wasInviteDialogClosedForcefully = false;
                }
                closeInviteFriendsDialog();
                return;
            }

            // Reopen clears the other records but records nothing for this dialog, so the table
            // info dialog is not restored.
            if (isTableInfoDialogActive)
            {
                if (reOpenDialgue)
                {
                    tempUserProfilePlayer = null;
                    wasChatClosedForcefully = false;
                    wasGiftClosedForcefully = false;
                    wasInviteDialogClosedForcefully = false;
                    wasLeaderboardClosedForcefully = false;
                                                            
                }
                closeTableInfoDialog();
                return;
            }
            // hideTournamentLeaderBoard forces reinstateDialog to true and starts a restore, so
            // whatever records remain are acted on after the delay even when reOpenDialgue is
            // false.
            if (isTourneyLeaderBoardOpen)
            {
                if (reOpenDialgue)
                {
                    wasTorneyLeaderBoardClosedForcefully = true;
                    tempUserProfilePlayer = null;
                    wasChatClosedForcefully = false;
                    wasGiftClosedForcefully = false;
                    wasInviteDialogClosedForcefully = false;
                    wasLeaderboardClosedForcefully = false;

                }


                hideTournamentLeaderBoard();
                return;
            }
            
            // Theme falls through without returning, so the sound, dealer and back-menu checks can
            // also run in the same call.
            if (themeDialogue.activeInHierarchy)
            {
                if (reOpenDialgue)
                {
                    wasTorneyLeaderBoardClosedForcefully = false;
                    tempUserProfilePlayer = null;
                    wasChatClosedForcefully = false;
                    wasGiftClosedForcefully = false;
                    wasInviteDialogClosedForcefully = false;
                    wasLeaderboardClosedForcefully = false;
                    wasThemeDialogClosedForcefully = true;                    
                }
                closeChangeThemeDialog();
            }
            
            if (isSoundSettingsOpen)
            {
                hideSoundSettingPanel();
                return;
            }
            
            if (changeDealer.activeInHierarchy)
            {
                if (reOpenDialgue)
                {
                    wasTorneyLeaderBoardClosedForcefully = false;
                    tempUserProfilePlayer = null;
                    wasChatClosedForcefully = false;
                    wasGiftClosedForcefully = false;
                    wasInviteDialogClosedForcefully = false;
                    wasLeaderboardClosedForcefully = false;
                    wasDealerDialogClosedForcefully = true;
                }


                closeChangeDealer();
                return;
            }

            // Closing is left to the back-menu controller; isBackMenuOpen is not cleared in this
            // method.
            if (isBackMenuOpen)
            {
                var backMenu = TeenPattiViewController.getInstance().backMenu.GetComponent<BackMenuController>();
                backMenu.closeBackMenu();
                return;
            }


           
            

           
        }

        /// <summary>
        /// Opens without checking isAnyDialogOpen. The flag then blocks the guarded open methods
        /// until hideGameInvitationDialog runs.
        /// </summary>
        public void showGameInvitationDialog()
        {
            isGameInvitationDialogueOpen = true;
            goGameInvitationDialog.SetActive(true);
        }

        public void hideGameInvitationDialog()
        {
            isGameInvitationDialogueOpen = false;
            goGameInvitationDialog.SetActive(false);
        }

        /// <summary>
        /// Pushes aside the first open dialog in this else-if chain, marks it for restoration, then
        /// shows the leaderboard with a countdown. Other flags are not reset and reinstateDialog is
        /// not set here; hideTournamentLeaderBoard later sets it and starts the restore. A closed
        /// profile is restored only if tempUserProfilePlayer still holds a player.
        /// </summary>
        public void showTournamentLeaderBoard(int time)
        {
            if(isUserProfileActive)
            {
                closeUserProfile();
            }
            else if(isChatActive)
            {
                wasChatClosedForcefully = true;
                chatDialog.GetComponent<ChatDialog>().onCloseButtonPressed();
                
            }
            else if (isGiftDialogActive)
            {
                wasGiftClosedForcefully = true;
                closeGiftDialog();
            }
            else if (isInviteFriendDialogActive)
            {
                var inviteDialog_ = inviteFriendsDialog.GetComponent<InviteFriendDialog>();
                if (inviteDialog_.isLeaderboard)
                {
                    wasLeaderboardClosedForcefully = true;
                }
                else
                {
                    wasInviteDialogClosedForcefully = true;
                    // These are the same lists the dialog holds, not copies, so they keep any
                    // change the dialog makes to them later.
                    tempSelectedGameFriendJids = inviteDialog_.selectedGameFriendJids;
                    tempSelectedNonGameFriendIDs = inviteDialog_.selectedNonGameFriendIDs;
                }
                closeInviteFriendsDialog();
            }
            else if(changeDealer.activeInHierarchy)
            {
                wasDealerDialogClosedForcefully = true;
                closeChangeDealer();
            }
            else if(themeDialogue.activeInHierarchy)
            {
                wasThemeDialogClosedForcefully = true;
                closeChangeThemeDialog();
            }

            isTourneyLeaderBoardOpen = true;
            dialogTournamentLeaderBoard.SetActive(true);
            dialogTournamentLeaderBoard.GetComponent<TournamentLeaderBoard>().showTimer(time);
        }

        /// <summary>
        /// reinstateDialog is forced to true so the dialogs pushed aside by
        /// showTournamentLeaderBoard(int) come back however the leaderboard was opened.
        /// </summary>
        public void hideTournamentLeaderBoard()
        {
            isTourneyLeaderBoardOpen = false;
            dialogTournamentLeaderBoard.GetComponent<TournamentLeaderBoard>().OnClose();
            reinstateDialog = true;
            reOpenDialoguesAfterTurn();
        }

        /// <summary>
        /// Manual opening: refused while any dialog is open, and shown with the timer hidden.
        /// </summary>
        public void showTournamentLeaderBoard()
        {
            if(isAnyDialogOpen())
            {
                return;
            }
            
            isTourneyLeaderBoardOpen = true;
            dialogTournamentLeaderBoard.SetActive(true);
            dialogTournamentLeaderBoard.GetComponent<TournamentLeaderBoard>().hideTimer();
        }

        /// <summary>
        /// Subscribes to connection-state changes so the message follows the login progress. Each
        /// call adds one more subscription, so calls have to be paired with
        /// hideWaitingNetworkDialog.
        /// </summary>
        public void showWaitingNetworkDialog()
        {
            MainApp.m_mainApp.OnJabberStateChange += OnJabberStateChange;
            isDialogWaitingNetworkActive = true;
            setWaitingDialogInfo("Reconnecting");
            dialogWaitingNetwork.SetActive(true);
        }

        /// <summary>
        /// Unsubscribes first so no state change can update the dialog after it hides.
        /// </summary>
        public void hideWaitingNetworkDialog()
        {
            MainApp.m_mainApp.OnJabberStateChange -= OnJabberStateChange;
            dialogWaitingNetwork.SetActive(false);
            isDialogWaitingNetworkActive = false;
        }

        /// <summary>
        /// Maps each XMPP state to a status text; any state not listed leaves the current text
        /// unchanged.
        /// </summary>
        private void OnJabberStateChange(object sender, GenericEventArgs1<libjingleCSharp.Source.XMPP.XmppState> e)
        {
            switch(e.data_)
            {
                case libjingleCSharp.Source.XMPP.XmppState.STATE_NONE:
                case libjingleCSharp.Source.XMPP.XmppState.STATE_CLOSED:
                    setWaitingDialogInfo("Connecting");
                    break;
                case libjingleCSharp.Source.XMPP.XmppState.STATE_START:
                    setWaitingDialogInfo("Connecting");
                    break;
                case libjingleCSharp.Source.XMPP.XmppState.STATE_OPENING:
                    setWaitingDialogInfo("Logging in");
                    break;
                case libjingleCSharp.Source.XMPP.XmppState.STATE_OPEN:
                    setWaitingDialogInfo("Logged in");
                    break;
            }
            
        }

        /// <summary>
        /// Updates the text only while the dialog is marked active and assigned, so late state
        /// events are ignored.
        /// </summary>
        public void setWaitingDialogInfo(string msg)
        {
            if (isDialogWaitingNetworkActive && dialogWaitingNetwork != null)
            {
                dialogWaitingNetwork.GetComponent<WaitingNetworkDialog>().SetMsgText(msg);
            }
        }

        /// <summary>
        /// All three sprites of the settings button are set to "cross" so the same button now reads
        /// as close. hideSoundSettingPanel restores "BtnSounds".
        /// </summary>
        public void showSoundSettingsPanel()
        {
            if (isAnyDialogOpen())
                return;
            isSoundSettingsOpen = true;
            var btnSettings = TeenPattiViewController.getInstance().prefabeMenuButtons.transform.Find("SoundSettings_btn").GetComponent<UIButton>();
            btnSettings.normalSprite = "cross";
            btnSettings.hoverSprite = "cross";
            btnSettings.pressedSprite = "cross";
            soundSettingPanel.SetActive(true);
            soundSettingPanel.GetComponent<SoundSettings>().PlayeOpenAnim();
        }

        /// <summary>
        /// Leaves deactivating the panel to its close animation; this method only clears the flag
        /// and swaps the button sprites back.
        /// </summary>
        public void hideSoundSettingPanel()
        {
            isSoundSettingsOpen = false;
            var btnSettings = TeenPattiViewController.getInstance().prefabeMenuButtons.transform.Find("SoundSettings_btn").GetComponent<UIButton>();
            btnSettings.normalSprite = "BtnSounds";
            btnSettings.hoverSprite = "BtnSounds";
            btnSettings.pressedSprite = "BtnSounds";
            soundSettingPanel.GetComponent<SoundSettings>().PlayCloseAnim();
        }

        /// <summary>
        /// Opens without checking isAnyDialogOpen, and this flag is not part of that check, so the
        /// ranking neither waits for nor blocks other dialogs.
        /// </summary>
        public void showTourneyRanking(string rank, string money)
        {
            
            isTourneyRankingOpen = true;
            
            tourneyRankingDialog.GetComponent<TourneyRankingDialog>().setInfo(rank, money);
            tourneyRankingDialog.SetActive(true);
        }

        public void hideTourneyRanking()
        {
            isTourneyRankingOpen = false;
            tourneyRankingDialog.SetActive(false);
        }

        /// <summary>
        /// Both calls use the string form, which StopCoroutine(string) needs to find the running
        /// coroutine. A new message cancels the pending hide of the old one: message A at 0 s and B
        /// at 2 s keeps B visible until 2 s plus Const.THREE_SECOND.
        /// </summary>
        public void ShowCenterMessage(string msg)
        {
            StopCoroutine("ShowCenterMessage_");
            StartCoroutine("ShowCenterMessage_",msg);
        }

        IEnumerator ShowCenterMessage_(string msg)
        {
            goCenterMessage.SetActive(true);
            goCenterMessage.transform.Find("Msg").GetComponent<UILabel>().text = msg;
            yield return new WaitForSeconds(Const.THREE_SECOND);
            goCenterMessage.SetActive(false);
        }

       

        /// <summary>
        /// With both parts given, round "2" and total "5" become "Round:2/5". If either is null or
        /// empty, round is shown as passed, which can be empty.
        /// </summary>
        public void setRoundCount(string round, string totalRound)
        {
            if (!string.IsNullOrEmpty(round) && !string.IsNullOrEmpty(totalRound))
            {
                roundCounter.GetComponent<RoundCount>().setCurrentRound("Round:" + round + "/" + totalRound);
            }
            else
            {
                roundCounter.GetComponent<RoundCount>().setCurrentRound(round);
            }
        }

        /// <summary>
        /// Only shows the panel. It does not check isAnyDialogOpen, and no flag here tracks it.
        /// </summary>
        public void onUseCreditLimitBtnClicked()
        {
            creditLimitPanel.SetActive(true);
        }
    }
}
