/*
 * Drives the 3D card table's visuals: seat states, card dealing, chips moving into the pot, the
 * pot counter, dealer and trophy icons, gifts, tips and winner display. A dictionary maps seat
 * numbers from 1 to m_maxPlayers to TeenPatti3DPlayer components found in the scene by seat tag.
 * awake and reAwake fill it through add3DPlayers, which runs createSprites and then
 * setPlayerSprites. Most methods loop over that range or look up a seated player by bare JID
 * string, and they index the dictionary directly, so every seat in the range must be present. The
 * pot total lives in controller.m_moneyInPot, and coroutines are started on the controller because
 * this class has no MonoBehaviour base.
 */
using System.Collections;
using System.Collections.Generic;
using CardsFramework;
using libjingleCSharp.Source.XMPP;
using Analytics;
using TeenPatti.Game;
using TeenPatti.NetworkInterface;
using TeenPatti.Utils;
using UnityEngine;
using TeenPatti.Data;
using TeenPatti.Structs;

namespace TeenPatti.UiScripts
{
	/// <summary>
	/// Plain class with no Unity base class; its lifecycle methods (awake, reAwake, Update) run
	/// only when another object calls them.
	/// </summary>
	public class TeenPatti3DTable
	{
		/// <summary>
		/// Five reusable chip stacks that fly from a seat to the pot, one per relative seat,
		/// indexed by relative index minus one.
		/// </summary>
		private GameObject[] chipsStack = new GameObject[5];
		/// <summary>
		/// Runs while the object is being constructed, so the pot position object must already
		/// exist in the scene when this table is created.
		/// </summary>
		private readonly Vector3 chipsPotPos = GameObject.Find (Const.GO_CHIPS_POS_POT).transform.position;
		
		/// <summary>
		/// Seat number to seat component; keys run from 1 and are filled by createSprites or
		/// replaced by OnSitSpriteClick.
		/// </summary>
		private Dictionary<int, TeenPatti3DPlayer> teenPatti3dPlayers;
		
		/// <summary>
		/// Seat component of the local user, or null while the user is not seated;
		/// redrawTableSprite and removePlayerSpriteAtIndex clear it.
		/// </summary>
		private TeenPatti3DPlayer myPlayer;
		private TeenPattiViewController controller;
		private GameObject potChips;
		private Transform playerCardPosParent;
		private Transform PlayerCardParent;
		private Transform dealerIconPosParent;
		private Transform dealerIconParent;
		private DialogManager dialogMgr;
		/// <summary>
		/// Counts cards dealt since the last full pass around the table; animateCardToPlayer resets
		/// it to zero when it reaches the game's player count.
		/// </summary>
		private int cardDistributionCount;
		
		public TeenPatti3DTable ()
		{
		}
		public void awake ()
		{
			// The dictionary must exist before add3DPlayers, which fills it.
			teenPatti3dPlayers = new Dictionary<int, TeenPatti3DPlayer> ();
			
			controller = TeenPattiViewController.getInstance ();
			// These parents are used by setPlayerSprites (through add3DPlayers below), so they are
			// looked up first.
			playerCardPosParent = GameObject.Find (Const.GO_PLAYER_CARDS_POS).transform;
			PlayerCardParent = GameObject.Find (Const.GO_PLAYER_CARDS).transform;
			dealerIconParent = GameObject.Find (Const.GO_DEALER_ICON).transform;
			dealerIconPosParent = GameObject.Find (Const.GO_DEALER_ICON_POS).transform;
			add3DPlayers ();
			// Shows whatever pot the controller already holds; a pot of zero or less only clears
			// the pot text.
			updatePotMoneyChips (controller.m_moneyInPot);
			// One prefab is used both for the five flying stacks and for the pot stack, so each
			// has the same five denomination children that movePlayerChipsToPot indexes by
			// position.
			GameObject partialChipsStack = Resources.Load ("FiveChipsStack") as GameObject;
			for (int i = 0; i < 5; i++) {
				this.chipsStack [i] = GameObject.Instantiate (partialChipsStack);
				this.chipsStack [i].name = "TranslatingChips" + i;
				this.chipsStack [i].SetActive (false);
			}

			this.potChips = GameObject.Instantiate (partialChipsStack);
			potChips.transform.localPosition = chipsPotPos;

			dialogMgr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();

			this.cardDistributionCount = 0;
			// The credit limit button is only switched on here and only for the "group_public"
			// table type; other types leave it as it is.
			if (controller.TableType.Equals ( "group_public") ) {
				dialogMgr.useCreditLimitBtn.SetActive (true);
			} 
		}
		/// <summary>
		/// Rebuilds the table for a fresh session: resets the menu animation, hides winner effects
		/// on seated players, clears any six card list, blanks the round count, then empties and
		/// repopulates the seat dictionary.
		/// </summary>
		public void reAwake ()
		{
			controller = TeenPattiViewController.getInstance ();
			GameObject menuButtons = controller.prefabeMenuButtons;
			menuButtons.GetComponent<TurnMenuController>().animateButton();
			this.potChips.name = "PotChips";
			dialogMgr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
			
			// Runs before the dictionary is cleared, since it still needs the old seated players
			// to hide their winning animation.
			for (int i = 1; i <= controller.m_maxPlayers; i++)
			{
				TeenPatti3DPlayer player3D = teenPatti3dPlayers[i];
				if (player3D.state == SEAT_STATE.STATE_PLAYER_SEATED)
				{
					TeenPatti3DPlayer player = player3D ;
					player.hideWinningAnimation () ;
				}
			}
			
			TeenPatti3DPlayer player3d = myPlayer;
			TurnMenuController turnMenuController = TeenPattiViewController.getInstance().prefabeMenuButtons.GetComponent<TurnMenuController>();
			
			if(player3d != null)
			{
				if (turnMenuController.sixCardParent.activeInHierarchy) {
					turnMenuController.sixCardParent.GetComponent<SixCardList> ().deleteAllSixcards();
				}
			}
			
			// Two empty strings clear the round counter label before the seats are rebuilt.
			dialogMgr.setRoundCount(string.Empty, string.Empty);
			this.teenPatti3dPlayers.Clear();
			
			if (dialogMgr.dialogTournamentLeaderBoard.activeSelf)
			{
				dialogMgr.dialogTournamentLeaderBoard.SetActive(false);
			}		
			add3DPlayers () ;
			
			// Dealing starts counting from zero again after the seats are rebuilt.
			this.cardDistributionCount = 0;
		}		
		/// <summary>
		/// Safe lookup: a missing key or a null entry yields null, which the `is` test also filters
		/// out.
		/// </summary>
		public TeenPatti3DPlayer get3DPlayerAtIndex (int index)
		{
			if (teenPatti3dPlayers.ContainsKey (index) && teenPatti3dPlayers[index] is TeenPatti3DPlayer) {
				return teenPatti3dPlayers[index] ;
			}
			return null ;
		}		
		public void Update ()
		{
		}		
		/// <summary>
		/// Finds the seated player whose FriendId equals the avatar data id, stores the new image
		/// on its contact and refreshes the seat; unknown ids are ignored.
		/// </summary>
		public void updatePlayerAvtarImages (PlayerAvatarData avtarData)
		{
			TeenPattiPlayer player = getPlayerForFbId (avtarData.id);
			if (player != null)
			{
				player.contact.AvatarImage = avtarData.image ;
				TeenPatti3DPlayer playerSpirte = this.getPlayerSpriteForPlayer(player);
				
				if (playerSpirte != null)
				{
					playerSpirte.updateAvtarImage();
				}
			}
		}		
		/// <summary>
		/// Starts the animation on every child of the pot stack, all five denomination slots
		/// included.
		/// </summary>
		public void animatePotChipsStack () 
		{
			Transform chipsTransforms = potChips.transform;
			for (int childCount = 0; childCount < chipsTransforms.childCount; ++childCount) {
				chipsTransforms.GetChild (childCount).GetComponent<Chips> ().startAnim ();
			}
		}
		public void HidePotChips(){
			this.potChips.GetComponent<ChipAnimController>().HideAllChips(this.potChips);
		}
		/// <summary>
		/// Looks up the player stack by name each call; the loop starts at child 1, so child 0 is
		/// not animated. A missing stack just returns.
		/// </summary>
		public void animatePlayerChipsStack (int index)
		{
			GameObject chipsStack = GameObject.Find(Const.GO_PLAYER_CHIPS_STACK + index);
			if (chipsStack == null) {
				return;
			}
			Transform chipsTransforms = chipsStack.transform;
			
			for (int childCount = 1; childCount < chipsTransforms.childCount; ++childCount) {
				chipsTransforms.GetChild (childCount).GetComponent<Chips>().startAnim ();
			}		
		}		
		/// <summary>
		/// Turns the three money amounts into five-slot denomination counts: the stack the player
		/// had, the part going to the pot, and what is left. Example with boot 20, total 1000,
		/// chaal 200: before {0,0,1,4,10}, to pot {0,0,0,1,10}, rest {0,0,1,3,10}. The index passed
		/// in is a relative seat index.
		/// </summary>
		public void animatePlayerChipsStack (int index, long totalChips, int chaalValue,int bootValue)
		{
			int[] stackBefore = getStack (totalChips,bootValue);
			int[] stackToPot = getStack (chaalValue,bootValue);
			int[] stackRest = getStack (totalChips - chaalValue,bootValue);
			this.movePlayerChipsToPot (index, stackBefore, stackRest, stackToPot);
		}

		/// <summary>
		/// Splits an amount into counts of chips worth 500, 50, 25 and 5 boots, plus a last slot
		/// counting half boots. Example with boot 20 and 1000 chips: 500s = 999/10000 = 0, 50s =
		/// 999/1000 = 0, 25s = 999/500 = 1 leaving 500, 5s = 499/100 = 4 leaving 100, last slot =
		/// 100*2/20 = 10.
		/// </summary>
		public static int[] getStack (long chips,int bootValue)
		{
			// A boot of zero would divide by zero below, so 20 is used instead.
			if (bootValue == 0) {
				bootValue=20;
			}
			// The cast applies to (chips - 1) before the division. The minus one makes an exact
			// multiple fall through to smaller chips: with boot 20 and 500 chips, the 25 slot gets
			// 499/500 = 0, and the amount becomes 4 fives and 10 half boots. For 0 chips, (-1)/x
			// truncates to 0, so every slot stays 0.
			int fiveHundreds = (int)(chips - 1)/(bootValue * 500);
			chips -= fiveHundreds * bootValue * 500;

			int fifties = (int)(chips - 1)/(bootValue * 50);
			chips -= fifties * bootValue * 50;

			int twentyfives = (int)(chips - 1)/(bootValue * 25);
			chips -= twentyfives * bootValue * 25;

			int five = (int)(chips - 1)/(bootValue * 5);
			chips -= five * bootValue * 5;
			
			// Whatever is left after the 5 boot chips becomes half-boot units; this is the only
			// step without the minus one, so an exact remainder is counted here.
			int ones = (int)chips *2/bootValue;

			int[] stack = new int[] {fiveHundreds,fifties,twentyfives,five,ones};
			return stack;
		}
		
