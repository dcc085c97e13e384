/*
 * Holds the client's session and networking state as a Unity component. The static m_mainApp
 * property points at the most recently constructed instance, and this instance owns the XMPP
 * settings, the jabber connection, the friend and invitation stores and a queue of jabber events.
 * Many success and error events let screens react to server replies. The constructor builds the
 * stores, the login retry timer and the avatar folder and hooks the vCard callback. Start then
 * builds the connection settings, initialises jabber, reads the push token and the deep link, and
 * loads the TapjoyIntegration prefab. The login-state queries all read m_jabber, so they must not
 * run before it is set.
 */
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;
using System;

using libjingleCSharp.Source.engine;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.XMPP;


using System.IO;
using Poker.Structs;
using Analytics;
using TeenPatti.Data;
using TeenPatti.Extensions;
using TeenPatti.Game;
using TeenPatti.Helpers;
using TeenPatti.Structs;
using System.Collections;
using DeviceHelperLibrary;

namespace TeenPatti.NetworkInterface
{
    public sealed partial class MainApp : MonoBehaviour, INotifyPropertyChanged
    {
        private GameObject tapjoyPrefab;
        private GameObject tapjoyObj;
        private GuestAvatarData guestAvatarData_;
        private XmppClientSettings m_config;
        private TeenPattiJabber m_jabber;
        private FriendStore m_friendStore;
        private List<Friend> m_invitableFriends;
        private CurrentUser m_currentUser;
        private TimerEx m_loginRetryTimer;
        private AppDelegate m_appDelegate;
        private List<GameInvitationData> m_gameInvitationList;
        private bool gotinvitationList_;
        /// <summary>
        /// Jabber events wait here; OnApplicationPause locks this queue while it drains it through
        /// Update.
        /// </summary>
        private Queue<JabberEvent> m_jabberMessagesQueue;
        private AlertDialog alertDialog;
        private bool m_isLoggingIn;
        public miniCasinoAdminInfoStruct casinoInfo;
        public MiniCasinoUserInfoVectorStruct userGroupInfo;
        private DataBaseManager m_databaseManager;
        internal GameDealerStoreStruct m_dealersStore;
        internal BetMatchIdsStruct betMatchIdsStruct;
        internal MatchInfoStruct matchInfoStruct;
        private MatchInfoStruct currentMatchInfo;
        internal BetNotificationStruct betNotificationStruct;
        private int m_numberOfJabberExceptionsOccured;
        public VipFeatureState vipFeatureState;
        private string nextMatchId;
        private float sysTime;
        private float avatarTime;
        private float difTime;
        private string urlLink;
        public GameStuffData msg_url;
        public int value_url;
        public bool loadedLevelCrick;
        public CricketInfoStruct cricketInfo;
        private CricketInfoStruct cricketGamePlayInfo;
        public CricketWinStruct cricketWinStruct_;
        private bool tokenSent;
        private string recpt;

        /// <summary>
        /// Assigned in the instance constructor, so it refers to whichever MainApp was constructed
        /// last; the setter is private, so outside code only reads it.
        /// </summary>
        public static MainApp m_mainApp { get; private set; }

        public event EventHandler<GenericEventArgs1<List<Friend>>> OnLeaderBoardSuccess;
        public event EventHandler<GenericEventArgs1<string>> OnLeaderBoardError;

        public event EventHandler<GenericEventArgs1<TableData>> OnCreateTableSuccess;
        public event EventHandler<GenericEventArgs2<string, bool>> OnCreateTableError;

        public event EventHandler OnJoinPublicTableSuccess;
        public event EventHandler<GenericEventArgs2<string, bool>> OnJoinPublicTableError;

        public event EventHandler OnJoinPublicPremiumTableSuccess;
        public event EventHandler<GenericEventArgs2<string, bool>> OnJoinPublicPremiumTableError;

        public event EventHandler<GenericEventArgs2<Jid, bool>> OnRejoinTableSuccess;
        public event EventHandler<GenericEventArgs1<string>> OnRejoinTableError;

        public event EventHandler OnInvitationListRetrieveSuccess;
        public event EventHandler OnInvitationListRetrieveError;

        public event EventHandler<GenericEventArgs1<Jid>> OnActiveTableRetrieveSuccess;
        public event EventHandler<GenericEventArgs1<string>> OnActiveTableRetrieveError;

        public event EventHandler OnFriendListRetrieved;

