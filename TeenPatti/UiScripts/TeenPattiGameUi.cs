/*
 * Turns game events (turns, bets, side shows, seat changes, results and money updates) into table
 * animations, turn-menu button states and on-screen notifications. A TeenPatti3DTable created in
 * the constructor holds the sprites and per-player animation, and Update forwards each frame to
 * it. The view controller passed in holds the shared turn state: playerTurnInfo, my chaal value,
 * my seat index and the side show info. Nearly every handler ends with controller.setNextTime to
 * set the pause before the next event. Notifications go through a NotificationManager found once
 * at construction, while dialogs are looked up through DialogManager on each call. The constructor
 * subscribes to two app-delegate events, and OnDestroy removes them, so OnDestroy must be called
 * when this UI is dropped or the delegate keeps calling into it.
 */
using System;
using UnityEngine;
using TeenPatti;
using System.Collections;
using System.Collections.Generic;
using TeenPatti.HelperScript;
using TeenPatti.Helpers;
using TeenPatti.NetworkInterface;
using System.Linq;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using Analytics;

namespace TeenPatti.UiScripts
{
    /// <summary>
    /// A plain class, not a MonoBehaviour, so Unity never calls Update or OnDestroy here by itself;
    /// they run only when an owner calls them, and coroutines are started through the controller
    /// instead.
    /// </summary>
    public class TeenPattiGameUi
    {
        const float loadBarSpeed = 0.25f;
        TeenPatti3DTable teenPattiTable;
        /// <summary>
        /// Placeholder texts for the player info dialog until updatePlayerInfoDialog replaces them
        /// with server data.
        /// </summary>
        string chips = "Retrieving...";
        string handsWon = "Retrieving...";
        string winLoss = "Win Los Retriving...";
        /// <summary>
        /// Filled by setPlayerInfo together with showPlayerInfoDialog.
        /// </summary>
        string nameStr = string.Empty;
        string levelStr = string.Empty;
        /// <summary>
        /// Last footer message a turn marked as default; animatePlayerTurn falls back to it when a
        /// later turn for another player carries an empty footer.
        /// </summary>
        string defaultFooterMsg = string.Empty;
        /// <summary>
        /// Side show request saved by sideShowReceivedMenu and read back by the showBtn window
        /// callback to build the Accept and Deny replies.
        /// </summary>
        Structs.ShowSideShowInfo sideInfo;
        bool showLowerNotification = false;
        bool showSideShowMenu = false;
        /// <summary>
        /// Reference time in Unity seconds (Time.time) for the lower notification;
        /// hideTableNotification clears the text only once four seconds have passed since it.
        /// </summary>
        float lowerNotifictionTime;
        bool showTimer = false;
        /// <summary>
        /// Absolute start and end of the current turn timeout, copied from each turn by
        /// onPlayerTurnRecieved; showTimerScrollBar turns the current time into a fraction between
        /// them.
        /// </summary>
        long startTimeOutTime;
        long endTimeOutTime;
        /// <summary>
        /// Absolute time, in the same millisecond clock as TimeParser.getCurrentTime, at which the
        /// next round starts; set by showDelayInStartingNewRound.
        /// </summary>
        long resultTimeOutTime;
        bool showStartingNewRoundNotification = false;
        /// <summary>
        /// Source of shared game state and pacing; setTeenPattiTable replaces it when the table is
        /// bound to another controller.
        /// </summary>
        TeenPattiViewController controller;
        public bool showPlayerInfoDialog { get; set; } //is used for showing player information dialog.

        /// <summary>
        /// Flipped on each back press by onBackPressed.
        /// </summary>
        private bool isBackBackPressedDialogShowing = false;
        NotificationManager notificationMgr;

        public TeenPattiGameUi(TeenPattiViewController viewController)
        {
            // The table is built and awakened before anything else in this class can call into it.
            teenPattiTable = new TeenPatti3DTable();
            teenPattiTable.awake();
            this.controller = viewController;
            // GameObject.Find returns null when no object has that name, so the notification
            // object must already be in the scene when this UI is built, or GetComponent throws
            // here.
            notificationMgr = GameObject.Find(Utils.Const.GO_NOTIFICATION).GetComponent<NotificationManager>();
           
            // Both subscriptions are undone in OnDestroy with matching delegates.
            MainApp.m_mainApp.getAppDelegate().OnShowNotification += new EventHandler<TalkEventArgs.GenericEventArgs2<string, bool>>(showNotification);
            MainApp.m_mainApp.getAppDelegate().OnShowMessageNotification += new EventHandler<TalkEventArgs.GenericEventArgs1<string>>(showMessageNotification);
        }

        public void Update()
        {
            // The table is created in the constructor, so the null check only matters if the field
            // is cleared later.
            if (teenPattiTable != null)
            {
                teenPattiTable.Update();
            }
        }

        //This will show notification about when new round will start
        void showDelayNotificationInStartingNewRound()
        {
            // Remaining time is whole seconds by integer division: a timeout 4500 ms ahead shows
            // "4 seconds", and one 800 ms ahead gives 0, which ends the notification instead of
            // showing "0 seconds".
            long currentTime = TimeParser.getCurrentTime();
            long remainingTime = (resultTimeOutTime - currentTime) / 1000;
            if (remainingTime <= 0)
            {
                // Clearing the flag stops any further countdown text.
                showStartingNewRoundNotification = false;
                return;
            }
            string str = string.Format("New round will start in {0} seconds.", remainingTime);
            showTableNotification(str);
        }
        //Draw scroll bar timer
        void showTimerScrollBar()
        {
            // Fraction of the turn that has passed: start 1000, end 11000 and now 6000 give 5000 /
            // 10000 = 0.5.
            long currentTouch = TimeParser.getCurrentTime();
            float barValue = (float)(currentTouch - startTimeOutTime) / (float)(endTimeOutTime - startTimeOutTime);
            // Clamped to 0..1 so a late or early clock reading stays within the bar.
            if (barValue > 1.0f)
            {
                barValue = 1.0f;
            }
            if (barValue < 0f)
            {
                barValue = 0;
            }
            // Immediate-mode GUI call, valid only while Unity is running an OnGUI pass.
            GUI.Box(GUIHelper.MakeRect(0.9f, 0.1f, 0.05f, 0.8f), string.Empty);
        }

        /// <summary>
        /// Passes the event type along, so the table can animate the kind of bet rather than just
        /// its amount.
        /// </summary>
        public void playChaalForPlayer(Structs.TeenPattiBetInfoStruct betInfoStruct)
        {
            //animate chaal for player with betInfoStruct.playerId
            teenPattiTable.playChaalForPlayer(betInfoStruct, betInfoStruct.m_eventType);
        }

        public void onPlayerTurnRecieved(Structs.TeenPattiPlayerTurnStruct playerTurnInfo)
        {
            // Timeouts are stored before the index check, so even a "no player" turn resets the
            // timer range.
            this.startTimeOutTime = playerTurnInfo.m_timeoutStartTime;
            this.endTimeOutTime = playerTurnInfo.m_timeoutEndTime;

            // An index of "-1" means no player holds the turn; animateStartingNewRound and
            // clearTableForNextRound use the same marker.
            if (!playerTurnInfo.m_index.Equals("-1"))
            {
                showTimer = true;
            }

            // The table gets every turn, including the "-1" one, so it can clear the previous turn
            // highlight.
            teenPattiTable.animatePlayerTurnRecieved(playerTurnInfo);
        }

        public void onPlayerTurnUpdateRecieved(Structs.TeenPattiPlayerTurnStruct playerTurnInfo)
        {

        }

        public TeenPatti3DTable getTeenPattiTable()
        {
            return this.teenPattiTable;
        }


        /**
       * Animate Distribute cards and starts the game.
       * */

        public void animateHandCards(Structs.DistributeCards info)
        {
            // In a 6 Patti tournament the dealt-to player's sprite state is reset before new cards
            // arrive.
            if (TeenPattiViewController.getInstance().is6PattiTournament())
            {
                getTeenPattiTable().resetPlayerStatesInPlayerSprite(info.playerID);
            }
            // Card count arrives as a value that is converted to an integer and stored on the
            // controller, so later dealing steps know how many cards each player gets.
            int cardCount = Convert.ToInt32(info.cardsCount);
            TeenPattiViewController.getInstance().cardsPerPlayer = cardCount;
            // Old card sprites are cleared before cards are added one by one through
            // distributeCardToPlayerWithId.
            teenPattiTable.clearAllPlayersCardSprites();

            // Half-second pause before the controller runs the next step.
            TeenPattiViewController.getInstance().setNextTime(0.5f);
        }

        public void distributeCardToPlayerWithId(string val)
        {
            // Adds one card per call; the caller repeats it for each card dealt.
            teenPattiTable.addCardInHand(val);
        }