		/// <summary>
		/// index is the relative seat (1 to 5). chipsTransforms is that seat's resting chip stack
		/// found by absolute index, and chipstack is the reusable flying stack for the seat.
		/// fromStack is not read here.
		/// </summary>
		private void movePlayerChipsToPot (int index, int[] fromStack, int[] toStack,int[] challStack)
		{
			Transform chipsTransforms = GameObject.Find (Const.GO_CHIPS).transform.Find(Const.GO_PLAYER_CHIPS_STACK + Util.getAbsoluteIndex(index));
			
			GameObject chipstack = chipsStack[index-1]; 
			chipstack.transform.localPosition = Vector3.zero;
			// Each chips moving to it's position
			TweenPosition chipTween;
			// Each loop step reassigns chip, so this first child only matters when challStack is
			// empty.
			Transform chip = chipstack.transform.GetChild(0);
			chipstack.transform.localPosition = Vector3.zero;
			
			// Read before the caller raises the pot, so the pot stack given to translateAnim
			// reflects the pot before this bet. In playChaalForPlayer and OnStartInitialBet,
			// IncreasePotMoney runs only after this method.
			int[] stackPot = getStack(this.controller.m_moneyInPot,this.controller.m_bootValue);
			// Walks the five denomination slots by position: flying child i, resting child i and
			// pot child i must line up, so all three stacks need at least five children.
			for (int i = 0; i <challStack.Length; ++i) {

				chip = chipstack.transform.GetChild(i);
				chip.GetComponent<Chips> ().enableAnimation = false;
				chip.GetComponent<Chips> ().activatedChips = challStack[i];
				
				// Starts the flying chip where the matching resting chip sits, adding the parent
				// stack offset because the two stacks have different parents.
				chip.localPosition = chipsTransforms.GetChild (i).localPosition + chipsTransforms.localPosition;
				
				
				// Only slots that carry chips get a tween; a count of zero keeps its chip at the
				// seat position with no movement.
				if (challStack [i] > 0) {

					// A new TweenPosition is added on every bet, so repeated bets leave several
					// tweens on the same child.
					chipTween = chip.gameObject.AddComponent<TweenPosition> ();
					chipTween.from = chip.localPosition;
					chipTween.to = this.potChips.transform.GetChild (i).localPosition + this.potChips.transform.localPosition;
					chipTween.animationCurve = AnimationCurve.EaseInOut (0, 0, 1, 1);
					
					chipTween.duration = 2;
				}
				// chip is reused to mean the seat's resting chip; it is rebuilt with the remaining
				// count so the seat shows what is left after the bet.
				chip = chipsTransforms.GetChild(i);
				chip.GetComponent<Chips> ().enableAnimation = true;
				chip.GetComponent<Chips>().initPlayerChips(toStack[i]);

			} 

			this.chipsStack [index - 1].SetActive (true);
			// Shows the flying stack and moves it to the pot over 1.7 seconds, while the per-chip
			// tweens above use 2 seconds.
			this.chipsStack [index - 1].GetComponent<ChipAnimController> ().translateAnim (1.7f, this.potChips,stackPot);
			
		}
		/// <summary>
		/// Matches seated players only, comparing contacts with BareEquals on FriendJid; null input
		/// or no match returns null.
		/// </summary>
		public TeenPatti3DPlayer getPlayerSpriteForPlayer (TeenPattiPlayer player)
		{
			var foundPlayer = (TeenPatti3DPlayer)null;
			 
			if(player == null){
				 return foundPlayer;
			}
			var no_of_players = TeenPattiViewController.getInstance().m_maxPlayers;
			for (int i = 1; i <= no_of_players; i++)
			{
				TeenPatti3DPlayer player3D = this.teenPatti3dPlayers[i] ;
				if (player3D.state == SEAT_STATE.STATE_PLAYER_SEATED)
				{
					TeenPatti3DPlayer playerSpt = player3D ;
					if (playerSpt.Player.contact.FriendJid.BareEquals(player.contact.FriendJid))
					{
						foundPlayer = playerSpt ;
						break ;
					}
				}                                
			}
	
			return foundPlayer ;
		}
		/// <summary>
		/// Compares the contact's FriendId, not the JID, with Id and returns the game player rather
		/// than the seat component.
		/// </summary>
		public TeenPattiPlayer getPlayerForFbId (string Id)
		{
			var foundPlayer = (TeenPattiPlayer)null;

			var no_of_players = TeenPattiViewController.getInstance().m_maxPlayers;
			for (int i = 1; i <= no_of_players; i++)
			{
				TeenPatti3DPlayer player3D = this.teenPatti3dPlayers[i] ;
				if (player3D.state == SEAT_STATE.STATE_PLAYER_SEATED)
				{
					TeenPatti3DPlayer playerSpt = player3D ;
					TeenPattiPlayer p = playerSpt.Player ;
					var fr = p == null ? null : p.contact;
					if (fr != null && fr.FriendId != null && fr.FriendId.Equals(Id))
					{
						foundPlayer = p ;
						break ;
					}
				}                                
			}
			return foundPlayer ;
		}
		/// <summary>
		/// Compares with the bare JID of the signed-in user; if that user has no JID, nobody counts
		/// as the local player.
		/// </summary>
		private bool isItMe (Friend contact)
		{
			if (MainApp.m_mainApp.CurrentUser.FriendJid != null) {
				return MainApp.m_mainApp.CurrentUser.FriendJid.BareEquals (contact.FriendJid);
			} else {
				return false ;
			}
		}
		private void init3dPlayer (TeenPatti3DPlayer player3d, TeenPattiPlayer player, int index, SEAT_STATE state)
		{
			init3dPlayer (player3d, player, index, state, false);
		}
		/// <summary>
		/// Sets the player and the seat number before initSeat, so the seat can read both while it
		/// sets itself up for the given state. removePlayer is forwarded unchanged; the
		/// four-argument overload passes false.
		/// </summary>
		private void init3dPlayer (TeenPatti3DPlayer player3d, TeenPattiPlayer player, int index, SEAT_STATE state, bool removePlayer)
		{
			player3d.Player = player ;
			player3d.Index = index;
			player3d.initSeat (state, removePlayer) ;
		}
		/// <summary>
		/// For each seat from 1 to m_maxPlayers, picks the seat component tagged with that number
		/// and chooses its state. A player at the seat makes it seated (and myPlayer if it is the
		/// local user). An empty seat becomes TOURNAY in tournaments, SIT_HERE when the local user
		/// has no seat, and otherwise VIP_TABLE or INVITE_FRIEND depending on the table.
		/// </summary>
		public void createSprites ()
		{
			bool onSeating = false ;
			var controller = TeenPattiViewController.getInstance ();
			
			// Decided once before the loop: a positive index from the controller means the local
			// user already occupies a seat.
			if (controller.getMyIndex () > 0) {
				onSeating = true ;
			} 
			
			bool isTournament = false ;
			if (Util.IsTournament() || Util.Is6PattiTournament()) {
				isTournament = true ;
			}
			var no_of_players = controller.m_maxPlayers ;
			for (int index = 1; index <= no_of_players; index++) {
				TeenPattiPlayer player = MainApp.m_mainApp.getAppDelegate ().getGamePlayerAtIndex (index, false) ;
				TeenPatti3DPlayer playerSprite = default(TeenPatti3DPlayer);
				
				if (player != null) {
					// The seat keeps its own copy of the player from the app delegate.
					player = player.copy () ;
					TeenPatti3DPlayer player3d = null ;
					if (this.isItMe(player.contact)) {
						player3d = Util.GetComponentByTag<TeenPatti3DPlayer>(Const.TAG_SEAT_ + index);
						player3d.isMe = true ;
						this.myPlayer = player3d ;
					} else {
						player3d = Util.GetComponentByTag<TeenPatti3DPlayer>(Const.TAG_SEAT_ + index);
						player3d.isMe = false ;
					}
					this.init3dPlayer (player3d, player, index, SEAT_STATE.STATE_PLAYER_SEATED);
					playerSprite = player3d ;
				} else {
					TeenPatti3DPlayer player3d = Util.GetComponentByTag<TeenPatti3DPlayer>(Const.TAG_SEAT_ + index) ;
					if (isTournament) {
						this.init3dPlayer (player3d, null, index, SEAT_STATE.STATE_TOURNAY) ;
						playerSprite = player3d ;
					} else if (!onSeating) {
						this.init3dPlayer (player3d, null, index, SEAT_STATE.STATE_SIT_HERE) ;

						playerSprite = player3d ;
					} else {
						if (!Util.IsVipTable()) {
							this.init3dPlayer (player3d, null, index, SEAT_STATE.STATE_INVITE_FRIEND) ;
						} else {
							this.init3dPlayer (player3d, null, index, SEAT_STATE.STATE_VIP_TABLE) ;
						}
						playerSprite = player3d ;
					}
				}				
				// Every seat number in range gets an entry, seated or not, which the many direct
				// dictionary lookups elsewhere rely on.
				this.teenPatti3dPlayers[index] = playerSprite ;
			}
		}
		/// <summary>
		/// Seat states must exist before setPlayerSprites, which positions the seats and reads
		/// their state, leader and dealer flags.
		/// </summary>
		public void add3DPlayers ()
		{
			this.createSprites () ;
			this.setPlayerSprites () ;
		}
		/// <summary>
		/// Clears the trophy from every seat first, so at most one seat shows it; a null or empty
		/// id only clears.
		/// </summary>
		public void setTrouphyForPlayerSpriteWithPlayerId (string playerId)
		{
			this.hideTrouphyForAllPlayers();
			if(playerId!=null && playerId!="")
			{
				TeenPatti3DPlayer player = this.getPlayerSpriteForPlayerId (playerId);
				if (player != null) {
					player.showTrophy ();
				}
			}
		}
		private void hideTrouphyForAllPlayers(){
			var no_of_players = TeenPattiViewController.getInstance().m_maxPlayers ;
			for (int index = 1; index <= no_of_players; index++) {
				TeenPatti3DPlayer player = this.teenPatti3dPlayers[index] ;
				player.hideTrophy() ;
			}
		}
		
		
		/// <summary>
		/// Marks the seated player whose bare JID string equals playerId as dealer and hides the
		/// dealer icon on every other seat. It reads Player.contact.FriendJid of each seated player
		/// without a null check.
		/// </summary>
		public void setDealerForPlayerSpriteWithPlayerId (string playerId)
		{
			for (int i = 1; i <= this.controller.m_maxPlayers; i++)
			{
				TeenPatti3DPlayer player = this.teenPatti3dPlayers[i] ;
				if (player.state == SEAT_STATE.STATE_PLAYER_SEATED && player.Player.contact.FriendJid.BareJid.Str().Equals (playerId))
				{
					player.setDealer ();
				}
				else
				{                                    
					player.hideDealer() ;
				}
			}
		}
		
