/*
 * Drives the local player's turn menu at a card table. It lays out the two sliding background
 * panels, colors and enables or disables the action buttons, and handles taps on pack,
 * blind/chaal, raise, show, side show, see and the six-card Go button. Each betting handler
 * follows the same path: it checks the player's chips against a value from the
 * TeenPattiViewController singleton, deducts them locally, animates the chip stack, and sends the
 * bet through the app delegate. It then plays the bet animation, passes that animation time to
 * setNextTime and hides the menu. The show and side-show panels find seat objects by tag and push
 * uninvolved seats back by 0.1 in z; delayed coroutines later put every seat back at its base
 * position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CardsFramework;
using libjingleCSharp.Source.XMPP;
using TeenPatti;
using TeenPatti.Game;
using TeenPatti.Utils;
using TeenPatti.Helpers;
using TeenPatti.Structs;
using TeenPatti.NetworkInterface;

namespace TeenPatti.UiScripts{
	/// <summary>
	/// Holds references assigned in the Inspector to the menu's buttons and panels. Game state such
	/// as chip values, table id and seat index is read on each call from
	/// TeenPattiViewController.getInstance() rather than cached here.
	/// </summary>
	public class TurnMenuController : MonoBehaviour {
		

		public GameObject storeButton;
		public GameObject infoButton;
		/// <summary>
		/// Parent of the six-card selection list; its SixCardList component is read on each call,
		/// and its child count decides whether the sort button stays visible.
		/// </summary>
		public GameObject sixCardParent;
		/// <summary>
		/// Button that animateButton slides down to a local y of -400 once the chosen cards have
		/// been taken into the hand.
		/// </summary>
		public GameObject Gobutton;
		public GameObject blind;
		public GameObject pack;
		public GameObject show;
		public GameObject sideShow;
		/// <summary>
		/// The accept and deny buttons for an incoming side-show request; removeSideShowRequestMenu
		/// hides both together.
		/// </summary>
		public GameObject sideShowAccept;
		public GameObject sideShowDeny;
		public GameObject seeBtn;
		public GameObject raiseBtn;
		public GameObject sideshowMenu;
		/// <summary>
		/// The two background panels slide horizontally; their anchors are set in
		/// fixBackgroundSizes and their tweens are built in the animate*BG methods.
		/// </summary>
		public GameObject bg_right;
		public GameObject bg_left;
		public GameObject chatButton;
        /// <summary>
        /// When true, every insufficient-chips branch opens the diamond conversion dialog instead
        /// of the buy-chips dialog.
        /// </summary>
        public bool isDiamondTag;

        int margin = 5;
        /// <summary>
        /// Horizontal offset added to half a panel's sprite width to get both tween endpoints. For
        /// example, a width of 300 gives a half width of 150, so the right panel moves between -20
        /// and 280.
        /// </summary>
        int MARGIN_BG = 130;

		/// <summary>
		/// The layout and colors are reset every time the menu is enabled, not only on first load.
		/// </summary>
		void OnEnable(){
			fixAnchors();
			subscribeEvents();
		}

		void OnDisable(){
			unsubscribeEvents();
		}
		
		void subscribeEvents(){
            if (MainApp.m_mainApp == null){
                return;
			}
		}
		
		void unsubscribeEvents(){
            if (MainApp.m_mainApp == null){
                return;
			}
		}

		public void fixAnchors(){
			StartCoroutine(fixBackgroundSizes());
		}

		/// <summary>
		/// Waits until the end of the frame so the parent UIPanel reports its final view size
		/// before the anchors are computed from it.
		/// </summary>
		IEnumerator fixBackgroundSizes(){
			yield return new WaitForEndOfFrame();
			int bg_size = (int)bg_left.transform.parent.GetComponent<UIPanel>().GetViewSize().x;
			UISprite bg_leftSprite   = bg_left.GetComponent<UISprite>();
			// bg_left is anchored so it spans from its target's right edge to bg_size pixels
			// beyond it. For example, a view width of 1280 gives a span of 1280 pixels starting at
			// that edge.
			bg_leftSprite.leftAnchor.Set(1,0) ;
			bg_leftSprite.rightAnchor.Set(1,bg_size);
			bg_leftSprite.UpdateAnchors();

			UISprite bg_rightSprite  = bg_right.GetComponent<UISprite>();
			// bg_right mirrors bg_left: it spans from bg_size pixels left of its target's left
			// edge up to that edge.
			bg_rightSprite.leftAnchor.Set(0,-bg_size); 
			bg_rightSprite.rightAnchor.Set(0,0);
			bg_rightSprite.UpdateAnchors();

			// Gives each of the five turn buttons the default turn color in its first three color
			// slots and the disable color in the last.
			ColorUtils.resetDefaultButtonColor(pack.GetComponent<UIButton>(),ColorData.BTN_TURN_DEFAULT_COLOR, ColorData.BTN_TURN_DEFAULT_COLOR, ColorData.BTN_TURN_DEFAULT_COLOR, ColorData.BTN_TURN_DISABLE_COLOR);
			ColorUtils.resetDefaultButtonColor(blind.GetComponent<UIButton>(),ColorData.BTN_TURN_DEFAULT_COLOR, ColorData.BTN_TURN_DEFAULT_COLOR, ColorData.BTN_TURN_DEFAULT_COLOR, ColorData.BTN_TURN_DISABLE_COLOR);
			ColorUtils.resetDefaultButtonColor(raiseBtn.GetComponent<UIButton>(),ColorData.BTN_TURN_DEFAULT_COLOR, ColorData.BTN_TURN_DEFAULT_COLOR, ColorData.BTN_TURN_DEFAULT_COLOR, ColorData.BTN_TURN_DISABLE_COLOR);
			ColorUtils.resetDefaultButtonColor(show.GetComponent<UIButton>(),ColorData.BTN_TURN_DEFAULT_COLOR, ColorData.BTN_TURN_DEFAULT_COLOR, ColorData.BTN_TURN_DEFAULT_COLOR, ColorData.BTN_TURN_DISABLE_COLOR);
			ColorUtils.resetDefaultButtonColor(sideShow.GetComponent<UIButton>(),ColorData.BTN_TURN_DEFAULT_COLOR, ColorData.BTN_TURN_DEFAULT_COLOR, ColorData.BTN_TURN_DEFAULT_COLOR, ColorData.BTN_TURN_DISABLE_COLOR);

			// Only the blind and raise buttons have a LblMoney child, so only these two amount
			// labels are recolored here.
			ColorUtils.resetTextColor(blind.transform.Find("LblMoney").GetComponent<UILabel>(),ColorData.TXT_BLIND_AMNT_COLOR);
			ColorUtils.resetTextColor(raiseBtn.transform.Find("LblMoney").GetComponent<UILabel>(),ColorData.TXT_RAISE_AMNT_COLOR);

			// Restores each button icon's own color. This undoes the grey tints applied by the
			// disable* methods.
			ColorUtils.resetDefaultSpriteColor(pack.transform.Find("Icon").GetComponent<UISprite>(),ColorData.BTN_PACK_COLOR);
			ColorUtils.resetDefaultSpriteColor(blind.transform.Find("Icon").GetComponent<UISprite>(),ColorData.BTN_BLIND_COLOR);
			ColorUtils.resetDefaultSpriteColor(raiseBtn.transform.Find("Icon").GetComponent<UISprite>(),ColorData.BTN_BLIND_RAISE_COLOR);
			ColorUtils.resetDefaultSpriteColor(show.transform.Find("Icon").GetComponent<UISprite>(),ColorData.BTN_SHOW_COLOR);
			ColorUtils.resetDefaultSpriteColor(sideShow.transform.Find("Icon").GetComponent<UISprite>(),ColorData.BTN_SIDE_SHOW_COLOR);
		}





		/// <summary>
		/// Writes the text to the first UILabel under the object tagged TAG_BTN_RUPEES, so that
		/// tagged object must exist in the scene when this is called.
		/// </summary>
		void UpdateMoneyText(string money) {
			GameObject name = GameObject.FindGameObjectWithTag (Const.TAG_BTN_RUPEES);
			name.GetComponentInChildren<UILabel> ().text = money;
		}
		

        /// <summary>
        /// Finds the DialogManager by object name on each call and asks it to bring back dialogs
        /// once the player's turn action is done. Several turn handlers end by calling this.
        /// </summary>
        void reopenPreviousDialogue(){
			DialogManager dgMngr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
			dgMngr.reOpenDialoguesAfterTurn();
		}
		

        /// <summary>
        /// Turning off the BoxCollider stops taps from reaching the button. SetState with true
        /// applies the disabled look immediately, and the label and icon are tinted separately
        /// because they are children outside the button's own tint.
        /// </summary>
        public void disableBlindChaalBtn() {
			blind.GetComponent<BoxCollider>().enabled = false;
			blind.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
			ColorUtils.resetTextColor(blind.transform.Find("LblMoney").GetComponent<UILabel>(),ColorData.TXT_BLIND_AMNT_DISABLE_COLOR);
			ColorUtils.resetDefaultSpriteColor(blind.transform.Find("Icon").GetComponent<UISprite>(),ColorData.ICON_BLIND_CHAAL_DISABLE_COLOR);
		}

		/// <summary>
		/// Exact inverse of disableBlindChaalBtn. It restores the collider, the Normal state and
		/// the same default colors that fixBackgroundSizes sets.
		/// </summary>
		public void resetBlindChaalBtn() {
			blind.GetComponent<BoxCollider>().enabled = true;
			blind.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
			ColorUtils.resetTextColor(blind.transform.Find("LblMoney").GetComponent<UILabel>(),ColorData.TXT_BLIND_AMNT_COLOR);
			ColorUtils.resetDefaultSpriteColor(blind.transform.Find("Icon").GetComponent<UISprite>(),ColorData.BTN_BLIND_COLOR);
		}

		public void disableRaiseBtn() {
			raiseBtn.GetComponent<BoxCollider>().enabled = false;
			raiseBtn.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
			ColorUtils.resetTextColor(raiseBtn.transform.Find("LblMoney").GetComponent<UILabel>(),ColorData.TXT_RAISE_AMNT_DISABLE_COLOR);
			ColorUtils.resetDefaultSpriteColor(raiseBtn.transform.Find("Icon").GetComponent<UISprite>(),ColorData.ICON_RAISE_DISABLE_COLOR);
		}

		public void resetRaiseBtn() {
			raiseBtn.GetComponent<BoxCollider>().enabled = true;
			raiseBtn.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
			ColorUtils.resetTextColor(raiseBtn.transform.Find("LblMoney").GetComponent<UILabel>(),ColorData.TXT_RAISE_AMNT_COLOR);
			ColorUtils.resetDefaultSpriteColor(raiseBtn.transform.Find("Icon").GetComponent<UISprite>(),ColorData.BTN_BLIND_RAISE_COLOR);
		}

		/// <summary>
		/// The side-show button has no money label, so only its icon is tinted.
		/// </summary>
		public void disableSideShowBtn() {
			sideShow.GetComponent<BoxCollider>().enabled = false;
			sideShow.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
			ColorUtils.resetDefaultSpriteColor(sideShow.transform.Find("Icon").GetComponent<UISprite>(),ColorData.ICON_SIDES_SHOW_DISABLE_COLOR);
		}

		public void resetSideShowBtn() {
			sideShow.GetComponent<BoxCollider>().enabled = true;
			sideShow.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
			ColorUtils.resetDefaultSpriteColor(sideShow.transform.Find("Icon").GetComponent<UISprite>(),ColorData.BTN_SIDE_SHOW_COLOR);
		}

		/// <summary>
		/// Folding sends a bet of 0 with no card list. The wait before the next turn is the pack
		/// animation time plus the card-drop time. For example, 0.6 + 0.9 = 1.5 is truncated to 1
		/// by the cast to long.
		/// </summary>
		public void OnPackBtnClick() {
			AudioManager.INSTANCE.playTurnMenuBtnAudio();
			TeenPattiGameUi gameui = TeenPattiViewController.getInstance().gameUi;
			MainApp.m_mainApp.getAppDelegate().setBet(TeenPattiViewController.getInstance().m_tableId, 0, false, null);
			TeenPatti3DTable table = gameui.getTeenPattiTable();
			float afterAnimTime = 0;
            if (table != null)
            {
				afterAnimTime = table.playMyBet(0, Structs.PLAYER_LAST_BET.PACK);
			}
			AudioManager.INSTANCE.playFoldAudio();
			if (gameui != null) {
				afterAnimTime += gameui.dropMyHandCards();		
			}
			TeenPattiViewController.getInstance().setNextTime((long)afterAnimTime);
			gameui.hideTurnMenu();
			reopenPreviousDialogue();
		}


		/// <summary>
		/// Spends the current chaal value. For example, with 1000 chips and a chaal of 50, the
		/// stack animation receives 1000 and the player is left with 950. The bet type sent to
		/// playMyBet is BLIND_CHAAL when getSeenCards() is true and CHAAL otherwise.
		/// </summary>
		public void OnBlindBtnClick() {
            AudioManager.INSTANCE.playTurnMenuBtnAudio();
			TeenPattiViewController controller = TeenPattiViewController.getInstance();
			TeenPattiGameUi gameui = controller.gameUi;
			TeenPattiPlayer player = gameui.getTeenPattiTable().getMyPlayer();
            if (player != null)
            {
                if (player.totalChips >= controller.getMyChaalValue())
                {
					long prevOrignalChips = player.getTotalChips();

					// The animation receives the total taken before the deduction, which is why
					// prevOrignalChips is read before setTotalChips.
					gameui.getTeenPattiTable().animatePlayerChipsStack(Util.getRelativeIndex(controller.getMyIndex()), prevOrignalChips, controller.getMyChaalValue(), controller.m_bootValue);

					long chips = prevOrignalChips - controller.getMyChaalValue();
					player.setTotalChips(chips);
					MainApp.m_mainApp.getAppDelegate().setBet(controller.m_tableId, controller.getMyChaalValue(), false, null);
					float afterAnimTime = gameui.getTeenPattiTable().playMyBet(controller.getMyChaalValue(), (player.getSeenCards()) ? Structs.PLAYER_LAST_BET.BLIND_CHAAL : Structs.PLAYER_LAST_BET.CHAAL);
					controller.setNextTime((long)afterAnimTime);
					gameui.hideTurnMenu();
				}else
                {

                    // In either tournament mode no purchase dialog appears. The menu is not
                    // hidden, so the turn stays open.
                    if (!Util.IsTournament() && !Util.Is6PattiTournament()){
						DialogManager dgMngr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
                        if(isDiamondTag){
                            dgMngr.convertDiamondDialogue.SetActive(true);
                        }else{
                            dgMngr.buyChipsDialogue.GetComponent<BuyChipsDialogue>().showDialogue("You don't have sufficient chips to play your turn");
                        }

					}
				}
				// Runs after both the bet path and the insufficient-chips path.
				reopenPreviousDialogue();
			}
		}


		/// <summary>
		/// Raising adds m_incChaal to the current chaal value. For example, 100 + 50 sends 150 and
		/// leaves a player with 500 chips at 350. Nothing happens once the chaal already equals
		/// m_maxChaal. This path passes true as the third setBet argument, where blind passes
		/// false.
		/// </summary>
		public void OnRaiseBtnClick() {
            AudioManager.INSTANCE.playTurnMenuBtnAudio();
			TeenPattiViewController controller = TeenPattiViewController.getInstance();
			TeenPattiGameUi gameui = controller.gameUi;
			TeenPattiPlayer player = gameui.getTeenPattiTable().getMyPlayer();
			if (player == null) {
				return;
			}
			// At the table maximum, the tap is ignored without sound feedback beyond the button
			// audio.
			if (controller.getMyChaalValue() == controller.playerTurnInfo.m_maxChaal) {
				return;
			}

			int chaalValue = controller.getMyChaalValue() + controller.playerTurnInfo.m_incChaal;
            if (player != null)
            {
                if (player.totalChips >= chaalValue)
                {
					long chips = player.totalChips;

					chips -= chaalValue;

					gameui.getTeenPattiTable().animatePlayerChipsStack(Util.getRelativeIndex(controller.getMyIndex()), player.getTotalChips(), chaalValue, controller.m_bootValue);

					player.setTotalChips(chips);

					MainApp.m_mainApp.getAppDelegate().setBet(controller.m_tableId, chaalValue, true, null);
					float afterAnimTime = gameui.getTeenPattiTable().playMyBet(chaalValue, (player.getSeenCards()) ? Structs.PLAYER_LAST_BET.BLIND_RAISE : Structs.PLAYER_LAST_BET.RAISE);

					controller.setNextTime((long)afterAnimTime);
					gameui.hideTurnMenu();
				}else
                {

                    if (!Util.IsTournament() && !Util.Is6PattiTournament()){
						DialogManager dgMngr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
                        if(isDiamondTag){
                            dgMngr.convertDiamondDialogue.SetActive(true);
                        }else{
                            dgMngr.buyChipsDialogue.GetComponent<BuyChipsDialogue>().showDialogue("You don't have sufficient chips to play your turn");
                        }
					}
				}
				reopenPreviousDialogue();
			}

		}

		/// <summary>
		/// Cards pushed in the bet info go through the same hand-taking path as a manual selection
		/// through the Go button.
		/// </summary>
		public void OnForceBetCardReceived(BetInfo info)
		{
			addselectedCardInHand(info.selectedCardlist);
		}

		/// <summary>
		/// Acts only when the number of selected cards equals controller.betcardCount; any other
		/// count leaves everything unchanged. It then sends a bet of 0 chips together with the base
		/// value, as a string, of every card in the player's hand.
		/// </summary>
		public void OnGoBtnClick() {
			SixCardList sixCardList = sixCardParent.GetComponent<SixCardList>();
			TeenPattiViewController controller = TeenPattiViewController.getInstance();
			TeenPattiGameUi gameui = controller.gameUi;
			TeenPattiPlayer player = gameui.getTeenPattiTable().getMyPlayer();
			int chipsCount =0;
			List<string> OrignalCards = new List<string>();

			int selecetCardCount= sixCardList.selectedCards.Count;

			if (selecetCardCount == controller.betcardCount)
			{
				// This step runs before the hand is read, so the selected cards are passed to the
				// controller and removed from the list before the card values are collected.
				addselectedCardInHand(sixCardList.selectedCards);

				foreach (Card card in player.handCards)
				{
					OrignalCards.Add(card.getBaseValue().ToString());
				}

				MainApp.m_mainApp.getAppDelegate()
					  .setBet(controller.m_tableId, chipsCount, false, OrignalCards);	
			}
		}

		/// <summary>
		/// Registers the chosen cards with the controller, removes them from the six-card list and
		/// slides the Go button away. The sort button is hidden once the list parent has no
		/// children left.
		/// </summary>
		private void addselectedCardInHand(List<string> selectedCards)
		{
			TeenPattiViewController controller = TeenPattiViewController.getInstance();
			SixCardList sixcardList = sixCardParent.GetComponent<SixCardList>();
			controller.addSixPattiHandCardIndex(selectedCards);
			sixcardList.deLeteSelectedCard(selectedCards);
			animateButton();

			if (sixCardParent.transform.childCount == 0)
			{
				sixcardList.sortButton.SetActive(false);
			}
		}	


		/// <summary>
		/// Tweens the Go button from its current local position to the same x and z at y -400. For
		/// example, (120, -300, 0) moves to (120, -400, 0). Enabling the component lets the tween
		/// run.
		/// </summary>
		public void animateButton()
		{
			Vector3 temp  = Gobutton.transform.localPosition; 

			Gobutton.GetComponent<TweenPosition>().from             = new Vector3(temp.x,temp.y,temp.z);
			Gobutton.GetComponent<TweenPosition>().to				= new Vector3(temp.x,-400,temp.z);
			Gobutton.GetComponent<TweenPosition>().enabled = true;
			Gobutton.GetComponent<TweenPosition>().PlayForward();
		}


		/// <summary>
		/// Only the pause transition (status true) tears down the show panel and hides the
		/// accept/deny buttons; resuming does nothing here.
		/// </summary>
		void OnApplicationPause(bool status){
			if(status){
				disableShowPanelImmediately();
				removeSideShowRequestMenu();
			}
		}

		/// <summary>
		/// Does nothing when fromPlayer is null or empty. The entry animation and center text run
		/// only if the menu is not already active, so a repeated call does not restart them. An
		/// empty toPlayer leaves otherPlayer null, so only the requester is kept at the front.
		/// </summary>
		public void enableShowPanel(ShowSideShowInfo info) {
            if (info.fromPlayer == null || info.fromPlayer == string.Empty){
				return;
			}
            if (!sideshowMenu.activeInHierarchy){
                sideshowMenu.SetActive(true);
                sideshowMenu.GetComponent<sideShowController>().playEntryAnim();
				sideshowMenu.GetComponent<sideShowController>().setCenterText("SHOW");
			}
			TeenPattiViewController controller = TeenPattiViewController.getInstance();
			TeenPattiGameUi gameui = controller.gameUi;
			TeenPatti3DPlayer sideShowPlayer = gameui.getTeenPattiTable().getTeenPatti3DPlayer(info.fromPlayer);
			TeenPatti3DPlayer otherPlayer = null;
            if (info.toPlayer != string.Empty){
				otherPlayer  = gameui.getTeenPattiTable().getTeenPatti3DPlayer(info.toPlayer);
			}
            // Seats are tagged TAG_SEAT_1 up to m_maxPlayers. The tag uses the raw loop number i,
            // while the position uses index, which is converted with getRelativeIndex only when
            // getMyIndex() is above 0.
            for (int i=1;i<=controller.m_maxPlayers;i++){
				int index = i;

                if (controller.getMyIndex() > 0){

					index = Util.getRelativeIndex(i);
				}

				TeenPatti3DPlayer player  = GameObject.FindGameObjectWithTag(Const.TAG_SEAT_+i).GetComponent<TeenPatti3DPlayer>();
				
                if (player == sideShowPlayer){
					player.gameObject.transform.position = Util.getPlayerPositionAt(index);
                }else if (player == otherPlayer){
                    player.gameObject.transform.position = Util.getPlayerPositionAt(index);
                }else {
					// Seats not involved in the show are placed at their base position plus 0.1 in
					// z; the disable methods undo this offset.
					player.gameObject.transform.position = new Vector3(Util.getPlayerPositionAt(index).x,Util.getPlayerPositionAt(index).y,Util.getPlayerPositionAt(index).z + 0.1f);
				}
			}
		}

		/// <summary>
		/// Starts the delayed teardown, which takes about 1.75 s in total.
		/// </summary>
		public void disableShowPanel() {
			StartCoroutine(disableShowPanelWithDelay());
		}
		/// <summary>
		/// Used on application pause to skip all delays. It collapses the center sprite, hides the
		/// menu, and for every seat restores the base position, returns the side-show marker to its
		/// tween start, hides the waiting animation and deactivates the marker.
		/// </summary>
		public void disableShowPanelImmediately() {
			TeenPattiViewController controller = TeenPattiViewController.getInstance();
			sideshowMenu.GetComponent<sideShowController>().centerSprite.transform.localScale = Vector3.zero;
			sideshowMenu.SetActive(false);
			for (int i=1;i<=controller.m_maxPlayers;i++) {
				int index = i;
                if (controller.getMyIndex() > 0) {
					index = Util.getRelativeIndex(i);
				}
				TeenPatti3DPlayer player  = GameObject.FindGameObjectWithTag(Const.TAG_SEAT_+i).GetComponent<TeenPatti3DPlayer>();
				player.gameObject.transform.position = Util.getPlayerPositionAt(index);
				player.sideShowAnimGO.transform.localPosition = player.sideShowAnimGO.GetComponent<TweenPosition>().from;
				player.sideShowAnimGO.GetComponent<sideshowPlayerController>().waitingAnim.SetActive(false);
				player.sideShowAnimGO.SetActive(false);
			}
		}
		/// <summary>
		/// Waits 1.5 s, clears the side-show menu's extra elements, waits another 0.25 s, then puts
		/// every seat back at its base position.
		/// </summary>
		IEnumerator disableShowPanelWithDelay() {
			TeenPattiViewController controller = TeenPattiViewController.getInstance();
			yield return new WaitForSeconds(1.5f);
			sideshowMenu.GetComponent<sideShowController>().disableEverythingElse();
			yield return new WaitForSeconds(0.25f);
			for (int i=1;i<=controller.m_maxPlayers;i++) {
				int index = i;
                if (controller.getMyIndex() > 0) {
					index = Util.getRelativeIndex(i);
				}
				GameObject.FindGameObjectWithTag(Const.TAG_SEAT_+i).transform.position = Util.getPlayerPositionAt(index);
			}
		}

		/// <summary>
		/// Any open dialog is closed through onBackPressed before the fromPlayer check, so dialogs
		/// close even when the method then returns early.
		/// </summary>
		public void enableSideShowPanel(ShowSideShowInfo info) {
			DialogManager dgMngr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
            if (dgMngr.isAnyDialogOpen()){
				dgMngr.onBackPressed(true);
			}
            if (info.fromPlayer == null || info.fromPlayer == string.Empty){
				return;
			}
            if (!sideshowMenu.activeInHierarchy){
                sideshowMenu.SetActive(true);
                sideshowMenu.GetComponent<sideShowController>().playEntryAnim();
				sideshowMenu.GetComponent<sideShowController>().setCenterText("SIDE SHOW");
			}
			TeenPattiViewController controller = TeenPattiViewController.getInstance();
			TeenPattiGameUi gameui = controller.gameUi;
			TeenPatti3DPlayer sideShowPlayer = gameui.getTeenPattiTable().getTeenPatti3DPlayer(info.fromPlayer);
			TeenPatti3DPlayer otherPlayer = null;
            if (info.toPlayer != string.Empty){
				otherPlayer  = gameui.getTeenPattiTable().getTeenPatti3DPlayer(info.toPlayer);
			}
            for (int i=1;i<=controller.m_maxPlayers;i++){
				int index = i;
                if (controller.getMyIndex() > 0){
					index = Util.getRelativeIndex(i);
				}
				TeenPatti3DPlayer player  = GameObject.FindGameObjectWithTag(Const.TAG_SEAT_+i).GetComponent<TeenPatti3DPlayer>();
				
                // The requester's marker reads REQUESTED with its text at x 0.4 and no waiting
                // animation. The target's marker reads WAITING at x 0.1 with the waiting animation
                // on.
                if (player == sideShowPlayer){
					player.sideShowAnimGO.SetActive(true);
					player.sideShowAnimGO.GetComponent<sideshowPlayerController>().animateEntry();
					player.sideShowAnimGO.GetComponent<sideshowPlayerController>().text.transform.localPosition = new Vector3(0.4f,0.16f,-0.01f);
					player.sideShowAnimGO.GetComponent<sideshowPlayerController>().setText("REQUESTED");
					player.sideShowAnimGO.GetComponent<sideshowPlayerController>().waitingAnim.SetActive(false);
					player.gameObject.transform.position = Util.getPlayerPositionAt(index);
                }else if (player == otherPlayer){
                    player.sideShowAnimGO.SetActive(true);
                    player.sideShowAnimGO.GetComponent<sideshowPlayerController>().animateEntry();
                    player.sideShowAnimGO.GetComponent<sideshowPlayerController>().text.transform.localPosition = new Vector3(0.1f,0.16f,-0.01f);
                    player.sideShowAnimGO.GetComponent<sideshowPlayerController>().setText("WAITING");
                    player.sideShowAnimGO.GetComponent<sideshowPlayerController>().waitingAnim.SetActive(true);
                    player.gameObject.transform.position = Util.getPlayerPositionAt(index);
                }else {
					player.gameObject.transform.position = new Vector3(Util.getPlayerPositionAt(index).x,Util.getPlayerPositionAt(index).y,Util.getPlayerPositionAt(index).z + 0.1f);
				}
			}
		}

		/// <summary>
		/// Takes the two side-show players from the first two entries of m_players, so the result
		/// must hold at least two players.
		/// </summary>
		public void disableSideShowPanel(TeenPattiResultStruct info) {
			removeSideShowRequestMenu();
			StartCoroutine(disableSideShowPanelWithDelay(info.m_players[0].m_playerId,info.m_players[1].m_playerId));
		}

		/// <summary>
		/// Reply overload: hides the accept/deny buttons first, then starts the same delayed
		/// teardown as the result overload.
		/// </summary>
		public void disableSideShowPanel(ShowSideShowReplyInfo info) {
			removeSideShowRequestMenu();
			StartCoroutine(disableSideShowPanelWithDelay(info.fromPlayer,info.toPlayer));
		}

		/// <summary>
		/// Hides both players' status markers at once. The teardown then waits 2 s only when the
		/// local player is one of the pair, so an involved player sees it end after about 2.25 s
		/// and others after about 0.25 s. Dialogs are reopened at the end.
		/// </summary>
		IEnumerator disableSideShowPanelWithDelay(string fromPlayer,string toPlayer) {
			TeenPattiViewController controller = TeenPattiViewController.getInstance();
			TeenPattiGameUi gameui = controller.gameUi;
			TeenPatti3DPlayer playerFrom  = gameui.getTeenPattiTable().getTeenPatti3DPlayer(fromPlayer);
			TeenPatti3DPlayer playerTo 	  = gameui.getTeenPattiTable().getTeenPatti3DPlayer(toPlayer);
			playerFrom.sideShowAnimGO.GetComponent<sideshowPlayerController>().hideStatus();
			playerTo.sideShowAnimGO.GetComponent<sideshowPlayerController>().hideStatus();

            if (playerTo.Player.Equals(gameui.getTeenPattiTable().getMyPlayer()) || playerFrom.Player.Equals(gameui.getTeenPattiTable().getMyPlayer())){
				yield return new WaitForSeconds(2);
			}
			sideshowMenu.GetComponent<sideShowController>().disableEverythingElse();
			yield return new WaitForSeconds(0.25f);
			for (int i=1;i<=controller.m_maxPlayers;i++) {
				int index = i;
                if (controller.getMyIndex() > 0) {
					index = Util.getRelativeIndex(i);
				}
				GameObject.FindGameObjectWithTag(Const.TAG_SEAT_+i).transform.position = Util.getPlayerPositionAt(index);
			}
			reopenPreviousDialogue();
		}

		/// <summary>
		/// Showing costs m_minChaal, which is sent through show() rather than setBet.
		/// </summary>
		public void OnShowBtnClick() {
            AudioManager.INSTANCE.playTurnMenuBtnAudio();
			TeenPattiViewController controller = TeenPattiViewController.getInstance();

			TeenPattiGameUi gameui = controller.gameUi;
			TeenPattiPlayer player = gameui.getTeenPattiTable().getMyPlayer();
            if (player != null)
            {
                if (player.totalChips >= controller.playerTurnInfo.m_minChaal)
                {
					long previousValue = player.totalChips;

					previousValue -= controller.playerTurnInfo.m_minChaal;

					gameui.getTeenPattiTable().animatePlayerChipsStack(Util.getRelativeIndex(controller.getMyIndex()), player.getTotalChips(), controller.getMyChaalValue(), controller.m_bootValue);

					player.setTotalChips(previousValue);
					
					MainApp.m_mainApp.getAppDelegate().show(controller.m_tableId, controller.playerTurnInfo.m_minChaal);
					float afterAnimTime = gameui.getTeenPattiTable().playMyBet(controller.playerTurnInfo.m_minChaal, Structs.PLAYER_LAST_BET.SHOW);
					

					controller.setNextTime((long)afterAnimTime);
					
					gameui.hideTurnMenu();
				}else
                {
                    // In a tournament, a player short of m_minChaal goes all in: the total is set
                    // to 0, dealer chips are animated, the whole remaining total is sent to
                    // show(), and the next turn waits a fixed TWO_SECOND instead of the animation
                    // time.
                    if (controller.isTournament())
                    {
						long originalValue = player.totalChips;
						gameui.getTeenPattiTable().animatePlayerChipsStack(Util.getRelativeIndex(controller.getMyIndex()), player.getTotalChips(), controller.getMyChaalValue(), controller.m_bootValue);

						player.setTotalChips(0);

						gameui.getTeenPattiTable().playDealerChips(controller.playerTurnInfo.m_dealerMoney, player.contact.FriendName);
	
						MainApp.m_mainApp.getAppDelegate().show(controller.m_tableId, originalValue);
						gameui.getTeenPattiTable().playMyBet(originalValue, Structs.PLAYER_LAST_BET.SHOW);
						gameui.hideTurnMenu();
						controller.setNextTime(Const.TWO_SECOND);
					}
					else if(!controller.is6PattiTournament()) {
						DialogManager dgMngr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
                        if(isDiamondTag){
                            dgMngr.convertDiamondDialogue.SetActive(true);
                        }else{
                            dgMngr.buyChipsDialogue.GetComponent<BuyChipsDialogue>().showDialogue("You don't have sufficient chips to play your turn");
                        }
					}
				}
			}
		}

		/// <summary>
		/// Costs m_minChaal. The request is built from the bare JIDs of the local player and the
		/// previous player, and the panel is opened through the TurnMenuController on
		/// controller.prefabeMenuButtons, which may be a different object from this one. The
		/// insufficient-chips dialog here has no tournament check.
		/// </summary>
		public void OnSideShowBtnClick() {
            AudioManager.INSTANCE.playTurnMenuBtnAudio();
			TeenPattiViewController controller = TeenPattiViewController.getInstance();
			TeenPattiGameUi gameui = controller.gameUi;
			TeenPattiPlayer player = gameui.getTeenPattiTable().getMyPlayer();
            if (player != null)
            {
                if (player.totalChips >= controller.playerTurnInfo.m_minChaal)
                {
					ShowSideShowInfo info    =new ShowSideShowInfo();
					info.fromPlayer 		 =  player.contact.FriendJid.BareJid.Str();
					info.toPlayer			 =  new Jid(controller.playerTurnInfo.m_previousPlayer).BareJid.Str();
					controller.prefabeMenuButtons.GetComponent<TurnMenuController>().enableSideShowPanel(info);
					gameui.getTeenPattiTable().getTeenPatti3DPlayer(string.Empty);

					long previousVal  = player.totalChips;
					previousVal -= controller.playerTurnInfo.m_minChaal;
					player.setTotalChips(previousVal);

					MainApp.m_mainApp.getAppDelegate().sideShow(controller.m_tableId, controller.playerTurnInfo.m_minChaal);

					float afterAnimTime = gameui.getTeenPattiTable().playMyBet(controller.playerTurnInfo.m_minChaal, Structs.PLAYER_LAST_BET.SIDE_SHOW);

					controller.setNextTime((long)afterAnimTime);

					gameui.hideTurnMenu();

				}else
                { 
					DialogManager dgMngr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
                    if(isDiamondTag){
                        dgMngr.convertDiamondDialogue.SetActive(true);
                    }else{
                        dgMngr.buyChipsDialogue.GetComponent<BuyChipsDialogue>().showDialogue("You don't have sufficient chips to play your turn");
                    }

                }
			}
		}

		/// <summary>
		/// Replies through the stored controller.sideInfo, passing its toPlayer before its
		/// fromPlayer. The accept/deny buttons are hidden even when sideInfo is null and no reply
		/// is sent.
		/// </summary>
		public void OnSideShowAcceptBtnClick() {
			TeenPattiViewController controller = TeenPattiViewController.getInstance();
            if (controller.sideInfo != null){
				MainApp.m_mainApp.getAppDelegate().sideShowReply(controller.sideInfo.tableId, controller.sideInfo.toPlayer, controller.sideInfo.fromPlayer, true);
			}
			removeSideShowRequestMenu();
		}

		/// <summary>
		/// Same as accept, but with false as the reply flag.
		/// </summary>
		public void OnSideShowDenyBtnClick() {
			TeenPattiViewController controller = TeenPattiViewController.getInstance();
            if (controller.sideInfo != null){
				MainApp.m_mainApp.getAppDelegate().sideShowReply(controller.sideInfo.tableId, controller.sideInfo.toPlayer, controller.sideInfo.fromPlayer, false);
			}
			removeSideShowRequestMenu();
		}

		/// <summary>
		/// Waits 0.15 s, plays the object's TweenPosition in reverse, then deactivates the object
		/// after the tween's duration. For example, a 0.3 s tween hides it after 0.45 s.
		/// </summary>
		public void animateButtonPositionReverse(GameObject go) {
			StartCoroutine(animateButtonReverseAndDisable(go));
		}

		IEnumerator animateButtonReverseAndDisable(GameObject go) {
			yield return new WaitForSeconds(0.15f);
			TweenPosition tp  = go.GetComponent<TweenPosition>();
			tp.PlayReverse();
			yield return new WaitForSeconds(tp.duration);
			go.SetActive(false);
		}

		/// <summary>
		/// Hides the see button, sends seeCards with an empty string and disables the blind button.
		/// The card-see animation is looked up with the absolute getMyIndex(), not the relative
		/// index.
		/// </summary>
		public void OnSeeBtnClick() {
            AudioManager.INSTANCE.playBtnTapAudio();
			seeBtn.SetActive(false);
			MainApp.m_mainApp.getAppDelegate().seeCards(string.Empty);
			TeenPattiViewController controller = TeenPattiViewController.getInstance();
			controller.gameUi.disableBlindButton();

			controller.gameUi.getTeenPattiTable().get3DPlayerAtIndex(controller.getMyIndex()).startCardSeeAnim();
		}

		public void removeSideShowRequestMenu() {
			sideShowAccept.SetActive(false);
			sideShowDeny.SetActive(false);
		}

		/// <summary>
		/// Unlike the other bet handlers, this one lowers the total before the stack animation, so
		/// the animation receives the reduced total. A shortage shows an alert through the app
		/// delegate instead of the dialog manager.
		/// </summary>
		public void challBtnClicked() {
			TeenPattiViewController controller = TeenPattiViewController.getInstance();
			TeenPattiGameUi gameui 			   = controller.gameUi;
			TeenPattiPlayer selfPlayer 		   = gameui.getTeenPattiTable().getMyPlayer();
            if (selfPlayer != null){
                if (selfPlayer.totalChips >= controller.getMyChaalValue()){
					long previousValue = selfPlayer.totalChips;

					previousValue -= controller.getMyChaalValue();

					selfPlayer.setTotalChips(previousValue);
					gameui.getTeenPattiTable().animatePlayerChipsStack(Util.getRelativeIndex(controller.getMyIndex()), selfPlayer.getTotalChips(), controller.getMyChaalValue(), controller.m_bootValue);
					MainApp.m_mainApp.getAppDelegate().setBet(controller.m_tableId, controller.getMyChaalValue(), false, null);
					float afterAnimTime = gameui.getTeenPattiTable().playMyBet(controller.getMyChaalValue(), Structs.PLAYER_LAST_BET.CHAAL);

					controller.setNextTime((long)afterAnimTime);

					gameui.hideTurnMenu();
				}else{
					MainApp.m_mainApp.getAppDelegate().showGetChipsAlertWithMessage("You don't have sufficient chips. Buy chips ?");
				}
			}
		}

		/// <summary>
		/// Shows CHAAL with the Chaal-Raise icon once the player has seen their cards; a missing
		/// player or unseen cards shows BLIND. The amount shown is the value OnBlindBtnClick would
		/// send.
		/// </summary>
		public void updateBlindChaalBtn() {
			TeenPattiViewController controller = TeenPattiViewController.getInstance();
			TeenPattiGameUi gameui = controller.gameUi;
			TeenPattiPlayer player = gameui.getTeenPattiTable().getMyPlayer();
            if (player != null && player.getSeenCards())
            {
				blind.transform.Find("Label").GetComponent<UILabel>().text = Const.CHAAL;
				blind.transform.Find("Icon").GetComponent<UISprite>().spriteName = "Chaal-Raise";
			}else
            {
				blind.transform.Find("Label").gameObject.GetComponent<UILabel>().text = Const.BLIND;
				blind.transform.Find("Icon").GetComponent<UISprite>().spriteName = "Blind-Raise";
			}
			blind.transform.Find("LblMoney").GetComponent<UILabel>().text = NumberFormatter.FormatNumber(controller.getMyChaalValue());
		}

		/// <summary>
		/// The amount shown is chaal plus m_incChaal, the same sum OnRaiseBtnClick sends. For
		/// example, 100 + 50 shows 150.
		/// </summary>
		public void updateRaiseBtn() {
			TeenPattiViewController controller = TeenPattiViewController.getInstance();
			TeenPattiGameUi gameui = controller.gameUi;
			TeenPattiPlayer player = gameui.getTeenPattiTable().getMyPlayer();
            if (player != null && player.getSeenCards())
            {
				raiseBtn.transform.Find("Icon").GetComponent<UISprite>().spriteName = "Chaal-Raise";
			}else
            {
				raiseBtn.transform.Find("Icon").GetComponent<UISprite>().spriteName = "Blind-Raise";
			}
			raiseBtn.transform.Find("LblMoney").GetComponent<UILabel>().text = NumberFormatter.FormatNumber(controller.getMyChaalValue() + controller.playerTurnInfo.m_incChaal);
		}

		public void animateRightBG(GameObject BG)
		{
			StartCoroutine(animateRightBGFwd(BG));		
		}

		/// <summary>
		/// Stops any disableIcons run started by name both before and after the 0.03 s wait, so a
		/// pending hide cannot switch the icons off while the panel opens.
		/// </summary>
		IEnumerator animateRightBGFwd(GameObject BG){
			StopCoroutine("disableIcons");
			yield return new WaitForSeconds(0.03f);
			StopCoroutine("disableIcons");
			show.transform.Find("Icon").gameObject.SetActive(true);
			raiseBtn.transform.Find("Icon").gameObject.SetActive(true);
			sideShow.transform.Find("Icon").gameObject.SetActive(true);
			Vector3 pos 	   = BG.transform.localPosition;

			// A new TweenPosition is added for each animation. It is destroyed on finish by
			// RemoveTweenPosFromRightBG, which EventDelegate looks up by its name string, so that
			// method must stay public and keep its name.
			TweenPosition tweenPosAnim     = BG.AddComponent<TweenPosition>();
			float btnSize = BG.GetComponent<UISprite>().localSize.x/2;
			// The right panel opens from MARGIN_BG minus half its width to MARGIN_BG plus half its
			// width.
			tweenPosAnim.from = new Vector3(-btnSize + MARGIN_BG,pos.y,pos.z);
			tweenPosAnim.to = new Vector3(MARGIN_BG + btnSize ,pos.y,pos.z);
			
			tweenPosAnim.duration = 0.3f;
			tweenPosAnim.animationCurve = AnimationCurve.EaseInOut(0,0,1,1);
			EventDelegate eventDelegate = new EventDelegate(this, "RemoveTweenPosFromRightBG");
			tweenPosAnim.onFinished.Add(eventDelegate);
			tweenPosAnim.enabled = true;
			tweenPosAnim.PlayForward();
		}

		public void animateLeftBG(GameObject BG){
			StartCoroutine(animateLeftBGfwd(BG));
		}

		IEnumerator animateLeftBGfwd(GameObject BG){
			StopCoroutine("disableIcons");
			yield return new WaitForSeconds(0.03f);
			StopCoroutine("disableIcons");
			blind.transform.Find("Icon").gameObject.SetActive(true);
			pack.transform.Find("Icon").gameObject.SetActive(true);
			Vector3 pos 	   = BG.transform.localPosition;

			TweenPosition tweenPosAnim     = BG.AddComponent<TweenPosition>();
			// The left panel moves the opposite way. For example, a width of 300 goes from 20 to
			// -280.
			tweenPosAnim.from  = new Vector3(BG.GetComponent<UISprite>().localSize.x/2 - MARGIN_BG,pos.y,pos.z);
			tweenPosAnim.to = new Vector3(-MARGIN_BG - BG.GetComponent<UISprite>().localSize.x/2,pos.y,pos.z);

			tweenPosAnim.duration = 0.3f;
			tweenPosAnim.animationCurve = AnimationCurve.EaseInOut(0,0,1,1);
			EventDelegate eventDelegate = new EventDelegate(this, "RemoveTweenPosFromLeftBG");
			tweenPosAnim.onFinished.Add(eventDelegate);
			tweenPosAnim.enabled = true;
			tweenPosAnim.PlayForward();
		}

		/// <summary>
		/// Returns false without animating when the panel is already within 1 unit of its closed x
		/// (MARGIN_BG minus half its width). Otherwise it tweens from the fixed open x to the
		/// closed x and returns true.
		/// </summary>
		public bool animateRightBGReverse(GameObject BG){
			Vector3 pos 	   = BG.transform.localPosition;
			float btnSize = BG.GetComponent<UISprite>().localSize.x/2;

			if(Mathf.Abs(pos.x - (-btnSize + MARGIN_BG)) <= 1){
				return false;
			}
			TweenPosition tweenPosAnim     = BG.AddComponent<TweenPosition>();
			tweenPosAnim.to = new Vector3(-btnSize + MARGIN_BG,pos.y,pos.z);
			tweenPosAnim.from = new Vector3(MARGIN_BG + btnSize ,pos.y,pos.z);


			tweenPosAnim.duration = 0.3f;
			tweenPosAnim.animationCurve = AnimationCurve.EaseInOut(0,0,1,1);
			EventDelegate eventDelegate = new EventDelegate(this, "RemoveTweenPosFromRightBG");
			tweenPosAnim.onFinished.Add(eventDelegate);
			tweenPosAnim.enabled = true;
			tweenPosAnim.PlayForward();
			return true;
		}

		/// <summary>
		/// The 0.3 s wait matches the panel tween duration, and then all five button icons are
		/// hidden.
		/// </summary>
		IEnumerator disableIcons(){
			yield return new WaitForSeconds(0.3f);

			blind.transform.Find("Icon").gameObject.SetActive(false);
			pack.transform.Find("Icon").gameObject.SetActive(false);
			show.transform.Find("Icon").gameObject.SetActive(false);
			raiseBtn.transform.Find("Icon").gameObject.SetActive(false);
			sideShow.transform.Find("Icon").gameObject.SetActive(false);
		}


		/// <summary>
		/// Mirror of animateRightBGReverse. The closed x is half the width minus MARGIN_BG, and the
		/// tween starts from the open x of -MARGIN_BG minus half the width.
		/// </summary>
		public bool animateLeftBGReverse(GameObject BG){
			Vector3 pos 	   = BG.transform.localPosition;
			float btnSize = BG.GetComponent<UISprite>().localSize.x/2;

			if(Mathf.Abs(pos.x - (btnSize - MARGIN_BG)) <= 1){
				return false;
			}
			TweenPosition tweenPosAnim     = BG.AddComponent<TweenPosition>();
			tweenPosAnim.to = new Vector3(btnSize - MARGIN_BG,pos.y,pos.z);
			tweenPosAnim.from = new Vector3(-MARGIN_BG - btnSize,pos.y,pos.z);
			tweenPosAnim.duration = 0.3f;
			tweenPosAnim.animationCurve = AnimationCurve.EaseInOut(0,0,1,1);
			EventDelegate eventDelegate = new EventDelegate(this, "RemoveTweenPosFromLeftBG");
			tweenPosAnim.onFinished.Add(eventDelegate);
			tweenPosAnim.enabled = true;
			tweenPosAnim.PlayForward();
			return true;

		}
		


		/// <summary>
		/// Shows the six-card list and fills it only when controller.prefabeMenuButtons is set;
		/// otherwise the list is hidden if it is active.
		/// </summary>
		public void setSixCars(List<string> cards)
		{
			TeenPattiViewController controller = TeenPattiViewController.getInstance();
			if(controller.prefabeMenuButtons!=null) {
				sixCardParent.SetActive(true);

				sixCardParent.GetComponent<SixCardList>().setSixCardIndex(cards);
			}
			else {
				if(sixCardParent.activeSelf) {
					sixCardParent.SetActive(false);
				}
			}
		}
        
        
        /// <summary>
        /// Called by name from a tween's onFinished. It destroys the first TweenPosition on
        /// bg_left, and Unity applies Destroy at the end of the frame.
        /// </summary>
        public void RemoveTweenPosFromLeftBG()
		{
			Destroy(bg_left.GetComponent<TweenPosition>());
		}
        
        /// <summary>
        /// Right-panel counterpart of RemoveTweenPosFromLeftBG, also referenced by name.
        /// </summary>
        public void RemoveTweenPosFromRightBG()
		{
			Destroy(bg_right.GetComponent<TweenPosition>());
		}
	}
}