        /**
        * Animate starting new Round
        * */

        public void animateStartingNewRound(Structs.BootInfo bootInfo)
        {
            // Players are cleared with the boot info first, then the table itself, before a blank
            // turn is shown.
            teenPattiTable.clearPlayersBeforeNewRound(bootInfo);
            teenPattiTable.clearTableForNextRound();
            // A synthetic turn with index -1, zero chaal limits and no show or side show button,
            // routed through onPlayerTurnRecieved so the table shows no active player while the
            // round starts.
            Structs.TeenPattiPlayerTurnStruct playerTurn = new Structs.TeenPattiPlayerTurnStruct();
            playerTurn.m_index = Convert.ToString(-1);
            playerTurn.m_incChaal = 0;
            playerTurn.m_maxChaal = 0;
            playerTurn.m_minChaal = 0;
            playerTurn.m_showSideShowState = Structs.ShowSideShowState.NO_BUTTON;

            onPlayerTurnRecieved(playerTurn);

            string str = "Starting new round...";
            showTableNotification(str);
        }

        /**
        * Animate Table StandUp
        * */
        public void animateTableStandUp(bool isStandUp)
        {
            // Standing up only does something when the flag is true and my player is still found
            // at my seat index.
            if (isStandUp)
            {
                Game.TeenPattiPlayer me = teenPattiTable.getPlayerAtIndex(controller.getMyIndex());
                
                if (me != null)
                {
                   
                    getTurnMenuController().disableShowPanelImmediately();
                    getTurnMenuController().removeSideShowRequestMenu();
                    // Must run before removePlayerSpriteAtIndex: it looks my sprite up by JID and
                    // uses it without a null check, so it would fail once the sprite is gone.
                    hideAnyShowSideShowInfoRelatedTo(me);
                    showWatchingNotficationForPlayer(me);

                    // My cards and state are cleared before the sprite at my index is removed.
                    clearMyStuffFromGame();
                    teenPattiTable.removePlayerSpriteAtIndex(controller.getMyIndex());

                    // Seat index 0 stands for not seated, the same test the watch branch in
                    // animateTableUpdateReceived applies with myIndex > 0.
                    controller.setMyIndex(0);
                    // The stand-up-next-round request is done, so its flag is cleared.
                    controller.m_standupNextRound = false;
                    hideTurnMenu();
                    hideVariationMenuForcefully();

                    // The back menu is closed because standing up is usually started from it.
                    BackMenuController backMenuCtrl = TeenPattiViewController.getInstance().backMenu.GetComponent<BackMenuController>();
                    backMenuCtrl.closeBackMenu();
                    // Redraw returns its duration as a float; the cast drops the fraction, so 1.8
                    // becomes a 1 passed to setNextTime.
                    float waittime = teenPattiTable.redrawTableSprite();

                    controller.setNextTime((long)waittime);
                }
            }
        }

        /// <summary>
        /// Closes the variation selection menu through its own close handler, whether or not the
        /// player picked a variation.
        /// </summary>
        private void hideVariationMenuForcefully()
        {
            DialogManager dMgr = GameObject.Find(Utils.Const.GO_DIALOGS).GetComponent<DialogManager>();
            dMgr.selectionVariationMenu.GetComponent<SelectVariation>().onClosePressed();
        }

        /// <summary>
        /// Clears the stand-up-next-round request and puts the button back to its unselected
        /// sprites, so it no longer looks pressed.
        /// </summary>
        private void updateStandUpNextRoundButton()
        {
            TeenPattiViewController viewControl = TeenPattiViewController.getInstance();
            viewControl.m_standupNextRound = false;
            BackMenuController backMenuCtrl = viewControl.backMenu.GetComponent<BackMenuController>();
            backMenuCtrl.standUpNextRound.GetComponent<UIButton>().normalSprite = "button-bg";
            backMenuCtrl.standUpNextRound.GetComponent<UIButton>().hoverSprite = "button-selected";
            backMenuCtrl.standUpNextRound.GetComponent<UIButton>().pressedSprite = "button-selected";
        }

        public void hideTableNotification()
        {
            // Clears only when at least four seconds have passed since lowerNotifictionTime;
            // earlier calls leave the text in place.
            if (Time.time - lowerNotifictionTime >= 4)
            {
                showLowerNotification = false;
                // The notification text object is found by name on each call and must exist, since
                // its TextMesh is used without a null check.
                GameObject notificationText = UnityEngine.GameObject.Find(TeenPatti.Utils.Const.TAG_NOTIFICATION);
                notificationText.GetComponent<TextMesh>().text = string.Empty;
            }
        }

        /**
         * Animate dealer boot before start of round
         *  */
        public void animateBootInfoReceived(Structs.BootInfo info)
        {
            // The boot itself has no animation here; only a one-second pause is set.
            controller.setNextTime(Utils.Const.ONE_SECOND);
        }

        /**
         * Animate receiving of side show request
         * */
        public void animateSideShowReceived(Structs.ShowSideShowInfo info)
        {
            // Any bottom notification is hidden so it does not overlap the side show message or
            // menu.
            notificationMgr.hideBottomNotification();


            Game.TeenPattiPlayer player = teenPattiTable.getPlayerForPlayerId(info.toPlayer);
            // When the request goes to another seated player, everyone else just sees a table
            // message; when it goes to me, or the recipient is not found, the Accept and Deny menu
            // path runs and the controller waits one second.
            if (player != null && !player.Equals(teenPattiTable.getMyPlayer()))
            {
                sideShowReceived(info);
            }
            else
            {
                sideShowReceivedMenu(info);
                // The request is stored on the controller; animatePlayerTurn later compares its
                // fromPlayer with my JID to decide whether to open the turn menu.
                TeenPattiViewController.getInstance().setShowSideShowInfo(info);
                TeenPattiViewController.getInstance().setNextTime(1f);
            }
        }

        public void sideShowReceived(Structs.ShowSideShowInfo info)
        {
            // Names longer than 12 characters are cut to 12: a 15-character name such as
            // "ABCDEFGHIJKLMNO" becomes "ABCDEFGHIJKL".
            int maxNameLength = 12;
            // playerFrom is looked up from info.toPlayer and playerTo from info.fromPlayer; the
            // message below still reads from the fromPlayer's name to the toPlayer's name.
            TeenPatti3DPlayer playerFrom = teenPattiTable.getTeenPatti3DPlayer(info.toPlayer);
            TeenPatti3DPlayer playerTo = teenPattiTable.getTeenPatti3DPlayer(info.fromPlayer);

            // No message is shown unless both sprites exist; a null name is printed as empty by
            // string.Format.
            if (playerTo != null && playerFrom != null)
            {
                string fromPlayerName = playerTo.Player.contact.FriendName;
                string toPlayerName = playerFrom.Player.contact.FriendName;
                if (fromPlayerName != null)
                {
                    if (fromPlayerName.Length > maxNameLength)
                        fromPlayerName = fromPlayerName.Substring(0, maxNameLength);
                }
                if (toPlayerName != null)
                {
                    if (toPlayerName.Length > maxNameLength)
                        toPlayerName = toPlayerName.Substring(0, maxNameLength);
                }
                string str = string.Format("Side show request from {0} to {1}.", fromPlayerName, toPlayerName);
                showTableNotification(str);
            }

        }

        public void sideShowReceivedMenu(Structs.ShowSideShowInfo info)
        {
            // Saved before the player check, so showBtn can still use the request even when the
            // buttons are not shown.
            sideInfo = info;
            Game.TeenPattiPlayer toPlayer = TeenPattiViewController.getInstance().getTeenPattiPlayerForId(info.toPlayer);
            Game.TeenPattiPlayer fromPlayer = TeenPattiViewController.getInstance().getTeenPattiPlayerForId(info.fromPlayer);
            // Accept and Deny buttons appear only when both players are known to the controller.
            if (toPlayer != null && fromPlayer != null)
            {
                controller.mySideShowInfo(info);
                getTurnMenuController().sideShowAccept.SetActive(true);
                getTurnMenuController().sideShowDeny.SetActive(true);
            }
        }
        /*for Side Show Accpet and deny (Difficult one)*/
        public void sideShowMenuDialog()
        {
            // Window id 0 draws through the showBtn callback; it must be called from an OnGUI
            // pass.
            GUI.Window(0, GUIHelper.MakeRect(0.1f, 0.1f, 0.8f, 0.8f), showBtn, string.Empty);
        }

        /**
         * Animate Initial Bet
         * */
        public void animateInitialBet(Structs.BootInfo info)
        {
            
            // Bet chips are animated first, then a half-second pause is set.
            teenPattiTable.animateInitialBet(info);
            controller.setNextTime(Utils.Const.POINT_FIVE_SECOND);

        }