		/// <summary>
		/// Same matching as setDealerForPlayerSpriteWithPlayerId, but calls showDealer on the
		/// match.
		/// </summary>
		public void showDealerForPlayerSpriteWithPlayerId (string playerId)
		{
			for (int i = 1; i <= this.controller.m_maxPlayers; i++)
			{
				TeenPatti3DPlayer player = this.teenPatti3dPlayers[i] ;
				if (player.state == SEAT_STATE.STATE_PLAYER_SEATED && player.Player.contact.FriendJid.BareJid.Str().Equals (playerId))
				{
					player.showDealer ();
				}
				else
				{                                    
					player.hideDealer() ;
				}
			}
		}
		
		/// <summary>
		/// Main lookup by id used across this class: compares the bare JID string exactly
		/// (CompareTo equals 0) against seated players with a contact and JID. Null or empty ids
		/// and no match return null.
		/// </summary>
		public TeenPatti3DPlayer getPlayerSpriteForPlayerId (string playerId)
		{
			var foundPlayer = (TeenPatti3DPlayer)null;
			if(string.IsNullOrEmpty(playerId)){
				return foundPlayer;
			}
			 
			var controller = TeenPattiViewController.getInstance ();
			var no_of_players = controller.m_maxPlayers ;
			for (int i = 1; i <= no_of_players; i++) 
			{
				TeenPatti3DPlayer player = this.teenPatti3dPlayers[i] ;
				if (player.state == SEAT_STATE.STATE_PLAYER_SEATED)
				{
					
					TeenPattiPlayer p = player.Player ;
					var fr = p == null ? null : p.contact;
					if (fr!=null && fr.FriendJid != null && fr.FriendJid.BareJid.Str().CompareTo(playerId) == 0)
					{
						
						foundPlayer = player ;
						break ;
					}
				}
			}			
			return foundPlayer ;
		}
		
		/// <summary>
		/// A positive played bet is a chaal: it updates the money, shows any dealer loan, flies
		/// chips from the player's stack, plays the bet and raises the pot. A bet of zero with card
		/// data shows those cards. Anything else marks the player as packed at half transparency.
		/// Unknown JIDs are ignored.
		/// </summary>
		public void playChaalForPlayer (TeenPattiBetInfoStruct betInfo,EVENT_TYPE eventType)
		{
			string playerJid = betInfo.m_playerJid;
			
			TeenPatti3DPlayer playerSprite ;
			playerSprite = this.getPlayerSpriteForPlayerId (playerJid);
			
			if (playerSprite != null)
			{
				// Convert.ToInt32 throws on values outside the int range, so bets must fit in an
				// int.
				int chaalValue = System.Convert.ToInt32(betInfo.m_playedBet);
				
				if(chaalValue>0)
				{
					playerSprite.UpdateMoney(chaalValue);
					if(betInfo.m_dealerMoney > 0)
					{
						playDealerChips(betInfo.m_dealerMoney, playerSprite.Player.contact.FriendName);
					}
					
					// The seat's absolute index is converted to relative because
					// movePlayerChipsToPot indexes the flying stacks by relative seat.
					animatePlayerChipsStack(Util.getRelativeIndex(playerSprite.Index), playerSprite.Player.getTotalChips(), chaalValue, controller.m_bootValue );
					playerSprite.playBet(chaalValue,betInfo.m_lastAction);
					this.IncreasePotMoney(chaalValue);
					
					// Holds the next queued table step for ONE_SECOND plus POINT_FIVE_SECOND so
					// the chip animation can play.
					controller.setNextTime (Const.ONE_SECOND + Const.POINT_FIVE_SECOND);
				}				
				else if(betInfo.cardData.Count > 0)
				{
					this.addCardsFromVectorTohand(betInfo.cardData, playerSprite) ;
				}
				else
				{					
					playerSprite.setTransparency(0.5f);
					playerSprite.playerHasPacked();
				}
			}
		}
		
		/// <summary>
		/// Converts numeric card codes into Card objects and replaces the hand with them; an empty
		/// list leaves the current hand untouched.
		/// </summary>
		public void addCardsFromVectorTohand (List<int> cardArray, TeenPatti3DPlayer playerSprite)
		{
			List<Card> cards = new List<Card> (); 
			
			for (int i = 0; i < cardArray.Count; i++) {
				int cardShortCode =  cardArray[i] ;
				Card card = new Card(cardShortCode);
				cards.Add(card) ;
			}
			
			if (cards.Count > 0) {
				playerSprite.removeAllCardsFromHandSprite();
				playerSprite.addCardsInHandSpriteForShow (cards) ;
			}
		}
		
		/// <summary>
		/// Adds a face-down card; the player must be seated, since the lookup result is not checked
		/// for null.
		/// </summary>
		public void addCardInHand (string playerId)
		{
			TeenPatti3DPlayer playerSprite = this.getPlayerSpriteForPlayerId (playerId);
			playerSprite.addCardInHandSprite (Card.UNKNOWN);
		}
		
		/// <summary>
		/// Returns how long the caller should wait for the hand removal; the sprite lookup result
		/// is not checked for null.
		/// </summary>
		public float animatePlayerDroppedCards (TeenPattiPlayer player)
		{
			TeenPatti3DPlayer playerSprite = this.getPlayerSpriteForPlayer (player);
			playerSprite.removeAllCardsFromHandSprite ();
			return Const.POINT_FIVE_SECOND ;
		}
		
		/// <summary>
		/// Marks a seated player as having looked at their cards; unknown ids are ignored.
		/// </summary>
		public void playerHasSeenCards (CardInfo info)
		{
			string playerId = info.playerId ;
			
			TeenPatti3DPlayer playerSprite;
			
			playerSprite = this.getPlayerSpriteForPlayerId (playerId);
			if(playerSprite != null)
			{
				playerSprite.playerHasSeenCards();
				playerSprite.setcardseen();
			}
		}
		
		public void animatePlayerTurnRecieved (TeenPattiPlayerTurnStruct turnStruct)
		{
			
		}
		/// <summary>
		/// Same result as getMyPlayerObject: the local user's game player, or null when not seated.
		/// </summary>
		public TeenPattiPlayer getMyPlayer ()
		{
			if (this.myPlayer != null) {
				return this.myPlayer.Player ;
			} else {
				return null ;
			}
		}
		
		/// <summary>
		/// Plays one card dealt from the dealer to a seat. A full pass is reached when the count
		/// equals the game's player count; with 3 players, 9 calls reset the counter after calls 3,
		/// 6 and 9, and each reset queues the dealer's idle animation. Outside 6 Patti tournaments
		/// the card is also revealed on the seat, and the local user's see button appears once
		/// three cards are held.
		/// </summary>
		public void animateCardToPlayer (string playerId)
		{
			TeenPatti3DPlayer player = this.getPlayerSpriteForPlayerId (playerId) ;
			if (player == null) {
				return ;
			}
			
			// Counted before the dealer lookup, so a call that leaves early below still adds to
			// the count.
			this.cardDistributionCount ++;
			
			int index = player.Index;
			
			DistributeCardToPlayer anim = GameObject.Find("Dealer").GetComponent<DistributeCardToPlayer>();
			
			if (anim!=null) 
			{

				AudioManager.INSTANCE.playCardDealAudio();

				// Cards start from the dealer's card stack if it exists, otherwise from the
				// dealer's left palm bone.
				if (GameObject.Find ("Card_Stack_Dealer") == null) {
					anim.SetSourcePosition (GameObject.Find ("Dealer_L_Palm_Bone").transform.position);
				}else{
					anim.SetSourcePosition (GameObject.Find ("Card_Stack_Dealer").transform.position);
				}
				// Card slots are positioned by relative seat, because setPlayerSprites rotates the
				// table around the local user.
				anim.SetDestinationPosition (playerCardPosParent.Find (Const.GO_PLAYER_CARDS_POS + Util.getRelativeIndex(index)).position);			
			
				TeenPattiGame game = TeenPattiGame.getInstance () ;
				// Returning here skips the animation but leaves the card count already raised.
				if (game == null) {
					return ;
				}
			
				// Checked before PlayAnimationAtIndex, and the counter is reset right after, so
				// the next card starts a new pass.
				bool callback = game.getPlayerCount() == this.cardDistributionCount;
			
				anim.PlayAnimationAtIndex (index);
				
				if (callback)
				{
					this.cardDistributionCount = 0 ;
					anim.startQueuedIdleAnim();
				}
				
				anim.startDistribution();
				
				
				//added for six patti
				if(!game.is6PattiTournament ()){
					
					// The local user's card goes into the hand card component; other players get a
					// card on their table card model, found by seat number.
					if (index == this.controller.getMyIndex()) {
						HandCard cardSpt = this.teenPatti3dPlayers[index].handCards.GetComponent<HandCard>();
						this.myPlayer.increaseCardCount();
						if (this.myPlayer.CardsCount() == 3) {
							this.myPlayer.showSeeButtonInHandSprite();
						}
						cardSpt.showCard ();
					} else {
						TableCardController cardmodel = PlayerCardParent.Find(Const.GO_PLAYER_CARDS + index).GetComponent<TableCardController>();
						cardmodel.showCard();
					}
					
				}
			}
		}
		
