/*
 * Declares shared value types for the engine layer. These are two large message-kind enums
 * (JabberMessageType and JabberMessages), stream, login, delivery and authentication state enums,
 * small structs that bundle related fields such as a call target, a chat message or vCard data,
 * and the Threadswitching delegate. No enum member here has an explicit value, so each enum
 * numbers its members from 0 in declaration order, and 0 is also what an unassigned field of that
 * enum type reads as. Inserting, removing or reordering a member shifts the integer of every later
 * member. That matters anywhere these values are cast to or from int or stored. Assigning one of
 * the structs copies its fields, but an array or other reference-typed field is shared between the
 * copies.
 */
using System;
using libjingleCSharp.Source.XMPP;
using cricket;


namespace libjingleCSharp.Source.engine
{
    /// <summary>
    /// Members are numbered by position, so MSG_LOGIN is 0, MSG_CLEAR is 1 and MSG_CRICK_POKER_WIN,
    /// the last of 117 members, is 116; appending a member at the end leaves every existing value
    /// unchanged.
    /// </summary>
    public enum JabberMessageType
    {
        MSG_LOGIN,
        MSG_CLEAR,
        MSG_LOGOUT,
        MSG_POLL,
        MSG_SETBANDWIDTH,
        MSG_LOUDSPEAKER,
        MSG_VOLUME,
        MSG_SETQUALITY,
        MSG_SETZOOMFACTOR,
        MSG_PAUSE,
        MSG_PLAY,
        MSG_STARTPING,
        MSG_POLL_ENGINE_TIMER,
        MSG_CONNECTING_TIMER,
        MSG_LOGGINGIN_TIMER,
        MSG_INIT_AUDIOSESSION,
        MSG_SETDEVICEID,
        MSG_SENDCONTACTS,
        MSG_GETMESSAGINGRESOURCE,
        MSG_SPSPPS176x144_DATAREC,
        MSG_TRY_SYNCHRONIZATION,
        MSG_PAYMENTRECEIPT,
        MSG_AUTHCODE,
        MSG_AUTHENTICATION,
        MSG_REMOVEAUTH,
        MSG_END,
        MSG_MUTE_AUDIO,
        MSG_UNMUTE_AUDIO,
        MSG_MUTE_VIDEO,
        MSG_UNMUTE_VIDEO,
        MSG_MERGEAUTHENTICATION,
        MSG_SETDEVICETOKEN,
        MSG_SET_VCARD,
        MSG_GET_VCARD,
        MSG_SEND_MESSAGE,
        MSG_GET_PLAYER_STATS,
        MSG_GET_PLAYER_INFO,
        MSG_INVITE_FRIENDS,
        MSG_SEND_INVITE_RESPONSE,
        MSG_CREATE_TABLE,
        MSG_JOIN_PUBLIC_TABLE,
        MSG_JOIN_TOURNAMENT,
        MSG_JOIN_6PATTI_TOURNAMENT,
        MSG_GET_LEADER_BOARD,
        MSG_SEND_INVITE_CODE,
        MSG_GET_GAME_INVITATIONS_LIST,
        MSG_GET_ACTIVE_TABLE,
        MSG_REJOIN_TABLE,
        MSG_GET_PROMOTIONAL_GAMES,
        MSG_SET_FACEBOOK_INVITATION,
        MSG_GET_ROSTER_LIST,
        MSG_GET_PDMS,
        MSG_CHANGE_PERIODIC_PING,
        MSG_PAYMENT_RECEIPT,
        MSG_BET_SET,
        MSG_CREDIT_USE,
        MSG_REDEEM_DIAMONDS,
        MSG_LEAVE_TABLE,
        MSG_STAND_UP,
        MSG_REPLY_GAME_REQUEST,
        MSG_SELECT_DESIRED_SEAT,
        MSG_SHOW_REPLY_CARDS,
        MSG_SIDESHOW_REPLY_TEENPATTI_CARDS,
        MSG_SIDE_SHOW_TEENPATTI_CARDS,
        MSG_SHOW_TEENPATTI_CARDS,
        MSG_SEE_TEENPATTI_CARDS,
        MSG_GET_INVITATIONLIST,
        MSG_GET_TEENPATTI_LEVELS,
        MSG_GET_GAMESTUFF,
        MSG_TIP_DEALER,
        MSG_CHANGE_DEALER,
        MSG_GAME_CHAT_ACTION,
        MSG_DEALER_STORE_HASH,
        MSG_DEALER_STORE_ITEMS,
        MSG_FRIEND_TABLE_INFO,
        MSG_CASINO_ADMIN_GROUP_INFO,
        MSG_CASINO_ADMIN_GROUP_CREATE_COUPON,
        MSG_CASINO_ADMIN_REGENERATE_COUPON_CODE,
        MSG_CASINO_ADMIN_BLOCK_USER,
        MSG_CASINO_ADMIN_UNBLOCK_USER,
        MSG_CASINO_ADMIN_SETTLE_USER_CREDIT_USED,
        MSG_CASINO_ADMIN_GROUP_CREATE_BULK_COUPON_CODE,
        MSG_ADD_CASINO_BALANCE,
        MSG_ADD_SEAT,
        MSG_ADMIN_SETTLE_FEE,
        MSG_ADD_USER_BALANCE,
        MSG_ADD_USER_CREDIT_LIMIT,
        MSG_CASINO_USER_GROUP_INFO,
        MSG_CASINO_CREATE_GROUP_INFO,
        MSG_GET_THEME_STORE_HASH,
        MSG_GET_THEME_STORE_ITEMS,
        MSG_PURCHASE_THEME,
        MSG_GET_INAPP_PRODUCTS_LIST,
        MSG_GET_GIFTS_STORE_HASH,
        MSG_GET_GIFTS_STORE_ITEMS,
        MSG_BUY_GIFT,
        MSG_GET_VARIATION_LIST,
        MSG_JOIN_VARIATION_TABLE,
        MSG_SELECT_VARIATION,
        MSG_GET_BET_HISTORY,
        MSG_GET_BET_MATCHES,
        MSG_GET_BET_NOTIFICATION_COUNT,
        MSG_GET_BET_NOTIFICATION,
        MSG_GET_BET_STUFF,
        MSG_GET_FRND_BET_HISTORY,
        MSG_GET_MATCH_INFO,
        MSG_GET_MATCH_ODDS,
        MSG_WITHDRAW_MONEY,
        MSG_SET_BET,
        MSG_CLEAR_NOTIFICATION,
        MSG_JOIN_PREMIUM_VARIARTION_TABLE,
        MSG_JOIN_PREMIUM_TABLE,
        MSG_SWITCH_TABLE,
        MSG_REDEEM_CODE,
        MSG_GET_CRICK_POKER_GAME_INFO,
        MSG_CRICK_POKER_PLAY,
        /// <summary>
        /// The trailing comma after the last member is legal C# and lets a new member be appended
        /// without editing this line.
        /// </summary>
        MSG_CRICK_POKER_WIN,
        
    }