        void showBtn(int id)
        {
            // Same cross lookup as sideShowReceived: playerTo comes from sideInfo.fromPlayer and
            // supplies the requesting name.
            TeenPatti3DPlayer playerFrom = teenPattiTable.getTeenPatti3DPlayer(sideInfo.toPlayer);
            TeenPatti3DPlayer playerTo = teenPattiTable.getTeenPatti3DPlayer(sideInfo.fromPlayer);

            if (playerTo != null && playerFrom != null)
            {
                string fromPlayerName = playerTo.Player.contact.FriendName;

                int maxLen = fromPlayerName.Length;

                string subNameStr;

                if (fromPlayerName.Length > maxLen)
                {
                    subNameStr = fromPlayerName.Substring(0, maxLen) + "..";
                }
                else
                {
                    subNameStr = fromPlayerName;
                }
                string str = string.Format("{0} is asking for side show", subNameStr);
                GUI.Label(GUIHelper.MakeRect(0.1f, 0.1f, 0.8f, 0.2f), str);

                // GUI.Button returns true only in the frame the click happens, so each click sends
                // one reply.
                if (GUI.Button(GUIHelper.MakeRect(0.1f, 0.2f, 0.2f, 0.2f), "Accept"))
                {
                    // The reply carries the table id and both player ids in the order stored in
                    // sideInfo, with true for accept.
                    MainApp.m_mainApp.getAppDelegate().sideShowReply(sideInfo.tableId, sideInfo.toPlayer, sideInfo.fromPlayer, true);
                    showSideShowMenu = false;
                }

                if (GUI.Button(GUIHelper.MakeRect(0.5f, 0.2f, 0.2f, 0.2f), "Deny"))
                {
                    MainApp.m_mainApp.getAppDelegate().sideShowReply(sideInfo.tableId, sideInfo.toPlayer, sideInfo.fromPlayer, false);
                    showSideShowMenu = false;
                }

            }
        }

        /// <summary>
        /// Maps server hand codes to display names: "flush" gives "Color", "straight_flush" gives
        /// "Pure Sequence". Null or empty input and unknown codes come back unchanged.
        /// </summary>
        public string getWinningReason(string reason)
        {
            if (reason == null || reason.Length < 1)
                return reason;
            if (reason.Equals("high_card"))
                return "High Card";

            if (reason.Equals("two_of_kind"))
                return "Pair";

            if (reason.Equals("flush"))
                return "Color";

            if (reason.Equals("straight"))
                return "Sequence";

            if (reason.Equals("straight_flush"))
                return "Pure Sequence";

            if (reason.Equals("three_of_kind"))
                return "Trail";

            return reason;
        }

        public void onBackPressed()
        {
            // Each press flips the flag, so two presses in a row return it to false.
            isBackBackPressedDialogShowing = !isBackBackPressedDialogShowing;
        }

        void showBackDialog()
        {
            // Window id 1, distinct from the side show window's id 0 so both can be drawn in the
            // same OnGUI pass.
            GUI.Window(1, GUIHelper.MakeRect(0.1f, 0.1f, 0.8f, 0.8f), backPressedDialog, "Back Dialog");
        }

        public void backPressedDialog(int windowId)
        {

        }

        /**
         * Animate Receiving of side show reply
         *
         * */

        public void animateSideShowReplyReceived(Structs.ShowSideShowReplyInfo info)
        {

            // The sprite is found from info.fromPlayer, and the reply is shown only when its
            // player and contact are both present.
            TeenPatti3DPlayer toPlayer = teenPattiTable.getTeenPatti3DPlayer(info.fromPlayer);
            if (toPlayer != null && toPlayer.Player != null && toPlayer.Player.contact != null)
            {

                // The floater child must exist under the sprite, since GetComponent is called on
                // the Find result directly.
                FloaterAnimation floater = toPlayer.transform.
                    Find(TeenPatti.Utils.Const.GO_FLOATER).GetComponent<FloaterAnimation>();
                floater.gameObject.SetActive(true);
                if (info.reply)
                {
                    floater.setText("ACCEPTED");
                    // The table message is skipped when the replying contact is the current user,
                    // compared by bare JID so the XMPP resource part is ignored.
                    if (!toPlayer.Player.contact.FriendJid.BareEquals(MainApp.m_mainApp.CurrentUser.FriendJid))
                    {
                        showTableNotification(toPlayer.Player.contact.FriendName + " has accepted the side show request");
                    }
                }
                else
                {
                    floater.setText("DENIED");
                    if (!toPlayer.Player.contact.FriendJid.BareEquals(MainApp.m_mainApp.CurrentUser.FriendJid))
                    {
                        showTableNotification(toPlayer.Player.contact.FriendName + " has denied the side show request");
                    }
                    // Only a denial closes the side show panel here; an accepted request waits for
                    // the side show result.
                    getTurnMenuController().disableSideShowPanel(info);
                }
                // The floater starts after its text has been set for either reply.
                toPlayer.transform.Find(TeenPatti.Utils.Const.GO_FLOATER).GetComponent<FloaterAnimation>().startFloater();
            }
        }

        /**
         * Animate result of side show received.
         * */
        public void animateSideShowResultReceived(Structs.TeenPattiResultStruct info)
        {
            // Both players' cards are revealed before the winner is looked up.
            showSideShowResultReceived(info);
			Game.TeenPattiPlayer playerWon = teenPattiTable.getPlayerForPlayerId(info.m_winnerPlayerId);

			if(playerWon != null){

				// The side show panel is closed only when the winner is a known player.
				getTurnMenuController().disableSideShowPanel(info);

				string str = null;
				// Reference comparison with my player chooses between the first-person text and
				// the named text.
				if (playerWon == teenPattiTable.getMyPlayer())
				{
					str = string.Format("You have won the side show, you have {0}.", handInfoStringFrom(info.m_winReason));
				}
				else
				{
					string playerWonName = playerWon.contact.FriendName;
					// Long names are cut to 12 characters plus "..": a 15-character name shows as
					// 12 characters followed by "..".
					if (playerWonName.Length > 12)
					{
						playerWonName = playerWonName.Substring(0, 12) + "..";
					}
                    // An empty win reason leaves out the hand description.
                    if(info.m_winReason.Length == 0)
                    {
                        str = string.Format("{0} has won the side show.", playerWonName);
                    }
                    else
					str = string.Format("{0} has won the side show. Player has a {1}.", playerWonName, handInfoStringFrom(info.m_winReason));
				}
                // The message is shown 1.5 seconds later through a coroutine started on the
                // controller, since this class cannot run coroutines itself.
                controller.StartCoroutine(showDelayedResultMsg(str));
			}
			// Four seconds in total are set whether or not a winner was found, which leaves room
			// for the delayed message.
			controller.setNextTime(Utils.Const.THREE_SECOND + Utils.Const.ONE_SECOND);
		
		}

        IEnumerator showDelayedResultMsg(string str)
        {
            yield return new WaitForSeconds(1.5f);
            notificationMgr.showMiddleNotification(str);
        }

        public void showSideShowResultReceived(Structs.TeenPattiResultStruct info)
        {
            // Expects at least two player entries, index 0 and 1; with fewer, the indexer throws.
            Structs.TeenPattiPlayerStruct playerInfo = info.m_players[0];
            showCardsForTeenPattiPlayerStruct(playerInfo);
            Structs.TeenPattiPlayerStruct playerWonInfo = info.m_players[1];
            showCardsForTeenPattiPlayerStruct(playerWonInfo);
        }

        public void showCardsForTeenPattiPlayerStruct(Structs.TeenPattiPlayerStruct strt)
        {
                teenPattiTable.showCardsForPlayerStructInfo(strt);
        }

        /// <summary>
        /// Same mapping as getWinningReason: "three_of_kind" gives "Trail", "two_of_kind" gives
        /// "Pair", while null, empty or unknown codes are returned as they are.
        /// </summary>
        public string handInfoStringFrom(string str)
        {
            if (str == null || str.Length < 1)
            {
                return str;
            }
            if (str.Equals("high_card"))
            {
                return "High Card";
            }
            else if (str.Equals("two_of_kind"))
            {
                return "Pair";
            }
            else if (str.Equals("flush"))
            {
                return "Color";
            }
            else if (str.Equals("straight"))
            {
                return "Sequence";
            }
            else if (str.Equals("straight_flush"))
            {
                return "Pure Sequence";
            }
            else if (str.Equals("three_of_kind"))
            {
                return "Trail";
            }
            return str;
        }