		public void ShowHandCard(HandCard card)
		{
			card.showCard ();
			
		}
		
		/// <summary>
		/// Winner info is passed straight on to distributeWonAmountWithInfo.
		/// </summary>
		public void winnerInfoReceived (TeenPattiPlayerStruct info)
		{
			this.distributeWonAmountWithInfo (info) ;
		}
		
		/// <summary>
		/// In a 6 Patti tournament a winner only gets the win animations. Otherwise the win amount
		/// leaves the pot, an optional dealer refund leaves it too, and a positive win adds to the
		/// winner's chips. Example: pot 1000, win 800, refund 100 gives 200 and then 100. If the
		/// player is not found, only the pot text is cleared.
		/// </summary>
		public void distributeWonAmountWithInfo (TeenPattiPlayerStruct info)
		{
			string playerId = info.m_playerId;
			
			TeenPatti3DPlayer playerSprite ;
			playerSprite = this.getPlayerSpriteForPlayerId (playerId);
			
			if (playerSprite != null) 
			{
				if (Util.Is6PattiTournament () && info.isWinner) {
					playerSprite.playerHasWon();
					playerSprite.showWinningAnimation();
				}else
				if (!string.IsNullOrEmpty (info.m_winAmount)) 
				{
					// Convert.ToInt32 throws on text that is not a number or does not fit in an
					// int.
					int wonMoney = System.Convert.ToInt32 (info.m_winAmount);
					long currentMoneyInPot = this.controller.m_moneyInPot - wonMoney; 
					this.controller.m_moneyInPot = currentMoneyInPot;
					
					if (info.m_dealerRefund> 0) {
						controller.gameUi.showTableNotification( playerSprite.Player.contact.FriendName + " has refund " + info.m_dealerRefund + " to dealer");
						currentMoneyInPot -= info.m_dealerRefund;
						this.controller.m_moneyInPot = currentMoneyInPot;
						// The pot chips are refreshed only when there is a refund; a plain win
						// changes m_moneyInPot without redrawing it here.
						this.updatePotMoneyChips (currentMoneyInPot);
						this.refundChipsToDealer ();
					}
					
					if (wonMoney > 0) 
					{
						playerSprite.playerHasWon();
						playerSprite.showWinningAnimation ();
						
						this.updatePlayermoney (playerSprite, wonMoney) ;
					}
				}
			} else {
				this.hidePotMoneyChips ();
			}
		}
		private void refundChipsToDealer ()
		{
			this.controller.StartCoroutine(animateRefundDealerMoney());
		}
		
		/// <summary>
		/// Attaches the shared particle object to the refund anchor, resets its local position and
		/// rotation, and emits for half a second.
		/// </summary>
		private IEnumerator animateRefundDealerMoney() 
		{
			GameObject goPFX = GameObject.Find ("GO_PFX_DealerMoneyToPot");
			GameObject goParentPfx = GameObject.Find("PFX_RefundDealerMoneyToPlayer");
			
			goPFX.transform.parent = goParentPfx.transform;
			goPFX.transform.localPosition = Vector3.zero;
			Quaternion tempQuat = Quaternion.identity;
			goPFX.transform.localRotation = tempQuat;
			
			goPFX.GetComponent<ParticleEmitter> ().emit = true;
			yield return new WaitForSeconds(0.5f);
			goPFX.GetComponent<ParticleEmitter> ().emit = false;
			
		}
		
		
		/// <summary>
		/// Adds the win to the game player's chip total; this method does not redraw the seat.
		/// </summary>
		public void updatePlayermoney (TeenPatti3DPlayer playerSprite, int moneyWon)
		{
			playerSprite.Player.setTotalChips (playerSprite.Player.totalChips + moneyWon) ;
		}
		
		/// <summary>
		/// Shows the local user's revealed cards. The see animation plays only if the hand was not
		/// yet marked seen; the card strings then become Card objects and the hand is told its
		/// textures are ready. The local user's seat tag and hand card child must exist, and
		/// myPlayer must be set.
		/// </summary>
		public void animateMyCards (List<string> cards)
		{
			Transform handCardsParent = GameObject.FindGameObjectWithTag (Const.TAG_SEAT_ + this.controller.getMyIndex()).transform.FindChild(Const.GO_HAND_CARD) ;
			HandCard card = handCardsParent.GetComponent<HandCard>();
			if (!card.IsCardSeen)
			{
				this.myPlayer.GetComponent<TeenPatti3DPlayer>().startCardSeeAnim();
			}
			card.IsCardSeen = false;
			
			card.CardInfo = new Card[cards.Count];
			for (int index = 0; index < cards.Count; index++)
			{
				Card cd = new Card (cards[index]);
				card.CardInfo[index] = cd ;
			}
			card.IsCardTextureCome = true;
			card.OnCardTextureCome();
			
			myPlayer.hideSeeButtonFromHandSprite();
			
			AudioManager.INSTANCE.playCardSeeMainPlayerAudio();
		}
		
		
		/// <summary>
		/// 6 Patti version: activates every hand child except the last one, loads the card faces
		/// and clears the seen marker.
		/// </summary>
		public void animateMyCards_6Patti (List<string> cards)
		{
			Transform handCardsParent = GameObject.FindGameObjectWithTag (Const.TAG_SEAT_ + this.controller.getMyIndex()).transform.FindChild(Const.GO_HAND_CARD) ;
			
			// childCount-1 stops before the last child, so that child is not activated here.
			for(var i=0; i<handCardsParent.childCount-1; i++)
			{
				handCardsParent.GetChild(i).gameObject.SetActive(true);
			}
			
			HandCard card = handCardsParent.GetComponent<HandCard>();
			
			card.CardInfo = new Card[cards.Count];
			for (int index = 0; index < cards.Count; index++)
			{
				Card cd = new Card (cards[index]);
				card.CardInfo[index] = cd ;
			}
			card.applyCardsTexture ();
			
			card.GetComponent<HandCard>().removeCardSeen();
			
			
			AudioManager.INSTANCE.playCardSeeMainPlayerAudio();
		}
		
		
		
		public void hideSeeButtonFromMyPlayerSprite ()
		{
			if (myPlayer != null) {
				this.myPlayer.hideSeeButtonFromHandSprite () ;
			}
		}
		