    /// <summary>
    /// Numbering starts at 0 with MSG_MESSAGE_RECEIVED_NORMAL and reaches 44 at
    /// MSG_LICENSE_INFO_SET_UPDATE.
    /// </summary>
    public enum JabberMessages
    {

        MSG_MESSAGE_RECEIVED_NORMAL,
        MSG_MESSAGE_RECEIVED_SUBJECT_B,
        MSG_MESSAGE_RECEIVED_SUBJECT,
        MSG_LOGGEDIN,
        MSG_LOGGEDOUT,
        MSG_USERUPDATE,
        MSG_MESSAGE_SYNC_SUCCESS,
        MSG_MESSAGE_SYNC_MESSAGE,
        MSG_MESSAGE_RECEIVED,
        MSG_MESSAGE_SUCCESS,
        MSG_MESSAGE_DELIVERED,
        MSG_JABBERSTATECHANGE,
        MSG_LOGGEDOUT_RECONNECT,
        MSG_KEY_TIMEOUT,
        MSG_KEY_ERROR,
        MSG_KEY_MATCHED,
        MSG_ROSTER_ADD_ERROR,
        MSG_MESSAGE_RECEIVED_OLD,
        MSG_AUDIOVIDEO_FOCUSCHANGE,
        MSG_AUDIOVIDEO_MYTERMINATE,
        MSG_AUDIOVIDEO_RECTERMINATE,
        MSG_OUT_AUDIOVIDEO,
        MSG_AUDIOVIDEO_ACCEPTED,
        MSG_AUDIOVIDEO_AWNSERED,
        MSG_IN_AUDIOVIDEO,
        MSG_DRAW_VIDEO_RECIEVED,
        MSG_DRAW_VIDEO_SENT,
        MSG_STOP_MISSEDCALL_TIMER,
        MSG_FILESTATE,
        MSG_FILEPROGRESS,
        MSG_FILESHAREINIT,
        MSG_FILESHARE_MANIFESTUPDATE,
        MSG_CHANNEL_STATE,
        MSG_CHANNEL_QUALITY_AUDIO,
        MSG_CHANNEL_QUALITY_VIDEO,
        MSG_RTT_RECIEVED,
        MSG_FPS_RECVD,
        REMOVE_NOTIFICATION,
        REMOVE_NOTIFICATION_END,
        MESSAGE_TIME_STAMP,
        MESSAGE_TIME_STAMP_END,
        MSG_LICENSE_INFO_ERROR,
        MSG_LICENSE_INFO_EXPIRED,
        MSG_LICENSE_INFO_GET_UPDATE,
        MSG_LICENSE_INFO_SET_UPDATE,