        public void showDelayInStartingNewRound(Structs.TeenPattiResultStruct info)
        {
            // Stored locally for the countdown and handed to the notification manager with empty
            // text.
            resultTimeOutTime = info.m_timeout;
            notificationMgr.showDelayedUpperNotification(resultTimeOutTime, string.Empty);
        }

        /// <summary>
        /// Errors go through the same top notification as table messages.
        /// </summary>
        public void showErrorString(string msg)
        {
            showTableNotification(msg);
        }

        public void rollBackPlayedBet(string betStr)
        {
        }

        public void setPlayerInfo(Game.TeenPattiPlayer player)
        {
            // Fills the dialog fields from the given player and raises the flag that shows the
            // dialog.
            nameStr = player.contact.FriendName;
            levelStr = player.playerLevel;
            showPlayerInfoDialog = true;
        }

        /*
        * Clear all necessary things from table for new round.
        * */

        public void clearTableForNextRound()
        {

            // Player hands and states, pot chips and dealer buttons are cleared, and the variation
            // joker card is hidden.
            teenPattiTable.clearPlayersHandsAndStates();
            teenPattiTable.hidePotMoneyChips();
            teenPattiTable.hideDealerBtnFromAllPlayers();
            controller.hideVariationJokerCard();
            // The shared turn info is reset in place to the "-1" no-turn state, with zero chaal
            // limits, no button and no previous player, so nothing from the last round enables
            // turn buttons.
            if (controller.playerTurnInfo != null)
            {
                controller.playerTurnInfo.m_index = Convert.ToString(-1);
                controller.playerTurnInfo.m_incChaal = 0;
                controller.playerTurnInfo.m_maxChaal = 0;
                controller.playerTurnInfo.m_minChaal = 0;
                controller.playerTurnInfo.m_showSideShowState = Structs.ShowSideShowState.NO_BUTTON;
                controller.playerTurnInfo.m_previousPlayer = string.Empty;
            }
            // Chaal value and pot amount go back to zero for the new round.
            controller.setMyChaalValue(0);
            controller.m_moneyInPot = 0;
            teenPattiTable.HidePotChips();
        }

        public void clearMyStuffFromGame()
        {
            // Delegates to the table, which owns the card and state sprites.
            teenPattiTable.clearMyStuffFromGame();
        }

        void showWatchingNotficationForPlayer(Game.TeenPattiPlayer player)
        {
            string str = player.contact.FriendName + " is now watching the game.";
            // When the watching player is the current user, by bare JID, the text switches to the
            // second person.
            if (player.contact.FriendJid.BareEquals(MainApp.m_mainApp.CurrentUser.FriendJid))
            {
                str = "You are now watching the game.";
            }
            notificationMgr.showTopNotification(str);
        }

        void hideAnyShowSideShowInfoRelatedTo(Game.TeenPattiPlayer player)
        {
            // The sprite is looked up by bare JID and used without a null check, so callers must
            // run this while the player's sprite is still on the table.
            TeenPatti3DPlayer playerSprite = getTeenPattiTable().getTeenPatti3DPlayer(player.contact.FriendJid.BareJid.Str());
            // The waiting animation is switched off before its parent object is hidden.
            playerSprite.sideShowAnimGO.GetComponent<sideshowPlayerController>().waitingAnim.SetActive(false);
            playerSprite.sideShowAnimGO.SetActive(false);
        }

        void hideVariationMenuForPlayer(Game.TeenPattiPlayer player)
        {
            // Only variation tables, public or private, have this menu.
            if (!TeenPattiViewController.getInstance().isVariation() && !TeenPattiViewController.getInstance().isVariationPrivate())
            {
                return;
            }
            if (TeenPattiViewController.getInstance().PlayerId == null)
            {
                return;
            }
            // The menu closes when the watcher's full JID string equals the controller's PlayerId,
            // or when exactly two players remain seated.
            if (TeenPattiViewController.getInstance().PlayerId.Equals(player.contact.FriendJid.Str())
                || teenPattiTable.getSeatedPlayerOnTable() == 2)
            {
                // A fixed PreviousTimer value is stored in app settings before the menu is closed.
                TeenPatti.Helpers.AppSettings.Instance.PreviousTimer = 209;
                hideVariationMenuForcefully();
            }
        }

        void showTableStateInfo()
        {

        }
        /*
         * starts animation for player with timeout.
         */
        public void playerHasPacked(Game.TeenPattiPlayer playerName, bool timeOut)
        {
            //find sprite with index and then call functions respectively
            TeenPatti3DPlayer playerSprite = teenPattiTable.getPlayerSpriteForPlayer(playerName);
            // No sprite, no animation.
            if (playerSprite != null)
            {
                // timeOut chooses between the plain pack animation and the timeout animation.
                if (timeOut == false)
                {
                    playerSprite.playerHasPacked();
                }
                else
                {
                    playerSprite.playerHasReceivedTimeout();
                }
            }
        }

        public void animateTableUpdateReceived(Structs.SeatInfoStruct seatInfo)
        {
            // Durations from the branches below are added up and passed once to setNextTime at the
            // end.
            double redrawTimePerPlayer = 0;
            // Set only when a join or watch concerns the current user; that case needs a full
            // table redraw.
            bool furtherExecute = false;
            int myIndex = TeenPattiViewController.getInstance().getMyIndex();
            // Looked up before the event is handled, so for a join it is the seat's previous
            // occupant, if any.
            Game.TeenPattiPlayer player = teenPattiTable.getPlayerAtIndex(seatInfo.m_index);
            // Event strings handled: "join", "watch", "pack" and "getchips"; any other value skips
            // to the shared steps at the end.
            if (seatInfo.m_event.Equals("join"))
            {
                teenPattiTable.createAndAddPlayerSpriteWithSeatInfo(seatInfo);
                // Looked up again because the sprite was created only in the line above.
                player = teenPattiTable.getPlayerAtIndex(seatInfo.m_index);
                if (player != null && player.contact.FriendJid.BareEquals(MainApp.m_mainApp.CurrentUser.FriendJid))
                {
                    furtherExecute = true;
                }
            }
            else if (seatInfo.m_event.Equals("watch"))
            {
                Jid currentUserJid = MainApp.m_mainApp.CurrentUser.FriendJid;
                if (player != null)
                {

                    // Any player moving to watching clears the stand-up-next-round flag.
                    controller.m_standupNextRound = false;

                    // Side show visuals are hidden while the sprite still exists, before
                    // removePlayerSpriteAtIndex below.
                    hideAnyShowSideShowInfoRelatedTo(player);
                    if (player.contact.FriendJid.BareEquals(currentUserJid))
                    {
                        // Seat index 0 already means not seated, so only a positive index is
                        // reset.
                        if (myIndex > 0)
						{
							controller.setMyIndex(0);
						}
                        hideTurnMenu();
                        clearMyStuffFromGame();
                        // Also resets the stand-up-next-round button look.
                        updateStandUpNextRoundButton();
                        furtherExecute = true;
                    }
                    // Runs for every watching player, with second-person text when it is the
                    // current user.
                    showWatchingNotficationForPlayer(player);
                    hideVariationMenuForPlayer(player);
                }
                Game.TeenPattiPlayer unRegisteredPlayer = teenPattiTable.getPlayerAtIndex(seatInfo.m_index);
                // The seat's sprite is removed whether or not a player was found there.
                teenPattiTable.removePlayerSpriteAtIndex(seatInfo.m_index);

            }
            else if (MainApp.m_mainApp.CurrentUser.FriendJid != null &&
                seatInfo.m_event.Equals("pack"))
            {
                Jid currentUserJid = MainApp.m_mainApp.CurrentUser.FriendJid;
                if (player != null)
                {
                    player.setNotPlaying();
                    // Any pack closes the local show panel and side show request menu, whoever
                    // packed.
                    getTurnMenuController().disableShowPanelImmediately();
                    getTurnMenuController().removeSideShowRequestMenu();
                    hideAnyShowSideShowInfoRelatedTo(player);
                    // The turn menu is hidden only when the current user packed.
                    if (player.contact.FriendJid != null && player.contact.FriendJid.BareEquals(currentUserJid))
                    {
                        hideTurnMenu();
                    }
                    // Adds the drop-cards duration, so with no redraw 0.8 seconds truncates to
                    // setNextTime(0).
                    redrawTimePerPlayer += animatePlayerDroppedCards(player);
                }

                // Runs outside the null check, choosing the packed or timeout animation by
                // m_isTimedout.
                playerHasPacked(player, seatInfo.m_isTimedout);
            }
            else if (seatInfo.m_event.Equals("getchips"))
            {
                MainApp.m_mainApp.getAppDelegate().showGetChipsAlertWithMessage("You don't have sufficient amount to play on table. Buy chips ?");
            }

            // If the changed seat is the one whose turn is animating, the shared turn index is set
            // to "-1" so no button acts on that turn.
            int currentTurnPlayerKey = TeenPattiViewController.getInstance().getAnimatingPlayerKey();
            if (currentTurnPlayerKey == seatInfo.m_index)
            {
                TeenPattiViewController.getInstance().playerTurnInfo.m_index = Convert.ToString(-1); //Turn is no longer avialable
            }

            // Any win animation still running stops on every table update.
            teenPattiTable.stopPlayerWinAnimation();
            if (furtherExecute)
            {
                // The full redraw time is added only for the current user's join or watch.
                redrawTimePerPlayer += teenPattiTable.redrawTableSprite();
            }
            // The cast drops fractions: 1.6 seconds in total gives setNextTime(1).
            TeenPattiViewController.getInstance().setNextTime((long)redrawTimePerPlayer);

            showTableStateInfo();
        }

