/*
 * Drives one seat at a 3D card table. It shows the occupant's name, chips, gift, bet badge, hand
 * and table cards, dealer icon, turn timer and win effects, and turns taps on the seat into sit,
 * profile, invite or gift actions. initSeat must run before the rest, because it lazily creates
 * the chips stack, table cards and dealer icon that later methods touch. It then resets every
 * visual and branches on the seat state. Player data comes from the TeenPattiPlayer in `player`,
 * and table-wide settings come from the TeenPattiViewController singleton. Several timed effects
 * run as coroutines; the name-started ones can be cancelled by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CardsFramework;
using TeenPatti.Game;
using TeenPatti.Helpers;
using TeenPatti.NetworkInterface;
using TeenPatti.Structs;
using TeenPatti.Utils;
using UnityEngine;

namespace TeenPatti.UiScripts
{
    public class TeenPatti3DPlayer : MonoBehaviour
    {
        /// <summary>
        /// Absolute seat index. Layout lookups (chip position, clipping values, animation choice)
        /// first map it through Util.getRelativeIndex.
        /// </summary>
        int index;
        public GameObject FiveChipsStack;
        private TeenPattiPlayer player;
        public GameObject sitHere;
        public GameObject turnAnim;
        public GameObject teenCards;
        public GameObject turnTimer;
        public GameObject timeOut;
        public GameObject gift;
        /// <summary>
        /// Per-round counter, incremented by increaseCardCount, read by CardsCount and zeroed in
        /// clearLastState.
        /// </summary>
        private int cardCount = 0;
        public GameObject bg;
        public GameObject goInfo;
        public GameObject goBetInfo;
        public GameObject sideShowAnimGO;
        /// <summary>
        /// Marks the seat of the local user. Awake clears it, and it decides scaling, hand
        /// visibility, see-button handling and which winning effect plays.
        /// </summary>
        public bool isMe { get; set; }
        /// <summary>
        /// Only initSeat writes this. OnMouseDown reads it to pick the tap action.
        /// </summary>
        public SEAT_STATE state { get; private set; }
        /// <summary>
        /// Chips stack instance created once in initSeat and reused afterwards.
        /// </summary>
        GameObject myChips;
        public GameObject cardPrefeb;
        public GameObject dealerIconPrefab;
        public GameObject goDealerIcon;
        public GameObject handCards;
        public GameObject betFloater;
        public GameObject goNotPlaying;

        public TeenPattiPlayer Player
        {
            get { return player; }
            set { player = value; }
        }

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

		private void  OnEnable()
		{
            // Copies the main camera's rotation so the seat faces the camera whenever it is
            // re-enabled.
            transform.rotation = Camera.main.transform.rotation;
		}

        public void initSeat(SEAT_STATE state)
        {
            // Same as initSeat(state, false); the removePlayer flag is not read by the
            // two-argument version.
            initSeat(state, false);
        }

        public void initSeat(SEAT_STATE state, bool removePlayer)
        {
            // Material setup comes first so the name, bet badge and hand cards get this seat's
            // clipping values before anything is shown.
            changeMatrialOfName();

            initPlayerBetInfo();
            initMatToHandCard();
            #region create chips and card platform

            // The chips stack, table cards and dealer icon are each instantiated only while their
            // field is null. Re-initialising a seat reuses them, and each is parented under a
            // scene object found by name, so those containers must exist.
            if (myChips == null)
            {
                myChips = Instantiate(FiveChipsStack) as GameObject;
                myChips.transform.name = Const.GO_PLAYER_CHIPS_STACK + index;
                myChips.transform.parent = GameObject.Find("Chips").transform;
                // Positions the new stack for both the absolute and the relative seat index.
                Util.resetChipsPos(index, Util.getRelativeIndex(index));
            }
            if (teenCards == null)
            {
                teenCards = Instantiate(cardPrefeb) as GameObject;
                teenCards.transform.name = Const.GO_PLAYER_CARDS + index;
                teenCards.transform.parent = GameObject.Find(Const.GO_PLAYER_CARDS).transform;
                // Tells the table-card controller which seat it belongs to.
                teenCards.GetComponent<TableCardController>().Index = index;
            }

            #endregion
            if (goDealerIcon == null)
            {
                goDealerIcon = Instantiate(dealerIconPrefab) as GameObject;
                goDealerIcon.transform.name = Const.GO_DEALER_ICON + index;
                goDealerIcon.transform.parent = GameObject.Find(Const.GO_DEALER_ICON).transform;
            }


            // From here every visual goes back to a neutral default before the state-specific
            // switch below turns on what that state needs.
            this.state = state;
            sitHere.SetActive(false);
            turnTimer.SetActive(false);
            bg.GetComponent<MeshRenderer>().enabled = false;
            myChips.SetActive(false);
            // Resetting scale to 1 matters because initPlayer adds 0.4 for the local seat. Without
            // this reset, a second initSeat would grow it from 1.4 to 1.8.
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            getChild(Const.GO_HAND_CARD).transform.localScale = new Vector3(1f, 1f, 1f);
            disableTeenCards();
            hideTrophy();
            goDealerIcon.SetActive(false);

            setActiveText(true);
            getChild(Const.GO_PLAYER).gameObject.SetActive(true);
            getChild(Const.GO_INVITE_FRIEND).gameObject.SetActive(false);
            resetPlayerTimeOut();
            setActivePlayerBetInfo(false);
            HideWaitingPlayr();
            goNotPlaying.SetActive(false);
            // INVITE_FRIEND, SIT_HERE, TOURNAY and VIP_TABLE all hide the player picture, hand,
            // gift and info panel. Only PLAYER_SEATED fills the seat via initPlayer.
            switch(state)
            {
                case SEAT_STATE.STATE_INVITE_FRIEND:
                    handCards.SetActive(false);
                    setActiveText(false);
                    getChild(Const.GO_PLAYER).gameObject.SetActive(false);
                    getChild(Const.GO_INVITE_FRIEND).gameObject.SetActive(true);
                    setActiveGift(false);
                    setActivePlayerInfo(false);
                    break;
                case SEAT_STATE.STATE_PLAYER_SEATED:
                    initPlayer();
                    break;
                case SEAT_STATE.STATE_SIT_HERE:
                    setActiveText(false);
                    getChild(Const.GO_PLAYER).gameObject.SetActive(false);
                    sitHere.SetActive(true);
                    handCards.SetActive(false);
                    setActiveGift(false);
                    setActivePlayerInfo(false);
                    break;
                case SEAT_STATE.STATE_TOURNAY:
                    setActiveText(false);
                    getChild(Const.GO_PLAYER).gameObject.SetActive(false);
                    handCards.SetActive(false);
                    setActiveGift(false);
                    setActivePlayerInfo(false);
                    // Relies on the order of the table-state enum: any state up to and including
                    // waiting-for-game-start shows the waiting animation on tournament seats.
                    if (TeenPattiViewController.getInstance().m_tableState <= TeenPattiTableState.TS_WAITING_GAME_START)
                    {
                        ShowWaitingPlayer();
                    }
                    break;
                case SEAT_STATE.STATE_VIP_TABLE:
                    setActiveText(false);
                    getChild(Const.GO_PLAYER).gameObject.SetActive(false);
                    handCards.SetActive(false);
                    setActiveGift(false);
                    setActivePlayerInfo(false);
                    break;
            }
        }

        public void setGiftTexture(int index)
        {
            // Runs as a coroutine because the gift scales up first and the texture is swapped
            // partway through.
            StartCoroutine(animateGift(index));
        }

        private IEnumerator animateGift(int index)
        {
            // Rejects negative indices and indices beyond the store's gift count, so the
            // sprite-sheet index set below is always within the store's range.
            if (index < 0 || MainApp.m_mainApp.GiftStore == null || MainApp.m_mainApp.GiftStore.GetTotalGifts() <= index)
            {
                yield break;
            }

            //wait for other table entitites to load
            if (TeenPattiViewController.getInstance().GIFT_TEXTURE == null)
            {
                // When the shared gift atlas has not been loaded yet, the coroutine yields one
                // frame and finishes; the gift is not applied on this call.
                yield return null;
            }
            else{
                TweenScale ts = gift.GetComponent<TweenScale>();
                // Restarting the tween from its beginning lets a repeated gift replay the pop-in
                // animation.
                ts.ResetToBeginning();
                ts.PlayForward();
			
                // Changing the texture/index at the center of the animation
                yield return new WaitForSeconds(0.2f);
			
                SpriteSheetScript spriteSheet = gift.GetComponent<SpriteSheetScript>();

                if (index < 0)
                {
                        spriteSheet.reset();
                        spriteSheet.enabled = false;
                        gift.GetComponent<Renderer>().material.mainTexture = Resources.Load<Texture>(Const.GIFT_DEFAULT_ICON);
                }
                else
                {
                    Texture tex = TeenPattiViewController.getInstance().GIFT_TEXTURE;
                    gift.GetComponent<Renderer>().material.mainTexture = tex;
                    // The atlas is a grid of equal-sized icons. Columns and rows are the texture
                    // size divided by the icon size, truncated to whole cells; for example, 1024
                    // wide over 128 gives 8 columns, and 600 over 128 gives 4.
                    float totalCol = ((float)tex.width) / ((float)VirtualGiftsStore.GIFTS_ICON_WIDTH);
                    float totalRow = ((float)tex.height) / ((float)VirtualGiftsStore.GIFTS_ICON_HEIGHT);
                    spriteSheet.uvX = (int)totalCol;
                    spriteSheet.uvY = (int)totalRow;
                    // The sprite sheet picks the cell for this gift index from the grid size set
                    // just above.
                    spriteSheet.index = index;
                    spriteSheet.enabled = true;
                }
            }
        }

        public void initGift()
        {
            // Gives the gift renderer a fresh material, so changing its texture later affects only
            // this seat.
            Material mat = new Material(Shader.Find("Mobile/Particles/Alpha Blended"));
            Texture tex = Resources.Load<Texture>("gift_default_icon");
            mat.mainTexture = tex;
            gift.GetComponent<Renderer>().material = mat;
        }

        private void setActiveGift(bool isActive)
        {
            gift.SetActive(isActive);
        }

        public void setActiveText(bool b)
        {
        }

        public void Awake()
        {
            isMe = false;
        }

		/// <summary>
		/// Fills a seated seat from the player's contact and totals. It runs only through initSeat,
		/// after the visuals have been reset.
		/// </summary>
		private void initPlayer()
        {

            if (Player != null)
            {
                // A newly seated player starts unblocked.
                Player.isBlocked = false;
            }

            if (isMe)
            {
                setActiveText(false);
                // All three axes are derived from x. After initSeat's reset this gives a uniform
                // 1.4, and the hand cards go from 1 to 1.1.
                gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x + 0.4f, gameObject.transform.localScale.x + 0.4f, gameObject.transform.localScale.x + 0.4f);
                var playerCardTransform = getChild(Const.GO_HAND_CARD).transform.localScale;
                getChild(Const.GO_HAND_CARD).transform.localScale = new Vector3(playerCardTransform.x + 0.1f, playerCardTransform.y + 0.1f, playerCardTransform.z + 0.1f);
                HandCard hc = handCards.GetComponent<HandCard>();
                hc.hideAllCards();
            }
            sitHere.SetActive(false);
			
            handCards.GetComponent<HandCard>().hideAllOldCard();
            // Only the local player's hand is visible by default. Other players show face-down
            // table cards until they see theirs.
            handCards.SetActive(isMe);
            handCards.GetComponent<HandCard>().removeCardSeen();

            string name = player.contact.FriendName;
            // An empty or null contact name is shown as "Unknown".
            if (name == null || name.Length == 0)
            {
                name = "Unknown";
            }
            setName(getFomattedPlayerName(name, Const.NUM_OF_CHAR));
            setDiamonds(player.getTotalDiamonds());

            // In 6 Patti tournaments the chips label shows rounds won instead of a chip total.
            if (TeenPattiViewController.getInstance().is6PattiTournament())
            {
                setChips("Rounds Won:" + player.getRoundsWon());
            }
            else
            {
                setChips(NumberFormatter.FormatNumber(player.getTotalChips()));
            }

            // Moves the stack to the scene marker named for this seat's relative position.
            myChips.transform.position = GameObject.Find(Const.GO_CHIPS_POS + Util.getRelativeIndex(index)).transform.position;
            myChips.SetActive(true);

			setActiveGift(true);

            initPlayerChips();
            // A negative gift index means no gift. The sprite sheet is stopped and the default
            // icon shown, mirroring the fallback inside animateGift.
            if (player.getGiftIndex() >= 0)
            {
                setGiftTexture(player.getGiftIndex());
            }
            else
            {
                SpriteSheetScript spriteSheet = gift.GetComponent<SpriteSheetScript>();
                spriteSheet.reset();
                spriteSheet.enabled = false;
                gift.GetComponent<Renderer>().material.mainTexture = Resources.Load<Texture>(Const.GIFT_DEFAULT_ICON);
            }

            setActivePlayerInfo(true);

            // The avatar is applied a few frames later through updateImage, not right away.
            StartCoroutine(updateImage());
            if (Player.isNotPlaying())
            {
                goNotPlaying.SetActive(true);
            }
            // Restores the bet badge for the player's last recorded action, so a seat rebuilt
            // mid-round shows it again.
            setPlayerBetInfo(Player.getLastAction());
        }

        public void setPlayerPlayingStatus(bool isPlaying)
        {
            goNotPlaying.SetActive(!isPlaying);
        }

        private void initPlayerChips()
        {

            // getStack splits the player's chips into counts per chip pile relative to the boot
            // value. The loop addresses piles by child position, so myChips needs at least as many
            // children as the array has entries.
            int[] chipsStack = TeenPatti3DTable.getStack(player.getTotalChips(), TeenPattiViewController.getInstance().m_bootValue);
            for (int i = 0; i < chipsStack.Length; i++)
            {
                Transform child = myChips.transform.GetChild(i);
                child.GetComponent<Chips>().activatedChips = chipsStack[i];
                child.GetComponent<Chips>().enableAnimation = true;
                child.GetComponent<Chips>().initPlayerChips(chipsStack[i]);
            }
        }

		private Transform getChild(string name)
        {
            // Looks only among direct children, by name.
            return gameObject.transform.Find(name);
        }

        #region clear last

        /// <summary>
        /// Resets the seat between rounds but keeps the occupant, so `player` must be set.
        /// </summary>
        public void clearLastState()
        {
            hideWinningAnimation();
            if (!isMe)
            {
                // The chaal display is cleared only for other seats.
                setPlayerChaal(0);
            }

            resetPlayerNameLabel();
            if (TeenPattiViewController.getInstance().is6PattiTournament())
            {
                setChips("Rounds Won:" + player.getRoundsWon());
            }
            else
            {
                setChips(NumberFormatter.FormatNumber(player.getTotalChips()));
            }

            player.getTotalChips();

            resetPlayerTimeOut();
            // As in initPlayer, only the local player's hand stays visible.
            handCards.SetActive(isMe);
            cardCount = 0;
            setActivePlayerBetInfo(false);
            goNotPlaying.SetActive(false);

            HandCard hc = handCards.GetComponent<HandCard>();
            if (isMe)
                hc.hideAllCards();
            hc.hideAllOldCard();
            // Stopping by name works because addOldCardsInHandSpriteForShow starts the coroutine
            // with its string name. This keeps a pending old-card swap from firing into the next
            // round.
            StopCoroutine("replaceNewCardToOldCards");
            stopTurnTimer();
        }

        private void ShowWaitingPlayer()
        {
            getChild(Const.GO_WAITING).gameObject.SetActive(true);
            getChild("WaitingSpriteAnimation").gameObject.SetActive(true);
        }

        public void HideWaitingPlayr()
        {
            getChild(Const.GO_WAITING).gameObject.SetActive(false);
            getChild("WaitingSpriteAnimation").gameObject.SetActive(false);
        }

        protected void createHandsprite()
        {
        }

        /// <summary>
        /// Names shorter than numOfChar are returned as they are. Otherwise the name is cut to
        /// numOfChar characters plus "..", so with a limit of 8 "Alexander" becomes "Alexande..". A
        /// name of exactly 8 characters keeps all its letters and still gets "..".
        /// </summary>
        public string getFomattedPlayerName(string name, int numOfChar)
        {
            if (name.Length < numOfChar)
            {
                return name;
            }

            return name.Substring(0, numOfChar) + "..";
        }

        public string getFormattedBet(long bet)
        {
            // A zero bet gives an empty string, so no "0" is shown.
            if (bet == 0)
            {
                return string.Empty;
            }

            return bet.ToString();
        }

        #endregion

		#region turn animation

		public void startTurnAnimation()
        {
        }

        public void stopTurnAnimation()
        {
        }

        public void startTurnTimer(float time)
        {
            // The info panel's scrolling is started only outside VIP tables, while stopTurnTimer
            // stops it on all tables.
            if(!Util.IsVipTable())
                goInfo.GetComponent<Player3DInfoScrolling>().startScrollAnim();
            turnTimer.SetActive(true);
            bg.GetComponent<MeshRenderer>().enabled = true;
            
            getChild(Const.GO_PLAYER).GetComponent<Animation>().Play();
            TurnTimer tt = turnTimer.GetComponent<TurnTimer>();
            // Restarts the countdown with the given time. The timer is told whether it is the
            // local seat so it can scale its wave effect.
            tt.resetTimer(time);
            tt.isMe = isMe;
            if (isMe)
            {
                tt.scaleWavePfx();
            }
            
            AudioManager.INSTANCE.playTurnAudio();

        }

		public void stopTurnTimer()
        {
            goInfo.GetComponent<Player3DInfoScrolling>().stopScrollAnim();
            getChild(Const.GO_PLAYER).GetComponent<Animation>().Stop();
            TurnTimer tt = turnTimer.GetComponent<TurnTimer>();
            // The tick sound and wave scaling belong to the local seat only, so only that seat
            // undoes them.
            if (isMe)
            {
                tt.resetScaleWavePfx();
                AudioManager.INSTANCE.stopTickAudio();
            }
            bg.GetComponent<MeshRenderer>().enabled = false;
            turnTimer.SetActive(false);
        }
        #endregion

        #region update image

        public void updateAvtarImage()
        {
            // Returns without changes when no player is assigned.
            if (player == null)
            {
                return;
            }
            // The 4x4 texture is only a starting buffer. LoadImage replaces its size and pixels
            // with the decoded avatar bytes; when there are no bytes, the bundled "player_avatar"
            // texture is used.
            Texture2D tex = new Texture2D(4, 4, TextureFormat.ARGB32, false);
            if (player.contact.AvatarImage != null)
            {
                tex.LoadImage(player.contact.AvatarImage);
            } else
            {
                tex = Resources.Load<Texture2D>("player_avatar");
            }
            getChild(Const.GO_PLAYER).GetComponent<Renderer>().material.mainTexture = tex;
		}

        IEnumerator updateImage()
        {
            // Waits four end-of-frame points before applying the avatar texture.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            updateAvtarImage();

        }
        #endregion

        public void setTransparency(float value)
        {
        }

        public void addCardsInHandSprite(List<Card> cards)
        {
            // For another player the cards shown depend on whether they have seen their cards:
            // face-up hand cards with the seen marker if so, otherwise the face-down table cards.
            // The local seat shows the given cards directly.
            if (!isMe)
            {
                if (player.getSeenCards())
                {
                    handCards.SetActive(true);
                    handCards.GetComponent<HandCard>().showAllCards();
                    handCards.GetComponent<HandCard>().setCardSeen();
                }
                else
                {
                    teenCards.SetActive(true);
                    teenCards.GetComponent<TableCardController>().showAllCards();
                }
            }
            else
            {
                handCards.SetActive(true);
                addCardsInHandSpriteForShow(cards);
            }
        }

        public void addCardInHandSprite(Card card)
        {
            if (player.isPlaying())
            {
                handCards.SetActive(true);

                // Offers the see button only to the local player, once the hand is visible and the
                // cards are still unseen.
                if (isMe && handCards.activeSelf && !player.getSeenCards())
                {
                    showSeeButtonInHandSprite();
                }
            }
        }

        public void setDiamonds(long diamond)
        {
            // Diamonds are shown only on the local seat; the second VIP check sets the same
            // visibility again.
            if (isMe)
            {
                goInfo.GetComponent<Player3DInfoScrolling>().goDiamonds.SetActive(true);
                if (Util.IsVipTable())
                {
                    goInfo.GetComponent<Player3DInfoScrolling>().goDiamonds.SetActive(true);
                }
            }
            else
            {
                goInfo.GetComponent<Player3DInfoScrolling>().goDiamonds.SetActive(false);
            }
        }

        public void setName(string name)
        {
            goInfo.GetComponent<Player3DInfoScrolling>()
                      .goName.transform.Find("Text").GetComponent<TextMesh>().text = name;
            // On VIP tables the chips label shows the name too. setChips returns early there, so
            // the label keeps the name.
            if (Util.IsVipTable())
            {
                goInfo.GetComponent<Player3DInfoScrolling>()
                          .goChips.transform.Find("Text").GetComponent<TextMesh>().text = name;
            }
        }

        public void setChips(string name)
        {
            if (Util.IsVipTable())
            {
                return;
            }
            TextMesh tm = goInfo.GetComponent<Player3DInfoScrolling>()
                      .goChips.transform.Find("Text").GetComponent<TextMesh>();
            tm.text = name;
            // Font size shrinks with label length: over 17 characters gives 16, 14 to 17 gives 20,
            // and 13 or fewer gives 23. For example "Rounds Won:12" has 13 characters and gets 23.
            if (name.Length > 17)
            {
                tm.fontSize = 16;
            }
            else if (name.Length > 13)
            {
                tm.fontSize = 20;
            }
            else
            {
                tm.fontSize = 23;
            }
        }

		private void setActivePlayerInfo(bool isActive)
        {
            goInfo.SetActive(isActive);
        }

        private void changeMatrialOfName()
        {
            float right, left;
            Util.getPlayerChipsNameClippingValue(Util.getRelativeIndex(index), out left, out right);
            // Copies the shared name material so this seat's clipping values do not change other
            // seats. One instance is shared by the chips and name texts.
            Material mainBtnMat = new Material(TeenPattiViewController.getInstance().playerChipsNameMat);
            mainBtnMat.SetFloat("_EffectAmountRight", right);
            mainBtnMat.SetFloat("_EffectAmountLeft", left);
            Player3DInfoScrolling temp3DInfo = goInfo.GetComponent<Player3DInfoScrolling>();
            temp3DInfo.goChips.transform.Find("Text").GetComponent<Renderer>().material = mainBtnMat;
            temp3DInfo.goName.transform.Find("Text").GetComponent<Renderer>().material = mainBtnMat;
        }

        public void resetClippingOfName()
        {
            float right, left;
            Util.getPlayerChipsNameClippingValue(Util.getRelativeIndex(index), out left, out right);
            Player3DInfoScrolling temp3DInfo = goInfo.GetComponent<Player3DInfoScrolling>();
            // Reuses the chips text's material instance and writes it to both texts, so both clip
            // alike after a seat moves.
            Material mainBtnMat = temp3DInfo.goChips.transform.Find("Text").GetComponent<Renderer>().material;
            mainBtnMat.SetFloat("_EffectAmountRight", right);
            mainBtnMat.SetFloat("_EffectAmountLeft", left);
            temp3DInfo.goChips.transform.Find("Text").GetComponent<Renderer>().material = mainBtnMat;
            temp3DInfo.goName.transform.Find("Text").GetComponent<Renderer>().material = mainBtnMat;
        }

        public void addCardsInHandSpriteForShow(List<Card> cards)
        {
            handCards.gameObject.SetActive(true);
            Transform t = handCards.transform;
            for (int i = 0; i < cards.Count; i++)
            {
                // Hand-card children are named one-based, "card1" to "card3", while the list is
                // zero-based.
                int index = i + 1;
                if (t != null)
                {
                    if (cards[i] == null)
                    {
                        // A null entry leaves that card slot unchanged.
                        continue;
                    }
                    GameObject gameObject = t.FindChild("card" + index).gameObject;
                    gameObject.GetComponent<Animation>().Play();
                    // Works on a copy of the card, not the caller's instance.
                    Card c = new Card(cards[i]);
                    CardSprite.resetCard(gameObject, c, Util.getRelativeIndex(this.index));
                    gameObject.SetActive(true);
                }
                else
                {

                }
            }
            // Showing actual faces removes the seen marker.
            handCards.GetComponent<HandCard>().removeCardSeen();
        }

        public void resetCardAfterShow()
        {
            // Nothing to reset when the hand is not visible.
            if (!handCards.activeSelf)
            {
                return;
            }
            Transform t = handCards.transform;
            // Fixed at three slots; each goes back to the default card back for this seat's
            // relative position.
            for (int i = 0; i < 3; i++)
            {
                int index = i + 1;
                if (t != null)
                {
                    GameObject gameObject = t.FindChild("card" + index).gameObject;
                    CardSprite.resetCardToDefault(gameObject, Util.getRelativeIndex(this.index));
                }
                else
                {

                }
            }
            handCards.GetComponent<HandCard>().setCardSeen();
        }

        public void addOldCardsInHandSpriteForShow(List<Card> cards)
        {
            handCards.gameObject.SetActive(true);
            // Cancels a pending swap from an earlier call, so only the latest old cards are timed.
            StopCoroutine("replaceNewCardToOldCards");
            Transform t = handCards.transform;
            for (int i = 0; i < cards.Count; i++)
            {
                int index = i + 1;
                if (t != null)
                {
                    if (cards[i] == null)
                    {
                        continue;
                    }
                    // Old cards are nested as "oldCard<n>" under each "card<n>" slot, so they
                    // overlay the current card.
                    GameObject gameObject = t.FindChild("card" + index).FindChild("oldCard" + index).gameObject;
                    gameObject.GetComponent<Animation>().Play();
                    Card c = new Card(cards[i]);
                    CardSprite.resetCard(gameObject, c, Util.getRelativeIndex(this.index));
                    gameObject.SetActive(true);
                }
                else
                {

                }
            }

            // After Const.THREE_SECOND the old cards are replaced by the current ones.
            StartCoroutine("replaceNewCardToOldCards", cards);
        }

        private IEnumerator replaceNewCardToOldCards(List<Card> cards)
        {
            yield return new WaitForSeconds(Const.THREE_SECOND);
            // The swap happens only if the seat still holds a playing player. Only the local seat
            // redraws the given cards before the old overlay is hidden.
            if (Player != null && Player.isPlaying())
            {
                if (isMe)
                {
                    addCardsInHandSpriteForShow(cards);
                }
                handCards.GetComponent<HandCard>().hideAllOldCard();
            }
        }

        public void removeCardFromHandSprite(Card card, int index)
        {
            // The index parameter picks the "card<index>" slot by its one-based number.
            Transform t = handCards.transform;

            GameObject gameObject = t.FindChild("card" + index).gameObject;
            CardSprite.resetCardToDefault(gameObject, Util.getRelativeIndex(index));
            disableTeenCards();
        }

        /// <summary>
        /// Resets all three slots to the card back and hides the table cards.
        /// </summary>
        public void removeAllCardsFromHandSprite()
        {
            Transform t = handCards.transform;
            for (int i = 0; i < 3; i++)
            {
                int index = i + 1;
                if (t != null)
                {
                    GameObject gameObject = t.FindChild("card" + index).gameObject;
                    CardSprite.resetCardToDefault(gameObject, Util.getRelativeIndex(this.index));
                }
                else
                {

                }
            }
            disableTeenCards();
        }

        public void removeAllOldCardsFromHandSprite()
        {
            Transform t = handCards.transform;
            for (int i = 0; i < 3; i++)
            {
                int index = i + 1;
                if (t != null)
                {
                    // Same as removeAllCardsFromHandSprite, but for the nested old-card overlays.
                    GameObject gameObject = t.FindChild("card" + index).FindChild("oldCard" + index).gameObject;
                    CardSprite.resetCardToDefault(gameObject, Util.getRelativeIndex(this.index));
                }
                else
                {

                }
            }
            disableTeenCards();
        }

        public void showBetFloater(string betVal, int iconIndex, bool isToShowIcon)
        {
            // Sets the icon, text and icon visibility before activating and starting the floater,
            // so it appears with the right content.
            BetFloaterAnimation bfa = betFloater.GetComponent<BetFloaterAnimation>();
            bfa.setBetIcomIndex(iconIndex);
            bfa.setText(betVal);
            bfa.setActiveBetIcon(isToShowIcon);
            betFloater.SetActive(true);
            bfa.startFloater();
        }

        private void initMatToHandCard()
        {
            // Only children with a MeshFilter are treated as card slots. Each gets the default
            // card material and clipping value, and so does its first child, the old-card overlay.
            int card_count = handCards.transform.childCount;
            for (int i = 0; i < card_count; i++)
            {
                Transform child = handCards.transform.GetChild(i);
                if (child.GetComponent<MeshFilter>() != null)
                {
                    // Assigning .material and then reading it back gives this renderer its own
                    // instance, so the clipping float does not leak to other seats.
                    child.GetComponent<Renderer>().material = TeenPattiViewController.getInstance().defaultCardMat;
                    child.GetComponent<Renderer>().material.SetFloat("_EffectAmount", Util.getCardClippingValue(Util.getRelativeIndex(index)));
                    // Recalculates mesh bounds after the material and clipping change.
                    child.GetComponent<MeshFilter>().mesh.RecalculateBounds();
                    Transform child2 = child.GetChild(0);
                    child2.GetComponent<Renderer>().material = TeenPattiViewController.getInstance().defaultCardMat;
                    child2.GetComponent<Renderer>().material.SetFloat("_EffectAmount", Util.getCardClippingValue(Util.getRelativeIndex(index)));
                    child2.GetComponent<MeshFilter>().mesh.RecalculateBounds();
                }
            }
        }

        public void resetInfoBgForSixPatti()
        {
            if (Util.Is6PattiTournament())
            {
                // Only 6 Patti tournaments move the info panel to the position from
                // Util.getInfoPos.
                goInfo.transform.localPosition = Util.getInfoPos();
            }
        }

        public void resetClippingValueOfHandCard()
        {
            int card_count = handCards.transform.childCount;

            int pos = Util.getRelativeIndex(index);
            for (int i = 0; i < card_count; i++)
            {
                Transform child = handCards.transform.GetChild(i);
                // Re-applies clipping for the current relative seat. Unlike initMatToHandCard,
                // this touches every child and not the nested overlays.
                child.GetComponent<Renderer>().material.SetFloat("_EffectAmount", Util.getCardClippingValue(pos));
            }
        }

		#region check card exist ot not

		public bool hasCardsInHandSprite()
        {
            return false;
        }

        public int getCardsCount()
        {
            return 0;
        }

        #endregion

        public void setHandScale(float scale)
        {
        }

		#region show first see button

		public void showSeeButtonInHandSprite()
        {
            // The see button belongs to the shared turn menu, not to this seat.
            GameObject result = TeenPattiViewController.getInstance().prefabeMenuButtons.GetComponent<TurnMenuController>().seeBtn;
            result.SetActive(true);
        }

        #endregion

        public int CardsCount()
        {
            return cardCount;
        }

		public void increaseCardCount()
        {
            cardCount++;
        }

		public void startCardSeeAnim()
        {
            // Plays the hand's reveal animation and marks the hand as seen.
            Animation an = handCards.GetComponent<Animation>();
            an.Play();
            HandCard hc = handCards.GetComponent<HandCard>();
            hc.IsCardSeen = true;
        }

        public void hideSeeButtonFromHandSprite()
        {
            GameObject end = TeenPattiViewController.getInstance().prefabeMenuButtons.GetComponent<TurnMenuController>().seeBtn;
            end.SetActive(false);
        }

        public void setcardseen()
        {
            // The seen marker is set only on other players' hands.
            if (!isMe)
            {
                handCards.GetComponent<HandCard>().setCardSeen();
            }
        }

        public void removecardseen()
        {
            handCards.GetComponent<HandCard>().removeCardSeen();
        }

		#region hide dealer icon

		public void hideDealer()
        {
            goDealerIcon.SetActive(false);
        }

        private IEnumerator hideDealerAnim()
        {
            Animation anim = goDealerIcon.GetComponent<Animation>();
            // Speed -1 plays the icon's animation backwards. The icon is deactivated after half a
            // second, once the reverse play has run.
            anim["DealerIconAnim"].speed = -1;
            anim.Play("DealerIconAnim");

            yield return new WaitForSeconds(.5f);
            goDealerIcon.SetActive(false);
        }
        #endregion

        public void setDealer()
        {
            goDealerIcon.SetActive(true);
        }

        #region show dealer icon

        public void showDealer()
        {
            // An icon that is already visible is not animated again.
            if (goDealerIcon.activeInHierarchy)
            {
                return;
            }
            goDealerIcon.SetActive(true);
            Animation anim = goDealerIcon.GetComponent<Animation>();
            // Forward speed is set explicitly because hideDealerAnim leaves the clip at -1.
            anim["DealerIconAnim"].speed = 1;
            anim.Play("DealerIconAnim");
        }

        #endregion





        public void setPlayerChaal(long chips)
        {
        }

		public void setPlayerMove(String str)
        {
        }
		
        #region set bet info (chaal, blind); rightside top +ve anim

        private void setPlayerBetInfo(PLAYER_LAST_BET betInfo)
        {
            // Maps the last action to a badge index. INITIAL_BOOT, NO_BET and PACK leave the badge
            // as it is.
            switch (betInfo)
            {
                case PLAYER_LAST_BET.BLIND:
                    setPlayerBetInfo(Const.BET_INFO_BLIND);
                    break;
                case PLAYER_LAST_BET.BLIND_RAISE:
                    setPlayerBetInfo(Const.BET_INFO_BLIND_RAISE);
                    break;
                case PLAYER_LAST_BET.CHAAL:
                    setPlayerBetInfo(Const.BET_INFO_CHAAL);
                    break;
                case PLAYER_LAST_BET.CHAAL_RAISE:
                    setPlayerBetInfo(Const.BET_INFO_CHAAL_RAISE);
                    break;
                case PLAYER_LAST_BET.SIDE_SHOW:
                    setPlayerBetInfo(Const.BET_INFO_SHIDE_SHOW);
                    break;
                case PLAYER_LAST_BET.SHOW:
                    setPlayerBetInfo(Const.BET_INFO_SHOW);
                    break;
                case PLAYER_LAST_BET.INITIAL_BOOT:
                case PLAYER_LAST_BET.NO_BET:
                case PLAYER_LAST_BET.PACK:
                    break;
            }
        }

        private void setPlayerBetInfo(int info)
        {
            // When the badge is hidden it is shown, except in 6 Patti tournaments, and opened with
            // the "firstBetInfo" clip. When it is already showing, only the index changes and the
            // default clip replays.
            if (goBetInfo.activeSelf == false)
            {
                goBetInfo.GetComponent<Player3DBetInfo>().Index = info;
                if (!TeenPattiViewController.getInstance().is6PattiTournament())
                {
                    setActivePlayerBetInfo(true);
                }
                goBetInfo.GetComponent<Animation>().Play("firstBetInfo");
            }
            else
            {
                goBetInfo.GetComponent<Player3DBetInfo>().Index = info;
                goBetInfo.GetComponent<Animation>().Play();
            }
        }

        private void initPlayerBetInfo()
        {
            // Each seat gets its own copy of the "MatBetInfo" material, so badge changes stay
            // local.
            transform.Find(Const.GO_BET_INFO).GetChild(0).GetComponent<Renderer>()
                .material = new Material(Resources.Load<Material>("MatBetInfo"));
        }

        private void setActivePlayerBetInfo(bool isActive)
        {
            goBetInfo.SetActive(isActive);
        }

		#endregion
		
		public void resetPlayerTimeOut()
        {
            timeOut.SetActive(false);

            // The text toggle is restored only for other seats.
            if (!isMe)
            {
                setActiveText(true);
            }
        }

        public void resetPlayerNameLabel()
        {
            string name = player.contact.FriendName;
            // Uses the same "Unknown" fallback and name truncation as initPlayer.
            if (name == null || name.Length == 0) name = "Unknown";
            setDiamonds(player.getTotalDiamonds());
            setName(getFomattedPlayerName(name, Const.NUM_OF_CHAR));
        }

        public void playBet(int chips, PLAYER_LAST_BET betinfo)
        {
            // Records the action on the player before the long overload, which reads it back to
            // pick the badge and floater.
            Player.setLastAction(betinfo);
            playBet((long)(chips));
        }

        public void playBet(int chips, string betinfo)
        {
            Player.setLastAction(betinfo);
            playBet((long)(chips));
        }

        public void playBet(long chips)
        {
            AudioManager.INSTANCE.playChipsAudio();
            // Blind and chaal actions, plain or raised, show both the badge and a floater with the
            // formatted amount. Side show and show update only the badge; boot, no bet and pack do
            // neither.
            switch (Player.getLastAction())
            {
                case PLAYER_LAST_BET.BLIND:
                    setPlayerBetInfo(Const.BET_INFO_BLIND);
                    showBetFloater(NumberFormatter.FormatNumber(chips.ToString()), Const.BET_INFO_BLIND, true);
                    break;
                case PLAYER_LAST_BET.BLIND_RAISE:
                    setPlayerBetInfo(Const.BET_INFO_BLIND_RAISE);
                    showBetFloater(NumberFormatter.FormatNumber(chips.ToString()), Const.BET_INFO_BLIND_RAISE, true);
                    break;
                case PLAYER_LAST_BET.CHAAL:
                    setPlayerBetInfo(Const.BET_INFO_CHAAL);
                    showBetFloater(NumberFormatter.FormatNumber(chips.ToString()), Const.BET_INFO_CHAAL, true);
                    break;
                case PLAYER_LAST_BET.CHAAL_RAISE:
                    setPlayerBetInfo(Const.BET_INFO_CHAAL_RAISE);
                    showBetFloater(NumberFormatter.FormatNumber(chips.ToString()), Const.BET_INFO_CHAAL_RAISE, true);
                    break;
                case PLAYER_LAST_BET.SIDE_SHOW:
                    setPlayerBetInfo(Const.BET_INFO_SHIDE_SHOW);
                    break;
                case PLAYER_LAST_BET.SHOW:
                    setPlayerBetInfo(Const.BET_INFO_SHOW);
                    break;

                case PLAYER_LAST_BET.INITIAL_BOOT:
                case PLAYER_LAST_BET.NO_BET:
                case PLAYER_LAST_BET.PACK:
                    break;
            }
            setPlayerChaal(chips);

        }
        #region player pack

        public virtual void playerHasPacked()
        {
            // A pack hides the hand and reuses the time-out marker as the packed indicator. The
            // see button is withdrawn only for the local seat, and the fold sound plays only for
            // others.
            handCards.SetActive(false);
            if (isMe)
            {
                hideSeeButtonFromHandSprite();
            }
            else
            {
                AudioManager.INSTANCE.playFoldAudio();
            }

            timeOut.SetActive(true);
            setActiveText(false);
            setActivePlayerBetInfo(false);
        }

        private IEnumerator amimateTimeOut()
        {
            // Finds this seat's root by the tag Const.TAG_SEAT_ plus the absolute index; a seat
            // without that tag cannot be animated here.
            GameObject.FindGameObjectWithTag(Const.TAG_SEAT_ + index).GetComponent<Animation>().enabled = true;
            timeOutAnim();
            // The time-out marker appears after Const.POINT_FIVE_SECOND, once the seat animation
            // has started.
            yield return new WaitForSeconds(Const.POINT_FIVE_SECOND);
            timeOut.SetActive(true);
            setActivePlayerBetInfo(false);
        }

        public void timeOutAnim()
        {
            GameObject.FindGameObjectWithTag(Const.TAG_SEAT_ + index).GetComponent<Animation>().Play();
        }

        #endregion

        #region player timed out

        public virtual void playerHasReceivedTimeout()
        {
            // Unlike a pack, a time-out plays the fold sound on every seat.
            AudioManager.INSTANCE.playFoldAudio();
            setPlayerMove("Timed Out");
            handCards.SetActive(false);
            timeOut.SetActive(true);
            if (isMe)
            {
                hideSeeButtonFromHandSprite();
            }
            setActiveText(false);
        }

        #endregion

        #region player see animate card

        public virtual void playerHasSeenCards()
        {
            setPlayerMove("Card Seen");
            // Returns early when no table cards have been created for this seat yet.
            if(teenCards == null) {
                return;
            }
            AudioManager.INSTANCE.playCardSeeOtherPlayerAudio();
            TableCardController tcc = teenCards.GetComponent<TableCardController>();
            
            // Relative seats 1, 2 and 5 play their cards' default see clips; every other seat
            // plays the named "TopRow" clips. All of them play at 0.8 speed.
            if (Util.getRelativeIndex(index) == 2 || Util.getRelativeIndex(index) == 5 || Util.getRelativeIndex(index) == 1)
            {
                tcc.card1.GetComponent<Animation>()["OtherPlayer_CardSee_A_Anim"].speed = 0.8f;
                tcc.card1.GetComponent<Animation>().Play();
                tcc.card2.GetComponent<Animation>()["OtherPlayer_CardSee_B_Anim"].speed = 0.8f;
                tcc.card2.GetComponent<Animation>().Play();
                tcc.card3.GetComponent<Animation>()["OtherPlayer_CardSee_C_Anim"].speed = 0.8f;
                tcc.card3.GetComponent<Animation>().Play();

            }
            else
            {
                tcc.card1.GetComponent<Animation>()["OtherPlayer_TopRow_CardSee_A_Anim"].speed = 0.8f;
                tcc.card1.GetComponent<Animation>().Play("OtherPlayer_TopRow_CardSee_A_Anim");
                tcc.card2.GetComponent<Animation>()["OtherPlayer_TopRow_CardSee_B_Anim"].speed = 0.8f;
                tcc.card2.GetComponent<Animation>().Play("OtherPlayer_TopRow_CardSee_B_Anim");
                tcc.card3.GetComponent<Animation>()["OtherPlayer_TopRow_CardSee_C_Anim"].speed = 0.8f;
                tcc.card3.GetComponent<Animation>().Play("OtherPlayer_TopRow_CardSee_C_Anim");
            }
        }

        public void showAllHandCard()
        {
            handCards.GetComponent<HandCard>().showAllCards();
        }

        #endregion

        #region player winning;side show animation

        public virtual void playerHasWon()
        {
            setPlayerMove("Winner");
        }

        public virtual void playerDeniedSideShow()
        {
            setPlayerMove("Denied");
        }

        public virtual void playerAcceptedSideShow()
        {
            setPlayerMove("Accepted");
        }

        public virtual void hideWinningAnimation()
        {

            // The local seat hides the shared "You_Win" text and background and resets the pot
            // text. Other seats only stop the shared emitters.
            if (isMe)
            {
                EmitWinningParticle(TeenPattiViewController.getInstance().prefabeMyWinningPFX, false);
                GameObject winningAnim = TeenPattiViewController.getInstance().prefabeMyWinningPFX;
                GameObject go = winningAnim.transform.FindChild("You_Win").gameObject;
                go.SetActive(false);
                TeenPattiViewController.getInstance().potValueTextDisplay.GetComponent<PotMoneyScript>().resetToDefault();
                winningAnim.transform.FindChild("Bg").gameObject.SetActive(false);
            }
            else
            {
                EmitWinningParticle(TeenPattiViewController.getInstance().prefabeOtherWinningPFX, false);
            }
        }

        private IEnumerator hideWinningComponent(GameObject winningAnim, GameObject goBg)
        {
            // Starts 2.5 seconds after showWinningComponent finished its fade-in.
            yield return new WaitForSeconds(2.5f);

            EmitWinningParticle(TeenPattiViewController.getInstance().prefabeMyWinningPFX, false);

            Color c = goBg.GetComponent<Renderer>().material.GetColor("_ObjectColor");
            TeenPattiViewController.getInstance().potValueTextDisplay.GetComponent<PotMoneyScript>().startPotAmntGoingAnim();
            GameObject go = winningAnim.transform.FindChild("You_Win").gameObject;
            Animation an = go.GetComponent<Animation>();
            an.Play("main_player_youwin_text_going");
            if (!TeenPattiViewController.getInstance().is6PattiTournament())
            {
                // Moves the seat back by 11 steps of 0.008 on z, undoing the 0.08 forward shift
                // from showWinningComponent. The start point is read after that shift, so the seat
                // ends where it began.
                Vector3 pos = gameObject.transform.position;
                for (int i = 0; i <= 10; i++)
                {
                    gameObject.transform.position = new Vector3(pos.x, pos.y, pos.z + (0.008f * i));
                    yield return new WaitForSeconds(0.01f);
                }
            }

            float alpha = .7f;
            // Fades the background from 0.7 in 0.05 steps, about fourteen steps at 0.001-second
            // waits, ending near or just below zero.
            while (alpha >= 0)
            {
                alpha -= 0.05f;
                c.a = alpha;
                goBg.GetComponent<Renderer>().material.SetColor("_ObjectColor", c);
                yield return new WaitForSeconds(.001f);
            }
        }
		
        private IEnumerator showWinningComponent()
        {
            yield return new WaitForSeconds(.3f);
            AudioManager.INSTANCE.playWinMainPlayerAudio();
            GameObject winningAnim = TeenPattiViewController.getInstance().prefabeMyWinningPFX;
            // Outside 6 Patti tournaments the local seat moves 0.08 toward negative z in 11 steps,
            // for i from 0 to 10.
            if (!TeenPattiViewController.getInstance().is6PattiTournament())
            {
                Vector3 posInit = gameObject.transform.position;
                for (int i = 0; i <= 10; i++)
                {
                    gameObject.transform.position = new Vector3(posInit.x, posInit.y, posInit.z - (0.008f * i));
                    yield return new WaitForSeconds(0.001f);
                }
            }

            // Centres the win wave effect on this seat after the move.
            winningAnim.transform.FindChild("PFX_MainPlayerWin_Wave").position = gameObject.transform.position;

            GameObject goBg = winningAnim.transform.FindChild("Bg").gameObject;
            goBg.SetActive(true);

            GameObject go = winningAnim.transform.FindChild("You_Win").gameObject;
            go.SetActive(true);
            go.GetComponent<Animation>().Play();

            TeenPattiViewController.getInstance().potValueTextDisplay.GetComponent<PotMoneyScript>().startPotAmntCommingAnim();

            yield return new WaitForSeconds(.3f);
            EmitWinningParticle(TeenPattiViewController.getInstance().prefabeMyWinningPFX, true);

            //bg alpha animataion
            Color c = goBg.GetComponent<Renderer>().material.GetColor("_ObjectColor");
            c.a = 0;
            float alpha = 0;
            // Raises background alpha in 0.04 steps while it is at most 0.7, so the last value set
            // is about 0.72, after eighteen steps.
            while (alpha <= .7f)
            {
                alpha += 0.04f;
                c.a = alpha;
                goBg.GetComponent<Renderer>().material.SetColor("_ObjectColor", c);
                yield return new WaitForSeconds(.001f);
            }

            // Runs on the view controller, so the hide sequence keeps going even if this seat's
            // object is deactivated before it finishes.
            TeenPattiViewController.getInstance().StartCoroutine(hideWinningComponent(winningAnim, goBg));
        }

        public virtual void showWinningAnimation()
        {
            if (isMe)
            {
                StartCoroutine(showWinningComponent());
            }
            else
            {
                // Other seats share one winning effect, which is moved onto this seat before
                // emitting.
                GameObject go = TeenPattiViewController.getInstance().prefabeOtherWinningPFX;
                go.transform.position = gameObject.transform.position;
                EmitWinningParticle(go, true);
                AudioManager.INSTANCE.playWinOtherPlayerAudio();
            }
        }

        private void EmitWinningParticle(GameObject parent, bool isEmit)
        {
            Transform t = parent.transform;
            int childCount = t.childCount;
            // Only direct children of the effect are switched; emitters nested deeper keep their
            // state.
            for (int i = 0; i < childCount; i++)
            {
                ParticleEmitter tempPE = t.GetChild(i).GetComponent<ParticleEmitter>();
                if (tempPE != null)
                {
                    tempPE.emit = isEmit;
                }
            }
        }
        #endregion

        #region show chat

        public void displayChatonUI(string message, bool isPublic)
        {
            DialogManager dm = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
            // Chat is placed by relative seat and tagged with the occupant's bare JID.
            dm.setUIChatatIndex(message, Util.getRelativeIndex(index), isPublic, player.contact.FriendJid.BareJid.Str());
        }

        public void displayChatonUI(string message, string toId)
        {
            DialogManager dm = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
            dm.setUIChatatIndex(message, Util.getRelativeIndex(index), false, toId);
        }
        #endregion

        public void showTrophy()
        {
            if (Player != null)
            {
                // The trophy and the player's IsLeader flag are kept in step in both show and
                // hide.
                Player.IsLeader = true;
            }
            getChild(Const.GO_TROPHY).gameObject.SetActive(true);
        }

        public void hideTrophy()
        {
            getChild(Const.GO_TROPHY).gameObject.SetActive(false);
            if (Player != null)
            {
                Player.IsLeader = false;
            }
        }

        #region show gift

        public void showGiftAtPosition(Vector3 position)
        {
        }

        public void animateGift()
        {
        }

        public void hideGift()
        {
        }

        public void showGiftsPurchaseView()
        {

        }

		#endregion

		#region money effect while chal

		public void UpdateMoney(long money)
        {
            // Subtracts a bet from the player's total; for example 5000 minus 200 leaves 4800. The
            // label is refreshed only outside 6 Patti tournaments, where it shows rounds won.
            player.totalChips = player.totalChips - money;
            if (!TeenPattiViewController.getInstance().is6PattiTournament())
            {
                setChips(NumberFormatter.FormatNumber(player.totalChips));
            }
        }

        public void updateGiftImage()
        {
        }

        public virtual void updateMoneyInPlayerSprite()
        {
            // Redraws the chips label from the stored total, skipped in 6 Patti tournaments.
            if (!TeenPattiViewController.getInstance().is6PattiTournament())
            {
                setChips(NumberFormatter.FormatNumber(player.totalChips));
            }
        }
        #endregion

        private void Update()
        {
            RaycastHit hit;
            hit = new RaycastHit();
            // Every seat scans each new touch itself and raycasts from the main camera. A hit
            // counts only if it lands under this seat's tagged root on a child named "BG" (seat
            // tap) or "Gift" (gift tap).
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase.Equals(TouchPhase.Began))
                {
                    // A touch is acted on only when Input.anyKeyDown is also true this frame.
                    if (Input.anyKeyDown)
                    {
                        Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
                        if (Physics.Raycast(ray, out hit))
                        {
                            if (hit.transform.IsChildOf(GameObject.FindGameObjectWithTag(Const.TAG_SEAT_ + index).transform) && hit.transform.name == "BG")
                            {
                                OnMouseDown();
                            }
                            else if (hit.transform.IsChildOf(GameObject.FindGameObjectWithTag(Const.TAG_SEAT_ + index).transform) && hit.transform.name == "Gift")
                            {
                                OnGiftClick();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Besides the touch path in Update, Unity can also call a method of this name on mouse
        /// presses over a collider on this object.
        /// </summary>
        private void OnMouseDown()
        {
            DialogManager dm = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
            // Taps are ignored while the chat or invite dialog is open.
            if (dm.isChatActive || dm.isInviteFriendDialogActive)
            {
                return;
            }
            // The bubble array is indexed by relative seat minus one; a visible chat bubble on
            // this seat takes the tap.
            if (dm.chatUIDialogue.GetComponent<ChatUiHandler>().chatBubbles[Util.getRelativeIndex(index) - 1].activeInHierarchy)
            {
                return;
            }
            // The debounce is shared by all seats through the view controller. If the last click
            // was at 10.0, a tap at 10.2 is dropped and a tap at 10.6 is taken, which moves the
            // stamp to 10.6.
            if (Time.realtimeSinceStartup > TeenPattiViewController.getInstance().lastClickTime + .5f)
            {
                TeenPattiViewController.getInstance().lastClickTime = Time.realtimeSinceStartup;
            }
            else
            {
                return;
            }
            AudioManager.INSTANCE.playSeatTapAudio();
            if (state == SEAT_STATE.STATE_SIT_HERE)
            {
                bool sits = TeenPattiViewController.getInstance().gameUi.getTeenPattiTable().OnSitSpriteClick(index);
                // Chips are filled only when the table reports the sit succeeded.
                if (sits)
                {
                    initPlayerChips();
                }
            }
            else if (state == SEAT_STATE.STATE_PLAYER_SEATED)
            {
                LoadUserProfile();
            }
            else if (state == SEAT_STATE.STATE_INVITE_FRIEND)
            {
                InviteFriendDialog ifd = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>().inviteFriendsDialog.GetComponent<InviteFriendDialog>();
                // The invite dialog's scroll list is switched to the friends populator, with the
                // leaderboard one off, before it opens.
                ifd.scrollHolder.GetComponent<InfiniteListPopulator>().enabled = true;
                ifd.scrollHolder.GetComponent<InfiniteListPopulatorLeaderBoard>().enabled = false;
                GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>().OpeninviteFriendsDialog(false);
            }
        }

        public void OnGiftClick()
        {
            TeenPattiViewController tpvc = TeenPattiViewController.getInstance();
            // Gift taps are ignored until the gift atlas is loaded.
            if (tpvc.GIFT_TEXTURE == null) {
                return;
            }
            // An own index of 0 is treated as watching, and watching users get a notification
            // instead of the gift dialog.
            if (tpvc.getMyIndex() == 0) {
                NotificationManager nm = GameObject.Find(Const.GO_NOTIFICATION).GetComponent<NotificationManager>();
                nm.showTopNotification("You can't purchase gifts while watching the game");
                return;
            }                
            DialogManager dm = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
            dm.showGiftDialog(Player);
            AudioManager.INSTANCE.playTurnMenuBtnAudio();
        }

        private void LoadUserProfile()
        {
            DialogManager dm = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
            dm.LoadUserProfile(this);
        }

        public void RemoveFromParentAndCleanup(bool p)
        {
        }

        private void disableTeenCards()
        {   
            // Requires teenCards, which initSeat creates, so calling this before initSeat fails.
            TableCardController tcc = teenCards.GetComponent<TableCardController>();
            tcc.hideAllCards();
        }
    }
}