        public event EventHandler<GenericEventArgs1<XmppState>> OnJabberStateChange;

        public event EventHandler OnInMaintainanceMode;

        public event EventHandler OnShowMainActivity;
        public event EventHandler OnShowLoginActivity;

        public event EventHandler OnProductsReceived;
        public event EventHandler<GenericEventArgs1<PlayerTableInfo>> OnLeaderBoardPlayerInfoRetrieved;

        public event EventHandler<GenericEventArgs1<miniCasinoAdminInfoStruct>> OnBlockUserInfoRetrieved;
        public event EventHandler<GenericEventArgs1<miniCasinoAdminInfoStruct>> OnInviteUserInfoRetrieved;
        public event EventHandler<GenericEventArgs1<miniCasinoAdminInfoStruct>> OnUserBalanceUpdateInfoRetrieved;
        public event EventHandler<GenericEventArgs1<miniCasinoAdminInfoStruct>> OnAdminSettleRakeInfoRetrieved;
        public event EventHandler<GenericEventArgs1<miniCasinoAdminInfoStruct>> OnUserCreditLimitUpdateInfoRetrieved;
        public event EventHandler<GenericEventArgs1<AdminMessageStruct>> OnAdminMsgReceived;
        public event EventHandler<GenericEventArgs1<RedeemCouponInfoStruct>> OnInviteCodeMsgReceived;
        public event EventHandler<GenericEventArgs1<bool>> OnTournamentEnableChange;

        public event EventHandler<GenericEventArgs1<GameMessageStruct>> onChatDataBaseUpdated;

        public PlayerInfoData TournamentInfoData { get; private set; }
        public event EventHandler<GenericEventArgs1<bool>> OnNetworkStateChange;
        internal bool IsApplicationRunningInBackground { get; private set; }

        public event EventHandler<GenericEventArgs2<string, string>> OnJoinTournamentTableSuccess;
        public event EventHandler<GenericEventArgs1<string>> OnJoinTournamentTableError;

        public event EventHandler<GenericEventArgs2<string, string>> OnJoin6PattiTournamentTableSuccess;
        public event EventHandler<GenericEventArgs1<string>> OnJoin6PattiTournamentTableError;

        public event EventHandler OnJoinVariationTableInfoSuccess;
        public event EventHandler<GenericEventArgs2<string, bool>> OnJoinVariationTableInfoError;

        public event EventHandler OnJoinPremiumVariationTableInfoSuccess;
        public event EventHandler<GenericEventArgs2<string, bool>> OnJoinPremiumVariationTableInfoError;

        #region [2015/APR/4]

        public event EventHandler<GenericEventArgs1<FriendInfo>> OnFriendPresence;

        internal List<InAppProductInfo> InAppProducts_Chips { get; private set; }
        internal List<InAppProductInfo> InAppProducts_Diamonds { get; private set; }

        internal Inventory InAppInventory { get; set; }

        internal VirtualGiftsStore GiftStore { get; private set; }
        internal List<PDMMessage> PdmList { get; private set; }

        internal VirtualThemeStore ThemeStore { get; private set; }

        internal List<Variation> Variations { get; private set; }

        internal List<TeenPattiButtonsOrderStruct> ButtonOrder { get; private set; }

        internal BetStuffStruct BettingInfo { get; private set; }

        public event EventHandler<GenericEventArgs1<List<TeenPattiButtonsOrderStruct>>> OnButtonOrderReceived;

        public event EventHandler<GenericEventArgs2<string, string>> OnReplyInviteToFriendError;

        public event EventHandler<GenericEventArgs1<VirtualThemeStore>> ThemeStoreItemsSuccess;
        public event EventHandler<GenericEventArgs1<string>> ThemeStoreItemsError;

        public event EventHandler<GenericEventArgs1<VirtualTheme>> PurchaseThemeSuccess;
        public event EventHandler<GenericEventArgs1<string>> PurchaseThemeError;

        public event EventHandler<GenericEventArgs1<List<Variation>>> OnVariationInfoRetrieved;

        #endregion

        public event EventHandler<GenericEventArgs1<string>> OnPayPerEventReceived;

        public event EventHandler<GenericEventArgs1<string>> onGetBetMatchesError;

        public event EventHandler<GenericEventArgs3<MatchInfoStruct, long, bool>> onGetMatchInfoSuccess;

        public event EventHandler<GenericEventArgs1<string>> onGetMatchInfoError;

        public event EventHandler<GenericEventArgs1<string>> onGetMatchOddsError;