        /// <summary>
        /// The blank line above does not reset numbering, so GAME_START_SUCCESS is 45 and
        /// MSG_FACEBOOK_POST_REQUEST, the last member, is 80.
        /// </summary>
        GAME_START_SUCCESS,
        GAME_START_RESPONSE_SUCCESS,
        GAME_START_REQUEST_RECIEVED,
        GAME_START_RESPONSE_RECIEVED,
        HAND_CARD_RECIEVED,
        FLOOR_CARD_RECIEVED,
        GAME_BEGIN_SUCCESS,
        MSG_BID_SUCCESS,
        CARDS_MOVE_RECIEVED,
        SEND_MOVE_SUCCESS,
        MSG_CONTACTS_SUCCESS,
        MSG_BID_RECIEVED,
        GAME_BEGIN_RECIEVED,
        GAME_RESULT_RECIEVED,
        GAME_SYNC_SUCCESS,
        GAME_QUIT_RECIEVED,
        QUIT_GAME_SUCCESS,
        MSG_FRIENDLIST,
        MSG_VCARD,
        MSG_MY_VCARD,
        RANDOM_USER_LIST,
        GAME_LIST_RECIEVED,
        SEND_MOVE_ERROR,
        GAME_HASH_SUCCESS,
        GAME_HASH_ERROR,
        GAME_LIST_ERROR,
        MSG_PLAYER_STATS,
        MSG_PLAYER_STATS_ERROR,
        GAME_START_ERROR,
        GAME_START_RESPONSE_ERROR,
        MSG_BID_ERROR,
        GAME_SYNC_ERROR,
        GAME_BEGIN_ERROR,
        QUIT_GAME_ERROR,
        MSG_SERVER_NOTIFICATION,
        MSG_FACEBOOK_POST_REQUEST

    }


    /// <summary>
    /// STATE_NONE is 0, so a JabberState field that was never assigned reads as STATE_NONE;
    /// STATE_CLOSED is 4.
    /// </summary>
    public enum JabberState
    {

        STATE_NONE,
        STATE_START,
        STATE_OPENING,
        STATE_OPEN,
        STATE_CLOSED

    }


    /// <summary>
    /// ERROR_NONE is 0, so a default LogginError reads as ERROR_NONE; the other members run from
    /// ERROR_XML at 1 to ERROR_REGISTERATION_CONFLICT at 13.
    /// </summary>
    public enum LogginError
    {


        ERROR_NONE,
        ERROR_XML,
        ERROR_STREAM,
        ERROR_VERSION,
        ERROR_UNAUTHORIZED,
        ERROR_TLS,
        ERROR_AUTH,
        ERROR_BIND,
        ERROR_CONNECTION_CLOSED,
        ERROR_DOCUMENT_CLOSED,
        ERROR_SOCKET,
        ERROR_NETWORK_TIMEOUT,
        ERROR_MISSING_USERNAME,
        ERROR_REGISTERATION_CONFLICT


    }


    /// <summary>
    /// Values run 0 to 3 in declared order, MESSAGE_PENDING through MESSAGE_READ, and a default
    /// value is MESSAGE_PENDING.
    /// </summary>
    public enum MESSAGE_DELIVERY_STATUS
    {

        MESSAGE_PENDING,
        MESSAGE_SENDING,
        MESSAGE_DELIVERED,
        MESSAGE_READ



    }


    /// <summary>
    /// RECEIVED_MESSAGE is 0 and therefore the default; SENT_MESSAGE is 1.
    /// </summary>
    public enum MESSAGE_DIRECTION
    {