        /*
         * Animate player dropped cards . Drop cards and send player to Top deck
         */
        public float animatePlayerDroppedCards(Game.TeenPattiPlayer player)
        {
            // Returns the drop animation's duration, which callers add to their pause.
            return teenPattiTable.animatePlayerDroppedCards(player);
        }

        public void animatePlayerBet(Structs.TeenPattiBetInfoStruct info)
        {
            // Same table call as playChaalForPlayer.
            teenPattiTable.playChaalForPlayer(info, info.m_eventType);
        }

        public void animatePlayerUseCredit(Poker.Structs.MiniCasinoUseCreditLimitStruct info)
        {
        }

        public void animatePlayerForceBet(Structs.BetInfo info)
        {
            Game.TeenPattiPlayer myPlayer=getTeenPattiTable().getMyPlayer();
            if(myPlayer!=null && info.selectedCardlist.Count>0){
                // My table cards are replaced with the selected ones, in the order received.
                myPlayer.removeAllTableCards();
                foreach(string value in info.selectedCardlist){
                    myPlayer.addTableCards(new CardsFramework.Card(value));
                }
                // Any of my six cards whose base value, as a string, equals an entry in
                // info.cardlist is removed from the six-card hand.
                foreach(CardsFramework.Card card in myPlayer.getSixCards()){
                    foreach(string value in info.cardlist){
                        if(card.getBaseValue().ToString().Equals(value))
                            myPlayer.removeSomeSixCards(card);
                    }
                }
            }
            // The turn menu is told about the forced bet cards only if the menu prefab is set.
            if (controller.prefabeMenuButtons != null)
            {
                controller.prefabeMenuButtons.GetComponent<TurnMenuController>().OnForceBetCardReceived(info);
            }
        }


        public void animatePlayerInfoSuccess(Structs.GetPlayerInfoTaskData data)
        {
            // The player info result is passed to the app delegate to update the dialog.
            MainApp.m_mainApp.getAppDelegate().updatePlayerInfoDialog(data);
        }
        /**
         * An Updation is received for player turn.
         * */
        public void animatePlayerTurnUpdateReceived(Structs.TeenPattiPlayerTurnStruct updatedTurnInfo)
        {
            // The menu controller is read once, and its show and side show objects are cached for
            // the state checks below.
            TurnMenuController turnMenuController = getTurnMenuController();

            GameObject sideShow = turnMenuController.sideShow;
            GameObject show = turnMenuController.show;
            // Applies only to an update for the current user while it is my turn; updates for
            // others change nothing here.
            if (updatedTurnInfo != null && updatedTurnInfo.m_player != null
                && MainApp.m_mainApp.isCurrentUser(updatedTurnInfo.m_player) && TeenPattiViewController.getInstance().isMyTurn())
            {
                // Only side show state, dealer money and previous player are copied; chaal limits
                // keep the values from the original turn.
                controller.playerTurnInfo.m_showSideShowState = updatedTurnInfo.m_showSideShowState;
                controller.playerTurnInfo.m_dealerMoney = updatedTurnInfo.m_dealerMoney;
                controller.playerTurnInfo.m_previousPlayer = updatedTurnInfo.m_previousPlayer;
                turnMenuController.resetRaiseBtn();
                turnMenuController.resetBlindChaalBtn();
                // Raise is turned off when my chaal already equals the maximum.
                if (controller.getMyChaalValue() == controller.playerTurnInfo.m_maxChaal)
                {
                    turnMenuController.disableRaiseBtn();
                }
                // NO_BUTTON shows the side show button but disabled, SHOW_BUTTON and
                // BET_SHOW_BUTTON show the show button, and any other state shows an enabled side
                // show button.
                if (controller.playerTurnInfo.m_showSideShowState == Structs.ShowSideShowState.NO_BUTTON)
                {
                    show.SetActive(false);
                    sideShow.SetActive(true);
                    turnMenuController.disableSideShowBtn();
                }
                else if (controller.playerTurnInfo.m_showSideShowState == Structs.ShowSideShowState.SHOW_BUTTON ||
                    controller.playerTurnInfo.m_showSideShowState == Structs.ShowSideShowState.BET_SHOW_BUTTON)
                {
                    sideShow.SetActive(false);
                    show.SetActive(true);
                }
                else
                {
                    show.SetActive(false);
                    sideShow.SetActive(true);
                    turnMenuController.resetSideShowBtn();
                }

                // Blind/chaal and raise labels are refreshed after the show and side show choice.
                turnMenuController.updateBlindChaalBtn();
                turnMenuController.updateRaiseBtn();

                // BET_SHOW_BUTTON disables blind/chaal and raise after the refresh above, so the
                // show button is the only way forward.
                if (controller.playerTurnInfo.m_showSideShowState == Structs.ShowSideShowState.BET_SHOW_BUTTON)
                {
                    turnMenuController.disableBlindChaalBtn();
                    turnMenuController.disableRaiseBtn();
                }

                Game.TeenPattiPlayer myPlayer = getTeenPattiTable().getMyPlayer();
                if (myPlayer != null)
                {
                    // Raise is disabled when my chips cannot cover chaal plus increment: 150 chips
                    // against 100 + 100 = 200 turns it off.
                    if (myPlayer.totalChips < controller.getMyChaalValue() + controller.playerTurnInfo.m_incChaal)
                    {
                        turnMenuController.disableRaiseBtn();
                    }
                }
            }
        }

        /*
         * Animate and display 6cards
         * */
        public void getMy6Card(Structs.SixCardInfo info)
        {
            TurnMenuController turnMenuController = getTurnMenuController();
            // Passes the six-card list straight to the turn menu.
            turnMenuController.setSixCars(info.cardlist);
        }

        /**
         * Animate first time cards received from server.
         * Cards of local player are provided.
         * */
        public void animatePlayerCardSeen(Structs.CardInfo info)
        {
            string playerId = info.playerId;
            Game.TeenPattiPlayer player = TeenPattiViewController.getInstance().getTeenPattiPlayerForId(playerId);
            // Any known player who saw their cards is marked so, whoever they are.
            if (player != null)
            {
                player.setCardsSeen(true);
            }
            if (player != null && player.Equals(teenPattiTable.getMyPlayer())
                && player.isPlaying())
            {

                TurnMenuController turnMenuController = getTurnMenuController();
                // Cards are added to my player before they are animated.
                player.addCardsFromVector(info.cards);

                // Seeing cards changes the chaal limits, so during my turn the new limits and
                // state replace the turn info and my chaal value resets to the new minimum.
                if (TeenPattiViewController.getInstance().m_tableState == Game.TeenPattiTableState.TS_MY_TURN)
                {
                    controller.playerTurnInfo.m_incChaal = info.chaalInc;
                    controller.playerTurnInfo.m_maxChaal = info.chaalMax;
                    controller.playerTurnInfo.m_minChaal = info.chaalMin;
                    controller.playerTurnInfo.m_showSideShowState = info.state;
                    controller.setMyChaalValue(info.chaalMin);

                    // A SIDESHOW_BUTTON state swaps the show button for an enabled side show
                    // button.
                    if (controller.playerTurnInfo.m_showSideShowState == Structs.ShowSideShowState.SIDESHOW_BUTTON)
                    {
                        turnMenuController.show.SetActive(false);
                        turnMenuController.sideShow.SetActive(true);
                        turnMenuController.resetSideShowBtn();
                    }
                    turnMenuController.updateBlindChaalBtn();

                }
                teenPattiTable.animateMyCards(info.cards);
            }
            else
            {
                teenPattiTable.playerHasSeenCards(info);
            }
        }

        TurnMenuController getTurnMenuController()
        {
            // Fetched fresh on each call from the controller's menu prefab, which must be set when
            // any caller runs.
            return controller.prefabeMenuButtons.GetComponent<TurnMenuController>();
        }

