/*
 * Drives the in-game table scene: it turns network and app events into queued UI work, then plays
 * that work back one step at a time on Unity's main loop. Handlers subscribed in Start push
 * TeenPattiAnimations into m_animationArray, either at the end or at the front for fast events.
 * Update takes one item per frame once the current time passes m_nextItemProcessTime and
 * dispatches it by event type to gameUi and the 3D table. setTeenPattiGame copies a TeenPattiGame
 * snapshot into this object's fields, maps the game state to m_tableState, and calls
 * checkTableState to queue the steps a rejoined table needs to catch up. The class also applies
 * themes and dealer models from files in persistentDataPath, animates the pot counter, and runs a
 * countdown on disconnect. Every scene change sets the PlayerPrefs LOAD_PANEL key and then loads
 * scene 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using libjingleCSharp.Source.engine;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;

using TeenPatti.Data;
using TeenPatti.Game;
using TeenPatti.Helpers;
using TeenPatti.NetworkInterface;
using TeenPatti.Structs;
using TeenPatti.Utils;

using UnityEngine;

namespace TeenPatti.UiScripts
{
    /// <summary>
    /// A scene component whose inspector fields (the prefabs, backMenu, table3D,
    /// potValueTextDisplay, goAnimateGift) must be assigned, because Awake, Start and the dispatch
    /// code use them directly without checks.
    /// </summary>
    public class TeenPattiViewController : MonoBehaviour
    {
        /// <summary>
        /// Name of the last dealer passed to ApplyDealer, and null until one is applied;
        /// ApplyDefaultDealer does not reset it.
        /// </summary>
        public String currentDealerName = null;

        // Singleton Reference...
        public static TeenPattiViewController Instance { get; private set; }

        // public members...
        public TeenPattiGame game_ {get; private set; }
        /// <summary>
        /// Copied from the game snapshot on every setTeenPattiGame call.
        /// </summary>
        public int TableLevel { get; private set; }
        /// <summary>
        /// Compared by value against the Const table-type strings in isPrivate, isTournament and
        /// is6PattiTournament. Those methods call Equals on it, so it must be set by
        /// setTeenPattiGame before any of them run.
        /// </summary>
        public String TableType { get; private set; }
        /// <summary>
        /// A timeout in milliseconds. HandleLoggedOut divides it by 1000 to get the waiting-dialog
        /// countdown in seconds, so 90000 gives 90 s, and it falls back to 120 s when the value is
        /// zero or negative.
        /// </summary>
        public long TableTimeout { get; private set; }
        public bool showBottomSwitchBtn { get; private set; }
        public bool showMenuSwitchBtn { get; private set; }

        /// <summary>
        /// Holds the dealer id from game_.chooseVariationInfo, recorded when a choose-variation
        /// event is shown.
        /// </summary>
        public String PlayerId {get; private set;}
            
        /// <summary>
        /// Cleared in Awake and exposed through IsDestroying.
        /// </summary>
        private bool destroy;

        /// <summary>
        /// Created in Start only after the first setTeenPattiGame call, so that first sync runs
        /// while it is still null; code that can run before then checks it for null.
        /// </summary>
        public TeenPattiGameUi gameUi { get; private set; }
        /// <summary>
        /// Logout page requested through OnLoggedout; Awake resets it to NONE, and Start replays
        /// the logout when it holds any other value.
        /// </summary>
        private SHOW_PAGE showPage_;

       
        // members...
        private int numOfGamePlayed = 0;
        /// <summary>
        /// The fields from here to cardsPerPlayer mirror the current game snapshot and are
        /// overwritten on every sync.
        /// </summary>
        public int m_bootValue;
        public int m_maxPlayers;
        internal bool m_noLimitTable;
        public String m_tableId;
        public String m_groupId;
        public String m_groupName;
        public String m_groupType;
        public String m_creditMsg;
        public String m_creditUsed;
        public String m_creditLimit;
        public int betcardCount;
        public String stepValue;
        public int cardsPerPlayer;
        /// <summary>
        /// Queue of pending UI steps, with index 0 processed next. Network writers append or insert
        /// at the front under lock(this), setTeenPattiGame clears it on every sync, and the Update
        /// error handler empties it before logging out.
        /// </summary>
        private List<TeenPattiAnimations> m_animationArray;
        /// <summary>
        /// Time in TimeParser units (milliseconds) before which no queued step is taken.
        /// setNextTime moves it forward so a step's animation can finish before the next one
        /// starts.
        /// </summary>
        private long m_nextItemProcessTime;
        /// <summary>
        /// Zero means no chaal has been chosen yet, and getMyChaalValue then falls back to the
        /// minimum chaal of the current turn.
        /// </summary>
        private int m_myChaalValue;
        public long m_moneyInPot; // Latest money in Pot
        public int dealerIndex;
        private bool isDealerInfoInProcessing = false;
        private GameDealerInfo gameDealerInfo;
        private List<GameDealerInfo> dealerInfoQueue;
        /// <summary>
        /// True while the disconnect waiting dialog is up. It stops HandleLoggedOut from starting a
        /// second countdown coroutine, and hideWaitingDialog clears it.
        /// </summary>
        private bool isWaitingDialogEnable = false;

         //This ShowSideShowInfo is used for Table data...
        private ShowSideShowInfo showSideShowInfo;

        
        /// <summary>
        /// checkTableState compares this value with &gt;= and &lt;, so it relies on the declaration
        /// order of TeenPattiTableState (for example TS_MY_TURN before TS_GAME_RESET before
        /// TS_KILL_TABLE); reordering the enum changes which replays happen.
        /// </summary>
        public TeenPattiTableState m_tableState = TeenPattiTableState.TS_NONE;
        /// <summary>
        /// Created once and then updated field by field by initializePlayerTurnInfo and
        /// setTurnInfo, so code that holds this reference sees later turn data.
        /// </summary>
        public TeenPattiPlayerTurnStruct playerTurnInfo;
        public bool m_standupNextRound;
        public long m_resultTimeoutTime;

        /// <summary>
        /// The round counters, rank payouts, player count and discarded cards come from the game
        /// snapshot in setTeenPattiGame and are refreshed from boot info at the start of each 6
        /// Patti tournament round.
        /// </summary>
        public string m_round_count;
        public string m_total_round_count;
        public System.Collections.Generic.Dictionary<int, long> RankAmount;
        public string totalPlayer;
        public System.Collections.Generic.List<string> discardedCard;
        public string discardedCardText;

        public GameObject Card = null;
        public GameObject goAnimateGift = null;
        /// <summary>
        /// Static, so the card texture loaded by loadCardTexture is shared by every instance and
        /// outlives this object.
        /// </summary>
        public static Texture2D CARD_TEXTURE;
        
        public Material defaultCardMat;
       
        public Material playerChipsNameMat = null;

        /// <summary>
        /// Gift sprite sheet decoded by loadGiftImage; OnDisable drops the reference.
        /// </summary>
        public Texture2D GIFT_TEXTURE;
        public Texture2D GIFT_DEFAULT_TEXTURE;

        /// <summary>
        /// Object that carries the BackMenuController opened by the back key while the user is
        /// seated.
        /// </summary>
        public GameObject backMenu = null;
        public GameObject prefabeCardStack;
        /// <summary>
        /// Holds the inspector prefab until Awake, which replaces it with the instantiated scene
        /// copy; every later GetComponent&lt;TurnMenuController&gt;() or
        /// GetComponent&lt;GamePlayMenu&gt;() call reads from that copy.
        /// </summary>
        public GameObject prefabeMenuButtons;
        /// <summary>
        /// Instantiated in Awake the same way as the menu buttons, so after Awake it refers to the
        /// scene copy rather than the prefab.
        /// </summary>
        public GameObject prefabeOtherWinningPFX;
        public GameObject prefabeMyWinningPFX;
        /// <summary>
        /// Built-in dealer model that ApplyDefaultDealer swaps in when no downloaded dealer is
        /// used.
        /// </summary>
        public GameObject prefabeDefaultDealer;
        public GameObject PlaneBg;
        /// <summary>
        /// Must carry a TextMesh, whose text IncreasePotValue rewrites on each animation step.
        /// </summary>
        public GameObject potValueTextDisplay;
        /// <summary>
        /// Parent transform for the variation menu that showVariationMenuOnTable creates.
        /// </summary>
        public Transform table3D;
        /// <summary>
        /// The variation menu is loaded from Resources once and instantiated once, then reused by
        /// later calls until setTeenPattiGame destroys the instance.
        /// </summary>
        private UnityEngine.Object variationMenuObj;
        private GameObject variationMenuGO;
        /// <summary>
        /// Static handle to the dealer asset bundle most recently loaded by applyDealer; it is
        /// unloaded before the next dealer bundle is loaded.
        /// </summary>
        private static AssetBundle bundleDealer;

        /// <summary>
        /// This player's seat index, copied from the game snapshot in setTeenPattiGame.
        /// </summary>
        private int m_myIndex;

        public float lastClickTime = 0;

        /// <summary>
        /// The pot value currently shown. IncreasePotValue moves it step by step toward
        /// targetChipsValue.
        /// </summary>
        public long currentChipsValue;
        /// <summary>
        /// Side-show info from the last ANIMATE_SIDESHOW_RECEIVED step.
        /// </summary>
        public ShowSideShowInfo sideInfo;
        /// <summary>
        /// Makes sure only one pot-counter coroutine runs at a time; a new target during an
        /// animation only changes targetChipsValue.
        /// </summary>
        private bool isPotAnimating = false;
        private long targetChipsValue = 0;
        // member functions...

        public static TeenPattiViewController getInstance()
        {
            // Returns the same object as Instance, which is null before Awake and again after
            // OnDestroy.
            return Instance;
        }

        public void mySideShowInfo(ShowSideShowInfo info)
        {
        }

        void OnApplicationQuit()
        {

        }

        /// <summary>
        /// Builds the shared card material from the Card_Texture resource. The custom clipping
        /// shader is looked up by name with Shader.Find, so it must be included in the build.
        /// </summary>
        private void loadCardTexture()
        {
            CARD_TEXTURE = new Texture2D(4, 4, TextureFormat.ARGB32, false);
            CARD_TEXTURE = Resources.Load("Card_Texture") as Texture2D;

            Shader clipShader = Shader.Find("Custom/CardCliping");
            defaultCardMat = new Material(clipShader);
            defaultCardMat.mainTexture = CARD_TEXTURE;
        }

        /// <summary>
        /// Acts only while a button download is running: it first closes the top dialog through
        /// onBackPressed(false), then stops the download. ShowWaitingDialog calls it during a
        /// disconnect.
        /// </summary>
        public void CancelButtonDowloadingOnNetworkDisconnect() 
		{
            if(ButtonDownloadManager.Instance.IsButtonDownloadingInProgress()) 
			{ 
                DialogManager dialogManager = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
                dialogManager.onBackPressed(false);

                ButtonDownloadManager.Instance.StopButtonDownloading();
            }
        }

        /// <summary>
        /// Runs after a theme purchase succeeds. At tables that are not tournaments, and only when
        /// the user is seated, it hands the theme cost to the user's seat sprite through
        /// UpdateMoney; it does nothing otherwise.
        /// </summary>
        private void PurchaseThemeSuccess(object sender, TalkEventArgs.GenericEventArgs1<VirtualTheme> e)
        {
            VirtualTheme vTheme = e.data_;
            TeenPatti3DTable table = gameUi.getTeenPattiTable();
            if(table.getMyPlayer() != null && !isTournament() && !is6PattiTournament()) {

                // Finds the user's sprite by the bare JID string of their contact, so the resource
                // part of the JID does not affect the match.
                TeenPatti3DPlayer threeDPlayer = table.getTeenPatti3DPlayer(table.getMyPlayer().contact.FriendJid.BareJid.Str());
                if(threeDPlayer != null) {
                    long themeCost = 0;
                    // If the cost string is not a number, TryParse leaves themeCost at 0, and
                    // UpdateMoney receives 0.
                    long.TryParse(vTheme.ThemeCost, out themeCost);
                    threeDPlayer.UpdateMoney(themeCost);
                }
            }
        }

        /*Condition to stop all thread and close window on network disconnect*/
        public void CancelThemeDowloadingOnNetworkDisconnect() 
		{
            // Same pattern as the button download: close the current dialog, then stop the running
            // theme download. It is a no-op when nothing is downloading.
            if(ThemeDowloadManager.Instance.IsThemeDownloadingInProgress()) 
			{ 
                DialogManager dialogManager = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
                dialogManager.onBackPressed(false);

                ThemeDowloadManager.Instance.StopThemeDownloading();
            }
        }

        /// <summary>
        /// The name is normalised by Util.GetThemecontinuousName before the check. A null, empty or
        /// exactly "Default" result restores the built-in textures; any other name applies the
        /// downloaded theme files.
        /// </summary>
        public void ApplyTheme(string name)
        {
            name = Util.GetThemecontinuousName(name);
            if(string.IsNullOrEmpty(name) || name.Equals("Default")) {
                ApplyDefaultTheme();
            } else {
                ApplySelectedTheme(name);
            }
        }

        /// <summary>
        /// Finds each themed object by scene name, skips any that is missing, and loads its bundled
        /// texture from Resources. UnloadUnusedAssets then frees textures that no object uses any
        /// more, such as those of a previous theme.
        /// </summary>
        void ApplyDefaultTheme() {
            GameObject go = GameObject.Find("MainTable");
            if(go != null) {
                go.GetComponent<Renderer>().material.mainTexture = Resources.Load<Texture>("Table_Texture");
            }

            GameObject gameBG = GameObject.Find("Plane");
            if(gameBG != null) {
                gameBG.GetComponent<Renderer>().material.mainTexture = Resources.Load<Texture>("inGame_BG");
            }

            GameObject slotHolder = GameObject.Find("BaseHolder");
            if(slotHolder != null) {
                slotHolder.GetComponent<Renderer>().material.mainTexture = Resources.Load<Texture>("VariationSlot");
            }
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Builds the file paths from AppSettings.Instance.SelectedTheme under persistentDataPath
        /// and applies each of the three textures only if its file exists. The loads run as
        /// coroutines, so each texture appears a frame or more later.
        /// </summary>
        void ApplySelectedTheme(string theamName) {
            string selectedTheam = AppSettings.Instance.SelectedTheme;

            // For example, with persistentDataPath "/data" and theme folder "Ocean" this path is
            // "/data/Ocean/BG.jpg"; the table and slot textures follow the same layout.
            string link = Application.persistentDataPath + "/" + selectedTheam + "/BG.jpg";
            // Apply Game BG
            if(System.IO.File.Exists(link))
            {
                GameObject gameBG = GameObject.Find("Plane");
                StartCoroutine(loadAndApplytexture(gameBG, link));
            }

            // Apply Table Texture
            link = Application.persistentDataPath + "/" + selectedTheam + "/TableTexture.jpg";
            if(System.IO.File.Exists(link))
            {
                GameObject tableObj = GameObject.Find("MainTable");
                StartCoroutine(loadAndApplytexture(tableObj, link, true));
            }

            // Apply Rotation Slot Texture
            link = Application.persistentDataPath + "/" + selectedTheam + "/VariationSlot.png";
            if(System.IO.File.Exists(link))
            {
                GameObject slotHolder = GameObject.Find("BaseHolder");
                if(slotHolder != null) {
                    StartCoroutine(loadAndApplytexture(slotHolder, link, true));
                }
            }
            Resources.UnloadUnusedAssets();
        }

        IEnumerator loadAndApplytexture(GameObject go, string link, bool closeDialogue = false) {
            WWW img = new WWW("file://" + link);
            yield return img;

            // If the load fails, nothing is assigned and the object keeps its current texture.
            if(img.error == null) {
                Texture2D tex = new Texture2D(4, 4, TextureFormat.ARGB32, false);
                tex.LoadImage(img.bytes);
                go.GetComponent<Renderer>().material.mainTexture = tex;
            }

            // Dispose frees the request's downloaded data; UnloadUnusedAssets then frees the
            // texture that was replaced.
            img.Dispose();
            img = null;
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Loads the gift sprite sheet from AppData.GIFTS_IMAGE, waits until the table and the seat
        /// at index m_maxPlayers exist, pushes the sheet to all players, and sets up the animated
        /// gift object's sprite grid.
        /// </summary>
        IEnumerator loadGiftImage()
        {
            WWW img = new WWW ("file://" + AppData.GIFTS_IMAGE);
            yield return img;

            if(img.error == null) {
                GIFT_TEXTURE = new Texture2D(4, 4, TextureFormat.ARGB32, false);
                GIFT_TEXTURE.LoadImage(img.bytes);

                // Seats are numbered 1 to m_maxPlayers, as in resetPlayerTimers, so this polls
                // every 0.1 s until the highest seat exists. It waits without limit if the table
                // is never built.
                while(gameUi == null || gameUi.getTeenPattiTable() == null || (gameUi.getTeenPattiTable().get3DPlayerAtIndex(m_maxPlayers) == null)) {
                    yield return new WaitForSeconds(0.1f);
                }

                gameUi.getTeenPattiTable().updateGiftToAllPlayer();

                goAnimateGift.GetComponent<Renderer>().material.mainTexture = GIFT_TEXTURE;
                SpriteSheetScript spriteSheet = goAnimateGift.GetComponent<SpriteSheetScript>();
                // The grid size is the sheet size divided by one icon's size, then truncated by
                // the int casts: a 1024x512 sheet with 128x128 icons gives 8 columns and 4 rows,
                // and a 1000-wide sheet gives 7.8, which becomes 7.
                float totalCol = (float)GIFT_TEXTURE.width / (float)VirtualGiftsStore.GIFTS_ICON_WIDTH;
                float totalRow = (float)GIFT_TEXTURE.height / (float)VirtualGiftsStore.GIFTS_ICON_HEIGHT;
                spriteSheet.uvX = (int) totalCol;
                spriteSheet.uvY = (int) totalRow;
            }
            img.Dispose();
            img = null;
            Resources.UnloadUnusedAssets();
            yield return null;
        }

        /// <summary>
        /// Does nothing for a null, empty or "undefined" variation name. Otherwise it creates the
        /// menu under table3D on the first call, with unit scale and zero local position and
        /// rotation, and on every call refreshes the variation and wildcard it shows.
        /// </summary>
        public void showVariationMenuOnTable(string variationName, string wildcard) {
            if(string.IsNullOrEmpty(variationName) || variationName.Equals("undefined")) {
               return;
            }

            if(variationMenuObj == null) {
                variationMenuObj = Resources.Load("VariationTableMenu");
            }

            if(variationMenuGO == null) {
                variationMenuGO = UnityEngine.Object.Instantiate(variationMenuObj) as GameObject;

                variationMenuGO.transform.parent = table3D;
                variationMenuGO.transform.localScale = new Vector3(1.0f, 1.0f , 1.0f);
                variationMenuGO.transform.localPosition = Vector3.zero;
                variationMenuGO.transform.localEulerAngles = Vector3.zero;
            }

            variationMenuGO.GetComponent<Variation3dMenu>().showVariationMenu(variationName, wildcard);
        }

        /// <summary>
        /// Does nothing when no variation menu has been created yet.
        /// </summary>
        public void hideVariationJokerCard() {
            if(variationMenuGO != null) {
                variationMenuGO.GetComponent<Variation3dMenu>().animateJokerCardDown();
            }
        }

        /// <summary>
        /// Covers the case the ANIMATE_CHOOSE_VARIATION_RECEIVED step skips: when the current user
        /// is the dealer and the variation list had not arrived yet. Once the list is retrieved,
        /// the menu opens only if the table is still in TS_SELECT_VARIATION.
        /// </summary>
        private void HandleOnVariationInfoRetrieved(object sender, TalkEventArgs.GenericEventArgs1<List<Variation>> e)
        {
            ChooseVariationStruct m_chooseVariationInfo = game_.chooseVariationInfo;
            SelectedVariation selectedVariation = game_.selectedVariation;

            if (m_chooseVariationInfo != null && MainApp.m_mainApp.isCurrentUser(m_chooseVariationInfo.m_dealerId) && m_tableState == TeenPattiTableState.TS_SELECT_VARIATION) 
            {
                gameUi.getTeenPattiTable().showDealerForPlayerSpriteWithPlayerId(m_chooseVariationInfo.m_dealerId);
                gameUi.showVariationMenu(m_chooseVariationInfo);
            }
        }

        /// <summary>
        /// The arguments carry the new diamond count in data1_, the new chip total in data2_ and
        /// the number of diamonds converted in data3_. The chip amount in the message is new total
        /// minus old total: 10,000 before and 25,000 after shows 15,000 chips. The redeem panel
        /// closes even when the user is not seated.
        /// </summary>
        public void updatePlayerSpriteMoneyAfterDiamConversion(object sender, TalkEventArgs.GenericEventArgs3<long, long, long> e)
        {
            TeenPattiPlayer myPlayer = gameUi.getTeenPattiTable().getMyPlayer();
            if (myPlayer != null)
            {
                // Read before setTotalChips overwrites it, because the message needs the
                // difference.
                long totalMoney = myPlayer.getTotalChips();
                myPlayer.setTotalChips(e.data2_);
                myPlayer.setTotalDiamonds(e.data1_);

                TeenPatti3DPlayer myPlayer_ = gameUi.getTeenPattiTable().getPlayerSpriteForPlayer(myPlayer);
                myPlayer_.updateMoneyInPlayerSprite();

                DialogManager dlogManager = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
                dlogManager.ShowCenterMessage("Congratulations! " + String.Format("{0}", NumberFormatter.FormatNumberWithoutCurrency(e.data3_)) 
                    + " diamonds converted to " + NumberFormatter.FormatNumber(e.data2_ - totalMoney) + " chips successfully");
            }
            gameUi.deactivateRedeemDiamondPanel();              
        }

        /// <summary>
        /// Both error handlers show the server text as a centre message; the redeem handler also
        /// closes the redeem panel.
        /// </summary>
        public void showErrorMszRedeemDiamond(object sender, TalkEventArgs.GenericEventArgs1<string> e)
        {
            DialogManager dlogManager = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
            dlogManager.ShowCenterMessage(e.data_);
            gameUi.deactivateRedeemDiamondPanel();
        }

        public void showErrorMszUsecredit(object sender, TalkEventArgs.GenericEventArgs1<string> e)
        {
            DialogManager dlogManager = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
            dlogManager.ShowCenterMessage(e.data_);
        }

        /// <summary>
        /// Instantiates the menu buttons and winning effects, and reassigns each prefab field to
        /// its scene instance. The menu buttons are placed under the UI root with unit scale and
        /// renamed to Const.GO_MENU_BUTTONS so other code can find them by name. Instance is set
        /// here, before any Start runs.
        /// </summary>
        void Awake()
        {
            // Reads MainThreadHelper.Instance before anything else in Awake; the returned value is
            // not kept.
            MainThreadHelper mainThreadHelper = MainThreadHelper.Instance;

            GameObject goNguiViewController = GameObject.Find(Const.GO_NGUI_ROOT);
            Transform nguiRoot = goNguiViewController.transform;

            // MenuButtons prefab instance...
            prefabeMenuButtons = UnityEngine.Object.Instantiate(prefabeMenuButtons, Vector3.zero, Quaternion.identity) as GameObject;
            prefabeMenuButtons.transform.parent  = nguiRoot;
            prefabeMenuButtons.transform.localScale = Vector3.one;
            prefabeMenuButtons.transform.name = Const.GO_MENU_BUTTONS;

            prefabeOtherWinningPFX = UnityEngine.Object.Instantiate(prefabeOtherWinningPFX, Vector3.zero, Quaternion.identity) as GameObject;
            prefabeMyWinningPFX = UnityEngine.Object.Instantiate(prefabeMyWinningPFX, Vector3.zero, Quaternion.identity) as GameObject;

            destroy = false;
            showPage_ = SHOW_PAGE.NONE;
            Instance = this;

            // A stored games-played count of 0 marks the first game, which is reported to the
            // event logger. The count itself is raised when a round ends, in
            // ANIMATE_CLEAR_FOR_NEXT_ROUND.
            numOfGamePlayed = AppSettings.Instance.NumberOfGamesPlayed;
            if(numOfGamePlayed == 0) {
                AppsFlyerEventLogger.AddFirstGameStartedEvent();
            }
        }

        /// <summary>
        /// Frees unused assets and forces a garbage collection after each scene load.
        /// </summary>
        void OnLevelWasLoaded()
        {
            Resources.UnloadUnusedAssets();     
            GC.Collect();
        }

        /// <summary>
        /// Resyncs from game_ only on resume (pauseStatus false), with no notification message.
        /// setTeenPattiGame returns early when the user is not logged in.
        /// </summary>
        void OnApplicationPause(bool pauseStatus)
        {
            if(!pauseStatus) {
                this.syncGame(game_, null);
            }
        }

        // Use this for initialization
        void Start()
        {
            // The order matters: the queue must exist before setTeenPattiGame, which clears it and
            // then has checkTableState add to it. gameUi is created after the sync, so the queued
            // steps are dispatched later by Update once gameUi exists. When there is no game
            // instance, Start returns before subscribing to any event.
            Util.SetCamera();
            ApplyTheme(AppSettings.Instance.SelectedTheme);
            playerChipsNameMat = Resources.Load<Material>("MatFont");
            loadCardTexture();
            StartCoroutine(loadGiftImage());

            m_animationArray = new List<TeenPattiAnimations>();
            game_ = TeenPattiGame.getInstance();
            if (game_ == null)
            {
                return;
            }

            // A starting value only; setTableState inside setTeenPattiGame replaces it with the
            // state mapped from the game.
            m_tableState = TeenPattiTableState.TS_TABLE_CREATED;
            m_nextItemProcessTime = TimeParser.getCurrentTime();
            setTeenPattiGame(game_);

            TeenPattiAnimations animation = new TeenPattiAnimations();
            animation.m_event = TeenPattiAnimationEvent.ANIMATE_TABLE_INFO_DIALOG;
            this.updateUIOnNetworkEvent(animation);

            // A logout requested through OnLoggedout before this point is queued again here.
            if (showPage_ != SHOW_PAGE.NONE)
            {
                OnLoggedout(showPage_);
            }


            gameUi = new TeenPattiGameUi(this);

            // Destroy loading scene dialog when TS_REJOIN_TABLE called...
            Invoke("destroyLoadingSceneDialog", 0.5f);
            
            // Every subscription below has a matching removal in unsubscribeAllEvents. Removing a
            // newly built delegate works because delegate equality compares the target object and
            // the method.
            MainApp.m_mainApp.getAppDelegate().RedeemDiamondError += new EventHandler<TalkEventArgs.GenericEventArgs1<string>>(showErrorMszRedeemDiamond);
            MainApp.m_mainApp.getAppDelegate().UseCreditError += new EventHandler<TalkEventArgs.GenericEventArgs1<string>>(showErrorMszUsecredit);
            MainApp.m_mainApp.getAppDelegate().OnUpdatePlayerSpriteMoney += new EventHandler<TalkEventArgs.GenericEventArgs3<long, long, long>>(updatePlayerSpriteMoneyAfterDiamConversion);
            MainApp.m_mainApp.getAppDelegate().OnUpdateUIOnNetworkEvent += new EventHandler<TalkEventArgs.GenericEventArgs1<TeenPattiAnimations>>(this.UpdateUIOnNetworkEvent);
            MainApp.m_mainApp.getAppDelegate().OnFastUpdateUIOnNetworkEvent += new EventHandler<TalkEventArgs.GenericEventArgs1<TeenPattiAnimations>>(this.FastUpdateUIOnNetworkEvent);
            MainApp.m_mainApp.getAppDelegate().OnSyncTeenPattiTable += new EventHandler<TalkEventArgs.GenericEventArgs1<String>>(this.OnSyncTeenPattiTable);
            MainApp.m_mainApp.getAppDelegate().OnHideGameTable += new EventHandler<TalkEventArgs.GenericEventArgs1<String>>(this.onBackToLobbyPressed);
            MainApp.m_mainApp.getAppDelegate().OnChatMessageReceived += new EventHandler<TalkEventArgs.GenericEventArgs5<Jid, string, MessageReceivedType, bool, bool>>(OnChatMessageReceived);
            MainApp.m_mainApp.getAppDelegate().OnPlayerMoneyUpdateNotification += new System.EventHandler<TalkEventArgs.GenericEventArgs4<string, String, bool, string>>(ShowPlayerMoneyUpdateNotification);

            MainApp.m_mainApp.OnShowLoginActivity += new EventHandler(onShowLoginActivity);
            MainApp.m_mainApp.OnShowMainActivity += new EventHandler(onShowMainActivity);
            MainApp.m_mainApp.OnActiveTableRetrieveSuccess += new EventHandler<TalkEventArgs.GenericEventArgs1<Jid>>(OnActiveTableRetrieveSuccess);
            MainApp.m_mainApp.OnActiveTableRetrieveError += new EventHandler<TalkEventArgs.GenericEventArgs1<String>>(OnActiveTableRetrieveError);
            MainApp.m_mainApp.OnRejoinTableError += new EventHandler<TalkEventArgs.GenericEventArgs1<String>>(OnRejoinTableError);
            MainApp.m_mainApp.getAppDelegate().OnLeaveTableError += new EventHandler(OnLeaveTableError);
            MainApp.m_mainApp.OnReplyInviteToFriendError += new EventHandler<TalkEventArgs.GenericEventArgs2<String, string>>(OnReplyInviteToFriendError);
            MainApp.m_mainApp.OnVariationInfoRetrieved += new EventHandler<TalkEventArgs.GenericEventArgs1<List<Variation>>>(HandleOnVariationInfoRetrieved);
            MainApp.m_mainApp.PurchaseThemeSuccess += new EventHandler<TalkEventArgs.GenericEventArgs1<VirtualTheme>>(PurchaseThemeSuccess);
            
            // Users below level 3 get the table info dialog each time the table scene starts.
            if(MainApp.m_mainApp.CurrentUser.Level < 3)
            {
                DialogManager dMgr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
                dMgr.showTableInfoDialog();
            }
           
        }

        private void destroyLoadingSceneDialog()
        {
            Util.HideSceneLoadingDialog();
        }

        /// <summary>
        /// Called from OnDisable, so a disabled or destroyed controller no longer receives app
        /// events; a handler added in Start without a matching removal here would keep firing after
        /// that.
        /// </summary>
        private void unsubscribeAllEvents()
        {
            MainApp.m_mainApp.getAppDelegate().RedeemDiamondError -= new EventHandler<TalkEventArgs.GenericEventArgs1<string>>(showErrorMszRedeemDiamond);
            MainApp.m_mainApp.getAppDelegate().UseCreditError -= new EventHandler<TalkEventArgs.GenericEventArgs1<string>>(showErrorMszUsecredit);
            MainApp.m_mainApp.getAppDelegate().OnUpdatePlayerSpriteMoney -= new EventHandler<TalkEventArgs.GenericEventArgs3<long, long, long>>(updatePlayerSpriteMoneyAfterDiamConversion);
            MainApp.m_mainApp.getAppDelegate().OnHideGameTable -= new EventHandler<TalkEventArgs.GenericEventArgs1<String>>(this.onBackToLobbyPressed);
            MainApp.m_mainApp.getAppDelegate().OnUpdateUIOnNetworkEvent -= new EventHandler<TalkEventArgs.GenericEventArgs1<TeenPattiAnimations>>(this.UpdateUIOnNetworkEvent);
            MainApp.m_mainApp.getAppDelegate().OnSyncTeenPattiTable -= new EventHandler<TalkEventArgs.GenericEventArgs1<String>>(this.OnSyncTeenPattiTable);
            MainApp.m_mainApp.getAppDelegate().OnFastUpdateUIOnNetworkEvent -= new EventHandler<TalkEventArgs.GenericEventArgs1<TeenPattiAnimations>>(this.FastUpdateUIOnNetworkEvent);
            MainApp.m_mainApp.getAppDelegate().OnChatMessageReceived -= new EventHandler<TalkEventArgs.GenericEventArgs5<Jid, string, MessageReceivedType, bool, bool>>(OnChatMessageReceived);
            MainApp.m_mainApp.getAppDelegate().OnPlayerMoneyUpdateNotification -= new System.EventHandler<TalkEventArgs.GenericEventArgs4<string, String, bool, string>>(ShowPlayerMoneyUpdateNotification);

            MainApp.m_mainApp.OnShowLoginActivity -= new EventHandler(onShowLoginActivity);
            MainApp.m_mainApp.OnShowMainActivity -= new EventHandler(onShowMainActivity);
            MainApp.m_mainApp.OnActiveTableRetrieveSuccess -= new EventHandler<TalkEventArgs.GenericEventArgs1<Jid>>(OnActiveTableRetrieveSuccess);
            MainApp.m_mainApp.OnActiveTableRetrieveError -= new EventHandler<TalkEventArgs.GenericEventArgs1<String>>(OnActiveTableRetrieveError);
            MainApp.m_mainApp.OnRejoinTableError -= new EventHandler<TalkEventArgs.GenericEventArgs1<String>>(OnRejoinTableError);
            MainApp.m_mainApp.getAppDelegate().OnLeaveTableError -= new EventHandler(OnLeaveTableError);
            MainApp.m_mainApp.OnReplyInviteToFriendError -= new EventHandler<TalkEventArgs.GenericEventArgs2<String, string>>(OnReplyInviteToFriendError);
            MainApp.m_mainApp.OnVariationInfoRetrieved -= new EventHandler<TalkEventArgs.GenericEventArgs1<List<Variation>>>(HandleOnVariationInfoRetrieved);
            MainApp.m_mainApp.PurchaseThemeSuccess -= new EventHandler<TalkEventArgs.GenericEventArgs1<VirtualTheme>>(PurchaseThemeSuccess);
        }

        /// <summary>
        /// data1_ names the kind of change, data2_ is the chip amount and data4_ the diamond
        /// amount; data3_ is not used. The redeem panel is closed first.
        /// </summary>
        public void ShowPlayerMoneyUpdateNotification(object sender, TalkEventArgs.GenericEventArgs4<string, String, bool, string> e)
        {
           gameUi.deactivateRedeemDiamondPanel();
           DialogManager dMgr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
           string message = getDisplayMessageForPlayerMoneyNotification(e.data1_, e.data2_, e.data4_);
           dMgr.ShowCenterMessage(message);
        }

        /// <summary>
        /// Matches the kind by exact, case-sensitive string. Any other value, such as "Won", leaves
        /// the result empty, so an empty centre message is shown.
        /// </summary>
        private String getDisplayMessageForPlayerMoneyNotification(string info, String moneyChanged, string diamond)
        {
            string rString = string.Empty;

            if(info.Equals("lost")) {
                rString = "You have Lost! " + NumberFormatter.FormatNumber(moneyChanged);
            } else if(info.Equals("won")) {
                rString = "You have Won! " + NumberFormatter.FormatNumber(moneyChanged);
            } else if(info.Equals("purchase")) {
                rString = "You have purchased chips " + NumberFormatter.FormatNumber(moneyChanged);
            } else if(info.Equals("purchased Diamonds")) {
                rString = "You have purchased diamonds " + NumberFormatter.FormatNumberWithoutCurrency(diamond);
            } else if(info.Equals("Diamond Converted")) {
                rString = "Congratulations! " + String.Format("{0}", NumberFormatter.FormatNumberWithoutCurrency(diamond)) 
                    + " diamonds successfully converted to " + NumberFormatter.FormatNumber(moneyChanged) + " chips";
            }

            return rString;
        }

        public void ShowMiddileNotificatoin(string msg)
        {
            NotificationManager nMgr = GameObject.Find(Const.GO_NOTIFICATION).GetComponent<NotificationManager>();
            nMgr.showMiddleNotification(msg);
        }

        /// <summary>
        /// Leaves the current table if a game exists and selects the main panel. It stores any
        /// non-empty kill-table message in PlayerPrefs for scene 0 to read, then loads scene 0. A
        /// null e is allowed.
        /// </summary>
        private void onBackToLobbyPressed(object sender, TalkEventArgs.GenericEventArgs1<string> e)
        {
            if (TeenPattiGame.getInstance() != null)
            {
                MainApp.m_mainApp.getAppDelegate().leaveTable(TeenPattiGame.getInstance().getTableId());
            }

            PlayerPrefs.SetInt(Const.LOAD_PANEL, Const.PANEL_MAIN);
            if (e != null && !string.IsNullOrEmpty(e.data_)) {
                PlayerPrefs.SetString(Const.KILL_TABLE_MSG, e.data_);
            } 
                
            Application.LoadLevel(0);
        }

        /// <summary>
        /// Writes the handled result back into e.data5_, so the code that raised the event can see
        /// whether this controller consumed the message.
        /// </summary>
        private void OnChatMessageReceived(object sender, TalkEventArgs.GenericEventArgs5<Jid, string, MessageReceivedType, bool, bool> e)
        {
            e.data5_ = handleReceivedMessage(e.data1_, e.data2_, e.data3_, e.data4_);
        }

        /// <summary>
        /// Both handlers pick the panel that scene 0 should open through PlayerPrefs, then reload
        /// scene 0.
        /// </summary>
        private void onShowLoginActivity(object sender, EventArgs e)
        {
            PlayerPrefs.SetInt(Const.LOAD_PANEL, Const.PANEL_LOGIN);
            Application.LoadLevel(0);
        }

        private void onShowMainActivity(object sender, EventArgs e)
        {
            PlayerPrefs.SetInt(Const.LOAD_PANEL, Const.PANEL_MAIN);
            Application.LoadLevel(0);
        }

        /// <summary>
        /// Unsubscribing here keeps app events from reaching a controller that is disabled or being
        /// destroyed.
        /// </summary>
        void OnDisable()
        {
            unsubscribeAllEvents();
            if(GIFT_TEXTURE != null) {
                GIFT_TEXTURE = null;
            }
        }

        private void OnSyncTeenPattiTable(object sender, TalkEventArgs.GenericEventArgs1<String> e)
        {
            this.syncGame(TeenPattiGame.getInstance(), e.data_);
        }

        /// <summary>
        /// Add puts the step behind everything already queued; FastUpdateUIOnNetworkEvent below
        /// uses Insert(0) so its step is processed next.
        /// </summary>
        public void UpdateUIOnNetworkEvent(object sender, TalkEventArgs.GenericEventArgs1<TeenPattiAnimations> e)
        {
            m_animationArray.Add(e.data_);
        }

        public void FastUpdateUIOnNetworkEvent(object sender, TalkEventArgs.GenericEventArgs1<TeenPattiAnimations> e)
        {
            m_animationArray.Insert(0, e.data_);
        }

        public bool IsDestroying
        {
            get
            {
                return destroy;
            }
        }

        public void closeInfoDialog()
        {
            DialogManager dMgr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
            dMgr.closeTableInfoDialog();
        }

        /// <summary>
        /// Starts the countdown by name. A coroutine started this way can be stopped by name only,
        /// which setTeenPattiGame does with StopCoroutine("ShowWaitingDialog") when a sync arrives.
        /// </summary>
        public void HandleLoggedOut()
        {
            if (!isWaitingDialogEnable)
            {
                AudioManager.INSTANCE.stopAllSounds();
                // For example, TableTimeout 60000 gives 60 s, and TableTimeout 0 gives the 120 s
                // default.
                long time = TableTimeout > 0 ? TableTimeout / 1000 : 120;
                StartCoroutine("ShowWaitingDialog", time);
            }
        }

        /// <summary>
        /// A returned table JID triggers a rejoin; a null JID is handled like a retrieve error,
        /// which goes back to the main panel.
        /// </summary>
        void OnActiveTableRetrieveSuccess(object sender, TalkEventArgs.GenericEventArgs1<Jid> e)
        {
            Jid tableId = e.data_;

            if (tableId != null)
            {
                MainApp.m_mainApp.RejoinTable(tableId, true);
            }
            else
            {
                OnActiveTableRetrieveError(sender, null);
            }
        }

        void OnActiveTableRetrieveError(object sender, TalkEventArgs.GenericEventArgs1<String> e)
        {
            loadMainPanel();
            hideWaitingDialog();
        }

        /// <summary>
        /// The timeline is: show the dialog, wait 5 s, change its text if there is still no
        /// network, stop the seat timers and cancel any downloads, wait a further time seconds,
        /// then go to the loading panel. The total is 5 + time seconds, so 125 s with the default;
        /// a sync in between stops the coroutine.
        /// </summary>
        IEnumerator ShowWaitingDialog(long time)
        {
            DialogManager dMgr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
            dMgr.showWaitingNetworkDialog();
            isWaitingDialogEnable = true;

            yield return new WaitForSeconds(5.0f);
            if (!Util.IsNetworkAvailable())
            {
                dMgr.setWaitingDialogInfo("Waiting For Network");
            }

            // Stop Player Timers On Network Disconnect...
            resetPlayerTimers();
            CancelThemeDowloadingOnNetworkDisconnect();
            CancelDealerDowloadingOnNetworkDisconnect();
            CancelButtonDowloadingOnNetworkDisconnect();

            yield return new WaitForSeconds((float)time);
            loadLoadingPanel();
            hideWaitingDialog();
        }

        /// <summary>
        /// Walks seat indices 1 to m_maxPlayers inclusive and stops the turn timer only on seats
        /// marked STATE_PLAYER_SEATED. Before gameUi exists it does nothing.
        /// </summary>
        private void resetPlayerTimers()
        {
            if (gameUi  == null)
            {
                return;
            }

            TeenPatti3DTable playerTable = gameUi.getTeenPattiTable();

            for (int playerKey = 1; playerKey <= m_maxPlayers; playerKey++)
            {
                TeenPatti3DPlayer threeDPlayer = playerTable.get3DPlayerAtIndex(playerKey);
                if (threeDPlayer != null && threeDPlayer.state == SEAT_STATE.STATE_PLAYER_SEATED)
                {
                    threeDPlayer.stopTurnTimer();
                }
            }
        }

        private void hideWaitingDialog()
        {
            DialogManager dMgr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
            dMgr.hideWaitingNetworkDialog();
            isWaitingDialogEnable = false;
        }

        void OnRejoinTableError(object sender, TalkEventArgs.GenericEventArgs1<String> e)
        {
            loadMainPanel();
        }

        /// <summary>
        /// Both loaders set the panel for scene 0, start loading scene 0, and then destroy the
        /// current game instance if one exists.
        /// </summary>
        private void loadLoadingPanel()
        {
            PlayerPrefs.SetInt(Const.LOAD_PANEL, Const.PANEL_LOADING);
            Application.LoadLevel(0);
            if (TeenPattiGame.getInstance() != null)
            {
                TeenPattiGame.getInstance().destroy();
            }
        }

        private void loadMainPanel()
        {
            PlayerPrefs.SetInt(Const.LOAD_PANEL, Const.PANEL_MAIN);
            Application.LoadLevel(0);
            if (TeenPattiGame.getInstance() != null)
            {
                TeenPattiGame.getInstance().destroy();
            }
        }

        void OnLeaveTableError(object sender, EventArgs e)
        {
            Util.HideSceneLoadingDialog();
        }

        void OnReplyInviteToFriendError(object sender, TalkEventArgs.GenericEventArgs2<String, string> e)
        {
            Util.HideSceneLoadingDialog();
        }

        /// <summary>
        /// Only tournament tables show a ranking. The rank string is parsed with Convert.ToInt32,
        /// which throws on non-numeric text. Rank 1 waits 1.4 s before the ranking dialog opens;
        /// other ranks open it without delay.
        /// </summary>
        public void ShowTourneyRanking(string rank, string money)
        {
            if(Util.IsTournament() || Util.Is6PattiTournament()) {
                int rnk = Convert.ToInt32(rank);
                if(rnk == 1) {
                    StartCoroutine(DelayedShowTourneyRanking(1.4f, rank, money));
                } else {
                    StartCoroutine(DelayedShowTourneyRanking(0.0f, rank, money));
                }
            }
        }

        IEnumerator DelayedShowTourneyRanking(float delay, string rank, string money) {
            yield return new WaitForSeconds(delay);
            DialogManager dMgr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
            dMgr.showTourneyRanking(rank, money);
        }

        public void setMyChaalValue(int value)
        {
            m_myChaalValue = value;
        }

        /// <summary>
        /// For example, with no chosen value (0) and a turn minimum of 100, this returns 100; after
        /// setMyChaalValue(400) it returns 400.
        /// </summary>
        public int getMyChaalValue()
        {
            return (m_myChaalValue == 0 ? playerTurnInfo.m_minChaal : m_myChaalValue);
        }

        /// <summary>
        /// Only updates the target while a counter animation is running; the running coroutine
        /// reads targetChipsValue on each step, so it heads for the newest value.
        /// </summary>
        public void animatePotCounter(long chipsCount)
        {
            targetChipsValue = chipsCount;
            if (!isPotAnimating)
            {
                StartCoroutine(IncreasePotValue());
            }
        }

        /// <summary>
        /// Every 0.02 s the counter closes one eighth of the remaining gap, using integer division.
        /// Going from 0 to 800 it shows 100, 187, 263 and so on. It stops once the gap is below 8,
        /// or after 100 steps, and then shows the exact target.
        /// </summary>
        IEnumerator IncreasePotValue()
        {
            isPotAnimating = true;
            AudioManager.INSTANCE.playPotAmntIncAudio();
            int interval = 0;
            while (interval < 100)
            {
                // When the target is below the current value the step is negative. For example,
                // 1000 toward 0 becomes 875; the check below then sees 0 < 883 and ends the loop,
                // so a falling pot jumps to the target after one step.
                currentChipsValue = currentChipsValue + (targetChipsValue - currentChipsValue) / 8;
                yield return new WaitForSeconds(0.02f);
                potValueTextDisplay.GetComponent<TextMesh>().text = MainApp.m_mainApp.getAppDelegate().getChipsInFormat(currentChipsValue);
                if (targetChipsValue < (currentChipsValue + 8))
                {
                    // Setting interval to 100 and then incrementing it to 101 ends the while loop
                    // after this step.
                    interval = 100;
                }

                interval++;
            }
            
            potValueTextDisplay.GetComponent<TextMesh>().text = MainApp.m_mainApp.getAppDelegate().getChipsInFormat(targetChipsValue);
            isPotAnimating = false;
            AudioManager.INSTANCE.stopPotAmntIncAudio();
        }

        public bool isPrivate()
        {
            return TableType.Equals(Const.TABLE_PRIVATE);
        }

        public bool isTournament()
        {
            return TableType.Equals(Const.TABLE_TOURNAMENT);
        }

        public bool is6PattiTournament()
        {
            return TableType.Equals(Const.TABLE_6PATTI_TOURNAMENT);
        }

        /// <summary>
        /// The variation, VIP and active-player queries ask game_ directly, so they need
        /// setTeenPattiGame to have stored a game.
        /// </summary>
        public bool isVariation()
        {
            return game_.isVariationTable();
        }
        public bool isVariationPrivate()
        {
            return game_.isVariationPrivateTable();
        }

        public bool isVipTable()
        {
            return game_.isPremiumTable();
        }

        public List<TeenPattiPlayer> GetAcitvePlayerList()
        {
            return game_.getAcitvePlayers();
        }

        public long getNextTime()
        {
            return m_nextItemProcessTime;
        }

        /// <summary>
        /// Moves the next processing time duration seconds past now. The field is assigned before
        /// the check, so a duration over 5 s is stored and then throws ArgumentException; a throw
        /// from within Update's dispatch reaches its catch, which clears the queue and logs out.
        /// For example, 6 gives 6000 ms, which is more than the 5000 ms limit.
        /// </summary>
        public void setNextTime(long duration)
        {
            m_nextItemProcessTime = TimeParser.getCurrentTime() + (duration * 1000);
            long maxTime = TimeParser.getCurrentTime() + (5000);
            if (maxTime < m_nextItemProcessTime)
            {
                throw new ArgumentException("duration is greater than 5 seconds");
            }
        }

        /// <summary>
        /// The same rule for fractional seconds: 0.35f adds 350 ms.
        /// </summary>
        public void setNextTime(float duration)
        {
            m_nextItemProcessTime = TimeParser.getCurrentTime() + (long)(duration * 1000);
            long maxTime = TimeParser.getCurrentTime() + (5000);
            if (maxTime < m_nextItemProcessTime)
            {
                throw new ArgumentException("duration is greater than 5 seconds");
            }
        }

        public int getMyIndex()
        {
            return m_myIndex;
        }

        public void setMyIndex(int index)
        {
            m_myIndex = index;
        }

        /// <summary>
        /// Returns without changes when the user is not logged in. Otherwise it clears queued steps
        /// from before the sync under the queue lock, copies the game snapshot into the fields,
        /// sets the menu buttons, turn info and variation menu, queues the catch-up steps through
        /// checkTableState, and ends any disconnect countdown.
        /// </summary>
        internal void setTeenPattiGame(TeenPattiGame game)
        {
            if (!MainApp.m_mainApp.IsLoggedIn())
            {
                return;
            }
            game_ = game;

            lock (this)
            {
                if (m_animationArray.Count > 0)
                {
                    m_animationArray.Clear();
                }
            }

            betcardCount = game.betcardCount;

            m_round_count = game.roundCount;
            m_total_round_count = game.totalRoundCount;
            // RankAmount and discardedCard are rebuilt as new collections holding the game's
            // entries, so the later clears and adds in the new-round step do not change the game's
            // own collections.
            RankAmount = new System.Collections.Generic.Dictionary<int, long>();
            if (game.RankAmount != null && game.RankAmount.Keys.Count > 0)
            {
                foreach (KeyValuePair<int, long> entry in game.RankAmount)
                {
                    RankAmount.Add(entry.Key, entry.Value);
                }
            }
            discardedCard = new System.Collections.Generic.List<string>();
            if (game.discardedCard != null && game.discardedCard.Count > 0)
            {
                foreach (String cardFilename in game.discardedCard)
                {
                    discardedCard.Add(cardFilename);
                }
            }
            if (!string.IsNullOrEmpty(game.totalPlayer))
            {
                totalPlayer = game.totalPlayer;
            }
            if (!string.IsNullOrEmpty(game.discardedCardText))
            {
                discardedCardText = game.discardedCardText;
            }

            totalPlayer = game.totalPlayer;
            discardedCardText = game.discardedCardText;

            m_tableId = game.getTableId();
            m_groupId = game.getGroupId();
            m_groupName = game.getGroupName();
            m_groupType = game.getGroupType();
            m_creditMsg = game.getCreditMsg();
            m_creditUsed = game.getCreditused();
            m_creditLimit = game.getCreditLimit();
            TableLevel = game.gettableLevel();
            this.setMyIndex(game.getMyIndex());
            m_maxPlayers = game.getMaxPlayers();
            this.setTableState(game);

            TableType = game.TableType;

            m_standupNextRound = game.isStandupNextRound();
            m_noLimitTable = game.isNoLimitTable();
            m_bootValue = game.getBootValue();
            cardsPerPlayer = game.getCardsPerPlayerCount();
            dealerIndex = game.getDealerIndex();
            m_moneyInPot = game.getMoneyInPot();

            TableTimeout = game.TableTimeout;

            showBottomSwitchBtn = game.showBottomSwitchBtn;
            showMenuSwitchBtn = game.showMenuSwitchBtn;
            GameObject goBtnstoreTable = prefabeMenuButtons.GetComponent<TurnMenuController>().storeButton;
            GameObject goBtnInfoTable = prefabeMenuButtons.GetComponent<TurnMenuController>().infoButton;

            // The store button is shown at every table except the two tournament kinds; the info
            // button is shown only at 6 Patti tournaments. Each button is hidden otherwise.
            if (prefabeMenuButtons != null && !isTournament() && !is6PattiTournament())
            {
                goBtnstoreTable.SetActive(true);
            }else if(goBtnstoreTable.activeSelf) {
                 goBtnstoreTable.SetActive(false);
            }
             
            if (prefabeMenuButtons != null && is6PattiTournament())
            {
                goBtnInfoTable.SetActive(true);
            }else if(goBtnInfoTable.activeSelf) {
                goBtnInfoTable.SetActive(false);
            }

            if (showSideShowInfo == null)
            {
                showSideShowInfo = new ShowSideShowInfo();
            }

            setShowSideShowInfo(game_.getShowSideShowInfo());

            // Created only once; initializePlayerTurnInfo then overwrites its fields in place.
            if (playerTurnInfo == null)
            {
                playerTurnInfo = new TeenPattiPlayerTurnStruct();
            }
            m_resultTimeoutTime = game.getResultTimeoutTime();
            TeenPattiPlayerTurnStruct turnInfo = game_.getCurrentPlayerTurnInfo();
            this.initializePlayerTurnInfo(turnInfo);
            // At variation tables the chosen variation's menu is shown if one has been selected.
            // Otherwise, or at any other table, an existing variation menu object is destroyed,
            // and showVariationMenuOnTable will create it again when needed.
            if(game_.isVariationTable() || game.isVariationPrivateTable()) {
                if(game_.selectedVariation != null) {
                    showVariationMenuOnTable(game_.selectedVariation.m_variationName, game_.selectedVariation.m_wildCard);
                } else if(variationMenuGO != null){
                    UnityEngine.Object.Destroy(variationMenuGO);
                }


            } else {
                if(variationMenuGO != null){
                    UnityEngine.Object.Destroy(variationMenuGO);
                }
            }
            hideVariationSelectionMenu();

            // Null on the first sync from Start and set on later syncs, so gameUi always points at
            // this controller.
            if (gameUi != null)
            {
                gameUi.setTeenPattiViewController(this);
            }

            if (prefabeMenuButtons != null)
            {
                prefabeMenuButtons.GetComponent<TurnMenuController>().disableShowPanelImmediately();
            }


            // Must run after the state, turn info and side-show info above are set, because it
            // copies them into the steps it queues.
            checkTableState();
            // A sync means the connection is back, so the disconnect countdown is stopped by name
            // and its dialog hidden.
            StopCoroutine("ShowWaitingDialog");
            hideWaitingDialog();

            // Destroy loading scene dialog when receives TS_TABLE_CREATED on rejoin the table...
            Invoke("destroyLoadingSceneDialog", 0.5f);
        }

        private void hideVariationSelectionMenu() {
            DialogManager dlg = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
            dlg.selectionVariationMenu.SetActive(false);
        }

        /// <summary>
        /// Maps each game state to its table state; for example GAMESTATE_DEALING_CARDS becomes
        /// TS_GAME_STARTED and GAMESTATE_TURN becomes TS_MY_TURN. A game state not listed here
        /// leaves m_tableState unchanged.
        /// </summary>
        public void setTableState(TeenPattiGame game)
        {
            if (game.getGameState() == TeenPattiGameState.GAMESTATE_CREATED)
            {
                m_tableState = TeenPattiTableState.TS_TABLE_CREATED;
            }
            else if (game.getGameState() == TeenPattiGameState.GAMESTATE_SELECT_VARIATION) {
                m_tableState = TeenPattiTableState.TS_SELECT_VARIATION;   
            }
            else if (game.getGameState() == TeenPattiGameState.GAMESTATE_SHOW_TOURNEY_SIXCARD_INFO) {
                m_tableState = TeenPattiTableState.TS_SHOW_TOURNEY_SIXCARD_INFO;   
            }
            else if (game.getGameState() == TeenPattiGameState.GAMESTATE_VARIATION_SELECTED) {
                m_tableState = TeenPattiTableState.TS_VARIATION_SELECTED;   
            }
            else if (game.getGameState() == TeenPattiGameState.GAMESTATE_WAIT_FOR_PLAYERS)
            {
                m_tableState = TeenPattiTableState.TS_WAITING_FOR_PLAYERS;
            }
            else if (game.getGameState() == TeenPattiGameState.GAMESTATE_COLLECTING_BOOT)
            {
                m_tableState = TeenPattiTableState.TS_COLLECTING_BOOT;
            }
            else if (game.getGameState() == TeenPattiGameState.GAMESTATE_DEALING_CARDS)
            {
                m_tableState = TeenPattiTableState.TS_GAME_STARTED;
            }
            else if (game.getGameState() == TeenPattiGameState.GAMESTATE_TURN)
            {
                m_tableState = TeenPattiTableState.TS_MY_TURN;
            }
            else if (game.getGameState() == TeenPattiGameState.GAMESTATE_OTHER_PLAYER_TURN)
            {
                m_tableState = TeenPattiTableState.TS_OTHER_PLAYER_TURN;
            }
            else if (game.getGameState() == TeenPattiGameState.GAMESTATE_GAME_RESULT)
            {
                m_tableState = TeenPattiTableState.TS_RESULTS;
            }
            else if (game.getGameState() == TeenPattiGameState.GAMESTATE_GAME_RESET)
            {
                m_tableState = TeenPattiTableState.TS_GAME_RESET;
            }
        }

        /// <summary>
        /// Queues the steps that rebuild the table after a sync, which always comes right after
        /// setTeenPattiGame has cleared the queue. It starts the dealer asset download from the
        /// game's dealer info, then replays cards, the current turn, a pending side show, the
        /// variation state and 6 Patti waiting-state steps as the table state requires.
        /// </summary>
        private void checkTableState()
        {
            TeenPattiAnimations animation = new TeenPattiAnimations();

            DealerScript dScr = GameObject.Find(Const.GO_DEALER).GetComponent<DealerScript>();
            dScr.dowloadDealerAssets(game_.getGameDealerInfo());

            // With the enum in declaration order, this covers every state from TS_MY_TURN up to
            // but not including TS_GAME_RESET. In those states cards are shown without animation,
            // the turn is replayed from playerTurnInfo, and a pending side show is queued.
            if (m_tableState >= TeenPattiTableState.TS_MY_TURN && m_tableState < TeenPattiTableState.TS_GAME_RESET)
            {
                TeenPattiAnimations animation2 = new TeenPattiAnimations();
                animation2.m_event = TeenPattiAnimationEvent.SHOW_PLAYERS_CARDS_WITHOUT_ANIMATION;
                this.updateUIOnNetworkEvent(animation2);

                TeenPattiAnimations animation3 = new TeenPattiAnimations();
                animation3.m_event = TeenPattiAnimationEvent.ANIMATE_PLAYER_TURN;
                animation3.item = playerTurnInfo;
                this.updateUIOnNetworkEvent(animation3);


                if (showSideShowInfo.fromPlayer != string.Empty)
                {
                    TeenPattiAnimations animation4 = new TeenPattiAnimations();
                    animation4.m_event = TeenPattiAnimationEvent.ANIMATE_SIDESHOW_RECEIVED;
                    // Queues ShowSideShowInfo.Copy(showSideShowInfo) rather than the field itself.
                    // The field is cleared by clearShowSideShowInfo when the queued turn step
                    // runs.
                    animation4.item = ShowSideShowInfo.Copy(showSideShowInfo);
                    this.updateUIOnNetworkEvent(animation4);
                }
            }
            else if (m_tableState > TeenPattiTableState.TS_CHOOSE_LOBBY && m_tableState != TeenPattiTableState.TS_KILL_TABLE && is6PattiTournament()) 
            {
                TeenPattiAnimations animation2 = new TeenPattiAnimations();
                animation2.m_event = TeenPattiAnimationEvent.SHOW_PLAYERS_SIXPATTI_CARDS_WITHOUT_ANIMATION;
                this.updateUIOnNetworkEvent(animation2);
            }


            // In TS_SELECT_VARIATION the choose-variation step is replayed; in any state from
            // TS_VARIATION_SELECTED up to TS_KILL_TABLE the already selected variation is
            // replayed.
            if (isVariation() || isVariationPrivate())
            {
                if (m_tableState == TeenPattiTableState.TS_SELECT_VARIATION)
                {
                    ChooseVariationStruct variationStruct = game_.chooseVariationInfo;
                    TeenPattiAnimations animationVariation = new TeenPattiAnimations();
                    animationVariation.m_event = TeenPattiAnimationEvent.ANIMATE_CHOOSE_VARIATION_RECEIVED;
                    animationVariation.item = variationStruct;
                    this.updateUIOnNetworkEvent(animationVariation);
            
                }
                else if (m_tableState >= TeenPattiTableState.TS_VARIATION_SELECTED && m_tableState < TeenPattiTableState.TS_KILL_TABLE)
                {

                    SelectedVariation selVariation = game_.selectedVariation;
                    TeenPattiAnimations animationVariation = new TeenPattiAnimations();
                    animationVariation.m_event = TeenPattiAnimationEvent.ANIMATE_SELECTED_VARIATION_RECEIVED;
                    animationVariation.item = selVariation;
                    this.updateUIOnNetworkEvent(animationVariation);
                }
            }

            // At 6 Patti tournaments every state between TS_CHOOSE_LOBBY and TS_KILL_TABLE, both
            // excluded, also queues a step that hides the waiting-for-players animation.
            if (is6PattiTournament() && m_tableState > TeenPattiTableState.TS_CHOOSE_LOBBY && m_tableState < TeenPattiTableState.TS_KILL_TABLE) {
                TeenPattiAnimations animation_Waiting = new TeenPattiAnimations();
                animation_Waiting.m_event = TeenPattiAnimationEvent.ANIMATE_HIDE_WAITING_PLAYER;
                this.updateUIOnNetworkEvent(animation_Waiting);
            }

            this.setMyIndex(m_myIndex);
        }


        /// <summary>
        /// Copies every turn field, including the player, chip and diamond data, into the existing
        /// playerTurnInfo object. setTurnInfo copies only the timing and chaal fields.
        /// </summary>
        private void initializePlayerTurnInfo(TeenPattiPlayerTurnStruct info)
        {
            playerTurnInfo.m_tableId = info.m_tableId;
            playerTurnInfo.m_player = info.m_player;
            playerTurnInfo.m_index = info.m_index;
            playerTurnInfo.m_incChaal = info.m_incChaal;
            playerTurnInfo.m_maxChaal = info.m_maxChaal;
            playerTurnInfo.m_minChaal = info.m_minChaal;
            playerTurnInfo.m_dealerMoney = info.m_dealerMoney;
            playerTurnInfo.m_timeoutStartTime = info.m_timeoutStartTime;
            playerTurnInfo.m_timeoutEndTime = info.m_timeoutEndTime;
            playerTurnInfo.m_showSideShowState = info.m_showSideShowState;
            playerTurnInfo.m_chipsInfo =info.m_chipsInfo;
            playerTurnInfo.userDiamonds =info.userDiamonds;
            playerTurnInfo.diamonds =info.diamonds;
            playerTurnInfo.value =info.value;
            playerTurnInfo.step_value =info.step_value;
            playerTurnInfo.max_value =info.max_value;
            playerTurnInfo.m_chipsState =info.m_chipsState;
            playerTurnInfo.m_previousPlayer= info.m_previousPlayer;
        }

        public void setShowSideShowInfo(ShowSideShowInfo info)
        {
            showSideShowInfo = info;
        }

        /// <summary>
        /// Clears the shared info object in place, so any holder of the same reference sees it
        /// cleared.
        /// </summary>
        public void clearShowSideShowInfo()
        {
            showSideShowInfo.Clear();
        }

        internal void showGameErrorDialog()
        {
        }

        /// <summary>
        /// Asks the app delegate for the player's details, passing the table id and the player's
        /// full JID string.
        /// </summary>
        internal void playerInformation(TeenPattiPlayer player)
        {
            MainApp.m_mainApp.getAppDelegate().signalGetPlayerInfo(m_tableId, player.contact.FriendJid.Str());
        }

        internal GameDealerInfo getGameDealerInfo()
        {
            return gameDealerInfo;
        }


        internal ShowSideShowInfo getShowSideShowInfo()
        {
            return showSideShowInfo;
        }

        internal long getTimeoutEndTime()
        {
            return playerTurnInfo.m_timeoutEndTime;
        }

        internal long getTimeoutStartTime()
        {
            return playerTurnInfo.m_timeoutStartTime;
        }

        internal void isShowingChatController(Action<bool> action)
        {
        }

        internal void showMessageNotification(String p)
        {
            MainApp.m_mainApp.getAppDelegate().showMessageNotification(p);
        }

        internal void updateChatTable(GameMessageStruct gms)
        {

        }

        internal void showMoneyNotification(string notificationString, bool autoHide)
        {
        }

        internal void setSitting()
        {
            m_tableState = TeenPattiTableState.TS_SEAT_SELECTED;
        }

        /// <summary>
        /// Appends under lock(this), the same lock setTeenPattiGame holds while it clears the
        /// queue.
        /// </summary>
        internal void updateUIOnNetworkEvent(TeenPattiAnimations animation)
        {
            lock (this)
            {
                m_animationArray.Add(animation);
            }
        }

        /// <summary>
        /// Inserts at the front, so this step runs before everything already queued.
        /// </summary>
        internal void fastUpdateUIOnNetworkEvent(TeenPattiAnimations animation)
        {
            lock (this)
            {
                m_animationArray.Insert(0, animation);
            }
        }

        /// <summary>
        /// Routes incoming chat. A sender who is not a known player but whose bare JID matches the
        /// table is treated as public table chat. A known player's message is treated as private
        /// chat. Returns true when either path handles the message; returns false when neither
        /// applies or when any exception is thrown, since exceptions are swallowed.
        /// </summary>
        internal bool handleReceivedMessage(Jid fromJid, String message, MessageReceivedType type, bool delay)
        {
            // unhandled exceptions...
            try
            {
                TeenPattiGame game = TeenPattiGame.getInstance();

                Jid from = fromJid;
                // In table chat the resource part of the table JID is the sender's name, which is
                // then used to look up the player through getPlayerForFbId.
                String playerName = fromJid.Resource;
                TeenPattiPlayer player = game.getPlayerForJabberIdFromAll(fromJid);

                // send message to Table chat...

                if (player == null && MainApp.m_mainApp.getAppDelegate().matchTableId(from.BareJid.Str()))
                {
                    GameMessageStruct gms = new GameMessageStruct();
                    gms.m_tableId = from;
                    gms.m_sender = playerName;
                    string playernameTitleCase = "Player";
                    TeenPattiPlayer playerAtJid = game.getPlayerForFbId(playerName);
                    if (playerAtJid != null && playerAtJid.contact != null)
                    {
                        playernameTitleCase=playerAtJid.contact.FriendName;
                    }
                    gms.m_sender = playerAtJid.contact.FriendJid.ToString();

                    gms.m_playerName = playernameTitleCase;
                    gms.m_message = message;
                    gms.m_type = GameMessageType.RECEIVED_MSG;
                    gms.m_isPrivate = false;
                    // The message is added to the game's table chat list and shown as a bubble. It
                    // also goes into the chat dialog, but only if that dialog is open in public
                    // mode.
                    game.addMessageToTableChatVector(gms);
                    gameUi.showChatBubble(playerAtJid.contact.FriendJid.BareJid.Str(), message, true);

                    GameObject go = GameObject.Find(Const.GO_CHAT_DIALOG);
                    if (go != null && go.activeSelf)
                    {
                        ChatDialog chatDialog = go.GetComponent<ChatDialog>();
                        if (!chatDialog.IsPrivateChat)
                        {
                            chatDialog.addChat(message, gms.m_sender);
                        }
                    }

                    return true;
                }

                if (player != null)
                {
                    GameMessageStruct gms = new GameMessageStruct();
                    gms.m_tableId = from;
                    gms.m_sender = fromJid.Str();
                    string playernameTitleCase = "Player";
                    TeenPattiPlayer playerAtJid = player;
                    if (playerAtJid != null && playerAtJid.contact != null)
                    {
                        playernameTitleCase = playerAtJid.contact.FriendName;
                        gms.m_sender = playerAtJid.contact.FriendJid.Str();
                    }

                    gms.m_playerName = playernameTitleCase;
                    gms.m_message = message;
                    gms.m_type = GameMessageType.RECEIVED_MSG;
                    gms.m_isPrivate = true;
                    // A private message is kept on the sender's player object and shown as a
                    // private bubble. It is saved to the chat database only when the sender is in
                    // the friend store, and added to the chat dialog only when the dialog is open
                    // on that same bare JID.
                    player.privateChatVector.Add(gms);
                    gameUi.showChatBubble(playerAtJid.contact.FriendJid.BareJid.Str(), message, false);

                    if (MainApp.m_mainApp.FriendStore.GetFriendByJabberId(fromJid) != null)
                    {
                        String jidStr = MainApp.m_mainApp.CurrentUser.FriendJid.BareJid.Str();
                        MainApp.m_mainApp.addChatToDataBase(fromJid.BareJid.Str(), jidStr,
                            playernameTitleCase, GameMessageType.RECEIVED_MSG, message, true);
                    }

                    GameObject go = GameObject.Find(Const.GO_CHAT_DIALOG);
                    if (go != null && go.activeSelf)
                    {
                        ChatDialog chatDialog = go.GetComponent<ChatDialog>();
                        if (chatDialog.Jid.BareJid.Str().Equals(fromJid.BareJid.Str()))
                        {
                            chatDialog.addChat(message, gms.m_sender);
                            return true;
                        }
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                // do nothing...
            }

            return false;
        }

        internal void showGetChipsAlert(string msg)
        {
        }

        /// <summary>
        /// Shows the optional notification message, then does a full resync through
        /// setTeenPattiGame.
        /// </summary>
        internal void syncGame(TeenPattiGame game, String message)
        {
            if (!String.IsNullOrEmpty(message))
            {
                MainApp.m_mainApp.getAppDelegate().showMessageNotification(message);
            }
            this.setTeenPattiGame(game);
        }

        internal bool isOtherPlayerTurnState()
        {
            return m_tableState == TeenPattiTableState.TS_OTHER_PLAYER_TURN;
        }

        internal bool isTableJustCreated()
        {
            return m_tableState == TeenPattiTableState.TS_TABLE_CREATED;
        }

        internal bool isWaitingGameStart()
        {
            return m_tableState == TeenPattiTableState.TS_WAITING_GAME_START;
        }

        internal bool isSittingAndWaiting()
        {
            return m_tableState == TeenPattiTableState.TS_SEAT_SELECTED;
        }

        /// <summary>
        /// Updates only the timing and chaal fields in place, leaving the player, chip and diamond
        /// fields from the last full copy unchanged; the object is created on first use.
        /// </summary>
        internal void setTurnInfo(TeenPattiPlayerTurnStruct turnInfo)
        {
            if (playerTurnInfo == null)
            {
                playerTurnInfo = new TeenPattiPlayerTurnStruct();
            }
            playerTurnInfo.m_tableId = turnInfo.m_tableId;
            playerTurnInfo.m_index = turnInfo.m_index;
            playerTurnInfo.m_incChaal = turnInfo.m_incChaal;
            playerTurnInfo.m_minChaal = turnInfo.m_minChaal;
            playerTurnInfo.m_maxChaal = turnInfo.m_maxChaal;
            playerTurnInfo.m_dealerMoney = turnInfo.m_dealerMoney;
            playerTurnInfo.m_showSideShowState = turnInfo.m_showSideShowState;
            playerTurnInfo.m_timeoutStartTime = turnInfo.m_timeoutStartTime;
            playerTurnInfo.m_timeoutEndTime = turnInfo.m_timeoutEndTime;
            playerTurnInfo.m_previousPlayer = turnInfo.m_previousPlayer;
        }

        internal void setMyTurn()
        {
            m_tableState = TeenPattiTableState.TS_MY_TURN;
        }

        internal void setOtherPlayerTurn()
        {
            m_tableState = TeenPattiTableState.TS_OTHER_PLAYER_TURN;
        }

        internal void updateStandUpNextRoundButton()
        {
        }

        /// <summary>
        /// Returns -1 when there is no turn info; otherwise the turn's seat index converted to int.
        /// </summary>
        internal int getAnimatingPlayerKey()
        {
            return playerTurnInfo != null ? Convert.ToInt32(playerTurnInfo.m_index) : -1;
        }

        internal TeenPattiPlayer getTeenPattiPlayerForId(String playerId)
        {
            TeenPattiPlayer player = gameUi.getTeenPattiTable().getPlayerForPlayerId(playerId);
            return player;
        }

        /// <summary>
        /// Compares bare JIDs, so the same account on a different resource still counts as the
        /// current user.
        /// </summary>
        private bool isItMe(Friend contact)
        {
            return MainApp.m_mainApp.CurrentUser.FriendJid.BareEquals(contact.FriendJid);
        }

        internal bool isMyTurn()
        {
            return m_tableState == TeenPattiTableState.TS_MY_TURN;
        }

        internal bool isAnyDialogViewOpened()
        {
            return false;
        }

        internal void showTableStateInfo()
        {
        }

        /// <summary>
        /// When the user is seated, a tip is sent only if it can be paid: tournament tables check
        /// and reduce the user's gross chips, other tables check the seat total, write back the
        /// reduced total and refresh the sprite. For example, 500 chips and a tip of 100 leave 400.
        /// If the balance is short, nothing happens. If the user is not seated, the tip request is
        /// sent without any local check.
        /// </summary>
        internal void tipDealer(int tipValue)
        {
            if (gameUi != null)
            {
                TeenPattiPlayer player = gameUi.getTeenPattiTable().getMyPlayer();
                TeenPatti3DPlayer player3D = gameUi.getTeenPattiTable().getPlayerSpriteForPlayer(player);
                if (player != null)
                {	if(isTournament() || is6PattiTournament())
					{
						if(MainApp.m_mainApp.CurrentUser.grossChips >= tipValue)
						{
							MainApp.m_mainApp.CurrentUser.grossChips -= tipValue;
							
							gameUi.getTeenPattiTable().animateTipToDealer(tipValue);
							MainApp.m_mainApp.getAppDelegate().tipDealer(tipValue);
						}
					}
					if(!isTournament() && !is6PattiTournament()&&player.totalChips >= tipValue)
					{	
						long totalChips = player.totalChips;					
                    totalChips -= tipValue;

                    if(!isTournament() && !is6PattiTournament()){ 	
                        player.setTotalChips(totalChips);
                        player3D.updateMoneyInPlayerSprite();
					}
						gameUi.getTeenPattiTable().animateTipToDealer(tipValue);
						MainApp.m_mainApp.getAppDelegate().tipDealer(tipValue);
					}

                }
                else
                {
                    MainApp.m_mainApp.getAppDelegate().tipDealer(tipValue);
                }
            }
        }

        /// <summary>
        /// The index is 1-based into dealersList, so index 1 reads entry 0. The price comes from
        /// long.Parse of m_buyVal, which throws on non-numeric text. Tournament tables pay from
        /// gross chips; other tables check the seat total and pass the price to UpdateMoney on the
        /// user's sprite. The change-dealer request is sent only when the user can pay; otherwise
        /// an error dialog is shown.
        /// </summary>
        internal void buyDealer(int index)
        {

            if (gameUi != null)
            {
                TeenPattiPlayer player = gameUi.getTeenPattiTable().getMyPlayer();
                TeenPatti3DPlayer player3D = gameUi.getTeenPattiTable().getPlayerSpriteForPlayer(player);
                long buyAmount = long.Parse(MainApp.m_mainApp.m_dealersStore.dealersList[index - 1].m_buyVal);
                if (player != null)
                {
					if(isTournament() || is6PattiTournament())
					{
						if(MainApp.m_mainApp.CurrentUser.grossChips >= buyAmount)
						{
							MainApp.m_mainApp.CurrentUser.grossChips -= buyAmount;
							MainApp.m_mainApp.changeDealer(game_.getTableId(), MainApp.m_mainApp.m_dealersStore.dealersList[index - 1].m_buyVal, index);
						}
						else
						{
							DialogManager dMgr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
                            dMgr.ShowCenterMessage("Dealer purchase failed. You don't have sufficient chips.");
						}
					}
					if(!isTournament() && !is6PattiTournament())
					{
						if(player.totalChips >= buyAmount)
						{	
							long totalChips = player.totalChips;					
							totalChips -= buyAmount;
							
							if(!isTournament() && !is6PattiTournament()) {
								player3D.UpdateMoney(buyAmount);
							}
							MainApp.m_mainApp.changeDealer(game_.getTableId(), MainApp.m_mainApp.m_dealersStore.dealersList[index - 1].m_buyVal, index);
						}
						else
						{
							DialogManager dMgr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
							dMgr.buyChipsDialogue.GetComponent<BuyChipsDialogue>().showDialogue("Dealer purchase failed. You don't have sufficient chips.");
						}
					}
                }
            }
        }

        /// <summary>
        /// Records the page and queues a logout step; that step's case in applyAnimatedMoves does
        /// nothing, so the step only takes a turn in the queue.
        /// </summary>
        internal void OnLoggedout(SHOW_PAGE page)
        {
            showPage_ = page;
            TeenPattiAnimations animation = new TeenPattiAnimations();
            animation.m_event = TeenPattiAnimationEvent.ANIMATE_LOGGEDOUT;
            this.updateUIOnNetworkEvent(animation);
        }

        void OnSendPrivateMessage(object sender, TalkEventArgs.GenericEventArgs1<string> e)
        {
        }

        void OnSendPrivateMessageCancelled(object sender, EventArgs e)
        {
        }


        internal void ShowPrivateChatView(TeenPattiPlayer playerInfo)
        {
        }

        /// <summary>
        /// A null or empty target sends nothing. With buyToAll the gift goes to the bare JID of
        /// every seated player from seat 1 to m_maxPlayers, and toJid only has to be non-empty;
        /// otherwise it goes to toJid's full JID string alone.
        /// </summary>
        public void buyGiftItem(Jid toJid, string giftCost, string giftIndex, bool buyToAll)
        {
            if (toJid == null || toJid.Str().Length == 0) 
            {
                return;
            }

            SendGiftInfo gSendInfo = new SendGiftInfo(game_.getTableId(), giftIndex, giftCost);

            if(buyToAll) {
                TeenPatti3DTable table = gameUi.getTeenPattiTable();
                for(int i = 1; i <= m_maxPlayers; i++) {
                    TeenPatti3DPlayer threeDPlayer = table.get3DPlayerAtIndex(i);
                    if(threeDPlayer != null && threeDPlayer.state == SEAT_STATE.STATE_PLAYER_SEATED) {
                        gSendInfo.addToId(threeDPlayer.Player.contact.FriendJid.BareJid.Str());
                    }
                }
            } else {
                gSendInfo.addToId(toJid.Str());
            }

            MainApp.m_mainApp.buyGiftItem(gSendInfo);
        }

        public void updateMyMoney(long money)
        {
        }

        // Update is called once per frame
        void Update()
        {
            // Each frame it handles the back key, processes at most one queued step if the wait
            // time has passed, then updates gameUi. Any exception in these steps clears the whole
            // queue and logs the user out. For example, after setNextTime(0.35f) at time 1000, a
            // frame at 1200 skips the queue and a frame at 1360 takes the next step.
            try
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    backButtonFunctionality();
                }

                long currentTime = TimeParser.getCurrentTime();
                long nextTime = this.getNextTime();
                if (currentTime > nextTime)
                {
                    this.applyAnimatedMoves();
                }

                if (gameUi != null)
                {
                    gameUi.Update();
                }
            }
            catch (Exception)
            {
                if (m_animationArray != null)
                {
                    m_animationArray.Clear();
                }
                TeenPatti.NetworkInterface.MainApp.m_mainApp.DoLogout(false);

            }
        }

        /// <summary>
        /// Checks in order: close any open dialog first. If the user is not seated, leave the
        /// table. If seated and the back menu is closed, open it. Then close an active chat dialog
        /// or the unread-messages dialog, stopping at the first one handled.
        /// </summary>
        public void backButtonFunctionality()
        {
            
            DialogManager dMgr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
			
            if (dMgr.isAnyDialogOpen()) 
			{ 
                dMgr.onBackPressed(false);
            } else {
                if (gameUi.getTeenPattiTable().getMyPlayer() == null) {
                    MainApp.m_mainApp.getAppDelegate().hideTeenPattiTable(null);
                    return;
                } else {
                    if (!dMgr.isBackMenuOpen) {
                        BackMenuController bCScr = backMenu.GetComponent<BackMenuController>();
                        bCScr.showBackMenu(prefabeMenuButtons.GetComponent<GamePlayMenu>().backBtn);
                    }
                }

                if (dMgr.chatDialog.activeInHierarchy && dMgr.isChatActive) {
                    dMgr.chatDialog.GetComponent<ChatDialog>().onCloseButtonPressed();

                    return;
                }

                if (dMgr.unreadMessageDialog != null && dMgr.unreadMessageDialog.activeInHierarchy) {
                    dMgr.unreadMessageDialog.SetActive(false);
                    return;
                }
            }
        }

        /// <summary>
        /// Looks at the step at index 0 and acts on it by event type. Each case casts item to the
        /// type that event carries, so a wrong item type throws and reaches Update's catch. Steps
        /// whose case does nothing are still removed. Returns true when a step was processed.
        /// </summary>
        private bool applyAnimatedMoves()
        {
                bool rValue = false;
                if (m_animationArray == null)
                {
                    GameObject goNotificationManager = GameObject.Find(Const.GO_NOTIFICATION);
                    NotificationManager nManager = goNotificationManager.GetComponent<NotificationManager>();
                    nManager.showErrorNotification("TPViewController: Animation moves Array is null");
                }

                if (m_animationArray.Count > 0)
                {
                    TeenPattiAnimations animation = m_animationArray[0];
                    switch (animation.m_event)
                    {
                        case TeenPattiAnimationEvent.ANIMATE_STARTING_NEW_ROUND:
                            // At 6 Patti tournaments the round data is refreshed only when the
                            // boot info has rank entries. The discarded cards are replaced only
                            // when the new list is non-empty, and the player count and text are
                            // replaced only when non-empty.
                            BootInfo bootI = (BootInfo) animation.item;
                            
                            if(this.is6PattiTournament()) {
                                if(bootI.RankAmount.Keys.Count > 0)
                                {
                                    this.RankAmount.Clear();
                                    foreach(System.Collections.Generic.KeyValuePair<int, long> entry in bootI.RankAmount)
                                    {
                                        RankAmount.Add(entry.Key, entry.Value);
                                    }
                                    if(bootI.discardedCards.Count > 0) {
                                        this.discardedCard.Clear();
                                        foreach(String cardFilename in bootI.discardedCards)
                                        {
                                            discardedCard.Add(cardFilename);
                                        }
                                    }
                                    if (!string.IsNullOrEmpty(bootI.totalPlayer))
                                    {
                                        totalPlayer = bootI.totalPlayer;
                                    }
                                    if (!string.IsNullOrEmpty(bootI.discardedText))
                                    {
                                        discardedCardText = bootI.discardedText;
                                    }
                                }
                            }
                            
                            gameUi.animateStartingNewRound((BootInfo) animation.item);
                            break;
                        case TeenPattiAnimationEvent.ANIMATE_DEALER:
                            gameUi.getTeenPattiTable().setDealerPlayer();
                            break;
                        case TeenPattiAnimationEvent.ANIMATE_BOOT_INFO_RECEIVED:
                            gameUi.animateBootInfoReceived((BootInfo)animation.item);
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_INITIAL_BET:
                            gameUi.animateInitialBet((BootInfo)animation.item);
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_HAND_CARDS:
                            gameUi.animateHandCards((DistributeCards)animation.item);
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_CARD_TO_PLAYER:
                            gameUi.getTeenPattiTable().animateCardToPlayer((String)animation.item);
                            // Holds the queue for 350 ms so each dealt card's animation plays
                            // before the next step.
                            setNextTime(0.35f);
                            break;

                        case TeenPattiAnimationEvent.SHOW_PLAYERS_CARDS_WITHOUT_ANIMATION:
							
							// 6 Patti tournaments show the open table and six cards instead of the
							// normal card display.
							if(!is6PattiTournament()) {
								gameUi.getTeenPattiTable().distributeCardsToAllPlayerSprites();
							} else {
								gameUi.getTeenPattiTable().ShowOpenTableAndSixCards();
							}
							
                            break;

                         case TeenPattiAnimationEvent.SHOW_PLAYERS_SIXPATTI_CARDS_WITHOUT_ANIMATION:
                         {
                                gameUi.getTeenPattiTable().ShowMySixCards();
                         }
                         break;

                        // Both turn events share this handling. After the turn animation it turns
                        // the cards face down and clears any pending side-show info.
                        case TeenPattiAnimationEvent.ANIMATE_PLAYER_TURN_RECEIVED:
                        case TeenPattiAnimationEvent.ANIMATE_PLAYER_TURN:

                            gameUi.animatePlayerTurn((TeenPattiPlayerTurnStruct)animation.item);
                            gameUi.getTeenPattiTable().resetCardsToBackFace();
                            clearShowSideShowInfo();
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_PLAYER_TURN_UPDATE_RECEIVED:
                            gameUi.animatePlayerTurnUpdateReceived((TeenPattiPlayerTurnStruct)animation.item);
                            break;
                        case TeenPattiAnimationEvent.ANIMATE_PLAYER_AVATAR_UPDATED:
                            PlayerAvatarData avtarUpdatedData = ((PlayerAvatarData)animation.item);
                            gameUi.getTeenPattiTable().updatePlayerAvtarImages(avtarUpdatedData);
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_TABLE_STANDUP:
                            gameUi.animateTableStandUp((Boolean)animation.item);
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_TABLE_LEAVE_RECEIVED:
                            String player2 = (String)animation.item;
                            gameUi.animateTableLeaveReceived(player2);
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_TABLE_UPDATE_RECEIVED:
                            gameUi.animateTableUpdateReceived((SeatInfoStruct)animation.item);
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_LEADER_RECEIVED:

                            String leaderId = (String)animation.item;
                            gameUi.getTeenPattiTable().setTrouphyForPlayerSpriteWithPlayerId(leaderId);
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_PLAYER_INFO_ERROR:
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_PLAYER_INFO_SUCCESS:
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_PLAYER_BET:
                            gameUi.animatePlayerBet((TeenPattiBetInfoStruct)animation.item);
                            break;
                        case TeenPattiAnimationEvent.ANIMATE_PLAYER_USE_CREDIT:
                            Poker.Structs.MiniCasinoUseCreditLimitStruct crd = (Poker.Structs.MiniCasinoUseCreditLimitStruct) animation.item;
                            // Credit used is stored as a string, so it is parsed, added to and
                            // written back: "200" plus an amount of "50" gives "250". Non-numeric
                            // text throws and reaches Update's catch.
                            m_creditUsed = (Convert.ToInt32(m_creditUsed) + Convert.ToInt32(crd.m_amount)).ToString();
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_PLAYER_FORCE_BET:
                            gameUi.animatePlayerForceBet((BetInfo)animation.item);
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_PLAYER_CARDS_SEEN:
                            gameUi.animatePlayerCardSeen((CardInfo)animation.item);
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_SIXCARD:
                            gameUi.getMy6Card((SixCardInfo)animation.item);
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_SIDESHOW_RECEIVED:
                            sideInfo = (ShowSideShowInfo)animation.item;
                            prefabeMenuButtons.GetComponent<TurnMenuController>().enableSideShowPanel(sideInfo);
                            gameUi.animateSideShowReceived(sideInfo);
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_SIDESHOW_REPLY_SUCCESS:
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_SIDESHOW_RESULT_RECEIVED:
                            gameUi.animateSideShowResultReceived((TeenPattiResultStruct)animation.item);
                            break;

                        // A successful side-show request opens the side-show panel and becomes the
                        // current side-show info.
                        case TeenPattiAnimationEvent.ANIMATE_SIDESHOW_SUCCESS:
                            ShowSideShowInfo sideShowInfoData = (ShowSideShowInfo)animation.item;
                            prefabeMenuButtons.GetComponent<TurnMenuController>().enableSideShowPanel(sideShowInfoData);
                            setShowSideShowInfo(sideShowInfoData);
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_SIDESHOW_ERROR:
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_SIDESHOW_REPLY_RECEIVED:
                            gameUi.animateSideShowReplyReceived((ShowSideShowReplyInfo)animation.item);
                            break;

                        // A received show updates the show panel and becomes the current side-show
                        // info before the show animation plays.
                        case TeenPattiAnimationEvent.ANIMATE_SHOW_RECEIVED:
                            ShowSideShowInfo showInfoData = (ShowSideShowInfo)animation.item;
                            prefabeMenuButtons.GetComponent<TurnMenuController>().enableShowPanel(showInfoData);
                            setShowSideShowInfo(showInfoData);
                            gameUi.animateShowReceived((ShowSideShowInfo)animation.item);
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_SHOW_SUCCESS:
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_WINNER_COMES:
                            gameUi.animateWinnerComes((TeenPattiResultStruct)animation.item);
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_WINNER_RECEIVED:
                            gameUi.animateWinnerReceived((TeenPattiPlayerStruct)animation.item);
                            break;

                        // At the end of each round the pending side show is cleared and the stored
                        // games-played count goes up by one. The first completed round is reported
                        // once, when the count reaches 1.
                        case TeenPattiAnimationEvent.ANIMATE_CLEAR_FOR_NEXT_ROUND:
                            TeenPattiResultStruct resultData = (TeenPattiResultStruct)animation.item;
                            gameUi.animateClearForNextRound(resultData);
                            clearShowSideShowInfo();
                            numOfGamePlayed = AppSettings.Instance.NumberOfGamesPlayed;
                            numOfGamePlayed ++;
                            AppSettings.Instance.NumberOfGamesPlayed = numOfGamePlayed;
                            if(numOfGamePlayed == 1) {
                                AppsFlyerEventLogger.AddFirstRoundCompletedEvent();
                            }
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_SHOW_AD:
                            break;
                        case TeenPattiAnimationEvent.ANIMATE_GIFT_RECEIVED:
                            RecvGiftInfo gInfo = (RecvGiftInfo)animation.item;
                            gameUi.getTeenPattiTable().distributeReceivedGift(
                                new Jid(gInfo.getFromId()), new Jid(gInfo.getToId())
                                , gInfo.getGiftIndex(), gInfo.getBuyAmount());
                            break;

                        // At non-tournament tables another player's dealer purchase is passed to
                        // UpdateMoney on their sprite; the user's own purchase was already applied
                        // to their sprite in buyDealer. The dealer assets are then downloaded in
                        // either case.
                        case TeenPattiAnimationEvent.ANIMATE_CHANGE_DEALER_RECEIVED:
                            GameDealerInfo dI = (GameDealerInfo)animation.item;
                            TeenPatti3DPlayer player3Diamond = gameUi.getTeenPattiTable().getPlayerSpriteForPlayerId(dI.m_playerid);

							if(!isTournament() && !is6PattiTournament() && player3Diamond != null && !isItMe(player3Diamond.Player.contact))
							{
								player3Diamond.UpdateMoney((long.Parse(dI.m_buyVal)));
							}

                            DealerScript dScr = GameObject.Find(Const.GO_DEALER).GetComponent<DealerScript>();
                            dScr.dowloadDealerAssets(dI);
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_UPDATE_DEALER:
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_TIP_DEALER_RECEIVED:
                            GameDealerInfo tI = (GameDealerInfo)animation.item;
                            gameUi.getTeenPattiTable().animateTipToDealerForInfo(tI);
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_GAME_CHAT_ACTION_SET_SUCCESS:
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_TABLE_PLAYER_MONEY_UPDATE_RECEIVED:
                            UpdateMoneyAndDiamondStruct playerMoneyUpdated = (UpdateMoneyAndDiamondStruct)animation.item;
                            gameUi.animatePlayerMoneyUpdate(playerMoneyUpdated);
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_TOURNAMENT_MESSAGE_RECEIVED:
                            gameUi.onTournamentInfoReceived((TournamentInfoStruct)animation.item);
                            break;
                        
                        case TeenPattiAnimationEvent.ANIMATE_HIDE_WAITING_PLAYER:
                            gameUi.getTeenPattiTable().hideWaitingAnimation();
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_DIAMOND_RECEIVED:
                            gameUi.animatePlayerMoneyAddedAfterDimaondConversion((RedeemDiamondStruct)animation.item);
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_DEALER_MESSAGE_RECEIVED:
                            gameUi.animateDealerMessageReceived((GameDealerInfo)animation.item);
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_TABLE_INFO_DIALOG:
                            break;

                        case TeenPattiAnimationEvent.ANIMATE_LOGGEDOUT:
                            break;

                        // Sets the table to TS_SELECT_VARIATION and shows the menu unless the
                        // current user is the dealer and the variation list is not loaded yet;
                        // HandleOnVariationInfoRetrieved opens it later in that case. PlayerId is
                        // taken from game_'s choose info, not from the step's item.
                        case TeenPattiAnimationEvent.ANIMATE_CHOOSE_VARIATION_RECEIVED:                            
                            m_tableState = TeenPattiTableState.TS_SELECT_VARIATION;

                            var dat = (ChooseVariationStruct)animation.item;

                            if(MainApp.m_mainApp.Variations != null || (!MainApp.m_mainApp.isCurrentUser(dat.m_dealerId))) {
                                gameUi.getTeenPattiTable().showDealerForPlayerSpriteWithPlayerId(dat.m_dealerId);
                                gameUi.showVariationMenu(dat);

                                ChooseVariationStruct m_chooseVariationInfo = game_.chooseVariationInfo;
                                PlayerId = m_chooseVariationInfo.m_dealerId;
                            }

                            break;

                        case TeenPattiAnimationEvent.ANIMATE_SELECTED_VARIATION_RECEIVED:
                            gameUi.hideVariationMenu((SelectedVariation)animation.item);
                            m_tableState = TeenPattiTableState.TS_VARIATION_SELECTED;
                            break;
                        default:
                            break;
                    }

                    // The step is removed only after its case finishes; if a case throws, Update's
                    // catch empties the queue anyway.
                    m_animationArray.RemoveAt(0);
                    rValue = true;
                }
                return rValue;
        }

        /*Condition to stop all thread and close window on network disconnect*/
        public void CancelDealerDowloadingOnNetworkDisconnect() 
		{
            // Same pattern as the theme and button downloads: close the top dialog, then stop the
            // dealer download.
            if(DealerDownloadManager.Instance.IsDealerDownloadingInProgress()) 
			{ 
                DialogManager dialogManager = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
                dialogManager.onBackPressed(false);

                DealerDownloadManager.Instance.StopDealerDownloading();
            }
        }

        /// <summary>
        /// The announcement appears at once, while the model is loaded by a coroutine and shows up
        /// a frame or more later.
        /// </summary>
        public void ApplyDealer(string name) {
            currentDealerName = name;
            DealerScript dScr = GameObject.Find(Const.GO_DEALER).GetComponent<DealerScript>();
            dScr.showDealerMessage(name + " is now dealing on the table");
            StartCoroutine(applyDealer(name));
        }

        /// <summary>
        /// Loads name/name.unity3d from the dealer download folder and swaps the model under the
        /// dealer object for it. The card prefab of the old DistributeCardToPlayer is kept and set
        /// again on a new component. Unload(true) on the earlier bundle also unloads assets loaded
        /// from it. If the load fails, the current model stays in place.
        /// </summary>
        IEnumerator applyDealer(string name) {
			if(bundleDealer != null) {
				bundleDealer.Unload(true);
				bundleDealer = null;
			}
			
            string link = "file://" + Application.persistentDataPath + "/" + AppData.DEALER_DOWNLOAD_FOLDER_NAME
                + "/" + name + "/" + name + ".unity3d";
            WWW fbx = new WWW(link);
            yield return fbx;

            if(fbx.error == null) {
                bundleDealer = fbx.assetBundle;
                UnityEngine.Object go = bundleDealer.LoadAsset("Dealer_FBX");
                GameObject temp = UnityEngine.Object.Instantiate(go) as GameObject;
                temp.transform.localPosition =  new Vector3(0.02f, -0.21f, 1.4f);
                temp.transform.localEulerAngles = new Vector3(0, -180, 0);
                temp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                GameObject cardPrefab = GameObject.Find(Const.GO_DEALER).GetComponent<DistributeCardToPlayer>().cardPrefab;
                // DestroyImmediate removes the component and the old model right away, so
                // GetChild(0) and AddComponent later in this frame do not still see them, as they
                // would with a deferred Destroy.
                UnityEngine.Object.DestroyImmediate(GameObject.Find(Const.GO_DEALER).GetComponent<DistributeCardToPlayer>());
                UnityEngine.Object.DestroyImmediate(GameObject.Find(Const.GO_DEALER).transform.GetChild(0).gameObject);
                temp.transform.parent = GameObject.Find(Const.GO_DEALER).transform;


                GameObject goCardStack = UnityEngine.Object.Instantiate<GameObject>(prefabeCardStack);
                ReApplyShader(temp);
                // The card stack is attached to the palm bone found by name, so the new model must
                // contain an object named Dealer_L_Palm_Bone or this line throws.
                goCardStack.transform.parent = GameObject.Find("Dealer_L_Palm_Bone").transform;
                goCardStack.transform.localPosition = new Vector3(-0.1162f, -0.0275f, -0.0204f);
                goCardStack.transform.localEulerAngles = new Vector3(-1.350433f, 8.668281f, 170.1858f);
                goCardStack.transform.localScale = new Vector3(6.0f, 6.0f, 6.0f);
                goCardStack.transform.name = Const.GO_CARD_STACK_DEALER;

                Animation anim = temp.GetComponent<Animation>();

                DistributeCardToPlayer distributionScript = GameObject.Find(Const.GO_DEALER).AddComponent<DistributeCardToPlayer>();
                distributionScript.cardPrefab = cardPrefab;

                // Unload(false) releases the bundle's file data while keeping the objects already
                // instantiated from it.
                bundleDealer.Unload(false);
            }

            fbx.Dispose();
            fbx = null;

            Resources.UnloadUnusedAssets();

        }

        /// <summary>
        /// For every material on the object and its children, it reassigns the shader to whatever
        /// Shader.Find returns for the same shader name.
        /// </summary>
        private void ReApplyShader(GameObject obj)
        {
            Renderer[] childRenderer = obj.GetComponentsInChildren<Renderer>();
            foreach(Renderer renderer in childRenderer) {
                Material[] materials = renderer.sharedMaterials; 
                string[] currentShaders = new string[materials.Length];

                for (int i = 0; i < materials.Length; i++)
                {
                    currentShaders[i] = materials[i].shader.name;
                }

                for (int i = 0; i < materials.Length; i++)
                {
                    materials[i].shader = Shader.Find(currentShaders[i]);
                }
            }
        }

        /// <summary>
        /// Uses the same swap as applyDealer, but with the built-in prefab. The new object is
        /// renamed Dealer_FBX to match the asset name in dealer bundles, and the saved card prefab
        /// is set on a fresh DistributeCardToPlayer.
        /// </summary>
        public void ApplyDefaultDealer() {

            GameObject goDealer = GameObject.Find(Const.GO_DEALER);
            GameObject cardPrefab = goDealer.GetComponent<DistributeCardToPlayer>().cardPrefab;

            UnityEngine.Object.DestroyImmediate(goDealer.GetComponent<DistributeCardToPlayer>());
            GameObject dealerObj = goDealer.transform.GetChild(0).gameObject;
            if(dealerObj != null)
            {
                UnityEngine.Object.DestroyImmediate(dealerObj);
            }
            
            GameObject temp = UnityEngine.Object.Instantiate<GameObject>(prefabeDefaultDealer);
            temp.transform.parent = goDealer.transform;
            temp.transform.localPosition =  new Vector3(0.02f, -0.21f, 1.4f);
            temp.transform.localEulerAngles = new Vector3(0, -180, 0);
            temp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            temp.transform.name = "Dealer_FBX";

            DistributeCardToPlayer distributionScript = goDealer.AddComponent<DistributeCardToPlayer>();
            distributionScript.cardPrefab = cardPrefab;
            Resources.UnloadUnusedAssets();
        }


        /// <summary>
        /// Adds the cards to the user's player data first, then plays the 6 Patti hand animation
        /// with the same list.
        /// </summary>
        public void addSixPattiHandCardIndex(System.Collections.Generic.List<String> cards)
        {
            TeenPatti3DTable table = gameUi.getTeenPattiTable();
            TeenPattiPlayer myPlayer = gameUi.getTeenPattiTable().getMyPlayer();
            TeenPatti3DPlayer player = gameUi.getTeenPattiTable().getPlayerSpriteForPlayer(myPlayer);

            myPlayer.addCardsFromVector(cards);

            table.animateMyCards_6Patti(cards);
        }

        /// <summary>
        /// Reports the games-played count last read or updated in this scene, lets gameUi clean up,
        /// and clears Instance so getInstance returns null after the scene ends.
        /// </summary>
        void OnDestroy()
        {
            AppsFlyerEventLogger.AddSessionPlayedEvent(numOfGamePlayed);

            if (gameUi != null) {
                gameUi.OnDestroy();
            }
            Instance = null;
        }
    }
}