        RECEIVED_MESSAGE,
        SENT_MESSAGE


    }


    /// <summary>
    /// Two members, MESSAGE_ID_TYPE_PHONE at 0 and MESSAGE_ID_TYPE_EMAIL at 1; the trailing comma
    /// after the second is legal C#.
    /// </summary>
    public enum MESSAGE_ID_TYPE
    {


        MESSAGE_ID_TYPE_PHONE,
        MESSAGE_ID_TYPE_EMAIL,



    }

    /// <summary>
    /// All six string fields are null in a default instance, because default struct initialisation
    /// zeroes every field.
    /// </summary>
    public struct MessageLicenceInfo
    {
        public string to, deviceId, deviceType, version, username, password;
    }

    public struct MessageMakeCall
    {
        public Jid jid;
        public string number;
        public AudioVideoSessionType sessionType;
        

    }

    /// <summary>
    /// CHAT_MESSAGE is 0 and the default; BOT_ERROR, the last member, is 6.
    /// </summary>
    public enum MessageReceivedType
    {
        CHAT_MESSAGE,
        BOT_MESSAGE,
        GROUPCHAT_MESSAGE,
        SUBJECT_MESSAGE,
        SUBJECT_BODY_MESSAGE,
        CHAT_ERROR,
        BOT_ERROR



    }

    public struct MessageSend
    {
        public Jid jid;
        public string str, nick;

    }

    /// <summary>
    /// sync is false unless set, since an unassigned bool field of a struct is false.
    /// </summary>
    public struct MessageSyncronize
    {
        public Jid jid;
        public bool sync;

       


    }

    /// <summary>
    /// AUTH_STATE_NONE is 0 and the default; the four members run 0 to 3 in declaration order.
    /// </summary>
    public enum MessagingAuthenticationState
    {
        AUTH_STATE_NONE,
        AUTH_STATE_CONFIGURED,
        AUTH_STATE_REGISTERED,
        AUTH_STATE_RECEIVED

    }

    /// <summary>
    /// Every statistic, including Won, Lost, Rank and Rating, is held as a string, so numeric
    /// comparison or arithmetic on them needs parsing first.
    /// </summary>
    public struct PlayerStats
    {
        public string PlayerId, Game, Won, Lost, Rank, Rating, LastPlayed;
    }

    /// <summary>
    /// m_won and m_lost are strings too, so counts must be parsed before any sum or comparison.
    /// </summary>
    public struct RandomUserListItemStruct
    {
        public string m_userId, m_userName, m_won, m_lost;

    }

    /// <summary>
    /// With no access modifier this struct is internal to its assembly, unlike the public structs
    /// around it.
    /// </summary>
    struct RegisterQueryStrt
    {
        public Jabber m_jabber;
        public string m_userName;
        public Jid m_jid;
        public string m_password;
    }



    /// <summary>
    /// Also internal; m_time is a string rather than a date type, so ordering or arithmetic on it
    /// needs parsing.
    /// </summary>
    struct RejoinConfStruct
    {
        public Jid m_jid;
        public string m_time;
    }

    /// <summary>
    /// BUDDYLIST is 0 and the default; REMOVEBUDDY, the last member, is 3.
    /// </summary>
    public enum RosterOutType
    {
        BUDDYLIST,
        ADDBUDDY,
        ADDCALLBUDDY,
        REMOVEBUDDY,


    }


    /// <summary>
    /// m_disable and m_registered both read false in a default instance.
    /// </summary>
    public struct SIPInfoStrt
    {
        public MelvizoMap m_settingsMap;
        public Boolean m_disable;
        public Boolean m_registered;
        public Jid m_server;
        public string m_sipGateway;
    }


    public struct VCardInfoStrt
    {
        public string m_hash;
        public string m_imagePath;
        public Jid m_jid;
        public string m_phone;
        public string m_nick;
        public string m_id;
        public Boolean m_mine;
        /// <summary>
        /// An array is a reference type, so copying a VCardInfoStrt shares one byte buffer: writing
        /// into it through one copy changes what every copy sees, while assigning a new array to
        /// one copy does not.
        /// </summary>
        public byte[] image;


    };

    /// <summary>
    /// params lets callers pass any number of objects directly; with none, parameters is an empty
    /// array, while an explicit null argument makes parameters itself null.
    /// </summary>
    public delegate void Threadswitching(params object[] parameters);

   
}