        public event EventHandler<GenericEventArgs1<SetBetResult>> onBetPlaceSuccess;

        public event EventHandler<GenericEventArgs1<string>> onBetPlaceError;

        public event EventHandler<GenericEventArgs1<BetNotificationStruct>> onGetBetNotificationSuccess;

        public event EventHandler<GenericEventArgs1<string>> onGetBetNotificationError;

        public event EventHandler<GenericEventArgs1<string>> onWithdrawMoneySuccess;

        public event EventHandler<GenericEventArgs1<string>> onWithdrawMoneyError;

        public event EventHandler<GenericEventArgs1<List<BetHistoryInfoStruct>>> onGetBetHistorySuccess;

        public event EventHandler<GenericEventArgs1<string>> onGetBetHistoryError;

        public event EventHandler<GenericEventArgs1<List<FriendBetStruct>>> onGetFriendsBetHistorySuccess;

        public event EventHandler<GenericEventArgs1<string>> onGetFriendsBetHistoryError;

        public event EventHandler<GenericEventArgs1<string>> onClearNotificationSuccess;

        public event EventHandler<GenericEventArgs1<string>> onClearNotificationError;

        public bool showCurrentBettingTeams { private get; set; }

        public string currentMatchNO { private get; set; }

        internal Dictionary<string, AdInfoData> backToLobbyAdKeyMap { get; private set; }

        internal Dictionary<string, string> diamondConversion { get; private set; }

        public event EventHandler OnCrickInfoReceived;
        private List<string> queryparameter = new List<string>();
        public event EventHandler<GenericEventArgs1<string>> setUserIDInTapjoy;

        internal Dictionary<string, string> SKU_id_value_map = new Dictionary<string, string>();

        internal Dictionary<string, long> fbFriendsAvatar = new Dictionary<string, long>();

        private bool NetworkAvailable = true;
        private string networkAvailabelCheckString = string.Empty;

        public event EventHandler<GenericEventArgs1<miniCasinoAdminInfoStruct>> OnManageCasinoInfoReceived;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The static instance is assigned before any other setup, so it is already available to
        /// everything the constructor calls afterwards.
        /// </summary>
        public MainApp()
        {

            m_mainApp = this;

            m_isLoggingIn = false;
            IsApplicationRunningInBackground = false;
            m_jabberMessagesQueue = new Queue<JabberEvent>();

            gotinvitationList_ = false;

            m_appDelegate = new AppDelegate();
            CheckAndLockScreen();


            m_databaseManager = new DataBaseManager();

            casinoInfo = new miniCasinoAdminInfoStruct();

            m_friendStore = new FriendStore();
            m_invitableFriends = new List<Friend>();

            InitializeLoginTimer();

            m_gameInvitationList = new List<GameInvitationData>();

            PdmList = new List<PDMMessage>();

            // The check skips the create call when the avatar folder already exists.
            // Directory.CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(AppData.AVATAR_DIRECTORY))
            {
                Directory.CreateDirectory(AppData.AVATAR_DIRECTORY);
            }

            // VCardManager.OnGetVCard is a static event, so every constructed instance adds its
            // own handler, and the handler keeps that instance reachable.
            VCardManager.OnGetVCard += OnGetVCard;

            TournamentInfoData = new PlayerInfoData();

            m_numberOfJabberExceptionsOccured = 0;

            DeviceHelper.preventFileFromCloudStorage();

            BettingInfo = new BetStuffStruct();
        }

        /// <summary>
        /// Runs once, before the type is first used. It looks up Java classes through the Android
        /// bridge and reports the install with the current activity and the "playstore" source.
        /// Every exception is swallowed because an exception escaping a static constructor would
        /// make the whole type unusable. Off Android, or when the Java class is absent, the
        /// constructor simply does nothing.
        /// </summary>
        static MainApp()
        {
            #region AndroidPlatform

            try
            {
                AndroidJavaClass installReferrerNotifier = new AndroidJavaClass("com.melvizo.installreferernotifier.InstallReferrerNotifier");
                AndroidJavaObject installReferrerNotifierObject = installReferrerNotifier.CallStatic<AndroidJavaObject>("getInstance");

                //Get Current Android Activity
                AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

                //Call a Java Method
                installReferrerNotifierObject.Call("notifyInstall", currentActivity, "playstore");

            }
            catch (Exception)
            {
            }
            #endregion
        }