        void showReceived(Structs.ShowSideShowInfo info)
        {
            Game.TeenPattiPlayer playerTo = teenPattiTable.getPlayerForPlayerId(info.toPlayer);
            Game.TeenPattiPlayer playerFrom = teenPattiTable.getPlayerForPlayerId(info.fromPlayer);
            // A message is shown only when both players are known, naming the asker.
            if (playerFrom != null && playerTo != null)
            {
                string str = string.Format("{0} is asking for show.", playerFrom.contact.FriendName);
                showGameNotification(str);
            }
        }

        /**
         * Animate receiving info for show request.
         * */
        public void animateShowReceived(Structs.ShowSideShowInfo info)
        {
            // The bottom notification is hidden first, then a three-second pause is set for the
            // show.
            notificationMgr.hideBottomNotification();
            showReceived(info);
            TeenPattiViewController.getInstance().setNextTime(Utils.Const.THREE_SECOND);
        }

        /**
    * Animate winner comes
    * */
        public void animateWinnerComes(Structs.TeenPattiResultStruct info)
        {
            // A forced show adds its own message and a two-second pause before the results are
            // processed.
            if (info.m_isForcedShow)
            {
                string str = "Pot limit exceeded. Forced show.";
                showTableNotification(str);
                TeenPattiViewController.getInstance().setNextTime(Utils.Const.TWO_SECOND);
            }
            // Turn animations and the timer stop before any cards are revealed.
            teenPattiTable.stopAnimatingPlayersAndTurnTimer();
            // Every player in the result has their cards shown, whether or not the result is
            // displayed.
            for (int k = 0; k < info.m_players.Count; k++)
            {
                Structs.TeenPattiPlayerStruct playerStruct = info.m_players[k];
                showCardsForTeenPattiPlayerStruct(playerStruct);

                //everyone has seen cards
                if (info.m_displayResult)
                {
                    Game.TeenPattiPlayer playerWon = teenPattiTable.getPlayerForPlayerId(playerStruct.m_playerId);

                    // An empty win amount is skipped; otherwise it is parsed as an integer and
                    // only a positive amount counts as a win, so a split pot gives one message per
                    // winner.
                    if (!string.IsNullOrEmpty(playerStruct.m_winAmount))
                    {
                        int winAmount = Convert.ToInt32(playerStruct.m_winAmount);
                        if (playerWon != null && winAmount > 0)
                        {
                            string str = null;
                            if (playerWon.Equals(teenPattiTable.getMyPlayer()))
                            {
                                str = "You have won this round";
                                // The show panel closes for any winner, mine or another player's.
                                getTurnMenuController().disableShowPanel();
                            }
                            else
                            {
                                getTurnMenuController().disableShowPanel();
                                str = string.Format("{0} has won this round.", playerWon.contact.FriendName);
                            }
                            showGameNotification(str);
                        }
                    }
                }
            }

            // After results: the see button and the turn menu are hidden and a three-second pause
            // is set.
            teenPattiTable.hideSeeButtonFromMyPlayerSprite();
            hideTurnMenu();
            controller.setNextTime(Utils.Const.THREE_SECOND);
        }

        /**
         * Winner is displayed on the table with the cards he has.
         * */
        public void animateWinnerReceived(Structs.TeenPattiPlayerStruct info)
        {
            // A positive win amount shows the hand text from the app delegate's
            // handInfoStringFrom, not the one in this class.
            if (!string.IsNullOrEmpty(info.m_winAmount))
            {
                int winAmount = Convert.ToInt32(info.m_winAmount);
                if (winAmount > 0)
                {
                    string str = MainApp.m_mainApp.getAppDelegate().handInfoStringFrom(info.m_winReason);
                    showTableNotification(str);
                }
            }

            // In a 6 Patti tournament a flagged winner with a non-empty hand text gets that text
            // shown, so a winner with a positive amount can see it twice.
            if (Utils.Util.Is6PattiTournament() && info.isWinner
                   && !string.IsNullOrEmpty(MainApp.m_mainApp.getAppDelegate().handInfoStringFrom(info.m_winReason)))
            {
                string str = MainApp.m_mainApp.getAppDelegate().handInfoStringFrom(info.m_winReason);
                showTableNotification(str);
            }


            // Rounds won is parsed as a long and stored on the sprite's player; the sprite must
            // exist for this id.
            if (!string.IsNullOrEmpty(info.m_roundsWon))
            {
                TeenPatti3DPlayer playerSprite = getTeenPattiTable().getTeenPatti3DPlayer(info.m_playerId);
                playerSprite.Player.setRoundsWon(Convert.ToInt64(info.m_roundsWon));
            }

            // The table animates the winner after the texts are set, and a two-second pause
            // follows.
            teenPattiTable.winnerInfoReceived(info);
            controller.setNextTime(Utils.Const.TWO_SECOND);
        }

        /**
         * Animate when player money is negative. Buy chips
         * */
        public void playerChipsStateComes(Structs.ChipsState state, string msg)
        {
            // Only NEED_CHIPS and GET_CHIPS open the buy chips dialog with the given message.
            if (state == Structs.ChipsState.NEED_CHIPS || state == Structs.ChipsState.GET_CHIPS)
            {
                DialogManager dMgr = GameObject.Find(Utils.Const.GO_DIALOGS).GetComponent<DialogManager>();
                dMgr.buyChipsDialogue.GetComponent<BuyChipsDialogue>().showDialogue(msg);
                // An analytics event records the source as "InGame__" plus the table type and the
                // reason as the state name; Dictionary.Add throws if the parameters already hold
                // "Source" or "reason".
                Dictionary<string, string> prop = FlurryParameters.getMainPanelParams();
                string source = "InGame__" + TeenPattiViewController.getInstance().TableType.ToString();
                prop.Add("Source", source);
                prop.Add("reason", state.ToString());
                FlurryHelper.LogEvent("Buy_Chips_PopUp", prop);
            }
        }

        void activateRedeemDiamondPanel(int diamond_value, int step_value, int max_value)
        {
            // The convert dialog gets the diamond value, step and maximum plus my sprite, so my
            // player must be seated.
            DialogManager dMgr = GameObject.Find(Utils.Const.GO_DIALOGS).GetComponent<DialogManager>();
            TeenPatti3DTable table = getTeenPattiTable();
            dMgr.convertDiamondDialogue.GetComponent<ConvertNow>().setTextValue(diamond_value, step_value, max_value,
                table.getTeenPatti3DPlayer(table.getMyPlayer().contact.FriendJid.BareJid.Str()));
            dMgr.convertDiamondDialogue.SetActive(true);
        }

        public void deactivateRedeemDiamondPanel()
        {
            DialogManager dMgr = GameObject.Find(Utils.Const.GO_DIALOGS).GetComponent<DialogManager>();
            // The convert dialog is hidden only when it is active.
            if (dMgr.convertDiamondDialogue.activeSelf)
            {
                dMgr.convertDiamondDialogue.SetActive(false);
            }
            // An open store view is closed through its own close button handler when its holder is
            // active in the hierarchy.
            if (MainApplication.mApp.storePanel != null)
            {
                GameObject store = MainApplication.mApp.storePanel.GetComponent<OpenIABTest>().storeHolder;
                if (store != null)
                {
                    if (store.activeInHierarchy)
                    {
                        store.GetComponent<StoreUI>().onCloseButtonClicked();
                    }
                }
            }
        }

        void showTurnMenu()
        {
            TurnMenuController turnMenuController = getTurnMenuController();
            // Anchors are fixed before any menu animation starts.
            turnMenuController.fixAnchors();
            // Normal tables slide the left and right menu panels in; a 6 Patti tournament instead
            // tweens the Go button from its current position to a fixed y.
            if (!controller.is6PattiTournament())
            {
                turnMenuController.animateRightBG(turnMenuController.bg_right);
                turnMenuController.animateLeftBG(turnMenuController.bg_left);
            }
            else
            {
                UnityEngine.Vector3 pos = turnMenuController.Gobutton.transform.localPosition;
                turnMenuController.Gobutton.GetComponent<TweenPosition>().from = new UnityEngine.Vector3(pos.x, pos.y, pos.z);
                
                turnMenuController.Gobutton.GetComponent<TweenPosition>().to = new UnityEngine.Vector3(pos.x,
                    (float)-289, pos.z);
                turnMenuController.Gobutton.GetComponent<TweenPosition>().enabled = true;
                turnMenuController.Gobutton.GetComponent<TweenPosition>().PlayForward();
            }
            // Buttons are refreshed after the panels appear, and raise is disabled when the turn
            // allows no increment.
            turnMenuController.updateBlindChaalBtn();
            turnMenuController.updateRaiseBtn();
            if (controller.playerTurnInfo.m_incChaal == 0)
            {
                turnMenuController.disableRaiseBtn();
            }

            // The phone vibrates to signal my turn.
            AudioManager.INSTANCE.vibratePhone();
            DialogManager dMgr = GameObject.Find(Utils.Const.GO_DIALOGS).GetComponent<DialogManager>();
            // With no dialog open the reinstate flag is cleared; otherwise the open dialog goes
            // through DialogManager.onBackPressed(true) so the turn menu is not hidden behind it.
            if (!dMgr.isAnyDialogOpen())
            {
                dMgr.reinstateDialog = false;
            }
            else
            {
                dMgr.onBackPressed(true);
            }
        }

