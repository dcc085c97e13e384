/*
 * Holds the data objects the client passes between its layers, such as table, seat, turn, result,
 * gift, purchase, invitation and leaderboard data. Most types are plain field bags whose only
 * behavior is the defaults set in their constructors. Many constructors allocate their lists and
 * nested objects, so readers can iterate them without null checks, while fields left unset stay
 * null or zero. A few types carry logic: GameInvitationData and the gift classes raise
 * PropertyChanged on every property assignment, invitations sort by time and compare equal by
 * table Jid, and the gift store looks up costs and counts gifts. Gifts nest as store, then
 * category, then gift; a category hands out copies of its gift list, while the store hands out its
 * live category list.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

using libjingleCSharp.Source.XMPP;

namespace TeenPatti.Structs
{
	/// <summary>
	/// Invitation entry meant for binding: each property setter stores the value and then raises
	/// PropertyChanged with the property's name, even when the new value equals the old one.
	/// Sorting uses Time and equality uses the table Jid, so the two can disagree: two invitations
	/// for the same table with different times are Equal but do not compare as 0.
	/// </summary>
	public class GameInvitationData : INotifyPropertyChanged, IComparable<GameInvitationData>
	{
		/// <summary>
		/// The id goes through the TableId setter, but no handler can be attached yet during
		/// construction, so no event is raised here.
		/// </summary>
		public GameInvitationData(Jid tableId)
		{
			TableId = tableId;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public Jid TableId {
			get { return tableId_; }
			set {
				tableId_ = value;
				NotifyPropertyChanged("TableId");
			}
		}

		public Jid Sender {
			get { return sender_; }
			set {
				sender_ = value; 
				NotifyPropertyChanged("Sender");
			}
		}

		public string SenderName {
			get { return senderName_; }
			set {
				senderName_ = value; 
				NotifyPropertyChanged("SenderName");
			}
		}

		public long Time {
			get { return time_; }
			set {
				time_ = value;
				NotifyPropertyChanged("Time");
			}
		}
		
		public long BootValue {
		    get { return bootValue_; }
		    set { 
				bootValue_ = value;
				NotifyPropertyChanged("BootValue");
		    }
		}

		/// <summary>
		/// Orders by Time, largest first: t1 = 200 against t2 = 100 returns -1, so List.Sort puts
		/// the 200 entry ahead. Equal times return 0. The argument must not be null, because its
		/// Time is read directly.
		/// </summary>
		public int CompareTo(GameInvitationData data)
		{
			long t1 = time_;
			long t2 = data.Time;

			return (t1 > t2) ?  -1 : ((t1 < t2) ? 1 : 0);
		}

		/// <summary>
		/// True for the same instance, or when this invitation has a table id that matches the
		/// other's through Jid.BareEquals. When tableId_ is null, only reference identity counts.
		/// Any other non-null argument is cast to GameInvitationData, so callers must only compare
		/// against this type.
		/// </summary>
		public override bool Equals(Object obj)
		{
		    if (obj == null)
		        return false;
		    return ReferenceEquals(obj, this) || (tableId_ != null && tableId_.BareEquals(((GameInvitationData) obj).tableId_));
		}

        /// <summary>
        /// The handler is invoked synchronously on the calling thread, so listeners run before the
        /// setter returns.
        /// </summary>
        protected void NotifyPropertyChanged(String propertyName)
        {
            if(null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

		private Jid tableId_;

		private Jid sender_;

		private string senderName_;

		private long time_;

		private long bootValue_;
	}


    public class GameStuffData
    {
        /// <summary>
        /// All fields are public and none is validated; the constructor and Clear put every one
        /// back to the same null or zero state.
        /// </summary>
        public string invite_incentive;
        public string invite_code;
        public string fb_sharing_msg;
        public string fb_sharing_url;
        public string watsapp_sharing_msg;
        public string watsapp_sharing_url;
        public string consumed_msg;
        public int diamond_to_chips;
        public Dictionary<string, AdInfoData> aditemMap;
        public Dictionary<string, string> diamond_chips;
               
        /// <summary>
        /// Sets the same defaults as Clear, field for field. Keep the two in step when a field is
        /// added, or a cleared object would differ from a new one.
        /// </summary>
        public GameStuffData()
        {
            invite_incentive = null;
            invite_code = null;
            fb_sharing_msg = null;
            fb_sharing_url = null;
            watsapp_sharing_msg = null;
            watsapp_sharing_url = null;
            aditemMap = null;
            diamond_chips = null;
            consumed_msg = null;
            diamond_to_chips = 0;
        }

        /// <summary>
        /// Drops the references to both dictionaries instead of emptying them. Any code still
        /// holding those dictionaries keeps their contents.
        /// </summary>
        public void Clear()
        {
            invite_incentive = null;
            invite_code = null;
            fb_sharing_msg = null;
            fb_sharing_url = null;
            watsapp_sharing_msg = null;
            watsapp_sharing_url = null;
            aditemMap = null;
            diamond_chips = null;
            consumed_msg = null;
            diamond_to_chips = 0;
        }
    }

    public class GetPlayerInfoTaskData
    {
        /// <summary>
        /// Only plain fields with no constructor: achievements stays null until a caller assigns a
        /// list, unlike the lists that other types here allocate up front.
        /// </summary>
        public Jid tableId;
        public string player;
        public string money;
        public string wins;
        public string totalGames;
        public string moneydiff;
        public List<Achievement> achievements;
        public string chatBlockStatus;
    }
 
    public class Achievement
    {
        public string aName;
        public string aUrl;
        public string aDescription;

        public Achievement() 
        {
        }
    }

	public class HandCardsInfoStruct  {
		public string m_tableId;
		public string m_wildcard;
		public string m_floorcard;
		public List<string> m_cards;

		/// <summary>
		/// Allocates m_cards so it can be added to straight away; the three string fields stay null
		/// until set.
		/// </summary>
		public HandCardsInfoStruct() {
			m_cards = new List<string>();
		}
	}

	/// <summary>
	/// Keeps the id, name, image url and value behind get/set method pairs, while the two flags are
	/// properties. Both flags start false; the strings are null until their setters run.
	/// </summary>
	public class InAppProductInfo {
		
		public InAppProductInfo() {
			isBestValue = false;
			isPopular = false;
		}

		public bool IsBestValue {
			get {
				return isBestValue;
			}

			set {
				isBestValue = value;
			}
		}


		public bool IsPopular {
			get {
				return isPopular;
			}

			set {
				isPopular = value;
			}
		}

		public void setProductId(string productId) {
			productId_ = productId;
		}


		/// <summary>
		/// Returns whatever setProductId stored, with no check, so it may be null.
		/// </summary>
		public string getProductId() {
			return productId_;
		}


		public void setProductName(string productName) {
			productName_ = productName;
		}


		public void setProductValue(string value) {
			chipsValue_ = value;
		}


		public string getProductValue() {
			return chipsValue_;
		}

		public string getProductName() {
			return productName_;
		}

		public void setProductImgUrl(string url) {
			productImgUrl_ = url;
		}


		public string getProductImgUrl() {
			return productImgUrl_;
		}

		private string productId_;
		private string productName_;
		private string productImgUrl_;
		private string chipsValue_;
		private bool isBestValue;
		private bool isPopular;
	}

    public class LeaderboardItemInfo
    {
        public string Name { get; set; }

        public string JidStr { get; set; }

        public string Hash { get; set; }

        public string Gender { get; set; }

        public string Level { get; set; }

        public string Money { get; set; }

        public string Rank { get; set; }
    }

    /// <summary>
    /// A List of leaderboard rows that also records when the list was built.
    /// </summary>
    public class LeaderboardItemInfoList : List<LeaderboardItemInfo>
    {
        public LeaderboardItemInfoList() : base()
        {
            // DateTime.Now is local time, taken once here. Adding or removing rows later does not
            // change CreatedAt.
            this.CreatedAt = DateTime.Now;
        }

        /// <summary>
        /// The protected setter lets only this class and its subclasses change the timestamp.
        /// </summary>
        public DateTime CreatedAt { get; protected set; }
    }

	public class MatchDeatilsStruct {
		public string m_place;
		public long m_startTime;
		public long m_endTime;
		public string m_venueCountry;
        public string matchStatus;
        public bool bettingAllowed;
        public string bettingNotAllowedMsg;
	}

	public class MatchInfoStruct {
		public MatchStruct m_matchInfo;
		public BetDataStruct m_betData;
		public List<TeamStruct> m_teams;
		public MatchDeatilsStruct m_matchDetails;

		/// <summary>
		/// Allocates every nested object, so m_matchInfo, m_betData, m_teams and m_matchDetails are
		/// never null on a new instance. Their own fields keep their defaults.
		/// </summary>
		public MatchInfoStruct() {
			m_matchInfo = new MatchStruct();
			m_betData = new BetDataStruct();
			m_teams = new List<TeamStruct>();
			m_matchDetails = new MatchDeatilsStruct();
		}
	}

	public class MatchOddsStruct {
		public string matchId;
		public int oddsTimeout;
		public List<TeamStruct> teams;
        public bool bettingAllowed;
        public string bettingNotAllowedMsg;
        public string matchStatus;
        /// <summary>
        /// Only teams is allocated; matchId and the message strings stay null and oddsTimeout stays
        /// 0 until filled.
        /// </summary>
        public MatchOddsStruct() {
			teams = new List<TeamStruct>();
		}
	}



	public class MoneyDistributionStruct {

		public string m_tableId;
		public string m_rake;
		public List<WinningPlayersStruct> m_seats;

		/// <summary>
		/// m_seats starts empty; m_tableId and m_rake are null until assigned.
		/// </summary>
		public MoneyDistributionStruct() {
			m_seats = new List<WinningPlayersStruct>();
		}
	}

	

	public class WiningInfoStruct  {
		
		public List<string> m_kickers;
		public List<string> m_cards;
		public string m_handInfo;
		
		/// <summary>
		/// Both card lists start empty, and m_handInfo is null until set.
		/// </summary>
		public WiningInfoStruct() {
			m_kickers = new List<string>();
			m_cards = new List<string>();
		}
	}

	public class WinningPlayersStruct {

		public string m_wonamount;
		public List<string> m_cards;
		/// <summary>
		/// This initializer runs before the constructor body, so every instance gets its own
		/// WiningInfoStruct as well as its own m_cards list.
		/// </summary>
		public WiningInfoStruct m_winningInfoStruct = new WiningInfoStruct();
		
		public WinningPlayersStruct() {
			m_cards = new List<string>();
		}
	}

    public class PlayerAvatarData
    {
        public string id;
        /// <summary>
        /// Raw image bytes with no size or format checks; the array is held by reference, so later
        /// changes to it by the caller show up here.
        /// </summary>
        public byte[] image;
        public string fileName;
    }

	public class PlayerInfoData {
        public string money;
        public string diamonds;
        public string gems;
        public string message;
        public string level;
        public string maxLevel;
        public int currentLevel;
        public long currentLevelMoney;
        public int nextLevel;
        public long nextLevelMoney;
        public bool enableTournament;
        public string tournamentInfo;
        public int tournamentRank;

        public bool enableTournament6patti;
        public string tournamentInfo6patti;
        public string tournamentLink6patti;
        public int tournamentRank6patti;
        public string actionkey;

        public List<TournamentLevel> tournamentLevels;

        public List<TournamentLevel6patti> tournamentLevels6patti;

        /// <summary>
        /// tournamentRank starts at -1, but tournamentRank6patti is left at 0, so a check for -1
        /// only works on the first one. Both level lists are allocated empty.
        /// VariationDisabledMessage stays null and IsVipFeatureEnabled stays false unless set.
        /// </summary>
        public PlayerInfoData()
        {
            enableTournament = false;
            enableTournament6patti = false;
            tournamentRank = -1;
            tournamentLevels = new List<TournamentLevel>();
            tournamentLevels6patti = new List<TournamentLevel6patti>();
            IsVariationEnabled = false;
            ShowVariationButton = false;
            actionkey = null;
        }

        public bool ShowVariationButton
        {
            get;
            set;
        }

        public bool IsVariationEnabled
        {
            get;
            set;
        }

        public string VariationDisabledMessage
        {
            get;
            set;
        }

        public bool IsVipFeatureEnabled
        {
            get;
            set;
        }
    }

    public class PlayerTableInfo
    {
        public bool m_join;
        public string m_tableId;
        public string m_TableType;
        public string m_bootValue;
        public string m_message;
        public string m_player;
        
        /// <summary>
        /// m_join is set false explicitly; every string field stays null.
        /// </summary>
        public PlayerTableInfo()
        {
            m_join = false;
        }
    }

    /// <summary>
    /// No constructor, so every number starts at 0 and every string and reference field at null.
    /// TeenPattiTableInfoStruct creates one of these for each table info, and
    /// TeenPattiPlayerTurnStruct extends it.
    /// </summary>
    public class PlayerTurn
    {
        public long m_timeoutStartTime;
        public long m_timeoutEndTime;
        public string m_index;
		public string m_movecount;
		public int m_minChaal;
		public int m_maxChaal;
		public int m_incChaal;
        public int m_dealerMoney;
        public ShowSideShowState m_showSideShowState;
		public string m_previousPlayer;
		public string m_chipsInfo;
		public ChipsState m_chipsState;
        public string diamonds;
        public int value;
        public int step_value;
        public int max_value;
        public int userDiamonds;
    }

    public class ProductListStruct
    {
        public List<InAppProductInfo> InAppChipsProduct;
        public List<InAppProductInfo> InAppDiamondProduct;

        /// <summary>
        /// Both product lists start empty, so callers can add to them without a null check.
        /// </summary>
        public ProductListStruct()
        {
            InAppChipsProduct = new List<InAppProductInfo>();
            InAppDiamondProduct = new List<InAppProductInfo>();
        }
    }
 

    /// <summary>
    /// Values are set only through the constructor and read through getters, so an instance does
    /// not change after it is built.
    /// </summary>
    public class RecvGiftInfo {
		private string fromId_;
		private string toId_;
		private int giftIndex_;
		private string buyAmount_;

		/// <summary>
		/// Arguments are stored as given; none is checked for null or range.
		/// </summary>
		public RecvGiftInfo(string fromId, string toId, int giftIndex, string buyAmount) {
			fromId_ = fromId;
			toId_ = toId;
			giftIndex_ = giftIndex;
			buyAmount_ = buyAmount;
		}

		public string getBuyAmount() {
			return buyAmount_;
		}

		public string getFromId() {
			return fromId_;
		}

		public string getToId() {
			return toId_;
		}

		public int getGiftIndex() {
			return giftIndex_;
		}
	}

    public class RedeemCouponInfoStruct {
		public bool m_isuser;
		public string m_message;
		public string m_friendName;
		public string m_incentiveChips;
		/// <summary>
		/// Sets every field to its default explicitly, matching what the runtime would assign
		/// anyway.
		/// </summary>
		public RedeemCouponInfoStruct () {
			m_isuser= false;
			m_message = null;
			m_friendName = null;
			m_incentiveChips = null;
		}
	}

    public class RedeemCouponStruct {
		public string couponCode;
		public string couponType;
		public string androidId;
		public string advertiserId;

		/// <summary>
		/// All four strings start null; a caller fills in only the ones a request needs.
		/// </summary>
		public RedeemCouponStruct () {
			couponCode= null;
			couponType = null;
            androidId = null;
            advertiserId = null;
		}
	}

	// Struct to store the information of the chips earned after redeeming the diamonds
	public class RedeemDiamondStruct {
		/// <summary>
		/// The fields are public, so they can also be written directly; the getters below return
		/// the same values.
		/// </summary>
		public string playerId;
		public string playerName;
		public string chips;

		public RedeemDiamondStruct(string Id, string name, string chips_)
		{
			playerId = Id;
			playerName = name;
			chips = chips_;
		}

		public string getPlayerId()
		{
			return playerId;
		}

		public string getPlayerName()
		{
			return playerName;
		}

		public string getChips()
		{
			return chips;
		}
	}   

    /// <summary>
    /// Every field is private and starts null, including the time, which is kept as a string. Data
    /// enters only through the set methods and leaves through the get methods.
    /// </summary>
    public class RequestInfoStruct {
		private string m_tableId;
		private string m_sender;
		private string m_name;
		private string m_time;
		private string m_pointValue;
		
		public RequestInfoStruct() {
		}
		
		public string getTableId() {
			return m_tableId;
		}
		
		public string getSender() {
			return m_sender;
		}
		
		public string getName() {
			return m_name;
		}
		
		public string getTime() {
			return m_time;
		}

		public string getPointValue() {
			return m_pointValue;
		}
		
		public void setTableId(string tableId) {
			m_tableId = tableId;
		}
		
		public void setSender(string sender) {
			m_sender = sender;
		}
		
		public void setName(string name) {
			m_name = name;
		}
		
		public void setTime(string time) {
			m_time = time;
		}

		/// <summary>
		/// Stores the value as given with no parsing, so any string, null included, is accepted.
		/// </summary>
		public void setPointValue(string pointValue) {
			m_pointValue = pointValue;
		}
	}

	public class SeatInfoStruct {		

		public bool m_cardsSeen;
		public int m_index;
		public string m_playerJid;
		public string m_playerName;
		public string m_playerVcardHash;
		public string m_level;
		public string m_roudsWon;
		public string m_money;
        public string m_diamonds;
		public bool m_hasCards;
		public List<string> m_cards;
		public List<string> m_tableCards;
		public string m_state;
		public string m_giftIndex;
		public string m_rank;
		public bool m_isTimedout;
		public string m_killMessage;
		public string m_event;
		public string m_lastAction;

		/// <summary>
		/// Most strings start empty instead of null, so string operations on them need no null
		/// guard. m_giftIndex starts as "-1", a string, not an int. m_roudsWon, m_lastAction and
		/// m_index are not set here, so they stay null, null and 0.
		/// </summary>
		public SeatInfoStruct() {
			m_giftIndex = "-1";
			m_playerJid = string.Empty;
			m_playerName = string.Empty;
			m_playerVcardHash = string.Empty;
			m_level = string.Empty;
			m_money = string.Empty;
            m_diamonds = string.Empty;
            m_state = string.Empty;
			m_rank = string.Empty;
			m_killMessage = string.Empty;
			m_event = string.Empty;
			m_cards = new List<string>();  
			m_tableCards = new List<string>();
		}
	}

    public class SelectedVariation
    {
        public string m_tableId;
        public string m_variationName;
        public string m_wildCard;
        /// <summary>
        /// Builds a new instance with the same three strings. Strings cannot be changed in place,
        /// so later edits to either object do not affect the other.
        /// </summary>
        public SelectedVariation copy()
        {
            return new SelectedVariation { m_tableId = this.m_tableId, m_variationName = this.m_variationName, m_wildCard = this.m_wildCard };
        }
		
		/// <summary>
		/// A name counts as selected unless it is null or equals "undefined" in any letter case.
		/// For example, "Undefined" lowercases to "undefined" and returns false, while "joker"
		/// returns true.
		/// </summary>
		public bool isVariationSelected() {
			return this.m_variationName != null && !this.m_variationName.ToLower().Equals("undefined");
		}
    }

	public class SendGiftInfo {
		private string tableId_;
		private List<string> toIds_;
		private string giftIndex_;
		private string giftCost_;

		/// <summary>
		/// The recipient list is allocated here and grows only through addToId.
		/// </summary>
		public SendGiftInfo(string tableId, string giftIndex, string giftCost) {
			toIds_ = new List<string>();
			tableId_ = tableId;
			giftIndex_ = giftIndex;
			giftCost_ = giftCost;
		}

		public string getTableId() {
			return tableId_;
		}

		/// <summary>
		/// Appends without checking for duplicates or null, so the same id added twice is stored
		/// twice.
		/// </summary>
		public void addToId(string toId) {
			toIds_.Add(toId);
		}

		/// <summary>
		/// Returns the internal list itself, not a copy, so changes a caller makes to it change
		/// this gift request too.
		/// </summary>
		public List<string> getToIds() {
			return toIds_;
		}

		public string getGiftIndex() {
			return giftIndex_;
		}

		public string getGiftCost() {
			return giftCost_;
		}
	}

	public class SetBetResult {
		public long m_betAmt;
		public string m_teamId;
	}

    public class ShowError
    {
        public string tableId;
        
        public string bet;

        public string error;

        /// <summary>
        /// All three strings start empty, so a new error reads as blank text, not null.
        /// </summary>
        public ShowError()
        {
            tableId = string.Empty;
            bet = string.Empty;
            error = string.Empty;
        }
    }

	public class ShowReplyData {
		public string tableId_;
		public string fromPlayerId_;
		public string toPlayerId_;
		public bool reply_;

		/// <summary>
		/// Stores the four values as given; reading them back through the getters or the public
		/// fields gives the same result.
		/// </summary>
		public ShowReplyData(string tableId, string fromPlayerId, string toPlayerId, bool reply) {
            tableId_ = tableId;
			fromPlayerId_ = fromPlayerId;
			toPlayerId_ = toPlayerId;
			reply_ = reply;
		}

		public string getTableId() {
			return tableId_;
		}

		public string getFromPlayerId() {
			return fromPlayerId_;
		}

		public string getToPlayerId() {
			return toPlayerId_;
		}

		public bool isReply() {
			return reply_;
		}
	}

    public class ShowSideShowInfo
    {
        public string tableId;
        
        public string toPlayer;
        
        public string fromPlayer;
        
        public string bet;
        
        public long timeout;

        /// <summary>
        /// Only the two player strings start empty. tableId and bet stay null and timeout stays 0
        /// until assigned.
        /// </summary>
        public ShowSideShowInfo()
        {
            toPlayer = string.Empty;
            fromPlayer = string.Empty;
        }
        
        /// <summary>
        /// Copies all five fields into a new object. The argument must not be null, because its
        /// fields are read directly.
        /// </summary>
        public static ShowSideShowInfo Copy(ShowSideShowInfo info){
             return new ShowSideShowInfo{tableId = info.tableId, toPlayer = info.toPlayer, fromPlayer = info.fromPlayer, bet=info.bet, timeout=info.timeout};
        }
        
        /// <summary>
        /// Empties only the two player strings. tableId, bet and timeout keep their last values.
        /// </summary>
        public void Clear(){
            toPlayer=string.Empty;
            fromPlayer=string.Empty;
        }
    }

    public class ShowSideShowReplyInfo
    {
        public string tableId;

        public string toPlayer;

        public string fromPlayer;

        public bool reply;
    }

    public class SixCardInfo
    {
        public string tableId;

        public List<string> cardlist;

        /// <summary>
        /// cardlist starts empty; tableId is null until set.
        /// </summary>
        public SixCardInfo() 
        {
            cardlist = new List<string>();
        }
    }

	public class TableData {
		public string tableId_;
		public string bootValue_;
		public string playerMoney_;
        public string playerDiamonds_;
		public string maxPlayers_;
		public int index_;
		public bool fast_;
		public bool noLimitTable_;
		public GameDealerInfo m_gameDealerInfo;
		public string m_max_blinds;
		public string m_max_chaal;
		public string m_pot_limit;
		public long reconnectTimeout;
        public bool isVariationTable_;

		/// <summary>
		/// reconnectTimeout starts at -1, which stays distinct from any real timeout of 0 or more.
		/// m_gameDealerInfo is allocated so its members can be read at once. The string fields stay
		/// null.
		/// </summary>
		public TableData() {
			fast_ = false;
			noLimitTable_ = false;
			m_gameDealerInfo = new GameDealerInfo();
			reconnectTimeout = -1;
            isVariationTable_ = false;
		}
	}
   

    public class TeamStruct {
		public string m_teamId;
		public string m_teamName;
		public string m_teamOdds;
		public int m_teamBetCount;
        public string m_teamFlagUrl;
    }

    public class TeenPattiBetInfoStruct {
		public string m_tableId;
		public string m_playerJid;
		public string m_playedBet;
		public string m_lastAction;
		public List<int> cardData; 
		public EVENT_TYPE m_eventType;
		public int m_dealerMoney;

		/// <summary>
		/// cardData starts empty; the other fields keep default values, and m_eventType takes the
		/// enum's zero value.
		/// </summary>
		public TeenPattiBetInfoStruct() {
			cardData = new List<int>();
		}
	}

    public class TeenPattiButtonsOrderStruct {
		/// <summary>
		/// SPECIAL_TOURNY is fixed at 0 and the rest count up in order, so NONE is 9. Reordering
		/// the members changes every value after the change.
		/// </summary>
		public enum ButtonType {
			SPECIAL_TOURNY=0,
			GIFTS,
			NEWGIFTS,
			WINNER,
			TOURNY,
			PUBLIC,
			PRIVATE,
			VARIATION,
			PROMOTION,
			NONE
		};
		
		public ButtonType buttonType;
		public int buttonIndex;
        public string claimUrl;
        public string imgUrl;
        public string imgHash;
        public string zipName;
        public string promotionName;
        public string promotionSubName;
		public string defaultText;

        /// <summary>
        /// Matches the lowercased text against fixed keys, ignoring letter case. "variety" and
        /// "variation" both give VARIATION, and "promotion" and "promotion1" both give PROMOTION.
        /// For example, "Tournament" becomes "tournament" and returns TOURNY. Any unmatched text
        /// returns NONE. The argument must not be null, because ToLower is called on it. This
        /// method reads no instance state.
        /// </summary>
        public ButtonType getButtonType(string type) {
			if(type.ToLower().Equals("special")) {
				return ButtonType.SPECIAL_TOURNY;
			} else if(type.ToLower().Equals("gifts")) {
				return ButtonType.GIFTS;
			} else if(type.ToLower().Equals("newgifts")) {
                return ButtonType.NEWGIFTS;
            } else if(type.ToLower().Equals("winner")) {
				return ButtonType.WINNER;
			} else if(type.ToLower().Equals("tournament")) {
				return ButtonType.TOURNY;
			} else if(type.ToLower().Equals("public")) {
				return ButtonType.PUBLIC;
			} else if(type.ToLower().Equals("private")) {
				return ButtonType.PRIVATE;
			} else if(type.ToLower().Equals("variety")) {
				return ButtonType.VARIATION;
			} else if(type.ToLower().Equals("variation")) {
				return ButtonType.VARIATION;
			} else if(type.ToLower().Equals("promotion")) {
				return ButtonType.PROMOTION;
			} else if(type.ToLower().Equals("promotion1")) {
				return ButtonType.PROMOTION;
			} else {
				return ButtonType.NONE;
			}
		}
	}

    public class TeenPattiLevelStruct {
		public string m_bootVal;
		public string m_numBlinds;
		public string m_maxBet;
		public string m_potlimit;
		public string usercanjoin;
	}

	public class TeenPattiPlayerStruct {
		public string m_playerId;
		public int m_playerIndex;
		public string m_winAmount;
		public string m_winReason;
		public string m_roundsWon;
		public bool isWinner;
		public List<string> m_cards;
		public int m_dealerRefund;
		public List<string> oldCards;

		/// <summary>
		/// Strings start empty and both card lists are allocated, so a player entry can be shown
		/// before a result fills it in. m_playerIndex stays 0, and m_roundsWon is set to empty
		/// here.
		/// </summary>
		public TeenPattiPlayerStruct() {
			m_roundsWon = string.Empty;
			m_cards = new List<string>();
			oldCards = new List<string>();
			m_winReason = string.Empty;
			m_winAmount = string.Empty; 
			m_playerId = string.Empty;
			m_dealerRefund = 0;
			isWinner = false;
		}		
	}

	/// <summary>
	/// Adds table, player and footer text to the turn timing and betting fields inherited from
	/// PlayerTurn.
	/// </summary>
	public class TeenPattiPlayerTurnStruct : PlayerTurn {
		public string m_tableId;
		public string m_player;
        public string footerMsg;
        public bool isMsgDefault;
	}

	public class TeenPattiResultStruct {
		public string m_tableId;
		public List<TeenPattiPlayerStruct> m_players;
		public long m_timeout;
		public bool m_isForcedShow;
		public string m_winnerPlayerId;
		public string m_winReason;
		public bool m_displayResult;

		/// <summary>
		/// Id and reason strings start empty and m_players starts empty. m_timeout, m_isForcedShow
		/// and m_displayResult keep their defaults, 0 and false.
		/// </summary>
		public TeenPattiResultStruct() {
			m_tableId = string.Empty;
			m_winnerPlayerId = string.Empty;
			m_winReason = string.Empty;
			m_players = new List<TeenPattiPlayerStruct>();
		}
	}

	public class TeenPattiTableInfoStruct {
		public string m_tableId;
        public string m_tableType;
		public string m_maxPlayers;
		public string m_bootValue;
		public string m_max_blinds;
		public string m_max_chaal;
		public string m_pot_limit;
		public string m_tableLevel;
		public bool m_fastTable;
        public long m_tableTimeout;
        public long m_tableReconnectTimeout;
        public bool m_standUpNextRound;
		public List<SeatInfoStruct> m_seats;
		public string m_currentTurnKey;
		public PlayerTurn playerTurn;
		public string m_tableState;
		public string m_dealerIndex;
		public string m_cardsPerPlayer;
		public string m_potValue;
		public string betcardCount;
		public Dictionary<int, long> RankAmount;
		public string m_total_round_count;
		public string m_round_count;
		public string m_total_player;
		public string m_discarded_Card_Text;
		public List<string> m_discarded_Card;
		public string m_leaderPlayer;
		public bool m_nolimit;
		public GameDealerInfo m_gameDealerInfo;
		public string m_toPlayer;
		public string m_fromPlayer;
		public string m_variationType;
		public string m_jokerCard;
		public string m_dealerId;
		public long m_variationSelectTimeout;

		public bool showMenuSwitchBtn;
		public bool showBottomSwitchBtn;
		public string groupId;
		public string groupName;
		public string groupTabletype;
		public string groupCreditMsg;
		public string creditUsed;
		public string creditLimit;
		/// <summary>
		/// Allocates playerTurn, m_seats, m_gameDealerInfo, m_discarded_Card and RankAmount, so
		/// these are never null on a new instance. Every string, including the credit and group
		/// fields, stays null until parsed in.
		/// </summary>
		public TeenPattiTableInfoStruct() {
			playerTurn = new PlayerTurn();
			m_seats = new List<SeatInfoStruct>();
			m_gameDealerInfo = new GameDealerInfo();
			m_discarded_Card = new  List<string>();
			RankAmount = new Dictionary<int, long>();
		}
	}

	public class TournamentInfoStruct {
		public string m_tableId;
		public string m_bootValue;
		public string m_max_blinds;
		public string m_max_chaal;
		public string m_pot_limit;
		public string m_message;
		public long m_delay;
		public long m_timeout;

		public string m_pot_value;
		public string m_win_amount;
		public Dictionary<int, long> RankAmount;
		public string m_round_count;
		public string m_total_round_count;
		public string m_total_player;
		public List<string> m_diacarded_Card;
		public string m_diacarded_Card_Text;
		public string m_dealerIndex;

		/// <summary>
		/// Only the discard list and RankAmount are allocated; the rest stay null or zero.
		/// </summary>
		public TournamentInfoStruct() {
			m_diacarded_Card = new List<string>();
			RankAmount = new Dictionary<int, long>();
		}
	}

    /// <summary>
    /// Has the same five fields as TournamentLevel6patti. The two are separate types, so a list of
    /// one cannot hold the other.
    /// </summary>
    public class TournamentLevel
    {
        public int mLevel;
        public int mBuyIn;
        public int mRake;
        public int mWinAmt;
        public bool disable;
    }

    public class TournamentLevel6patti
    {
        public int mLevel;
        public int mBuyIn;
        public int mRake;
        public int mWinAmt;
        public bool disable;
    }

    public class UpdateMoneyAndDiamondStruct {
        public string money;

        public string diamond;

        public string TableID;

        public string playerId;

        /// <summary>
        /// The parameter order is table, player, money, diamond, which is not the field declaration
        /// order. Callers must pass the arguments in this order.
        /// </summary>
        public UpdateMoneyAndDiamondStruct(string tableId_, string playerId_, string money_, string diamond_)
        {
            money = money_;
            diamond = diamond_;
            TableID = tableId_;
            playerId = playerId_;
        }
    }

    public class Variation {
        public string m_variationDescription;
        public string m_variationName;
    }

    /// <summary>
    /// Gift entry for binding: each setter raises PropertyChanged with the property's name. The
    /// constructor writes the fields directly, so no event is raised on creation.
    /// </summary>
    public class VirtualGift : INotifyPropertyChanged {
		public VirtualGift(string name, string cost, int imageIndex) {
			name_ = name;
			cost_ = cost;
			imageIndex_ = imageIndex;
		}

		public event PropertyChangedEventHandler PropertyChanged;

        public string GiftName
        {
            get { return name_; }
			set { 
				name_ = value;
                NotifyPropertyChanged("GiftName");				
			}
		}

		public string GiftCost {
			get { return cost_; }
			set { 
				cost_ = value;
                NotifyPropertyChanged("GiftCost");				
			}
		}

		/// <summary>
		/// This index is also the key the store uses in GetGiftCost, and the value a category takes
		/// as its CategoryIndex when this is its first gift.
		/// </summary>
		public int GiftIndex {
			get { return imageIndex_; }
			set {
				imageIndex_ = value;
				NotifyPropertyChanged("GiftIndex");
			}
		}

        protected void NotifyPropertyChanged(String propertyName) {
			if(null != PropertyChanged) {
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		private string name_;
		private string cost_;
		private int imageIndex_;
	}

	public class VirtualGiftCategory : INotifyPropertyChanged {
		/// <summary>
		/// Name and selection go through their setters, but no handler can be attached yet, so no
		/// event is raised. imageIndex_ starts at -1, meaning no image has been picked yet, and
		/// addVirtualItem checks for that value.
		/// </summary>
		public VirtualGiftCategory(string categoryName) {
			CategoryName = categoryName;
			virtualItems_ = new List<VirtualGift>();
			imageIndex_ = -1;
			IsSelected = false;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Ignores null and any gift already in the list. VirtualGift does not override Equals, so
		/// Contains compares references, and two different objects with the same name and index are
		/// both kept. For example, on a new category, adding a gift with index 5 sets CategoryIndex
		/// to 5, and a later gift with index 7 leaves it at 5.
		/// </summary>
		public void addVirtualItem(VirtualGift virtualItem) {
			if(virtualItem == null || virtualItems_.Contains(virtualItem)) {
				return;
			}
			virtualItems_.Add(virtualItem);
			// Writes the field directly, so this change does not raise a CategoryIndex change
			// event.
			if(imageIndex_ == -1) {
				imageIndex_ = virtualItem.GiftIndex;
			}
		}

		public bool IsSelected {
			get { return isSelected_; }
			set { 
				isSelected_ = value;
				NotifyPropertyChanged("IsSelected");
			}
		}

		public string CategoryName {
			get { return categoryName_; }
			set { 
				categoryName_ = value;
				NotifyPropertyChanged("CategoryName");
			}
		}

		public int CategoryIndex {
			get {
                return imageIndex_;
            }
			set {
				imageIndex_ = value;
				NotifyPropertyChanged("CategoryIndex");
			}
		}

		/// <summary>
		/// Returns a new list each call, so callers cannot add or remove gifts in the category
		/// through it.
		/// </summary>
		public List<VirtualGift> getVirtualItems() {
			return new List<VirtualGift>(virtualItems_);
		}

        protected void NotifyPropertyChanged(String propertyName) {
			if(null != PropertyChanged) {
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		private string categoryName_;
		private int imageIndex_;
		private List<VirtualGift> virtualItems_;
		private bool isSelected_;
	}

	public class VirtualGiftsStore {
		/// <summary>
		/// Fixed icon size of 96 by 96 shared by every store instance.
		/// </summary>
		public static readonly int GIFTS_ICON_WIDTH = 96;
		public static readonly int GIFTS_ICON_HEIGHT = 96;
		
		/// <summary>
		/// The category list is created here. iconsPerRow_ starts at 0 and imageUrl_ stays null
		/// until set.
		/// </summary>
		public VirtualGiftsStore() {
			iconsPerRow_ = 0;
			virtualItemsStore_ = new List<VirtualGiftCategory>();
		}

		/// <summary>
		/// Skips a category already in the store. VirtualGiftCategory does not override Equals, so
		/// only the same instance counts as a duplicate.
		/// </summary>
		public void addVirtualItemCategory(VirtualGiftCategory virtualItemCategory) {
			if(virtualItemsStore_ == null || virtualItemsStore_.Contains(virtualItemCategory)) {
				return;
			}
			virtualItemsStore_.Add(virtualItemCategory);
		}

		/// <summary>
		/// Creates the list if it is missing, then returns the live list, not a copy, so callers
		/// can change the store's categories through it.
		/// </summary>
		public List<VirtualGiftCategory> getVirtualItemsStore() {
			if(virtualItemsStore_ == null) {
				virtualItemsStore_ = new List<VirtualGiftCategory>();
			}
			return virtualItemsStore_;
		}

		public void setIconsPerRow(int count) {
			iconsPerRow_ = count;
		}
		
		public int getIconsPerRow() {
			return iconsPerRow_;
		}
		
		public void setImageUrl(string url) {
			imageUrl_ = url;
		}
		
		public string getImageUrl() {
			return imageUrl_;
		}

		/// <summary>
		/// Scans categories in the order they were added, then each category's gifts, and returns
		/// the cost of the first gift whose GiftIndex matches. If two categories hold the same
		/// index, the earlier category wins. If nothing matches, the result is "0", a string like
		/// the stored costs.
		/// </summary>
		public string GetGiftCost(int index) {
			foreach(var gc in virtualItemsStore_) {
				foreach(var gift in gc.getVirtualItems()) {
					if(index == gift.GiftIndex) {
						return gift.GiftCost;
					}
				}
			}
			return "0";
		}

		/// <summary>
		/// Adds up the gift count of every category. A gift object added to two categories is
		/// counted twice. Each pass copies every category's list through getVirtualItems.
		/// </summary>
		public int GetTotalGifts() {
			int i = 0;
            foreach (var gc in virtualItemsStore_)
            {
				foreach(var gift in gc.getVirtualItems()) {
					i++;
				}
			}
			return i;
		}
		
		private List<VirtualGiftCategory> virtualItemsStore_;
		private int iconsPerRow_;
		private string imageUrl_;
	}

    public class VirtualThemeStore
    {
        public int m_imagesPerRow;
        public string m_themeImageUrl;
        public string m_ImageHash;
        public int m_themeImageWidth;
        public int m_themeImageHeight;
        public List<VirtualThemeCategory> m_themeCategories;

        /// <summary>
        /// Only the category list is allocated; the url and hash stay null and the size fields stay
        /// 0.
        /// </summary>
        public VirtualThemeStore() 
        {
            m_themeCategories = new List<VirtualThemeCategory>();
        }
    }
}