        /// <summary>
        /// Platform connectivity callbacks are turned into the string form that OnNetworkChange
        /// takes: "true" when connected and "false" when disconnected.
        /// </summary>
        private void NetworkReceiverHelper_OnNetworkConnected(object sender, EventArgs e)
        {
            OnNetworkChange("true");
        }

        private void NetworkReceiverHelper_OnNetworkDisconnected(object sender, EventArgs e)
        {
            OnNetworkChange("false");
        }

        /// <summary>
        /// Unity calls this before the first frame. InitNetworkConfiguration runs first so that
        /// m_config is already built by the time InitJabber runs, and IsLoggingIn later reads
        /// m_config.Host.
        /// </summary>
        internal void Start()
        {
            AppSettings.Instance.PreviousTimer = 209;
            InitNetworkConfiguration();
            InitJabber();
            RegisterForPushNotification();
            getDeepLinkURL();

            InitializeTapjoyPlugin();
        }

        /// <summary>
        /// Asks the current Android activity for its push token. A null reply leaves the stored
        /// token as it was, and any bridge failure is swallowed, so CheckForRemoteNotification runs
        /// in every case.
        /// </summary>
        private void RegisterForPushNotification()
        {
            try
            {
                AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                string valueString = currentActivity.Call<string>("getPushToken");
                if (valueString != null)
                {
                    AppSettings.Instance.PushToken = valueString;
                }
            }
            catch (Exception)
            {
            }

            CheckForRemoteNotification();
        }

        /// <summary>
        /// Guarded so repeated calls create only one instance. Resources.Load returns null when the
        /// prefab is absent, and then nothing is created. DontDestroyOnLoad keeps the object alive
        /// across scene loads.
        /// </summary>
        private void InitializeTapjoyPlugin()
        {
            if (tapjoyObj != null)
            {
                return;
            }

            tapjoyPrefab = Resources.Load("TapjoyIntegration") as GameObject;
            if (tapjoyPrefab != null)
            {
                tapjoyObj = Instantiate(tapjoyPrefab) as GameObject;
                tapjoyObj.name = "TapjoyIntegration";
                DontDestroyOnLoad(tapjoyObj);
            }
        }

        void CheckForRemoteNotification()
        {

        }

        /// <summary>
        /// Unity passes true when the app goes to the background and false when it returns. On
        /// return, Update is called repeatedly under the queue lock until the queue is empty, so
        /// the loop ends only if Update removes items. The deep link is then read again, because
        /// the app may have been resumed from a link, and the analytics session restarts. Going to
        /// the background ends that session.
        /// </summary>
        void OnApplicationPause(bool pauseStatus)
        {
            IsApplicationRunningInBackground = pauseStatus;
            if (!IsApplicationRunningInBackground)
            {
                lock (m_jabberMessagesQueue)
                {
                    while (m_jabberMessagesQueue.Count > 0)
                    {
                        Update();
                    }
                }
                
				getDeepLinkURL();
                FlurryHelper.StartSession("FLURRY_API_KEY_1", "FLURRY_API_KEY_2", "FLURRY_API_KEY_3");
            }
            else
            {
                FlurryHelper.EndSession();
            }
        }

        #region [2015/APR/4]
        /// <summary>
        /// Every assignment raises PropertyChanged with "CurrentUser", even when the same object is
        /// set again, so bound listeners refresh. Only code in this assembly or in derived types
        /// can assign it.
        /// </summary>
        public CurrentUser CurrentUser
        {
            get
            {
                return m_currentUser;
            }

            protected internal set
            {
                m_currentUser = value;
                NotifyPropertyChanged("CurrentUser");
            }
        }

        /// <summary>
        /// A session counts as a guest session when no Facebook account id is stored; a null id and
        /// an empty id are treated the same.
        /// </summary>
        public bool isGuestLoggedIn()
        {
            var facebookId = AppSettings.Instance.FacebookAccountId;
            return string.IsNullOrEmpty(facebookId);

        }
        public FriendStore FriendStore
        {
            get
            {
                return m_friendStore;
            }
        }

        public List<Friend> invitableFriends
        {
            get
            {
                return m_invitableFriends;
            }
        }

        #endregion


        /// <summary>
        /// Null whenever the connection is not in STATE_OPEN, so callers must check for null before
        /// using the id.
        /// </summary>
        public Jid MyId
        {
            get
            {
                // get our id from jabber connection object
                return !IsLoggedIn() ? null : m_jabber.GetMyJid();
            }
        }