        public void disableBlindButton()
        {
        }

        public void enableBlindButton()
        {
            // Enables the blind button's collider so it can take touches again.
            getTurnMenuController().blind.GetComponent<BoxCollider>().enabled = true;
        }

        public void hideTurnMenu()
        {
            TurnMenuController turnMenuController = getTurnMenuController();
            // Both panels are reversed; raise is reset only if either call reports true.
            bool resetL = turnMenuController.animateLeftBGReverse(turnMenuController.bg_left);
            bool resetR = turnMenuController.animateRightBGReverse(turnMenuController.bg_right);
            if (resetL || resetR)
            {
                turnMenuController.resetRaiseBtn();
            }
        }

        public void removeSideShowRequestMenu()
        {
            //buttons are already disabled now.
        }
        /**
         * Animate players turn.
         * Point Here :-
         *  1) Hide Blind button and disable all other buttons, 
         *  2) seeBtn , Do not present, 
         *  3) need to do something for button labels. (Self)
         *  
         *  And similarly for others...
         * */

        public void animatePlayerTurn(Structs.TeenPattiPlayerTurnStruct turnInfo)
        {

            // Menu objects are read before the turn is applied; a null turn does nothing.
            TurnMenuController turnMenuController = getTurnMenuController();

            GameObject sideShow = turnMenuController.sideShow;
            GameObject show = turnMenuController.show;

            if (turnInfo != null)
            {
                // The turn goes to the controller first; the button checks below read
                // controller.playerTurnInfo rather than turnInfo.
                controller.setTurnInfo(turnInfo);
                if (turnInfo.m_player != null &&
                    MainApp.m_mainApp.isCurrentUser(turnInfo.m_player))
                {
                    // A turn that carries diamonds opens the redeem diamond panel; otherwise the
                    // chips state may open the buy chips dialog.
                    if (turnInfo.diamonds != null)
                    {
                        turnMenuController.isDiamondTag = true;
                        Debug.LogError("value value    = " + turnInfo.value);
                        activateRedeemDiamondPanel(turnInfo.value, turnInfo.step_value, turnInfo.max_value);
                    }
                    else
                    {
                        turnMenuController.isDiamondTag = false;
                        playerChipsStateComes(turnInfo.m_chipsState, turnInfo.m_chipsInfo);
                    }
                    notificationMgr.hideBottomNotification();
                    // My chaal starts at the turn's minimum, then the controller enters my-turn
                    // state and the blind/chaal and raise buttons are reset.
                    controller.setMyChaalValue(turnInfo.m_minChaal);
                    controller.setMyTurn();
                    turnMenuController.resetBlindChaalBtn();
                    turnMenuController.resetRaiseBtn();
                    if (controller.getShowSideShowInfo().fromPlayer != MainApp.m_mainApp.CurrentUser.FriendJid.BareJid.Str())
                    {
                        showTurnMenu();
                    }

                    // Same button choice as animatePlayerTurnUpdateReceived: NO_BUTTON gives a
                    // disabled side show, SHOW_BUTTON and BET_SHOW_BUTTON give show, and anything
                    // else gives an enabled side show.
                    if (controller.playerTurnInfo.m_showSideShowState == Structs.ShowSideShowState.NO_BUTTON)
                    {
                        show.SetActive(false);
                        sideShow.SetActive(true);
                        turnMenuController.disableSideShowBtn();
                    }
                    else if (controller.playerTurnInfo.m_showSideShowState == Structs.ShowSideShowState.SHOW_BUTTON ||
                        controller.playerTurnInfo.m_showSideShowState == Structs.ShowSideShowState.BET_SHOW_BUTTON)
                    {
                        sideShow.SetActive(false);
                        show.SetActive(true);
                    }
                    else
                    {
                        show.SetActive(false);
                        sideShow.SetActive(true);
                        turnMenuController.resetSideShowBtn();
                    }

                    turnMenuController.updateBlindChaalBtn();

                    // A bet-show turn leaves only the show button usable.
                    if (controller.playerTurnInfo.m_showSideShowState == Structs.ShowSideShowState.BET_SHOW_BUTTON)
                    {
                        turnMenuController.disableRaiseBtn();
                        turnMenuController.disableBlindChaalBtn();
                    }

                    Game.TeenPattiPlayer myPlayer = getTeenPattiTable().getMyPlayer();
                    if (myPlayer != null)
                    {
                        // Raise is disabled when my chips are below chaal plus increment: 300
                        // chips against 200 + 200 = 400 turns it off.
                        if (myPlayer.totalChips < controller.getMyChaalValue() + controller.playerTurnInfo.m_incChaal)
                        {
                            turnMenuController.disableRaiseBtn();
                        }
                    }
                }
                else
                {
                    // A turn marked default stores its footer as the new fallback.
                    if(turnInfo.isMsgDefault)
                    {
                        defaultFooterMsg = turnInfo.footerMsg;
                    }
                    // An empty footer shows the stored default, which starts as an empty string.
                    if (string.IsNullOrEmpty(turnInfo.footerMsg))
                    {
                        notificationMgr.showBottomNotification(defaultFooterMsg);
                    }
                    else
                    {
                        notificationMgr.showBottomNotification(turnInfo.footerMsg);
                    }
                    controller.setOtherPlayerTurn();
                    hideTurnMenu();
                }
                // Steps for every turn: cards shown on player sprites are hidden, the table
                // animates the turn and a 0.2-second pause is set.
                teenPattiTable.hideCardsForPlayerSpritesIfAny();
                removeSideShowRequestMenu();
                teenPattiTable.animatePlayerByTurn(turnInfo);
                TeenPattiViewController.getInstance().setNextTime(Utils.Const.POINT_TWO_SECOND);
            }
        }

        /**
   * Animate cleaning of pocket.
   * */
        public void animateClearForNextRound(Structs.TeenPattiResultStruct result)
        {
            // The table is cleared before the result timeout is stored on the controller and the
            // countdown starts, then a one-second pause is set.
            clearTableForNextRound();
            TeenPattiViewController.getInstance().m_resultTimeoutTime = result.m_timeout;
            showDelayInStartingNewRound(result);
            TeenPattiViewController.getInstance().setNextTime(Utils.Const.ONE_SECOND);
        }

        /**
         * Animate Player Money update.
         * */
        public void animatePlayerMoneyUpdate(Structs.UpdateMoneyAndDiamondStruct updateMoney)
        {
            // Tournament tables are skipped, and so is the case with no player of mine.
            if (teenPattiTable != null && teenPattiTable.getMyPlayer() != null
                && !controller.isTournament() && !controller.is6PattiTournament())
            {
                Game.TeenPattiPlayer player = teenPattiTable.getMyPlayer();
                // Money and diamond values are deltas added to my totals: 5000 chips with a money
                // value of "-200" becomes 4800.
                player.setTotalChips((player.getTotalChips()) + Convert.ToInt64(updateMoney.money));
                player.setTotalDiamonds((player.getTotalDiamonds()) + Convert.ToInt64(updateMoney.diamond));
                Debug.LogError("=========== animatePlayerMoneyUpdate 4 " + player.totalDiamonds);
                teenPattiTable.updateMoneyInPlayerSprite(player);
            }
        }

        /// <summary>
        /// Animates the player money added after diamond conversion.
        /// </summary>
        /// <param name="info">Info.</param>
        public void animatePlayerMoneyAddedAfterDimaondConversion(Structs.RedeemDiamondStruct info)
        {
            // The check is on my player, but the chips are added to the player named by
            // info.playerId.
            if (teenPattiTable != null && teenPattiTable.getMyPlayer() != null
                && !controller.isTournament() && !controller.is6PattiTournament())
            {
                Game.TeenPattiPlayer player = teenPattiTable.getPlayerForPlayerId(info.playerId);
                player.setTotalChips((player.getTotalChips()) + Convert.ToInt64(info.chips));
                teenPattiTable.updateMoneyInPlayerSpriteAfterRedeemDiamond(info.playerId);
            }
        }

        /**
         * Animate Recieving of message from dealer.
         * */