		/// <summary>
		/// Before a round, every seated player is set playing with cards unseen, and the dealer
		/// flag goes to the seat whose number matches the boot info's dealer index.
		/// </summary>
		public void clearPlayersBeforeNewRound (BootInfo info)
		{
			
			var controller = TeenPattiViewController.getInstance () ;
			var no_of_players = controller.m_maxPlayers ;
			for(int i = 1; i <= no_of_players; i++)
			{
				TeenPatti3DPlayer player3D = this.teenPatti3dPlayers[i] ;
				if (player3D.state == SEAT_STATE.STATE_PLAYER_SEATED)
				{
					// This null test comes after state is read above, so a null entry would
					// already have thrown.
					if (player3D != null)
					{
						if (player3D.Player != null)
						{
							player3D.Player.setPlaying();
							player3D.Player.setCardsSeen(false);
							// The dealer index arrives as text and is compared with the absolute
							// seat number.
							if (i == System.Convert.ToInt32(info.dealerIndex_))
							{
								player3D.Player.setDealer(true);
							}
							else
							{
								player3D.Player.setDealer(false);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// The single place the pot grows: adds to the controller total, then refreshes the pot
		/// display through updatePotMoneyChips.
		/// </summary>
		public void IncreasePotMoney (long chips)
		{
			controller.m_moneyInPot += chips;
			this.updatePotMoneyChips (controller.m_moneyInPot);	//update money animation		
		}
		
		
		/// <summary>
		/// Only clears the pot text and the controller's displayed chip value; m_moneyInPot is left
		/// as it is.
		/// </summary>
		public void hidePotMoneyChips ()
		{
			controller.potValueTextDisplay.GetComponent<TextMesh> ().text = string.Empty;
			controller.currentChipsValue = 0;
		}
		
		/// <summary>
		/// In 6 Patti tournaments the pot text is left unchanged.
		/// </summary>
		public void showPotMoney ()
		{
			if (!Util.Is6PattiTournament ()) {	
				controller.potValueTextDisplay.GetComponent<TextMesh> ().text = MainApp.m_mainApp.getAppDelegate ().getChipsInFormat (controller.m_moneyInPot);
			}
		}
		/// <summary>
		/// Zero or negative clears the display; anything else is animated by the controller's pot
		/// counter.
		/// </summary>
		private void updatePotMoneyChips (long chipsCount)
		{
			if (chipsCount <= 0) {
				this.hidePotMoneyChips ();
				return;
			}
			controller.animatePotCounter (chipsCount);
			
		}
		
		public void playerHasPacked (TeenPattiPlayer player, SeatInfoStruct isTimedout)
		{
		}
		/// <summary>
		/// Counts seats that are seated and have a player; an empty table gives 0.
		/// </summary>
		public int getSeatedPlayerOnTable() {
			int noOfPlayers = 0;
			int no_of_players = TeenPattiViewController.getInstance ().m_maxPlayers;
			for (int index = 1; index <= no_of_players; index++) {
				TeenPatti3DPlayer player3D = this.teenPatti3dPlayers[index] ;
				if (player3D != null && player3D.Player != null && player3D.state == SEAT_STATE.STATE_PLAYER_SEATED) {
					noOfPlayers++;
				}
			}
			return noOfPlayers;
		}

		/// <summary>
		/// Uses TryGetValue, so a missing key returns null instead of throwing, unlike most lookups
		/// in this class.
		/// </summary>
		public TeenPattiPlayer getPlayerAtIndex (int key)
		{
			TeenPatti3DPlayer playerSprite ;
			this.teenPatti3dPlayers.TryGetValue(key, out playerSprite) ;
			if (playerSprite != null && playerSprite.state == SEAT_STATE.STATE_PLAYER_SEATED) {
				return playerSprite.Player ;
			} else {
				return null ;
			}
		}
		/// <summary>
		/// Turns a seat back into an empty seat and drops myPlayer if it was the local user's seat.
		/// The empty state follows the same rules as createSprites: TOURNAY in tournaments,
		/// SIT_HERE when the local user has no seat, otherwise VIP_TABLE or INVITE_FRIEND.
		/// </summary>
		public void removePlayerSpriteAtIndex (int index)
		{
			TeenPatti3DPlayer playerSprite = this.teenPatti3dPlayers[index];
			if (playerSprite != null) 
			{
				if (playerSprite.Equals(this.myPlayer)) {
					this.myPlayer = null ;
				}
				
				if (Util.IsTournament() || Util.Is6PattiTournament()) {
					this.init3dPlayer (playerSprite, null, index, SEAT_STATE.STATE_TOURNAY) ;
				} else {
					SEAT_STATE state = SEAT_STATE.STATE_INVITE_FRIEND ;
					if (controller.getMyIndex () > 0) {
						if(Util.IsVipTable()){
							state = SEAT_STATE.STATE_VIP_TABLE ;	
						}
					} else {
						state = SEAT_STATE.STATE_SIT_HERE ;
					}
					this.init3dPlayer (playerSprite, null, index, state) ;
				}
			}
		}
		
		
		public void stopPlayerWinAnimation ()
		{
			
		}
		
		/// <summary>
		/// Places every seat, card slot, chip stack and dealer icon. If the local user has no seat,
		/// seat n goes to table position n. Otherwise the table is rotated so the seat tagged with
		/// the user's index lands on position 1. It also refreshes name clipping and reapplies
		/// trophy and dealer icons from player flags.
		/// </summary>
		private void setPlayerSprites ()
		{
			bool onSeated = false ;
			
			var no_of_players = controller.m_maxPlayers ;
			if (controller.getMyIndex() > 0)
			{
				onSeated = true ;
			}
			if (!onSeated) {
				for (int index = 1; index <= no_of_players; index++) 
				{
					
					GameObject.FindGameObjectWithTag(Const.TAG_SEAT_ + index).transform.position = Util.getPlayerPositionAt(index);
					Util.resetCardPos(PlayerCardParent, playerCardPosParent, index, index);
					Util.resetChipsPos(index, index);
					Util.resetDealerIconPos( dealerIconParent, dealerIconPosParent, index, index );
					
					TeenPatti3DPlayer playerSprite = this.teenPatti3dPlayers[index] ;
					playerSprite.resetClippingOfName() ;
					playerSprite.resetClippingValueOfHandCard() ;
					
					if (playerSprite.state == SEAT_STATE.STATE_PLAYER_SEATED)
					{
						if (playerSprite.Player.IsLeader) {
							this.setTrouphyForPlayerSpriteWithPlayerId (playerSprite.Player.contact.FriendJid.BareJid.Str());
						}
						
						if (playerSprite.Player.dealer) {							
							this.setDealerForPlayerSpriteWithPlayerId (playerSprite.Player.contact.FriendJid.BareJid.Str());
						}
					}
				}
			}else{
				int myIndex = controller.getMyIndex();

				// Example with myIndex 3: startIndex is -2. The seat tagged 3 goes to position 1,
				// the seat tagged 1 to -1+5 = 4, and the seat tagged 5 to 3.
				int startIndex = 1 - myIndex;

				for (int relativeIndex = 1; relativeIndex <= no_of_players; relativeIndex++) 
				{
					int absoluteIndex = startIndex + relativeIndex;
					
					// Wraps into 1 to 5; the wrap amount is fixed at five whatever m_maxPlayers
					// is.
					if(absoluteIndex > 5){
						absoluteIndex -= 5;
					}else if(absoluteIndex < 1){
						absoluteIndex += 5;
					}
					
					GameObject.FindGameObjectWithTag(Const.TAG_SEAT_ + relativeIndex).transform.position = Util.getPlayerPositionAt(absoluteIndex);
					Util.resetCardPos(PlayerCardParent, playerCardPosParent, relativeIndex, absoluteIndex);
					Util.resetChipsPos(relativeIndex, absoluteIndex);
					Util.resetDealerIconPos( dealerIconParent, dealerIconPosParent, relativeIndex, absoluteIndex );
					
					// The dictionary entry is read at absoluteIndex, while the scene object moved
					// above is the one tagged relativeIndex.
					TeenPatti3DPlayer playerSprite = this.teenPatti3dPlayers[absoluteIndex] ;
					playerSprite.resetClippingOfName() ;
					
					//Added to handle six player , name will be place in top right end corner for seat 2
					if (Util.getRelativeIndex(absoluteIndex) == 1) 
					{
						playerSprite.resetInfoBgForSixPatti();
					}
					
					playerSprite.resetClippingValueOfHandCard() ;
					
					if (playerSprite.state == SEAT_STATE.STATE_PLAYER_SEATED)
					{
						// setTrouphyForPlayerSpriteWithPlayerId hides every trophy first, so if
						// several players have IsLeader set, only the last one handled keeps it.
						if (playerSprite.Player.IsLeader) {
							setTrouphyForPlayerSpriteWithPlayerId (playerSprite.Player.contact.FriendJid.BareJid.Str());
						}
						
						if (playerSprite.Player.dealer) {
							setDealerForPlayerSpriteWithPlayerId (playerSprite.Player.contact.FriendJid.BareJid.Str());
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Clears myPlayer so that resetTempSprites picks it again from the controller's seat
		/// index. It then reapplies empty seat states and lays the seats out again, and returns
		/// POINT_FIVE_SECOND for the caller to wait.
		/// </summary>
		public float redrawTableSprite ()
		{
			this.myPlayer = null ;
			this.resetTempSprites () ;
			this.setPlayerSprites () ;
			
			return Const.POINT_FIVE_SECOND;
		}
		
		/// <summary>
		/// Only seats that are not seated are reinitialised, using the same state rules as
		/// createSprites. Seated seats keep their player.
		/// </summary>
		public void resetTempSprites () 
		{
			bool onSeating = false ;
			
			if (controller.getMyIndex () > 0) {
				onSeating = true ;
				this.myPlayer = this.teenPatti3dPlayers[controller.getMyIndex ()] ;
			} 
			
			bool isTournament = false ;
			if (Util.IsTournament() || Util.Is6PattiTournament()) {
				isTournament = true ;
			}
			for (int index = 1; index <= controller.m_maxPlayers; index++) {
				TeenPatti3DPlayer playerSpt = this.teenPatti3dPlayers[index] ;
				// init3dPlayer is still called when playSpt is null, and it reads the seat object
				// right away.
				if (playerSpt == null || !playerSpt.state.Equals (SEAT_STATE.STATE_PLAYER_SEATED)) {
					if (isTournament) {
						this.init3dPlayer (playerSpt, null, index, SEAT_STATE.STATE_TOURNAY) ;			
					} else if (!onSeating) {						
						this.init3dPlayer (playerSpt, null, index, SEAT_STATE.STATE_SIT_HERE) ;
					} else {
						if (!Util.IsVipTable()) {
							this.init3dPlayer (playerSpt, null, index, SEAT_STATE.STATE_INVITE_FRIEND) ;
						} else {
							this.init3dPlayer (playerSpt, null, index, SEAT_STATE.STATE_VIP_TABLE) ;
						}
					}
				}
			}
		}
		/// <summary>
		/// Seats the local user at index if a user is signed in and not already seated. The user's
		/// money must be at least half the pot limit; with a pot limit of 10000, 4999 chips fails,
		/// the event is logged, and the buy chips dialog shows unless another dialog is open.
		/// Returns true only when the seat was taken.
		/// </summary>
		public bool OnSitSpriteClick (int index)
		{
			if (MainApp.m_mainApp.CurrentUser != null && this.myPlayer == null) 
			{					
				long potLimitActual = this.controller.game_.potLimit / 2;
				long currentMoneyOfPlayer = MainApp.m_mainApp.CurrentUser.Money;
			
				if (currentMoneyOfPlayer < potLimitActual) {
					var dialogMgr = GameObject.Find (Const.GO_DIALOGS).GetComponent<DialogManager> ();

					var payload = FlurryParameters.getMainPanelParams();
					var source ="InGame__"+TeenPattiViewController.getInstance().TableType.ToString();
					payload.Add("Source", source);
					payload.Add("reason", "No money to sit");
					FlurryHelper.LogEvent("Buy_Chips_PopUp", payload);
               
					if (!dialogMgr.GetComponent<DialogManager>().isAnyDialogOpen())
					{
						dialogMgr.buyChipsDialogue.GetComponent<BuyChipsDialogue> ().showDialogue("You don't have sufficient chips.");
					}		
                	
					return false; 
				}

				
				CurrentUser currentUser = MainApp.m_mainApp.CurrentUser;
				if (currentUser != null) {
					// Clears the seat first, which also drops myPlayer if it pointed here.
					removePlayerSpriteAtIndex(index) ;      
					// Must run before redrawTableSprite, whose layout and myPlayer choice depend
					// on getMyIndex.
					controller.setMyIndex(index) ;
					TeenPattiPlayer player = MainApp.m_mainApp.getAppDelegate().getGamePlayerAtIndex(index, true);
					TeenPatti3DPlayer player3d = Util.GetComponentByTag<TeenPatti3DPlayer>(Const.TAG_SEAT_ + index);
					teenPatti3dPlayers[index] = player3d;
					// At this point the seat is empty, so resetTempSprites gives it an empty seat
					// state. The init3dPlayer call below then makes it seated for the local user.
					redrawTableSprite () ;
					
					player3d.isMe = true ;
					this.myPlayer = player3d;
					
					this.init3dPlayer (this.myPlayer, player, index, SEAT_STATE.STATE_PLAYER_SEATED) ;
					
					// The seat choice is sent to the server only after the local table shows the
					// user as seated.
					MainApp.m_mainApp.getAppDelegate().selectDesiredSeat(controller.m_tableId, index) ;
					
					controller.showTableStateInfo ();

					return true;
				}
			}
			return false ;
		}
		
		/// <summary>
		/// Refreshes an existing seat with a copy of the player now at seatInfo.m_index. Nothing
		/// happens if either the player or the seat entry is missing.
		/// </summary>
		public void createAndAddPlayerSpriteWithSeatInfo (SeatInfoStruct seatInfo)
		{
			TeenPattiPlayer player = MainApp.m_mainApp.getAppDelegate().getGamePlayerAtIndex(seatInfo.m_index, false) ;
			if (player != null) 
			{
				player = player.copy ();
				
				TeenPatti3DPlayer playerSptWas = null ;
				
				this.teenPatti3dPlayers.TryGetValue(seatInfo.m_index, out playerSptWas) ;
				
				if (playerSptWas != null) {
					playerSptWas.RemoveFromParentAndCleanup (true) ;
					
					if (this.isItMe(player.contact)) {
						playerSptWas.isMe = true ;
					} else {
						playerSptWas.isMe = false ;
					}
					this.init3dPlayer (playerSptWas, player, seatInfo.m_index, SEAT_STATE.STATE_PLAYER_SEATED) ;
				}
			}
		}
		
		/// <summary>
		/// Updates the round counter when both counts are present, then clears and reloads the
		/// local user's six card list. It reads myPlayer directly, so the local user must be
		/// seated, and the list is rebuilt only when its parent is already active.
		/// </summary>
		public void ShowMySixCards ()
		{
			if (!string.IsNullOrEmpty (controller.m_total_round_count) && !string.IsNullOrEmpty (controller.m_round_count)) {
				dialogMgr.setRoundCount (controller.m_round_count, controller.m_total_round_count);
			}
			
			TeenPatti3DPlayer player3d = myPlayer;		
			TeenPattiViewController viewController = TeenPattiViewController.getInstance ();		
			TurnMenuController turnMenuController = viewController.prefabeMenuButtons.GetComponent<TurnMenuController> ();	
			if (player3d.isMe && turnMenuController.sixCardParent.activeInHierarchy) {
				
				turnMenuController.sixCardParent.GetComponent<SixCardList> ().deleteAllSixcards();
				
				if (player3d.isMe && player3d.Player.getSixCards ().Count > 0) {
					
					if (!turnMenuController.sixCardParent.activeInHierarchy) {
						turnMenuController.sixCardParent.SetActive(true);
					}
					turnMenuController.sixCardParent.GetComponent<SixCardList> ().setSixCardIndex (player3d.Player.getSixCards ());
					
				}	
			}			
		}
		
		/// <summary>
		/// For every seated, playing player, shows the cards stored on the game player. The local
		/// user's six card list is cleared and then filled again, and its parent is switched on if
		/// needed.
		/// </summary>
		public void ShowOpenTableAndSixCards ()
		{
			if (!string.IsNullOrEmpty (controller.m_total_round_count) && !string.IsNullOrEmpty (controller.m_round_count)) {
				dialogMgr.setRoundCount (controller.m_round_count, controller.m_total_round_count);
			}
			
			for (int i = 1; i <= controller.m_maxPlayers; i++) {
				TeenPatti3DPlayer player3D = this.teenPatti3dPlayers [i];
				
				TeenPattiViewController viewController = TeenPattiViewController.getInstance ();		
				TurnMenuController turnMenuController = viewController.prefabeMenuButtons.GetComponent<TurnMenuController> ();	
				// Non-seated seats also have isMe read, so every seat entry in range must be set.
				if (player3D.isMe) {
					
					if (turnMenuController.sixCardParent.activeInHierarchy) {
						turnMenuController.sixCardParent.GetComponent<SixCardList> ().deleteAllSixcards();
					}
				}
				
				if (player3D.state == SEAT_STATE.STATE_PLAYER_SEATED && player3D.Player.isPlaying ()) {
					TeenPatti3DPlayer player = player3D;
					
					if (player.Player.getTableCards ().Count > 0) {
						player.removeAllCardsFromHandSprite ();
						player.addCardsInHandSpriteForShow (player.Player.getTableCards ());	
					}
					
					if (player.isMe && player.Player.getSixCards ().Count > 0) {
						
						if (!turnMenuController.sixCardParent.activeInHierarchy) {
							turnMenuController.sixCardParent.SetActive(true);
						}
						turnMenuController.sixCardParent.GetComponent<SixCardList> ().setSixCardIndex (player.Player.getSixCards ());
					}
				}
			}
		}
		/// <summary>
		/// Adds each playing seat's hand cards. The see button shows only for the local user,
		/// compared by FriendJid, while they have not seen their cards yet.
		/// </summary>
		public void distributeCardsToAllPlayerSprites ()
		{
			for (int i = 1; i <= this.controller.m_maxPlayers; i++) {
				TeenPatti3DPlayer player3D = this.teenPatti3dPlayers [i];
				if (player3D.state == SEAT_STATE.STATE_PLAYER_SEATED && player3D.Player.isPlaying ()) {
					
					TeenPatti3DPlayer player = player3D;
					TeenPattiPlayer p = player3D.Player;
					player.addCardsInHandSprite (p.handCards);
					
					if (this.myPlayer != null && player3D.Player.contact.FriendJid.Equals (this.myPlayer.Player.contact.FriendJid) && !player3D.Player.getSeenCards ()) {
						player3D.showSeeButtonInHandSprite ();
					}
				}
			}
		}
		
		/// <summary>
		/// Only seated entries are cleared; empty seats are skipped.
		/// </summary>
		public void clearAllPlayersLastState ()
		{
			for (int i = 1; i <= this.controller.m_maxPlayers; i++) {
				TeenPatti3DPlayer player3D = this.teenPatti3dPlayers [i];
				if (player3D.state == SEAT_STATE.STATE_PLAYER_SEATED) {
					TeenPatti3DPlayer player = player3D;
					player.clearLastState ();
				}
			}
		}
		
		public void clearAllPlayersCardSprites ()
		{
			for (int i = 1; i <= this.controller.m_maxPlayers; i++) {
				TeenPatti3DPlayer player3D = this.teenPatti3dPlayers [i];
				if (player3D.state == SEAT_STATE.STATE_PLAYER_SEATED) {
					TeenPatti3DPlayer player = player3D ;
					player.removeAllCardsFromHandSprite ();
				}
			}
		}
		
		/// <summary>
		/// Removes card sprites first, then each seat's last shown action.
		/// </summary>
		public void clearPlayersHandsAndStates ()
		{
			this.clearAllPlayersCardSprites ();
			this.clearAllPlayersLastState ();
		}
		
		/// <summary>
		/// Resets turn info to no player (-1), no chaal limits and no side show button, then clears
		/// the chaal, the pot and the pot text.
		/// </summary>
		public void clearTableForNextRound ()
		{
			this.hideTimeDelayLabel () ;
			this.clearPlayersHandsAndStates () ;
			if (controller.playerTurnInfo != null) {
				controller.playerTurnInfo.m_index = "-1";
				controller.playerTurnInfo.m_incChaal = 0;
				controller.playerTurnInfo.m_maxChaal = 0;
				controller.playerTurnInfo.m_minChaal = 0;
				controller.playerTurnInfo.m_showSideShowState = ShowSideShowState.NO_BUTTON;
			}
			controller.setMyChaalValue (0);
			controller.m_moneyInPot = 0;
			this.hidePotMoneyChips();
			this.hideTimeDelayLabel();
			this.hideDealerBtnFromAllPlayers();
		}
		
		/// <summary>
		/// Only the seat's local-user flag and visuals are reset; myPlayer keeps pointing at the
		/// seat.
		/// </summary>
		public void clearMyStuffFromGame ()
		{
			if (myPlayer == null) {
				return ;
			}
			this.myPlayer.isMe = false;
			this.hideSeeButtonFromMyPlayerSprite ();
			this.myPlayer.clearLastState() ;
		}
		
		public void hideTimeDelayLabel ()
		{
			
		}
		
		public void hideDealerBtnFromAllPlayers ()
		{
			
		}
		
		public void hideCardsForPlayerSpritesIfAny ()
		{
			
		}
		
		/// <summary>
		/// Returns 0 for a null id and -1 when no seat matches; animatePlayerByTurn stops only on
		/// 0.
		/// </summary>
		public int getIndexForPlayerId (string inJid)
		{
			if (inJid == null) {
				return 0;
			} else {
				int serchedIndex = -1;
				for (int i = 1; i <= TeenPattiViewController.getInstance().m_maxPlayers; i++) {
					// The `is` test skips null entries, but a missing key in range would still
					// throw.
					object tempObj_ = this.teenPatti3dPlayers [i];
					if (tempObj_ is TeenPatti3DPlayer) {
						TeenPatti3DPlayer player3d = (TeenPatti3DPlayer)tempObj_;
						TeenPattiPlayer p = player3d.Player;
						var fr = p == null ? null : p.contact;
						if (fr != null && fr.FriendJid != null && fr.FriendJid.BareJid.Str ().CompareTo (inJid) == 0) {     
							serchedIndex = i;
							break;
						}
					}
				}
				return serchedIndex;
			}
		}
		
		/// <summary>
		/// Sets the controller's turn index to "0", then stops the turn animation and timer on
		/// every seated player.
		/// </summary>
		public void stopAnimatingPlayersAndTurnTimer ()
		{
			TeenPattiViewController.getInstance ().playerTurnInfo.m_index = "0";
			for (int i = 1; i <= TeenPattiViewController.getInstance().m_maxPlayers; i++) {
				TeenPatti3DPlayer player3D = this.teenPatti3dPlayers [i];
				if (player3D.state == SEAT_STATE.STATE_PLAYER_SEATED) {
					TeenPatti3DPlayer player = player3D;
					player.stopTurnAnimation ();
					player.stopTurnTimer ();
				}
			}
		}
		
		/// <summary>
		/// Gives the turn to one seat: every timer is stopped first so only this seat's runs. The
		/// timer length is the controller's timeout span in seconds. At relative seats 3 and 4 the
		/// dealer turns to look, unless a deal or clap animation is playing. A key that is not a
		/// seated entry, such as -1, only stops the timers.
		/// </summary>
		public void animatePlayerAtIndexOnTable (int key)
		{
			this.stopAnimatingPlayersAndTurnTimer ();
			TeenPatti3DPlayer playerSprite = this.get3DPlayerAtIndex(key);
			if (playerSprite != null) {
				
				TeenPatti3DPlayer playerSpt = playerSprite;
				
				if (playerSpt.state == SEAT_STATE.STATE_PLAYER_SEATED) {
					
					TeenPattiViewController.getInstance().playerTurnInfo.m_index = key.ToString ();                    
					// Example: start 10000 and end 40000 give a 30000 ms span, so 30 seconds; a
					// negative span becomes 0.
					int timeToUpdate = (int)(TeenPattiViewController.getInstance().getTimeoutEndTime() - TeenPattiViewController.getInstance().getTimeoutStartTime()) / 1000;
					if (timeToUpdate < 0) {
						timeToUpdate = 0;
					} 
					
					playerSpt.startTurnTimer (timeToUpdate);
					playerSpt.startTurnAnimation ();
					 
					int relativeIndex = Util.getRelativeIndex(key);
					if (relativeIndex == 3)
					{
						DistributeCardToPlayer dealerAnim =	GameObject.Find (Const.GO_DEALER).GetComponent<DistributeCardToPlayer>();
						if( !dealerAnim.isCardDealingAnimPlaying() && !dealerAnim.isClapAnimPlaying() )
						{
							dealerAnim.startLookRightAnim();	
						}
					}
					else if (relativeIndex == 4)
					{
						DistributeCardToPlayer dealerAnim =	GameObject.Find (Const.GO_DEALER).GetComponent<DistributeCardToPlayer>();
						if( !dealerAnim.isCardDealingAnimPlaying() && !dealerAnim.isClapAnimPlaying() )
						{
							dealerAnim.startLookLeftAnim();	
						}
					}
					
					if (playerSpt.Equals(this.myPlayer)) 
					{
						// On the local user's turn a reminder shows only while the chat view is
						// open, as reported to the callback.
						TeenPattiViewController.getInstance().isShowingChatController(delegate (bool showing) 
						{
							if (showing) 
							{                        
								TeenPattiViewController.getInstance().showMessageNotification("Please play your turn.");
							} 
							
							return ;
						});
					}
					
				}
			}
		}
		
		/// <summary>
		/// A null JID gives 0 and ends here. An unknown JID gives -1, which still stops all turn
		/// timers in animatePlayerAtIndexOnTable.
		/// </summary>
		public void animatePlayerByTurn (TeenPattiPlayerTurnStruct turn)
		{
			string inJid = turn.m_player;
			int receivedTurnIndex = getIndexForPlayerId (inJid);
			
			if (receivedTurnIndex == 0) {
				return;
			}
		 
			animatePlayerAtIndexOnTable (receivedTurnIndex);
		}
		
		/// <summary>
		/// The coroutine's body runs up to its first yield when StartCoroutine is called, so the
		/// boot bets are applied before the audio starts.
		/// </summary>
		public void animateInitialBet (BootInfo info)
		{
  			controller.StartCoroutine (startInitialBetAmin (info));
			AudioManager.INSTANCE.playBootAmntCollectionAudio();
		}
		
		private IEnumerator startInitialBetAmin (BootInfo info)
		{
    		OnStartInitialBet(info);
			yield break ;
		}
		
		/// <summary>
		/// Sets the playing flags from the boot info's player list. Each playing player then loses
		/// the boot from their chips, sends it to the pot with the chip animation, and plays the
		/// INITIAL_BOOT bet. Every id in the list must match a seated player, since the lookup
		/// result is used without a null check.
		/// </summary>
		private void OnStartInitialBet (BootInfo info)
		{
			this.resetPlayerStatesInPlayerSprite (info.playerIdsList_) ;
			
			foreach (string playerId in info.playerIdsList_) {
				TeenPatti3DPlayer playerSprite = this.getPlayerSpriteForPlayerId (playerId);

				if (playerSprite.state == SEAT_STATE.STATE_PLAYER_SEATED) {

					TeenPatti3DPlayer player = playerSprite;
					
					if (player.Player.isPlaying ()) {

						int bootValue = System.Convert.ToInt32 (info.bootValue_);
						
						// The animation is given the total before the boot is taken off, so
						// stackBefore shows the full stack and stackRest the stack after the boot.
						animatePlayerChipsStack (Util.getRelativeIndex(playerSprite.Index), player.Player.totalChips, bootValue, TeenPattiViewController.getInstance ().m_bootValue);
						player.Player.totalChips = player.Player.totalChips - bootValue;
						
						this.moneyUpdateinPlayerSprite (player);
						
						IncreasePotMoney (bootValue);
						
						player.playBet (bootValue, PLAYER_LAST_BET.INITIAL_BOOT);
						
					}
				}
			}
		}
		
		public void moneyUpdateinPlayerSprite (TeenPatti3DPlayer playerSprite)
		{
			playerSprite.updateMoneyInPlayerSprite ();	
		}
		
		/// <summary>
		/// The next table step is delayed by 1 only when the gift goes between two different
		/// players, matching the flight animation in sendGift.
		/// </summary>
		public void distributeReceivedGift (Jid fromJid, Jid toJid, int giftIndex,string buyAmount)           
		{
			controller.StartCoroutine (sendGift (fromJid, toJid, giftIndex,buyAmount)) ;
			if(!fromJid.Equals(toJid))
				controller.setNextTime (1);
		}
		
		/// <summary>
		/// Outside tournaments the sender's money is updated first, even if the gift index turns
		/// out to be invalid. Both players must then be found. An index outside the store's range
		/// ends the coroutine, and a gift between two players flies over 0.8 seconds before the
		/// receiver's gift texture is set.
		/// </summary>
		public IEnumerator sendGift (Jid fromJid, Jid toJid, int giftIndex,string buyAmount)
		{
			TeenPatti3DPlayer toPlayer3d = this.getPlayerSpriteForPlayerId (toJid.BareJid.Str ());
			TeenPatti3DPlayer fromPlayer3d = this.getPlayerSpriteForPlayerId (fromJid.BareJid.Str ());
			
			
			if (!controller.isTournament() && !controller.is6PattiTournament())
			{
				if (fromPlayer3d != null && buyAmount != null)
				{
					fromPlayer3d.UpdateMoney(System.Convert.ToInt64 (buyAmount));
				}
			}
			
			if ((toPlayer3d != null) && (fromPlayer3d != null))
			{
				if (giftIndex < 0 || MainApp.m_mainApp.GiftStore.GetTotalGifts() <= giftIndex) {
					yield break ;
				}
				
				if(!fromJid.Equals(toJid)){
					GameObject goGift = controller.goAnimateGift;
					goGift.SetActive(true);
					goGift.GetComponent<SpriteSheetScript>().enabled = true;
					goGift.GetComponent<SpriteSheetScript>().index = giftIndex;              
					goGift.transform.position = fromPlayer3d.gift.transform.position;
					
					TweenPosition tweenPos = goGift.GetComponent<TweenPosition>();                                        
					tweenPos.ResetToBeginning();
					tweenPos.to = toPlayer3d.gift.transform.position;
					tweenPos.from = fromPlayer3d.gift.transform.position;
					tweenPos.duration = 0.8f;
					tweenPos.PlayForward();
					yield return new WaitForSeconds(0.8f);
					
					goGift.SetActive(false);
				}
				
				toPlayer3d.setGiftTexture(giftIndex);
			}
		}
		
		/// <summary>
		/// Reinitialises the gift on every seat, then applies the stored gift index only where a
		/// player is present.
		/// </summary>
		public void updateGiftToAllPlayer ()
		{
			var no_of_players = TeenPattiViewController.getInstance ().m_maxPlayers ;
			for (int i = 1, N = no_of_players; i <= N; i++) {
				
				TeenPatti3DPlayer player3D = this.teenPatti3dPlayers[i];
				player3D.initGift();   	
				if (player3D.Player != null) {
					player3D.setGiftTexture(player3D.Player.getGiftIndex());
				}
			}
		}
		
		public void animateLeaderReceived (string playerId)
		{
		}
		
		/// <summary>
		/// Shows the dealer icon on each seated player whose dealer flag is set and hides it
		/// elsewhere. The next step is then scheduled after POINT_THREE_SECOND.
		/// </summary>
		public void setDealerPlayer ()
		{
			for (int i = 1; i <= controller.m_maxPlayers; i++) {
				TeenPatti3DPlayer player3d = this.teenPatti3dPlayers [i];
				
				if (player3d.state == SEAT_STATE.STATE_PLAYER_SEATED && player3d.Player.dealer) {
					player3d.showDealer ();
				} else {
					player3d.hideDealer ();
				}
			}
			controller.setNextTime (Const.POINT_THREE_SECOND);
		}
		
		/// <summary>
		/// Same matching as getPlayerSpriteForPlayerId, but only an empty string returns early; a
		/// null id throws on Length.
		/// </summary>
		public TeenPatti3DPlayer getTeenPatti3DPlayer (string playerId)
		{
			var retVal = (TeenPatti3DPlayer)null;
			
			if (playerId.Length == 0) {
				return retVal;
			}
			
			var no_of_players = TeenPattiViewController.getInstance ().m_maxPlayers ;
			for (int i = 1; i <= no_of_players; i++) {
				TeenPatti3DPlayer player3D = this.teenPatti3dPlayers[i] ;
				if (player3D.state == SEAT_STATE.STATE_PLAYER_SEATED) {
					TeenPatti3DPlayer player = player3D ;
					TeenPattiPlayer p = player.Player;				
					var fr = p == null ? null : p.contact;
					if (fr != null && fr.FriendJid != null && fr.FriendJid.BareJid.Str().CompareTo(playerId) == 0) {
						retVal = player ;
						break ;
					}
				}
			}
			return retVal ;
		}
		
		/// <summary>
		/// Shows revealed cards and, when old cards are sent, the replaced ones as well. Nothing
		/// happens in 6 Patti tournaments or for unknown ids. For the local user with no old cards
		/// whose hand already shows every card, it stops after hiding the see button.
		/// </summary>
		public void showCardsForPlayerStructInfo (TeenPattiPlayerStruct info)
		{                  
			if (!Util.Is6PattiTournament ()) {
				TeenPatti3DPlayer playerSpt = this.getPlayerSpriteForPlayerId (info.m_playerId);
				
				if (playerSpt != null) {
					if (playerSpt.isMe) {
						playerSpt.hideSeeButtonFromHandSprite ();
					}
					
					if (playerSpt.isMe && info.oldCards.Count <= 0 && playerSpt.handCards.GetComponent<HandCard> ().isAllCardDisplaying ()) {
						return ;
					}
					
					addCardsFromVector(info.m_cards, playerSpt) ;
					
					if (info.oldCards.Count > 0) {
						addOldCardsFromVector (info.m_cards, info.oldCards, playerSpt);
					}
				}
			}
		}   
		
		/// <summary>
		/// Same as addCardsFromVectorTohand but takes card strings instead of numeric codes.
		/// </summary>
		public void addCardsFromVector (List<string> cardsArray, TeenPatti3DPlayer playerSprite)
		{
			List<Card> cards = new List<Card> ();
			
			for (int i = 0; i < cardsArray.Count; i++) {
				
				string key = cardsArray [i];
				
				Card card = new Card (key);
				cards.Add (card);
			}
			
			if (cards.Count > 0) {
				playerSprite.removeAllCardsFromHandSprite ();
				playerSprite.addCardsInHandSpriteForShow (cards);
			}
		}
		
		/// <summary>
		/// Keeps positions aligned: an old card equal to the new card at the same position becomes
		/// null. Example: old [A,B,C] and new [A,X,C] give [null, B, null]. cardsArray must be at
		/// least as long as oldCardsArray.
		/// </summary>
		public void addOldCardsFromVector (List<string> cardsArray, List<string> oldCardsArray, TeenPatti3DPlayer playerSprite)
		{
			List<Card> cards = new List<Card> ();
			
			for (int i = 0; i < oldCardsArray.Count; i++) {
				
				string key = oldCardsArray [i];
				
				if (!key.Equals (cardsArray [i])) {
					Card card = new Card (key);
					cards.Add (card);
				} else {
					cards.Add (null);
				}
			}
			
			if (cards.Count > 0) {
				playerSprite.removeAllOldCardsFromHandSprite ();
				playerSprite.addOldCardsInHandSpriteForShow (cards);
			}
		}
		
		/// <summary>
		/// After a show or side show, turns both players' cards face down again, except the local
		/// user's.
		/// </summary>
		public void resetCardsToBackFace ()
		{
			ShowSideShowInfo info = controller.getShowSideShowInfo ();
			if (info != null) {
				TeenPatti3DPlayer playerFromsprite = this.getPlayerSpriteForPlayerId (info.fromPlayer);
				if (playerFromsprite != null && !playerFromsprite.isMe)
					playerFromsprite.resetCardAfterShow ();
				
				TeenPatti3DPlayer playerTosprite = this.getPlayerSpriteForPlayerId (info.toPlayer);
				if (playerTosprite != null && !playerTosprite.isMe)
					playerTosprite.resetCardAfterShow ();
			}
		}
		
		public TeenPattiPlayer getMyPlayerObject ()
		{
			if (this.myPlayer != null) {
				return this.myPlayer.Player ;
			} else {
				return null ;
			}
		}
		
		/// <summary>
		/// Outside tournaments the tipping player's money is updated with the tip. The particle
		/// effect then plays at their relative seat. The player id must match a seated player.
		/// </summary>
		public void animateTipToDealerForInfo (GameDealerInfo wrap)
		{
			TeenPatti3DPlayer playerSpt = this.getTeenPatti3DPlayer (wrap.m_playerid) ;
			if(!Util.IsTournament() &&  !Util.Is6PattiTournament()){
				playerSpt.UpdateMoney(System.Convert.ToInt64(wrap.m_tipValue));
			}
			int index = Util.getRelativeIndex(playerSpt.Index);
			
			controller.StartCoroutine (animateTip (wrap.m_playerName, index));
		}
		
		public void animateTipToDealer (int tipValue)
		{
			if (this.myPlayer != null) {
				controller.StartCoroutine (animateTip (this.myPlayer.Player.contact.FriendName, Util.getRelativeIndex(myPlayer.Index)));
			}
		}
		
		/// <summary>
		/// At relative seat 1 the effect sometimes uses anchor 11 instead. Random.Range(1,10)
		/// returns 1 to 9, so 4 values in 9 switch it. After 0.5 s of particles and a 0.2 s pause,
		/// the dealer plays the thanks animation unless a deal, clap or thanks animation is already
		/// running.
		/// </summary>
		private IEnumerator animateTip (string name, int pos)
		{
			GameObject goPFX = GameObject.Find("GO_PFX_Dealer_Tip");
			
			if(pos == 1){
				int temp = UnityEngine.Random.Range(1,10);
				if(temp < 5) pos = 11;   
			}
			
			AudioManager.INSTANCE.playDealerTipAudio();
			
			GameObject goParentPfx = GameObject.Find(Const.GO_PFX_DEALER_TIP + pos);
			goPFX.transform.parent = goParentPfx.transform;
			goPFX.transform.localPosition = Vector3.zero;
			Quaternion tempQuat = Quaternion.identity;
			goPFX.transform.localRotation = tempQuat;
			
			goPFX.GetComponent<ParticleEmitter>().emit = true;
			
			yield return new WaitForSeconds(0.5f);
			goPFX.GetComponent<ParticleEmitter>().emit = false;
			yield return new WaitForSeconds(0.2f);
			
			DistributeCardToPlayer animScript = GameObject.Find(Const.GO_DEALER).GetComponent<DistributeCardToPlayer>();
			if(animScript.isCardDealingAnimPlaying() || animScript.isClapAnimPlaying() || animScript.isThanksTipAnimPlaying())
			{
			}
			else
			{
				animScript.startThanksTipAnim();
			}
			
			
		}
		
		/// <summary>
		/// Same particle object as the refund effect but under the loan anchor, emitting for 0.8
		/// seconds.
		/// </summary>
		private IEnumerator animateDealerMoneyToPot() {
			GameObject goPFX = GameObject.Find ("GO_PFX_DealerMoneyToPot");
			GameObject goParentPfx = GameObject.Find("PFX_DealerMoneyToPlayer");
			
			goPFX.transform.parent = goParentPfx.transform;
			goPFX.transform.localPosition = Vector3.zero;
			Quaternion tempQuat = Quaternion.identity;
			goPFX.transform.localRotation = tempQuat;
			
			goPFX.GetComponent<ParticleEmitter> ().emit = true;
			yield return new WaitForSeconds(0.8f);
			goPFX.GetComponent<ParticleEmitter> ().emit = false;
		}
		
		/// <summary>
		/// Acts only when the given player is the same object as the local user's game player;
		/// other players are ignored.
		/// </summary>
		public void updateMoneyInPlayerSprite (TeenPattiPlayer player)
		{
			if (player == this.getMyPlayerObject() && this.myPlayer != null) {
				this.myPlayer.updateMoneyInPlayerSprite ();				
			}
		}
		
		/// <summary>
		/// The id must match a seated player; the result is used without a null check.
		/// </summary>
		public void updateMoneyInPlayerSpriteAfterRedeemDiamond (string playerId)
		{
			TeenPatti3DPlayer targetPlayer = getPlayerSpriteForPlayerId (playerId) ;
			targetPlayer.updateMoneyInPlayerSprite ();
		}
		
		/// <summary>
		/// A positive amount is a bet: it refreshes the seat, raises the pot, stores the action and
		/// plays it, and hides the see button on SHOW. It returns ONE_SECOND. Zero or less packs
		/// the local user at half transparency and returns POINT_FIVE_SECOND. With no seat it
		/// returns 0.
		/// </summary>
		public float playMyBet (long chips, PLAYER_LAST_BET betInfo)
		{
			float delayToMove = 0;
			
			if (this.myPlayer != null) 
			{
				if (chips > 0) 
				{
					this.myPlayer.updateMoneyInPlayerSprite();
					this.IncreasePotMoney(chips);
					
					this.myPlayer.Player.setLastAction(betInfo);
					
					this.myPlayer.playBet(chips);
					
					if (betInfo == PLAYER_LAST_BET.SHOW) {
						this.myPlayer.hideSeeButtonFromHandSprite();
					}
					
					delayToMove = Const.ONE_SECOND ;
					
				} else {
					this.myPlayer.Player.setNotPlaying();
					this.myPlayer.setTransparency(0.5f);
					this.myPlayer.playerHasPacked();
					delayToMove = Const.POINT_FIVE_SECOND ;
				}
				
			}
			return delayToMove ;
		}
		
		/// <summary>
		/// The pot grows by the chips argument; the amount in the notification is read from the
		/// controller's turn info.
		/// </summary>
		public void playDealerChips (int chips, string name)
		{
			if (chips <= 0) {
				return ;
			}
			controller.StartCoroutine(animateDealerMoneyToPot());
			controller.gameUi.showTableNotification ("Dealer has lent " + controller.playerTurnInfo.m_dealerMoney + " to " + name);
			this.IncreasePotMoney(chips);
		}
		
		/// <summary>
		/// Null or empty ids return null before the seat search.
		/// </summary>
		public TeenPattiPlayer getPlayerForPlayerId (string playerId)
		{
			TeenPattiPlayer retVal = null;
			if (playerId == null || playerId.Length == 0) {
				return retVal ;
			} else {
				var player3D = this.getTeenPatti3DPlayer (playerId) ;
				if (player3D == null) {
					return retVal ;
				}
				retVal = player3D.Player ;
			}
			return retVal ;
		}
		
		
		/// <summary>
		/// Loops over seats 1 to 5 whatever m_maxPlayers is, and hides the waiting marker only on
		/// seats without a player.
		/// </summary>
		public void hideWaitingAnimation ()
		{
			for (int i = 1; i <= 5; i++) {
				TeenPatti3DPlayer player = this.teenPatti3dPlayers[i];
				if (player.Player == null) {
					player.HideWaitingPlayr();
				}
			}
		}
		
		
		/// <summary>
		/// Two passes: every seated player is first marked not playing, then each one whose bare
		/// JID is in the list is marked playing again. Ids that are repeated or not found have no
		/// further effect.
		/// </summary>
		public void resetPlayerStatesInPlayerSprite (List<string> activePlayersIds)
		{
			var no_of_players = TeenPattiViewController.getInstance().m_maxPlayers ;
			for (int index = 1; index <= no_of_players; index++) 
			{
				TeenPatti3DPlayer player3D = this.teenPatti3dPlayers[index];			
				if (player3D.state == SEAT_STATE.STATE_PLAYER_SEATED)
				{
					if (player3D.Player != null) {
						TeenPattiPlayer pl1 = player3D.Player;
						pl1.setNotPlaying ();
						player3D.setPlayerPlayingStatus (false);
					}
				}
			}
			
			
			foreach (var playerId in activePlayersIds) 
			{
				for (int index = 1; index <= no_of_players; index++) {
					TeenPatti3DPlayer player3D = this.teenPatti3dPlayers[index];
					if (player3D.state == SEAT_STATE.STATE_PLAYER_SEATED) {
						if (player3D.Player != null) {
							TeenPattiPlayer p1 = player3D.Player;
							if (p1.contact.FriendJid.BareJid.Str().Equals(playerId)) {
								p1.setPlaying ();
								player3D.setPlayerPlayingStatus (true);
							}						
						}
					}
				}
			}
		}
	}
}