        /// <summary>
        /// Returns false if either id is null. Otherwise it compares bare JIDs, so the same account
        /// on a different resource still counts as this user.
        /// </summary>
        public bool IsMyId(Jid jid)
        {
            Jid myID1 = MyId;
            return (jid != null)
                && (myID1 != null)
                && myID1.BareEquals(jid);
        }

        /// <summary>
        /// Only STATE_OPEN counts as logged in. Intermediate connection states return false here.
        /// </summary>
        public bool IsLoggedIn()
        {
            return m_jabber.GetJabberState() == XmppState.STATE_OPEN;
        }

        /// <summary>
        /// Traced by state. STATE_OPEN gives false. STATE_NONE or STATE_CLOSED gives true only when
        /// the configured host contains "guest". Any other state, such as one mid-connection, gives
        /// true. For example, a closed connection to a host without "guest" in its name gives
        /// false.
        /// </summary>
        public bool IsLoggingIn()
        {
            XmppState xmppState = m_jabber.GetJabberState();

            return xmppState != XmppState.STATE_OPEN &&
                    (xmppState == XmppState.STATE_NONE || xmppState == XmppState.STATE_CLOSED ? m_config.Host.Contains("guest") : true);
        }

        public XmppState GetJabberState()
        {
            return m_jabber.GetJabberState();
        }

        private MainApp Dispatcher
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Builds the settings only once, because later calls return early. When no server is
        /// stored, the built-in server is used. When the stored port is below 1, the standard XMPP
        /// client port 5222 is used. The cast to ushort wraps large values: a stored 70000 becomes
        /// 4464, and -1 becomes 65535, which passes the check. TLS is required and bad certificates
        /// are not ignored.
        /// </summary>
        private void InitNetworkConfiguration()
        {
            if (m_config != null)
                return;

            m_config = new XmppClientSettings();

            string server = AppSettings.Instance.PreviousServer;
            ushort port = (ushort)AppSettings.Instance.PreviousPort;
            if (string.IsNullOrEmpty(server))
            {
                server = "chat.game-server.example";
            }

            if (port < 1)
            {
                port = 5222;
            }

            m_config.Server = TalkSocketAddress.CreateTalkSocketAddress(server, port);
            m_config.Host = "chat.game-server.example";
            m_config.IgnoreBadCert = false;
            m_config.UseTLS = true;
            m_config.Resource = "TeenPatti";
            m_config.Platform = "teenpattiliveandroid";
            m_config.Version = TeenPatti.Data.AppData.VERSION;
            m_config.Game = "TeenPattiLive";
        }

        /// <summary>
        /// The opposite of logged in only at the ends of the range: intermediate states make both
        /// this method and IsLoggedIn return false.
        /// </summary>
        public bool isLoggedOut()
        {
            XmppState xmppState = m_jabber.GetJabberState();

            return xmppState == XmppState.STATE_CLOSED || xmppState == XmppState.STATE_NONE;
        }



        /// <summary>
        /// Stores the guest's name and image for later use. It then builds a CurrentUser with
        /// unknown gender, the stored guest id and no fourth value, which raises PropertyChanged,
        /// before the parameterless overload starts the login.
        /// </summary>
        public void doLoginAsGuest(string name, string image)
        {
            guestAvatarData_ = new GuestAvatarData(name, image);

            CurrentUser = new CurrentUser(Gender.Unknown, name, AppSettings.Instance.GuestId, null);
            
            doLoginAsGuest();
        }

        /// <summary>
        /// Reads the link from the DeepLink singleton and stores only its query part in
        /// AppSettings.DeepLink. When there is no link, or the link has no '?', null is stored.
        /// </summary>
        public void getDeepLinkURL()
        {
            DeepLink instance = new DeepLink();

            string deepLinkValue = null;

            urlLink = DeepLink.getInstance().getDeepLinkURL();
            deepLinkValue = getQueryParameter(urlLink);

            AppSettings.Instance.DeepLink = deepLinkValue;
        }

        public string getQueryParameter(string urlLink)
        {
            if(string.IsNullOrEmpty(urlLink))
            {
                return null;
            }
            if(!urlLink.Contains("?"))
            {
                return null;
            }
            Uri installUri = new Uri(urlLink);
            urlLink = installUri.Query;
            string args = urlLink.Split('?')[1];
            if(args == null)
            {
                return null;
            }
            return args;
        }
    }
}