        public void animateDealerMessageReceived(Structs.GameDealerInfo info)
        {
            string m_message = info.m_message;
            // The dealer shows the text and a 0.2-second pause is set.
            showDealerMessage(m_message);
            TeenPattiViewController.getInstance().setNextTime(Utils.Const.POINT_TWO_SECOND);
        }

        void showDealerMessage(string message)
        {
            // The dealer object is found by name on each call and must exist.
            DealerScript dealer = GameObject.Find(Utils.Const.GO_DEALER).GetComponent<DealerScript>();
            dealer.showDealerMessage(message);
        }

        /**
         * Drop hand cards of this player. Used for mine only...
         * Mainly called when standup from table.
         * */
        public float dropMyHandCards()
        {
            Game.TeenPattiPlayer me = teenPattiTable.getMyPlayer();
            if (me != null)
            {
                return animatePlayerDroppedCards(me);
            }
            return 0;
        }

        /**
    * Update player information dialog
    * */
        public void updatePlayerInfoDialog(Structs.GetPlayerInfoTaskData data)
        {
            chips = data.money;
            // For example, 12 wins out of 40 games reads "Hands won: 12/40".
            handsWon = string.Format("Hands won: {0}/{1}", data.wins, data.totalGames);
            long temp = Convert.ToInt64(data.moneydiff);
            // A positive money difference counts as won; zero or negative counts as lost and shows
            // the absolute value, so "-350" reads "Chips lost: 350" and "0" reads "Chips lost: 0".
            if (temp > 0)
            {
                winLoss = string.Format("Chips won: {0}", Math.Abs(temp));
            }
            else
            {
                winLoss = string.Format("Chips lost: {0}", Math.Abs(temp));
            }
        }

        /**
         * Show notification to user of the game. 
         * */
        public void showGameNotification(string msg)
        {
            // Game and table notifications both go to the top notification area.
            notificationMgr.showTopNotification(msg);
        }

        public void showTableNotification(string msg)
        {
            notificationMgr.showTopNotification(msg);
        }

        public void showNotification(object obj, TalkEventArgs.GenericEventArgs2<string, bool> e)
        {

        }

        /// <summary>
        /// Handler for the app delegate's message event, showing its data_ text on top; skipped
        /// while the notification manager is missing.
        /// </summary>
        public void showMessageNotification(object obj, TalkEventArgs.GenericEventArgs1<string> e)
        {
            if (notificationMgr != null)
            {
                notificationMgr.showTopNotification(e.data_);
            }
        }

        public void showMessageNotification(string msg)
        {
            if (notificationMgr != null)
            {
                notificationMgr.showTopNotification(msg);
            }
        }
        public void delayedGameNotification()
        {

        }

        /**
         * Status of player is drawn on the table.
         * Here changing layout of table will happen because a player left the table.
         * If my index is sent 0 . Get bet history from server.
         * */
        public void animateTableLeaveReceived(string playerId)
        {
            // Unknown player ids are ignored.
            Game.TeenPattiPlayer player = teenPattiTable.getPlayerForPlayerId(playerId);
            if (player != null)
            {
                showLeaveNotficationForPlayer(player);
            }
        }

        public void showLeaveNotficationForPlayer(Game.TeenPattiPlayer player)
        {
            // Leave messages appear only while the app delegate's player activity setting is on.
            if (!MainApp.m_mainApp.getAppDelegate().playerActivityNotificationKey)
            {
                return;
            }
            string str = null;
            // Reference comparison with my player chooses the second-person text.
            if (player == teenPattiTable.getMyPlayer())
            {
                str = "You leave the game.";
            }
            else
            {
                str = string.Format("{0} has left the table.", player.contact.FriendName);
            }
            // Shown through the controller rather than this class's notification manager.
            controller.showMessageNotification(str);
        }


        internal void setTeenPattiViewController(TeenPattiViewController teenPattiViewController)
        {
            // The pause and the anchor fix use the current controller, before setTeenPattiTable
            // swaps in the new one.
            controller.setNextTime(Utils.Const.POINT_FIVE_SECOND);
            getTurnMenuController().fixAnchors();
            setTeenPattiTable(teenPattiViewController);
            showTableStateInfo();
        }

        void setTeenPattiTable(TeenPattiViewController controller)
        {
            // Pot money is shown, the controller is replaced, and the table is re-awakened and
            // redrawn for the new binding.
            getTeenPattiTable().showPotMoney();
            this.controller = controller;
            teenPattiTable.reAwake();
            teenPattiTable.redrawTableSprite();
            // The stand-up-next-round button is brought up to date from the new controller's back
            // menu.
            controller.backMenu.GetComponent<BackMenuController>().UpdateStandUpNextRoundButton();
            Game.TeenPattiPlayer controlPlayer = getTeenPattiTable().getMyPlayer();
            if (controlPlayer == null
                || controlPlayer.isNotPlaying() == true
                || controlPlayer.getSeenCards() == true
                || controller.is6PattiTournament()
                )
            {
                getTurnMenuController().seeBtn.SetActive(false);
                return;
            }
            // On "group_public" tables the use-credit-limit button is shown.
            if (controller.TableType.Equals("group_public"))
            {
                DialogManager dMgr = GameObject.Find(Utils.Const.GO_DIALOGS).GetComponent<DialogManager>();
                dMgr.useCreditLimitBtn.SetActive(true);
            }
        }

        /// <summary>
        /// Shows the variation menu.
        /// </summary>
        public void showVariationMenu(Structs.ChooseVariationStruct cvs)
        {
            DialogManager dMgr = GameObject.Find(Utils.Const.GO_DIALOGS).GetComponent<DialogManager>();
            // Dealer id and timeout go to the dialog manager, which shows the selection menu.
            dMgr.showVariationSelectionMenu(cvs.m_dealerId, cvs.m_timeout);
        }

        /// <summary>
        /// Hides the variation menu.
        /// </summary>
        /// <param name="sv">Sv.</param>
        public void hideVariationMenu(Structs.SelectedVariation sv)
        {
            DialogManager dMgr = GameObject.Find(Utils.Const.GO_DIALOGS).GetComponent<DialogManager>();
            // The chosen variation name and wild card go to the dialog manager as it hides the
            // menu.
            dMgr.hideVariationSelectionMenu(sv.m_variationName, sv.m_wildCard);
        }

        /// <summary>
        /// Shows the chat bubble on the player sprite with the ID passed.
        /// </summary>
        /// <param name="playerID">Player I.</param>
        /// <param name="message">Message.</param>
        public void showChatBubble(string playerID, string message, bool isPublic)
        {
            // The sprite for this id must exist; the bubble is public or private as isPublic says.
            TeenPatti3DPlayer player = getTeenPattiTable().getTeenPatti3DPlayer(playerID);
            player.displayChatonUI(message, isPublic);
        }

        /**
         * Animating tournament info received before next round starts.
         * In minigames known as all in round start time.
         * */
        public void onTournamentInfoReceived(Structs.TournamentInfoStruct tournamentInfo)
        {
            // The table goes to waiting state, and the boot value, result timeout and round counts
            // are stored on the controller.
            controller.m_tableState = Game.TeenPattiTableState.TS_WAITING_GAME_START;
            controller.m_bootValue = Convert.ToInt32(tournamentInfo.m_bootValue);
            controller.m_resultTimeoutTime = tournamentInfo.m_timeout;
            controller.m_round_count = tournamentInfo.m_round_count;
            controller.m_total_round_count = tournamentInfo.m_total_round_count;
            if (controller.isTournament())
            {
                DialogManager dMgr = GameObject.Find(Utils.Const.GO_DIALOGS).GetComponent<DialogManager>();
                // The cast applies to the difference before the division: 15500 ms left gives 15
                // seconds on the leaderboard.
                dMgr.showTournamentLeaderBoard((int)(tournamentInfo.m_timeout - TimeParser.getCurrentTime()) / 1000);
            }
            if (controller.is6PattiTournament())
            {
                DialogManager dMgr = GameObject.Find(Utils.Const.GO_DIALOGS).GetComponent<DialogManager>();
                // In a 6 Patti tournament the dialog shows round progress and the waiting
                // animation is hidden.
                dMgr.setRoundCount(tournamentInfo.m_round_count, tournamentInfo.m_total_round_count);
                getTeenPattiTable().hideWaitingAnimation();
            }
        }

        internal void OnDestroy()
        {
            // Removing a newly created delegate works because delegates compare equal when method
            // and target match, so these lines undo the constructor's subscriptions.
            MainApp.m_mainApp.getAppDelegate().OnShowNotification -= new EventHandler<TalkEventArgs.GenericEventArgs2<string, bool>>(showNotification);
            MainApp.m_mainApp.getAppDelegate().OnShowMessageNotification -= new EventHandler<TalkEventArgs.GenericEventArgs1<string>>(showMessageNotification);
        }
    }
}
