/*
 * Only compile-time constants live here. The string constants that are tags, object names and
 * resource names are matched at run time by GameObject.Find, Transform.Find and tag lookups.
 * Renaming one here without renaming the object in the scene therefore compiles but fails when the
 * lookup runs, for example as a null reference on the result.
 */
namespace TeenPatti.Utils
{
    //names the code and the scenes share: objects, tags, saved keys, panels, texts and durations
    public static class Const
    {
        // tags
        public const string TAG_GAME_CONTROLLER = "GameController";
        /// <summary>
        /// A seat number is appended to this prefix, e.g. TAG_SEAT_ + 3 gives "Seat_3".
        /// </summary>
        public const string TAG_SEAT_ = "Seat_";                    // Seat_1 .. Seat_5
        public const string TAG_BTN_RUPEES = "BtnRupees";
        public const string TAG_NOTIFICATION = "NotificationText";

        // scene objects (a name followed by a seat index is one object a seat)
        public const string GO_DIALOGS = "Dialogs";
        /// <summary>
        /// GameObject.Find matches the exact name, including the space.
        /// </summary>
        public const string GO_NGUI_ROOT = "UI Root";
        public const string GO_MENU_BUTTONS = "MenuButtons";
        public const string GO_NOTIFICATION = "NotificationManager";
        public const string GO_CHAT_DIALOG = "ChatDialog";
        public const string GO_PRIVATE_CHAT_DIALOG = "PrivateChatDialog";
        public const string CASINO_DIALOG = "CasinoDialog";
        public const string GO_DEALER = "Dealer";
        public const string GO_CARD_STACK_DEALER = "CardStackDealer";
        public const string GO_PFX_DEALER_TIP = "GO_PFX_Dealer_Tip_";
        public const string GO_CHIPS = "Chips";
        public const string GO_CHIPS_POS = "ChipsPos";
        public const string GO_CHIPS_POS_POT = "ChipsPosPot";
        /// <summary>
        /// Util.resetChipsPos appends the seat to this and the place to GO_CHIPS_POS. For example,
        /// seat 2 shown at place 1 moves "PlayerChipsStack2" onto "ChipsPos1".
        /// </summary>
        public const string GO_PLAYER_CHIPS_STACK = "PlayerChipsStack";
        /// <summary>
        /// Util.resetCardPos pairs PlayerCards plus seat with PlayerCardsPos plus place in the same
        /// way.
        /// </summary>
        public const string GO_PLAYER_CARDS = "PlayerCards";
        public const string GO_PLAYER_CARDS_POS = "PlayerCardsPos";
        /// <summary>
        /// Util.resetDealerIconPos pairs DealerIcon plus seat with DealerIconPos plus place in the
        /// same way.
        /// </summary>
        public const string GO_DEALER_ICON = "DealerIcon";
        public const string GO_DEALER_ICON_POS = "DealerIconPos";

        // children of a seat
        public const string GO_PLAYER = "Player";
        public const string GO_HAND_CARD = "HandCards";
        public const string GO_INVITE_FRIEND = "InviteFriend";
        public const string GO_WAITING = "Waiting";
        public const string GO_TROPHY = "Trophy";
        public const string GO_FLOATER = "Floater";
        public const string GO_BET_INFO = "BetInfo";

        // resources
        public const string GIFT_DEFAULT_ICON = "gift_default_icon";

        // dealer animations
        public const string DEALER_ANIM_IDLE = "Idle";
        public const string DEALER_ANIM_LOOK_LEFT = "LookLeft";
        public const string DEALER_ANIM_LOOK_RIGHT = "LookRight";
        public const string DEALER_ANIM_THANKS_TIP = "ThanksTip";
        public const string DEALER_ANIM_CLAP = "Clap";
        public const string DEALER_ANIM_DEALING_CARD_MAIN = "DealingCardsMain";
        public const string DEALER_ANIM_DEALING_CARD_R1 = "DealingCardsR1";
        public const string DEALER_ANIM_DEALING_CARD_R2 = "DealingCardsR2";
        public const string DEALER_ANIM_DEALING_CARD_L1 = "DealingCardsL1";
        public const string DEALER_ANIM_DEALING_CARD_L2 = "DealingCardsL2";

        // PlayerPrefs keys
        public const string LOAD_PANEL = "load_panel";
        public const string PANEL_DIFFERENT_SIGNIN_KEY = "different_signin";
        public const string KILL_TABLE_MSG = "kill_table_msg";
        public const string SHOW_LEARN_VARIATION = "show_learn_variation";

        // panel to show when the lobby loads (PlayerPrefs LOAD_PANEL)
        public const int PANEL_NONE = 0;
        public const int PANEL_GUEST = 1;
        public const int PANEL_LOGIN = 2;
        public const int PANEL_MAIN = 3;
        public const int PANEL_LOADING = 4;

        // table types the server names
        public const string TABLE_PRIVATE = "Private";
        public const string TABLE_TOURNAMENT = "Tournament";
        public const string TABLE_6PATTI_TOURNAMENT = "SixCardsTournament";

        // bet info icons, in the order of their sprite sheet
        public const int BET_INFO_BLIND = 0;
        public const int BET_INFO_BLIND_RAISE = 1;
        public const int BET_INFO_CHAAL = 2;
        public const int BET_INFO_CHAAL_RAISE = 3;
        public const int BET_INFO_SHOW = 4;
        public const int BET_INFO_SHIDE_SHOW = 5;

        // texts
        public const string BLIND = "BLIND";
        public const string CHAAL = "CHAAL";
        public const int NUM_OF_CHAR = 10;

        // durations in seconds
        public const float POINT_TWO_SECOND = 0.2f;
        public const float POINT_THREE_SECOND = 0.3f;
        public const float POINT_FIVE_SECOND = 0.5f;
        public const float ONE_SECOND = 1f;
        public const float TWO_SECOND = 2f;
        public const float THREE_SECOND = 3f;
    }
}
