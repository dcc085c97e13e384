/*
 * Runs an XMPP client session on its own message thread and republishes what happens on it as .NET
 * events. Public request methods wrap their arguments in message data and post them to the thread
 * through the base handler. OnMessage unpacks each message, creates a one-shot task on the shared
 * XmppClient, and routes the task's callbacks through private relays to the matching Fire or
 * Signal method. OnStateChange drives the connection life cycle. It arms and clears watchdog
 * timers, starts listeners and presence once the stream opens, and on close decides whether the
 * failure is final or retryable. Timeouts and ping failures all funnel into DoLogout(false), which
 * posts a disconnect.
 */
using System;
using System.Collections.Generic;
using TeenPatti;
using TeenPatti.Structs;
using UnityEngine;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.MessagingTasks;
using libjingleCSharp.Source.GameCommonTasks;
using libjingleCSharp.Source.engine;
using libjingleCSharp.Interfaces.talk_base;
using libjingleCSharp.Interfaces.XMLLite;

namespace libjingleCSharp.Source.engine
{
/// <summary>
/// The thread, pump, client and socket server fields stay null until DoLogin calls InitJabber.
/// Until then every request method that checks iMainThread_ drops its request without queuing
/// anything.
/// </summary>
public class Jabber : MessageHandler
{
	/// <summary>
	/// When this is false as the stream closes, OnStateChange may treat the close as retryable.
	/// DoLogout, SetDoLogout and the fatal-error branch of OnStateChange set it to true.
	/// </summary>
	public Boolean dologout_ = false;
	/// <summary>
	/// Reset to true by DoLogout and on each successful open. It is set to false only when a close
	/// is judged retryable.
	/// </summary>
	public Boolean actuallogout_ = true;
	/// <summary>
	/// While true, the OPENING and OPEN states show credential texts instead of login texts.
	/// OPENING also skips arming the 30-second login watchdog and the one-second engine poll.
	/// </summary>
	public Boolean registerNew_ = false;

    private XmppPump                iPump_ = null;
	protected XmppClient            iXmppClient_ = null;
	private XmppClientSettings      iSettings_ = null;
    protected TalkThread			iMainThread_ = null;
	private PhysicalSocketServer    iSocketServer_ = null;
    private XmppLoginTask           logintask_	  = null;
	/// <summary>
	/// A human-readable status shown to the UI. It is rewritten on every state change, and a
	/// retryable close appends "(will retry)".
	/// </summary>
	private String jabberStateString_ = "Offline";
    XmppState jabberState_ = XmppState.STATE_NONE;
    Status jabberStatus_;
	/// <summary>
	/// The fallback server address. MSG_LOGIN uses it when the DNS cache has no entry for the host,
	/// so it survives the per-login overwrite of iSettings_.Server.
	/// </summary>
	private TalkSocketAddress address_;
	/// <summary>
	/// These four fields are filled from the client when the stream closes and are read back
	/// through GetRegisterErrorStrings.
	/// </summary>
	private String register_error_code_;
	private String register_error_type_;
	private String register_error_name_;
	private String register_error_text_;
	
	/// <summary>
	/// Only stores settings and resets flags; no thread, socket or client exists until DoLogin
	/// runs.
	/// </summary>
	public Jabber (XmppClientSettings settings)
	{
		this.iSettings_ = settings;
		this.iSocketServer_ = null;
		this.iMainThread_ = null;
		this.iPump_ = null;
		this.jabberState_ = XmppState.STATE_NONE;
		this.dologout_ = false;
		this.registerNew_ = false;
		this.actuallogout_ = true;
        this.jabberStateString_ = "Offline";
        this.logintask_ = null;

        this.jabberStatus_ = new Status();

		// Captures the server address before any login rewrites settings.Server to a cached IP,
		// keeping the original as the fallback.
		this.address_ = settings.Server;
	}
	
    public event EventHandler           LoggedIn;
    public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.LoggedOutEventArgs> LoggedOut;
    public event EventHandler           StateChange;

    public event EventHandler           RosterError;
    public event EventHandler           RosterAddError;

    public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.RosterUpdateEventArgs> RosterUpdate;
    public event EventHandler           EndBuddyList;
    public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.TypedEventArgs<Status>>           StatusUpdate;

    public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.MessageEventArgs>                MessageRecieved;
    public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.NormalMessageEventArgs> NormalMessageRecieved;

    public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<AdminMessageStruct>> IncomingServerNotification;
    public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<RedeemCouponInfoStruct>> IncomingRedeemCouponNotification;

    public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.TypedEventArgs<String>> GatewatError;

    public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.OnInfoGetUpdateEventArgs> OnInfoGetUpdate;
    public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.OnInfoExpiredEventArgs>   OnInfoExpired;
    public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.OnInfoSetUpdateEventArgs> OnInfoSetUpdate;
    public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.OnInfoGetUpdateEventArgs> OnInfoError;
    public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs2<string, string>> OnLicenceInfoGetUpdate;
    public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs3<string, string,string>> OnLicenceInfoExpired;
    public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs2<string,string>> OnLicenceInfoError;
    public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs5<string, string,string,string,bool>> OnLicenceInfoSetUpdate;

    public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs2<System.Collections.Generic.List<FriendInfo>, Boolean>> FriendsList;
	public event EventHandler<FriendVCardEventArgs>     VCardUpdated;
	public event EventHandler<FriendVCardEventArgs>     VCardError;
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string>>	  SendFacebookPost;
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<Jid>> OnActiveTableRetrieved;
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string>> OnActiveTableRetrieveError;
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs2<Jid, bool>> OnRejoinTableSuccess;
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs3<Jid,bool,string>> OnRejoinTableError;
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<VCardInfoStrt>> VCardSet;
	
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string>> OnPaymentReceiptSuccess;
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs3<string,string,string>> OnPaymentReceiptError;
	
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<System.Collections.Generic.List<PromotionalGame>>> OnPromotionalGamesSuccess;
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string>> OnPromotionalGamesError;

	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<System.Collections.Generic.List<string>>> OnGetPdmsListSuccess;
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string>> OnGetPdmsListError;	
	/// <summary>
	/// Changes only the fallback address; a cached DNS entry for the settings hostname still takes
	/// priority at the next login.
	/// </summary>
	public void SetServer(TalkSocketAddress server)
	{
		address_ = server;
	}
	
	/// <summary>
	/// Builds the target address for the active-table, VCard and PDMS requests from the settings
	/// Host. It returns null when no settings were given, and subclasses may override it.
	/// </summary>
	protected virtual Jid getGameServer()
	{
		return this.iSettings_ != null ? new Jid(this.iSettings_.Host) : null;
	}
	// returns state
	public XmppState GetJabberState () 
	{
		return this.jabberState_;
	}
	
	public Status GetJabberStatus()
	{
		return this.jabberStatus_;
	}
	
	public string GetJabberStateString()
	{
		return this.jabberStateString_;
	}
	
	public XmppClientSettings GetSettings()
	{
		return this.iSettings_;
	}
	
	public Jid GetMyJid()
	{
		return this.jabberStatus_.jid;
	}
	
	public string GetMyUserName()
	{
		return this.iSettings_.User;
	}
	
	/// <summary>
	/// Builds a fresh socket server, pump, thread and client on every login, replacing any earlier
	/// instances held in the fields.
	/// </summary>
	private void InitJabber()
	{
		this.iSocketServer_ = new PhysicalSocketServer();
        TalkSocketServer ss = this.iSocketServer_;
		
		this.iPump_ = new XmppPump(null);
        this.iMainThread_ = new TalkThread(ss, string.Empty);
        this.iXmppClient_ = this.iPump_.client();
		
        // The StateChange subscription is what drives the whole timer and retry logic in
        // OnStateChange; the two log handlers only mirror raw traffic to DebugLog.
        this.iXmppClient_.StateChange += new EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.TypedEventArgs<XmppState>>(this.OnStateChange);
        this.iXmppClient_.LogInput += new EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.LogEventArgs>(this.iXmppClient_LogInput);
        this.iXmppClient_.LogOutput += new EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.LogEventArgs>(this.iXmppClient_LogOutput);
        this.jabberState_ = XmppState.STATE_NONE;
	}
	
	/// <summary>
	/// Runs on every transition to STATE_OPEN, so each reconnect creates and starts a new set of
	/// five listener tasks on the current client.
	/// </summary>
	protected virtual void InitListeners()
	{
        FriendsInfoTask task_friends = new FriendsInfoTask(this.iXmppClient_);
        task_friends.FriendsList += this.OnFriendsList;
		task_friends.Start();
		
		MessagePushTask task_roster_out = new MessagePushTask(this.iXmppClient_);
		task_roster_out.Message += this.OnMessageReceived;
		task_roster_out.Start();

        ServerNotificationListenerTask task_server_notif = new ServerNotificationListenerTask(this.iXmppClient_);
        task_server_notif.IncomingServerNotification += this.OnIncomingServerNotification;
        task_server_notif.Start();

        FacebookPostListenerTask task_fb_post = new FacebookPostListenerTask(this.iXmppClient_);
        task_fb_post.OnFbPostRequest += this.OnFbPostRequestReceived;
        task_fb_post.Start();

        PresencePushTask task_presence_push = new PresencePushTask(this.iXmppClient_);
        task_presence_push.StatusUpdate += this.OnStatusUpdate;
        task_presence_push.Start();
		
	}
	
	/// <summary>
	/// The jid must be read from the client here, after the stream is open, because it is only
	/// assigned during login.
	/// </summary>
	private void InitPresence()
	{
		jabberStatus_.jid = iXmppClient_.jid();
        this.jabberStatus_.Available = true;
        this.jabberStatus_.Priority = 0;
        this.jabberStatus_.know_capabilities = true;
        this.jabberStatus_.phone_capability = true;
        this.jabberStatus_.fileshare_capability = false;
        this.jabberStatus_.video_capability = true;
        this.jabberStatus_.is_google_client = true;				          	
        this.jabberStatus_.Version = "1.0.0.01";
        this.jabberStatus_.show = Status.Show.SHOW_ONLINE;

        // Sends the initial presence built above; OnEndBuddyList reuses the same jabberStatus_
        // object to resend it.
        PresenceOutTask task_presence = new PresenceOutTask(this.iXmppClient_);
        task_presence.Send(this.jabberStatus_);
        task_presence.Start();

        // A failure of the periodic ping is handled like any other timeout: OnPingmeBackFailed
        // posts a non-final logout.
        PeriodicPingOutTask task_periodicping = new PeriodicPingOutTask(this.iXmppClient_);
        task_periodicping.Error += OnPingmeBackFailed;
        task_periodicping.Send();
        task_periodicping.Start();
	}
	
	// Use this when we get disconnected or for logging out
	public void ClearJabber(Boolean reconnect)
	{
		// The field is nulled before the old thread is touched, so any request method called
		// meanwhile sees null and posts nothing. MSG_CLEAR is the message that drops the pump
		// reference in OnMessage.
		TalkThread thread = this.iMainThread_;
		this.iMainThread_ = null; // Call the clear on a different thread then kill it
        if (thread != null)
        {
            thread.Clear(this);
            thread.Send(this, (Int32)JabberMessageType.MSG_CLEAR);
			thread.Stop();			
        }
		
		// After this the instance is back to its pre-login state. The client and its event
		// subscriptions stay in place until the next InitJabber replaces them.
		this.iSocketServer_ = null;
		this.jabberState_ = XmppState.STATE_NONE;
		
		// With reconnect true, a full new thread, pump and client are built through DoLogin.
		if (reconnect)
        {
			DoLogin();
		}
	}
	/// <summary>
	/// The table, join flag and platform are handed to a RejoinActiveTableTask. Its outcome comes
	/// back as OnRejoinTableSuccess or OnRejoinTableError, and a timeout forces a retry logout.
	/// </summary>
	public void RejoinActiveTable(Jid tableId, Boolean join, string platform)
	{
		GenericMessage3<Jid, Boolean,string> dR = new GenericMessage3<Jid, Boolean,string>(tableId, join,platform);
		if (iMainThread_ != null) {
			iMainThread_.Post(this, (Int32)JabberMessageType.MSG_REJOIN_TABLE, dR);
		} 
	}	
	
	/// <summary>
	/// No argument is needed because the handler asks getGameServer for the target. The result
	/// arrives through OnActiveTableRetrieved or OnActiveTableRetrieveError.
	/// </summary>
	public void GetActiveTable()
	{
		if (iMainThread_ != null) {
			iMainThread_.Post(this, (Int32)JabberMessageType.MSG_GET_ACTIVE_TABLE, null);
		}
	}
	
	/// <summary>
	/// All six strings travel in order inside one GenericMessage6, and OnMessage unpacks them as
	/// Data through Data6 in the same order.
	/// </summary>
	public void SendPaymentReceiptToServer (string deviceId, string platform, string productId, string receipt, string version, string signature)
	{
		GenericMessage6<string, string,string,string,string,string> dR = new GenericMessage6<string, string, string, string, string, string >(deviceId, platform, productId, receipt,version,signature);
		if (iMainThread_ != null) {
			iMainThread_.Post(this, (Int32)JabberMessageType.MSG_PAYMENT_RECEIPT, dR);
		}
	} 

	// Set the server on the settings file first before logging in
	public virtual void DoLogin()
	{
		// Clearing the flag first means a close during this new attempt may be treated as
		// retryable again.
		this.dologout_ = false;

		InitJabber();
		if (iMainThread_ != null)
		{
			iMainThread_.Start();
			// MSG_POLL is posted before MSG_LOGIN, so task polling is already running when the
			// login starts. MSG_POLL then reschedules itself every five seconds.
			iMainThread_.Post(this, (Int32)JabberMessageType.MSG_POLL);
			iMainThread_.Post(this, (Int32)JabberMessageType.MSG_LOGIN);
		}			
	}
	
	/// <summary>
	/// This does the same work as SetPushToken but uses the thread's Send instead of Post.
	/// </summary>
	public void ForceSetPushToken(String token)
	{
		TypedMessageData<string> dR = new TypedMessageData<string>(token);
        if (this.iMainThread_ != null)
        {
			this.iMainThread_.Send(this, (Int32)JabberMessageType.MSG_SETDEVICETOKEN, dR);
		}
	}
	public void SetPushToken(String token)
	{
		TypedMessageData<string> dR = new TypedMessageData<string>(token);
        if (this.iMainThread_ != null)
        {
			this.iMainThread_.Post(this, (Int32)JabberMessageType.MSG_SETDEVICETOKEN, dR);
		}
	}
	
	/// <summary>
	/// When actualLogout is false, the close that follows is evaluated for a retry in
	/// OnStateChange. When it is true, the close is reported as final, with no retry bookkeeping.
	/// </summary>
	public void DoLogout(Boolean actualLogout)
	{
		this.dologout_ = actualLogout;
		this.actuallogout_ = true;
		
		if (this.iMainThread_ != null)
        {
			this.iMainThread_.Post(this, (Int32)JabberMessageType.MSG_LOGOUT);
 		}
	}
	
	/// <summary>
	/// The added and removed lists and the fresh flag are bundled into one GenericStrt as m_vec1,
	/// m_vec2 and m_bool.
	/// </summary>
	public void SendContacts(System.Collections.Generic.List<BasicContactInfo> added, System.Collections.Generic.List<BasicContactInfo> removed, Boolean fresh)
    {
        GenericStrt gs = new GenericStrt();
        gs.m_vec1 = added;
        gs.m_vec2 = removed;
        gs.m_bool = fresh;
        TypedMessageData<GenericStrt> dR = new TypedMessageData<GenericStrt>(gs);
		if (this.iMainThread_ != null )
		{
			iMainThread_.Post(this, (Int32)JabberMessageType.MSG_SENDCONTACTS, dR);	
		}
    }

    public void GetPlayerStats(string gameName, string playerId)
    {
		if (this.iMainThread_ == null) 
		{
			return;
		}

        // note this is sending to our special account no server needed
		MessageSend ms;
		
		// MessageSend is a struct local declared without new, so all three fields must be assigned
		// before it can be passed along. The game name goes in str and the player id in nick.
		ms.jid = null;
        ms.nick = playerId;
        ms.str = gameName;

        TypedMessageData<MessageSend> dR = new TypedMessageData<MessageSend>(ms);
        iMainThread_.Post(this, (Int32)JabberMessageType.MSG_GET_PLAYER_STATS, dR);						
    }

    /// <summary>
    /// The message is posted only when the thread exists; delivery is handled by a MessageOutTask
    /// in OnMessage, whose timeout triggers a retry logout.
    /// </summary>
    public void SendMessage(Jid jid, String msg)
    {      
        MessageSend ms;

        ms.jid = jid;
        ms.nick = String.Empty;
        ms.str = msg;

        if (this.iMainThread_ != null)
        {
            TypedMessageData<MessageSend> dR = new TypedMessageData<MessageSend>(ms);
            this.iMainThread_.Post(this, (Int32)JabberMessageType.MSG_SEND_MESSAGE, dR);
        }
    }
	
	/// <summary>
	/// Setting this to true before a disconnect makes the resulting close skip the retry branch in
	/// OnStateChange.
	/// </summary>
	public void SetDoLogout(Boolean logout)
	{
		this.dologout_ = logout;
	}

	/// <summary>
	/// This is a single ping, unlike the periodic one started by InitPresence; its failure also
	/// leads to a retry logout.
	/// </summary>
	public void StartSinglePing()
	{
		if (this.iMainThread_ != null )
		{
			this.iMainThread_.Post(this, (Int32)JabberMessageType.MSG_STARTPING);
		}		
	}
		
    /// <summary>
    /// The result is reported through the VCardSet event, relayed from the task by OnVCardSet.
    /// </summary>
    public void SetVCard(VCardInfoStrt pVCardInfo)
    {
        TypedMessageData<VCardInfoStrt> dR = new TypedMessageData<VCardInfoStrt>(pVCardInfo);
        if (this.iMainThread_ != null)
        {
            this.iMainThread_.Post(this, (Int32)JabberMessageType.MSG_SET_VCARD, dR);
        }
    }
	
	public void SetLicenseInfo(MessageLicenceInfo strt)
	{
        TypedMessageData<MessageLicenceInfo> dR = new TypedMessageData<MessageLicenceInfo>(strt);
        if (this.iMainThread_ != null)
        {
        }
	}
	
	public void GetLicenceInfo(MessageLicenceInfo strt)
	{
        TypedMessageData<MessageLicenceInfo> dR = new TypedMessageData<MessageLicenceInfo>(strt);
        if (this.iMainThread_ != null)
        {
		}
		
	}
	/// <summary>
	/// The platform string is posted as GenericMessage1. The handler addresses the request to a Jid
	/// built directly from the settings Host rather than through getGameServer.
	/// </summary>
	public void GetPromotionalGames(string platform)
	{
		if(iMainThread_!=null)
		{
			GenericMessage1<string> dR = new GenericMessage1<string>(platform);
			this.iMainThread_.Post(this, (int)JabberMessageType.MSG_GET_PROMOTIONAL_GAMES, dR);
		}
	}

	/// <summary>
	/// No payload is needed; the handler resolves the server with getGameServer and reports results
	/// through the OnGetPdmsList events.
	/// </summary>
	public void GetPdmsList()
	{
		if(iMainThread_!=null)
		{
			this.iMainThread_.Post(this, (int)JabberMessageType.MSG_GET_PDMS, null);			
		}
	}

	/// <summary>
	/// Maps a client error code to display text. For stream errors it returns the server's text
	/// element when present, otherwise "XMPP stream error". OnStateChange compares this result
	/// against "Replaced by new connection", so that string decides whether a close counts as a
	/// session conflict.
	/// </summary>
	public string strerror(XmppError err)
	{
        switch (err) {
		case XmppError.ERROR_NONE:
			return string.Empty;
		case XmppError.ERROR_XML:
			return "Malformed XML or encoding error";
		case XmppError.ERROR_STREAM: {
			string text = "XMPP stream error";
            // The stream error is read from the client at call time, so the text reflects the most
            // recent stream error the client holds.
            XmlElement streamError = this.iXmppClient_.GetStreamError();
            if (streamError != null)
            {
                XmlElement xmlElement = streamError.FirstNamed(XmppConstants.QN_XSTREAM_TEXT);
                if (xmlElement != null)
                {
                    text = xmlElement.BodyText();
                }
            }
			return text; }
		case XmppError.ERROR_VERSION:
			return "XMPP version error";
		case XmppError.ERROR_UNAUTHORIZED:
			return "User is not authorized (Check your username and password)";
		case XmppError.ERROR_TLS:
			return "TLS could not be negotiated";
		case XmppError.ERROR_AUTH:
			return "Authentication could not be negotiated";
		case XmppError.ERROR_BIND:
			return "Resource or session binding could not be negotiated";
		case XmppError.ERROR_CONNECTION_CLOSED:
			return "Connection closed by output handler.";
		case XmppError.ERROR_DOCUMENT_CLOSED:
			return "Closed by </stream:stream>";
		case XmppError.ERROR_SOCKET:
			return "Socket error";
		case XmppError.ERROR_REGISTERATION_CONFLICT:
			return "This username is already in use please try another username";
		default:
			return "Unknown error";
		}
	}	
	/// <summary>
	/// MessageSyncronize is filled field by field as a struct local before it is wrapped and
	/// posted.
	/// </summary>
	public void TrySynchronization(Jid jid, Boolean sync)
	{
        MessageSyncronize ms;

        ms.jid = jid;
        ms.sync = sync;

        TypedMessageData<MessageSyncronize> dR = new TypedMessageData<MessageSyncronize>(ms);
        if (this.iMainThread_ != null)
        {
            this.iMainThread_.Post(this, (Int32)JabberMessageType.MSG_TRY_SYNCHRONIZATION, dR);
        }
	}
	
	/// <summary>
	/// The resource string and video flag ride in GenericStrt as m_str1 and m_bool.
	/// </summary>
	public void GetMessagingResource(String str, Boolean video)
	{
        TypedMessageData<GenericStrt> dR = new TypedMessageData<GenericStrt>(new GenericStrt{ m_str1 = str, m_bool = video });
        if (this.iMainThread_ != null)
        {
            this.iMainThread_.Post(this, (Int32)JabberMessageType.MSG_GETMESSAGINGRESOURCE, dR);
        }	
	}
	
	/// <summary>
	/// Returns whatever the client reported at the last STATE_CLOSED. Before any close, the values
	/// are the fields' defaults.
	/// </summary>
	public void GetRegisterErrorStrings(ref String code, ref String type, ref String name, ref String text)
	{
		code = this.register_error_code_;
		type = this.register_error_type_;
		name = this.register_error_name_;
		text = this.register_error_text_;
	}
	
	/// <summary>
	/// The four strings map to m_str1 through m_str4, and OnMessage passes them to
	/// FriendsVcardTask.SendGet in the same order.
	/// </summary>
	public void GetVCard(String fbid, String filepath, String hash, String domain)
	{
        TypedMessageData<GenericStrt> dR = new TypedMessageData<GenericStrt>(new GenericStrt{ m_str1 = fbid, m_str2 = filepath, m_str3 = hash, m_str4 = domain });
        if (this.iMainThread_ != null)
        {
            this.iMainThread_.Post(this, (Int32)JabberMessageType.MSG_GET_VCARD, dR);
        }	
	}

	/// <summary>
	/// Fire methods copy the event to a local before the null check, so a handler unsubscribing
	/// between check and call cannot cause a null invocation.
	/// </summary>
	protected virtual void FireActiveTableRetrieveSuccessEvent(TalkEventArgs.GenericEventArgs1<Jid> e)
	{
		EventHandler<TalkEventArgs.GenericEventArgs1<Jid>> handler = this.OnActiveTableRetrieved;
		if (handler != null) {
			handler(this,e);
		}
	}
	
	protected virtual void FireActiveTableRetrieveErrorEvent(TalkEventArgs.GenericEventArgs1<String> e)
	{
		EventHandler<TalkEventArgs.GenericEventArgs1<String>> handler = this.OnActiveTableRetrieveError;
		if (handler != null) {
			handler(this, e);
		}
	}	
	
	void FireRejoinTableSuccessEvent (TalkEventArgs.GenericEventArgs2<Jid, bool> e)
	{
		EventHandler<TalkEventArgs.GenericEventArgs2<Jid, bool>> handler = this.OnRejoinTableSuccess;
		if (handler != null) {
			handler(this, e);
		}
	}
	
	void FireRejoinTableErrorEvent (TalkEventArgs.GenericEventArgs3<Jid, bool, string> e)
	{
		EventHandler<TalkEventArgs.GenericEventArgs3<Jid, bool, string>> handler = OnRejoinTableError;
		if (handler != null) {
			handler (this, e);
		}
	}
	
	void FirePromotionalGameSuccessEvent (TalkEventArgs.GenericEventArgs1<List<PromotionalGame>> e)
	{
		EventHandler<TalkEventArgs.GenericEventArgs1<List<PromotionalGame>>> handler = OnPromotionalGamesSuccess;
		if (handler != null) {
			handler (this, e);
		}
	}
	
	void FirePromotionalGameErrorEvent (TalkEventArgs.GenericEventArgs1<string> e)
	{
		EventHandler<TalkEventArgs.GenericEventArgs1<string>> handler = OnPromotionalGamesError;
		if (handler != null) {
			handler (this, e);
		}
	}
	
	void FireGetPdmsSuccessEvent (TalkEventArgs.GenericEventArgs1<List<string>> e)
	{
		EventHandler<TalkEventArgs.GenericEventArgs1<List<string>>> handler = OnGetPdmsListSuccess;
		if(handler != null)
		{
			handler(this, e);
		}
	}
	
	void FireGetPdmsErrorEvent (TalkEventArgs.GenericEventArgs1<string> e)
	{
		EventHandler<TalkEventArgs.GenericEventArgs1<string>> handler = OnGetPdmsListError;
		if(handler != null)
		{
			handler(this, e);
		}
	}
	
    // Event notifications
    protected virtual void SignalVCardUpdated(FriendVCardEventArgs e)
    {
        // Signal methods raise the public event with this instance as sender, replacing the task
        // that produced the data.
        if (this.VCardUpdated != null)
            this.VCardUpdated(this, e);
    }

    protected virtual void SignalVCardError(FriendVCardEventArgs e)
    {
        if (this.VCardError != null)
            this.VCardError(this, e);
    }

	protected virtual void SignalFriendsList (TalkEventArgs.GenericEventArgs2<List<FriendInfo>, Boolean> args)
    { 
        if (this.FriendsList != null)
            this.FriendsList(this, args);
    }

    private void SignalLoggedIn(EventArgs e)
    {
        if (this.LoggedIn != null)
            this.LoggedIn(this, e);
    }

    private void SignalStateChange(EventArgs e)
    {
        if (this.StateChange != null)
            this.StateChange(this, e);
    }

    protected virtual void SignalOnVCardSet(TalkEventArgs.GenericEventArgs1<VCardInfoStrt> e)
    {
        if (this.VCardSet != null)
            this.VCardSet(this, e);
    }

    protected virtual void SignalStatusUpdate(TalkEventArgs.TypedEventArgs<Status> e)
    {
        if (this.StatusUpdate != null)
            this.StatusUpdate(this, e);
    }

    protected virtual void SignalMessageRecieved(TalkEventArgs.MessageEventArgs e)
    {
        if (this.MessageRecieved != null)
            this.MessageRecieved(this, e);
    }

    protected virtual void SignalNormalMessageRecieved(TalkEventArgs.NormalMessageEventArgs e)
    {
        if (this.NormalMessageRecieved != null)
            this.NormalMessageRecieved(this, e);
    }

    protected virtual void SignalRosterError(EventArgs e)
    {
        if (this.RosterError != null)
            this.RosterError(this, e);
    }

    protected virtual void SignalRosterUpdate(TalkEventArgs.RosterUpdateEventArgs e)
    {
        if (this.RosterUpdate != null)
            this.RosterUpdate(this, e);
    }

    protected virtual void SignalRosterAddError(TalkEventArgs.TypedEventArgs<RosterOutType> e)
    {
        if (this.RosterAddError != null)
            this.RosterAddError(this, e);
    }

    protected virtual void SignalEndBuddyList(EventArgs e)
    {
        if (this.EndBuddyList != null)
            this.EndBuddyList(this, e);
    }

    protected virtual void SignalLoggedOut(TalkEventArgs.LoggedOutEventArgs e)
    {
        if (this.LoggedOut != null)
            this.LoggedOut(this, e);
    }

    protected virtual void SignalGatewatError(TalkEventArgs.TypedEventArgs<String> e)
    {
        if (this.GatewatError != null)
            this.GatewatError(this, e);
    }

    protected virtual void SignalOnInfoGetUpdate(TalkEventArgs.OnInfoGetUpdateEventArgs e)
    {
        if (this.OnInfoGetUpdate != null)
            this.OnInfoGetUpdate(this, e);
    }

    protected virtual void SignalOnInfoExpired(TalkEventArgs.OnInfoExpiredEventArgs e)
    {
        if (this.OnInfoExpired != null)
            this.OnInfoExpired(this, e);
    }

    protected virtual void SignalOnInfoSetUpdate(TalkEventArgs.OnInfoSetUpdateEventArgs e)
    {
        if (this.OnInfoSetUpdate != null)
            this.OnInfoSetUpdate(this, e);
    }

    protected virtual void SignalOnInfoError(TalkEventArgs.OnInfoGetUpdateEventArgs e)
    {
        if (this.OnInfoError != null)
            this.OnInfoError(this, e);
    }

    // MESSAGE PUMP
    public virtual void OnMessage(Message pmsg)
    {
        // Each case runs on the engine thread, the thread that creates and starts tasks on the
        // shared client. Message ids with no case here are ignored.
        switch (pmsg.messageID)
        {
            case (Int32)JabberMessageType.MSG_CLEAR:
                this.iPump_ = null;
                break;
            case (Int32)JabberMessageType.MSG_LOGIN:	                          	// Starting the login procedure
            
				// The settings hostname is looked up in the DNS cache first. If an entry exists,
				// the login goes to that IP with the settings port; otherwise it goes to address_.
				string host = iSettings_.Server.hostname();

				DNSCache cache = TalkSocketAddress.next(host);
				
				TalkSocketAddress sa = null;
				
				if (cache != null)
				{
					sa = TalkSocketAddress.CreateTalkSocketAddress(cache.ip, iSettings_.Server.port());
				}
				else
				{
					sa = this.address_;
				}
				
                // Overwriting settings.Server lets the retry branch of OnStateChange read the IP
                // actually used, via Server.ip(), and evict it from the cache. The next login then
                // gets whatever next returns for the host, or address_ when it returns null.
                this.iSettings_.Server = sa;
				
				iPump_.DoLogin(this.iSettings_, new XmppSocket(this.iSettings_), null, false);
                break;
            case (Int32)JabberMessageType.MSG_LOGOUT:                             // Starting the logout procedure
                // After MSG_CLEAR has run, the pump is null and a logout request does nothing.
                if (this.iPump_ != null)    // Shouldn't be null
                {
					iPump_.DoDisconnect();
                }
                break;
            case (Int32)JabberMessageType.MSG_POLL_ENGINE_TIMER:
                // Armed by OnStateChange in STATE_OPENING, this polls the client and re-posts
                // itself every 1000 ms. It stops only when STATE_OPEN or STATE_CLOSED clears it.
                if (this.iXmppClient_ != null)
                {
                    this.iXmppClient_.poll();
                }

                this.iMainThread_.PostDelayed(1000, this, (Int32)JabberMessageType.MSG_POLL_ENGINE_TIMER);
                break;
            case (Int32)JabberMessageType.MSG_CONNECTING_TIMER:
            case (Int32)JabberMessageType.MSG_LOGGINGIN_TIMER:
                // Both watchdogs are posted with delays in OnStateChange and cleared when the
                // connection advances, so reaching this point means the expected state never
                // arrived.
                OnPingmeBackFailed(this, EventArgs.Empty);        // We timed out so shutdown the engine
                break;
		
			case (Int32)JabberMessageType.MSG_GET_ACTIVE_TABLE:
				// Each request builds a new task and wires a timeout that forces a retry logout.
				// Table requests use onTimeout, which only forwards to OnPingmeBackFailed.
				Jid gameServer = getGameServer ();
				ActiveTableGetTask activeTableTask = new ActiveTableGetTask (this.iXmppClient_);
				activeTableTask.Timeout += onTimeout;
				activeTableTask.OnActiveTableRetrieved += this.ActiveTableRetrieved;
				activeTableTask.OnActiveTableRetrieveError += this.ActiveTableRetrieveError;
				activeTableTask.GetActiveTables (gameServer);
				activeTableTask.Start ();
				break;

			case (Int32)JabberMessageType.MSG_REJOIN_TABLE:
				// The cast must match the GenericMessage3 type posted by RejoinActiveTable; any
				// other payload under this id would throw here.
				GenericMessage3<Jid,Boolean,string> aR = (GenericMessage3< Jid, Boolean, string> )pmsg.pdata;
				Jid table=aR.Data;
				Boolean rejoin=aR.Data2;
				string platform=aR.Data3;
				RejoinActiveTableTask rejoinActiveTableTask=new RejoinActiveTableTask(this.iXmppClient_);
				rejoinActiveTableTask.Timeout+=onTimeout;
				rejoinActiveTableTask.OnRejoinTableSuccess+=this.RejoinTableSuccess;
				rejoinActiveTableTask.OnRejoinTableError+=this.RejoinTableError;
				rejoinActiveTableTask.RejoinActiveTables(table,rejoin,platform);
				rejoinActiveTableTask.Start();
				break;

			case (Int32)JabberMessageType.MSG_PAYMENT_RECEIPT:
				GenericMessage6<string, string, string, string, string, string> aR2 = (GenericMessage6<string,string,string,string,string,string>)pmsg.pdata;
				// Unlike the other game requests, the receipt is addressed to JID_EMPTY rather
				// than the game server.
				Jid gameServer2 = XmppConstants.JID_EMPTY;
				string deviceId=aR2.Data;
				string platform2=aR2.Data2;
				string productId=aR2.Data3;
				string receiptData=aR2.Data4;
				string version =aR2.Data5;
				string signature =aR2.Data6;
				PaymentReceiptTask paymentReceiptTask = new PaymentReceiptTask(this.iXmppClient_);
				paymentReceiptTask.Timeout+=onTimeout;
				paymentReceiptTask.OnPaymentReceiptSuccess+=this.PaymentReceiptSuccess;
				paymentReceiptTask.OnPaymentReceiptError+=this.PaymentReceiptError;
				paymentReceiptTask.SendPaymentReceipt(gameServer2,deviceId,platform2,productId,receiptData,version,signature);
				paymentReceiptTask.Start();
				break;
				
            case (Int32)JabberMessageType.MSG_STARTPING:
            {
                // A fresh task is built for each MSG_STARTPING, so repeated calls run independent
                // pings.
                PingOutTask pingmeback = new PingOutTask(this.iXmppClient_);
                pingmeback.Error += OnPingmeBackFailed;
                pingmeback.Send();
                pingmeback.Start();
                break;
            }
            case (Int32)JabberMessageType.MSG_POLL:
                // This is the task-polling loop started by DoLogin. It keeps re-posting at
                // five-second intervals while iMainThread_ is set, and ClearJabber ends it by
                // nulling the field.
                if (this.iPump_ != null)
                {
					iPump_.PollTasks();
				}
				
				if (this.iMainThread_ != null)
                {
                    this.iMainThread_.PostDelayed(5000, this, (Int32)JabberMessageType.MSG_POLL);
                }
                break;
			case (Int32)JabberMessageType.MSG_SETDEVICETOKEN:
            {
			
                // The token string is unwrapped and sent. Both result callbacks are subscribed,
                // but their handlers do nothing.
                TypedMessageData<String> data = (TypedMessageData<String>)pmsg.pdata;
				DeviceTokenTask token = new DeviceTokenTask(this.iXmppClient_);
				token.DeviceTokenSuccess += this.OnDeviceTokenSuccess;
				token.DeviceTokenError 	 += this.OnDeviceTokenError;
				token.SendDeviceToken(data.data());
				token.Start();
                break;
            }
            case (Int32)JabberMessageType.MSG_GET_VCARD:		// Pull down the friend's VCARDs asynchronously.
            {
                TypedMessageData<GenericStrt> data = (TypedMessageData<GenericStrt>)pmsg.pdata;
                FriendsVcardTask vtask = new FriendsVcardTask(this.iXmppClient_);
				vtask.VCardUpdated += vtask_VCardUpdated;
				vtask.VCardError += vtask_VCardError;
                // The GenericStrt fields are passed positionally: m_str1 through m_str4 carry the
                // id, file path, hash and domain given to GetVCard.
                vtask.SendGet(this.getGameServer(), data.data().m_str1, data.data().m_str2, data.data().m_str3, data.data().m_str4);
                vtask.Start();
                break;
            }
            case (Int32)JabberMessageType.MSG_SET_VCARD:		// Set the user's VCARD
            {
                TypedMessageData<VCardInfoStrt> data = (TypedMessageData<VCardInfoStrt>)pmsg.pdata;
				FriendsVcardTask vtask = new FriendsVcardTask(this.iXmppClient_);
                vtask.VCardSet += OnVCardSet;
                vtask.SetVcard(this.getGameServer(), data.data());
                vtask.Start();
                break;
            }
            case (Int32)JabberMessageType.MSG_SEND_MESSAGE:			// Send a message to a user
            {
                // Only jid and str are used; nick, filled by GetPlayerStats, is not read on this
                // path.
                TypedMessageData<MessageSend> data = (TypedMessageData<MessageSend>)pmsg.pdata;
                Jid to = data.data().jid;
                string msg = data.data().str;
				
                MessageOutTask task_message = new MessageOutTask(this.iXmppClient_);
                task_message.Timeout += OnPingmeBackFailed;
                task_message.Send(to, msg);
                task_message.Start();	
                break;        	
            }
            case (Int32)JabberMessageType.MSG_GET_PROMOTIONAL_GAMES:
            {
				GenericMessage1<string> dR = (GenericMessage1<string>) pmsg.pdata;
				// The server Jid is rebuilt from Host here, so a getGameServer override does not
				// affect promotional games.
				Jid gameServer1 = new Jid(this.iSettings_.Host);
				string platform1 = dR.Data;
				GamePromotionsTask gamePromotionsTask = new GamePromotionsTask (iXmppClient_);
				gamePromotionsTask.GetPromotionalGames(gameServer1,platform1);
				gamePromotionsTask.OnPromotionalGamesSuccess += this.PromotionalGamesSuccess;
				gamePromotionsTask.OnPromotionalGamesError += this.PromotionalGamesError;
				gamePromotionsTask.Timeout += OnPingmeBackFailed;
				gamePromotionsTask.Start();
                break;
            }

			case (Int32)JabberMessageType.MSG_GET_PDMS:
				// The request is set up before the success and error handlers are attached; all
				// run on this thread before Start, so no result can arrive in between.
				GetPdmsTask pdmsTask = new GetPdmsTask (iXmppClient_);
				pdmsTask.GetPdms(getGameServer ());
				pdmsTask.OnGetPdmsSuccess += this.GetPdmsSuccess;
				pdmsTask.OnGetPdmsError += this.GetPdmsError;
				pdmsTask.Timeout += OnPingmeBackFailed;
				pdmsTask.Start();
				break;
        }
    }

	/// <summary>
	/// Relays Facebook post requests from the listener task to SendFacebookPost subscribers, with
	/// this instance as sender.
	/// </summary>
	private void OnFbPostRequestReceived(System.Object sender, libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string> e)
	{
		if(SendFacebookPost != null)
		{
			SendFacebookPost(this, e);
		}
	}

	private void ActiveTableRetrieveError(System.Object sender, TalkEventArgs.GenericEventArgs1<string> e)
	{
		FireActiveTableRetrieveErrorEvent (e);
	}
	
	private void ActiveTableRetrieved (object sender, TalkEventArgs.GenericEventArgs1<Jid> e)
	{
		FireActiveTableRetrieveSuccessEvent (e);
	}
	
	private void RejoinTableError (object sender, TalkEventArgs.GenericEventArgs3<Jid, bool, string> e)
	{
		FireRejoinTableErrorEvent (e);
	}
	
	private void RejoinTableSuccess (object sender, TalkEventArgs.GenericEventArgs2<Jid, bool> e)
	{
		FireRejoinTableSuccessEvent (e);
	}
	
	private void PromotionalGamesSuccess (object sender, TalkEventArgs.GenericEventArgs1<List<PromotionalGame>> e)
	{
		FirePromotionalGameSuccessEvent (e);
	}
	
	private void PromotionalGamesError (object sender, TalkEventArgs.GenericEventArgs1<string> e)
	{
		FirePromotionalGameErrorEvent (e);
	}

	private void GetPdmsSuccess (object sender, TalkEventArgs.GenericEventArgs1<List<string>> e)
	{
		FireGetPdmsSuccessEvent (e);
	}

	private void GetPdmsError (object sender, TalkEventArgs.GenericEventArgs1<string> e)
	{
		FireGetPdmsErrorEvent (e);
	}
	
	/// <summary>
	/// The payment result is raised inline here with the same copy-then-check pattern, without a
	/// separate Fire method.
	/// </summary>
	private void PaymentReceiptSuccess (object sender, TalkEventArgs.GenericEventArgs1<string> e)
	{
		EventHandler<TalkEventArgs.GenericEventArgs1<string>> handler = OnPaymentReceiptSuccess;
		if (handler != null) {
			handler (this, e);
		}
	}
	private void PaymentReceiptError (object sender, TalkEventArgs.GenericEventArgs3<string, string, string> e)
	{
		EventHandler<TalkEventArgs.GenericEventArgs3<string,string, string>> handler = OnPaymentReceiptError;
		if (handler != null) {
			handler (this, e);
		}
	}
    
	void OnDeviceTokenError(object sender, EventArgs e)
	{
	}
	
	void OnDeviceTokenSuccess(object sender, EventArgs e)
	{
	}

	void OnFriendsList(object sender, TalkEventArgs.GenericEventArgs2<List<FriendInfo>, Boolean> e)
	{
		SignalFriendsList (e);
	}
	
	private void vtask_VCardUpdated(object sender, FriendVCardEventArgs e)
	{
		SignalVCardUpdated(e);
	}

    private void vtask_VCardError(object sender, FriendVCardEventArgs e)
    {
        SignalVCardError(e);
    }
	
    /// <summary>
    /// Raw outgoing stream bytes with their length go to DebugLog; the input handler below does the
    /// same for received bytes.
    /// </summary>
    private void iXmppClient_LogOutput(object sender, libjingleCSharp.Source.talk_base.TalkEventArgs.LogEventArgs e)
    {
        DebugLog.Output(e.bytes, e.size);
    }

    private void iXmppClient_LogInput(object sender, libjingleCSharp.Source.talk_base.TalkEventArgs.LogEventArgs e)
    {
        DebugLog.Input(e.bytes, e.size);
    }
	
	/// <summary>
	/// Shared timeout handler for the table and payment tasks; it feeds the same retry path as a
	/// failed ping.
	/// </summary>
	protected void onTimeout(object sender, EventArgs e)
	{
		OnPingmeBackFailed(sender, e); //trigger a server recycle
	}

    private void OnVCardSet(object sender, TalkEventArgs.GenericEventArgs1<VCardInfoStrt> e)
	{
        SignalOnVCardSet(e);
	}

	/// <summary>
	/// Ignored once the state is already CLOSED, so several timeouts firing after a disconnect do
	/// not post repeated logouts.
	/// </summary>
	private void OnPingmeBackFailed(object sender, EventArgs e)
    {
        if (this.jabberState_ != XmppState.STATE_CLOSED)
        {
            this.DoLogout(false);	        // Do a retry then
        }
    }
			
	// Handle all state changes in jabber
    private void OnStateChange(object sender, libjingleCSharp.Source.talk_base.TalkEventArgs.TypedEventArgs<XmppState> e)
    {
        // The previous state is kept so the CLOSED case can tell whether the stream had ever
        // opened and can ignore a repeated CLOSED.
        XmppState state = e.data;
        XmppState prev = this.jabberState_;
        this.jabberState_ = state;

        switch (state)
        {
            // Arms a 15-second watchdog; if STATE_OPENING does not clear it in time,
            // MSG_CONNECTING_TIMER triggers a retry logout.
            case XmppState.STATE_START:
                this.jabberStateString_ = "Connecting...";

                if (this.iMainThread_ != null)
                {
                    this.iMainThread_.PostDelayed(15000, this, (Int32)JabberMessageType.MSG_CONNECTING_TIMER);
                }
                this.SignalStateChange(EventArgs.Empty);
                break;
            case XmppState.STATE_OPENING:
                if (this.iMainThread_ != null)
                {
                    this.iMainThread_.Clear(this, (Int32)JabberMessageType.MSG_CONNECTING_TIMER);
                }

                // During registration the login watchdog and engine poll are not armed, so only
                // the connect timer, now cleared, guarded this stage.
                if (this.registerNew_)
                {
					this.jabberStateString_ = "Waiting For Credentials";
                }
                else
                {
                    this.jabberStateString_ = "Logging In...";
                    if (this.iMainThread_ != null)
                    {
                        this.iMainThread_.PostDelayed(30000, this, (Int32)JabberMessageType.MSG_LOGGINGIN_TIMER);	// If we dont get anything in 30 seconds restart the engine no matter what
                        this.iMainThread_.PostDelayed(1000, this, (Int32)JabberMessageType.MSG_POLL_ENGINE_TIMER); // Poll the engine every second
                    }
                }
                
                this.SignalStateChange(EventArgs.Empty);
                break;
            // Every watchdog that could still be pending is cleared before listeners and presence
            // start. Listeners, presence and the periodic ping are started anew on every open.
            case XmppState.STATE_OPEN:
                if (this.iMainThread_ != null)
                {
                    this.iMainThread_.Clear(this, (Int32)JabberMessageType.MSG_CONNECTING_TIMER);
                }

                if (this.registerNew_)
                {
					this.jabberStateString_ = "Credentials Recieved..";
                }
                else
                {
                    this.jabberStateString_ = "Logged In...";
                    if (this.iMainThread_ != null)
                    {
                        this.iMainThread_.Clear(this, (Int32)JabberMessageType.MSG_LOGGINGIN_TIMER);
                        this.iMainThread_.Clear(this, (Int32)JabberMessageType.MSG_POLL_ENGINE_TIMER);
                    }
                }
                this.InitListeners();
                this.InitPresence();
				
                // The StateChange event is raised before LoggedIn, so subscribers see the "Logged
                // In..." text before the login event.
                this.actuallogout_ = true;
				this.SignalStateChange(EventArgs.Empty);
				this.SignalLoggedIn(EventArgs.Empty);  
               break;
            case XmppState.STATE_CLOSED:
                {
					// A second CLOSED notification returns early, so LoggedOut is raised only once
					// per disconnect.
					if (prev == XmppState.STATE_CLOSED)
					{
						return;
					}
					
				
                    // All three delayed timers are cleared so none of them fires a logout on a
                    // connection that is already closed.
                    if (this.iMainThread_ != null)
                    {
                        this.iMainThread_.Clear(this, (Int32)JabberMessageType.MSG_CONNECTING_TIMER);
                        this.iMainThread_.Clear(this, (Int32)JabberMessageType.MSG_LOGGINGIN_TIMER);
                        this.iMainThread_.Clear(this, (Int32)JabberMessageType.MSG_POLL_ENGINE_TIMER);
                    }
					
					// serr starts at its default value; the client fills it through the ref
					// argument, and its integer value is reported as merr.
					System.Net.Sockets.SocketError serr = new System.Net.Sockets.SocketError();
					
					XmppError err = iXmppClient_.GetError(ref serr);
					
					int merr = (Int32)serr;

                   	// The register error strings are refreshed on every close, including ordinary
                   	// logouts, so GetRegisterErrorStrings always reflects the latest close.
                   	this.iXmppClient_.GetRegisterErrorStrings(ref this.register_error_code_, ref this.register_error_type_, ref this.register_error_name_, ref this.register_error_text_);

                    string errorstring = this.strerror(err);
                    this.jabberStateString_ = "Logged Out...";

                    // Presence is marked unavailable locally; nothing is sent, since the stream is
                    // already closed.
                    this.jabberStatus_.Available = false;
					Boolean invalidate = false;
                    // Only a close the caller did not request is examined. The condition treats as
                    // final a session replaced by a new connection, an authorization or TLS
                    // failure, and any stream or version error before the stream ever reached
                    // OPEN.
                    if (this.dologout_ == false)
                    {
						if ((err == XmppError.ERROR_STREAM && string.Compare(errorstring, "Replaced by new connection") == 0) ||
                            err == XmppError.ERROR_UNAUTHORIZED || err == XmppError.ERROR_TLS ||
                            (prev != XmppState.STATE_OPEN && (err == XmppError.ERROR_STREAM || err == XmppError.ERROR_VERSION)))		// No xml from Gateway
                        {
							if ((err == XmppError.ERROR_STREAM && string.Compare(errorstring, "Replaced by new connection") == 0)) 
                            { 
                                // 100 is the code passed on in LoggedOutEventArgs for a session
                                // conflict. For example, a stream error whose text is "Replaced by
                                // new connection" sets merr to 100 instead of the socket error
                                // value.
                                merr = 100; // It was a conflict so we should signal
                            }
                            // these are bad errors so dont retry
                            this.dologout_ = true;

                        }
                        else
                        {
							actuallogout_ = false;		// We are not really logging out, we are just cancelling and will retry after a wait period
							
                            this.jabberStateString_ = this.jabberStateString_ + "(will retry)";

							// The IP used for this attempt is removed from the DNS cache, so the
							// next login tries another cached address or falls back to address_.
							System.Net.IPAddress ip = iSettings_.Server.ip();
							
							TalkSocketAddress.RemoveCachedHost(string.Empty, ip);
							
							// invalidate is reported as true only when this eviction left the
							// cache empty. For example, with one cached IP that just failed, the
							// size drops to 0 and invalidate becomes true.
							if (TalkSocketAddress.DnsCacheSize() < 1)
							{
								invalidate = true;
							}
                        }
                    }

                    // Both events are raised on every first close, final or retryable. LoggedOut
                    // carries the error, the numeric code and the cache-exhaustion flag.
                    this.SignalStateChange(EventArgs.Empty);
                    this.SignalLoggedOut(new TalkEventArgs.LoggedOutEventArgs(err, merr, invalidate));

                    break;
                }
        }
    }

    /// <summary>
    /// Treats a generic task error like a timeout by routing it to the same retry logout.
    /// </summary>
    private void est_Error(object sender, EventArgs e)
    {
        this.OnPingmeBackFailed(sender, e);
    }

    // used to send the initial presence out to the server
    private void OnEndBuddyList(object sender, EventArgs e)
    {
        // Raises EndBuddyList and then resends the current jabberStatus_ presence on the client.
        this.SignalEndBuddyList(EventArgs.Empty);
		        
        PresenceOutTask ptask2 = new PresenceOutTask(iXmppClient_);
        ptask2.Send(jabberStatus_);
        ptask2.Start();
    }

    private void OnRosterError(object sender, EventArgs e)
    {
        this.SignalRosterError(EventArgs.Empty);
    }

    private void OnRosterUpdate(object sender, libjingleCSharp.Source.talk_base.TalkEventArgs.RosterUpdateEventArgs e)
    {
        this.SignalRosterUpdate(e);
    }

    private void OnNormalMessageReceived(object sender, libjingleCSharp.Source.talk_base.TalkEventArgs.NormalMessageEventArgs e)
    {
        this.SignalNormalMessageRecieved(e);
    }

    private void OnMessageReceived(object sender, libjingleCSharp.Source.talk_base.TalkEventArgs.MessageEventArgs e)
    {
        this.SignalMessageRecieved(e);
    }

    private void OnIncomingServerNotification(object sender, libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<AdminMessageStruct> e)
    {
        if (this.IncomingServerNotification != null)
        {
            this.IncomingServerNotification(this, e);
        }
    }

    private void OnStatusUpdate(object sender, libjingleCSharp.Source.talk_base.TalkEventArgs.TypedEventArgs<Status> e)
    {
        this.SignalStatusUpdate(e);
    }

    // Called if someone is trying to add us to their list
    private void DoSubscription(object sender, libjingleCSharp.Source.talk_base.TalkEventArgs.SubscriptionEventArgs e)
    {
        // Sends a subscribe or unsubscribe, chosen by iAdd, to the requester's bare jid, without
        // the resource part.
        PresenceOutTask ptask = new PresenceOutTask(this.iXmppClient_);
        ptask.SendSubscribe(e.jid.BareJid, e.iAdd);
        ptask.Start();
    }

    // Can't do anything with this error.
    private void OnRosterAddError(object sender, libjingleCSharp.Source.talk_base.TalkEventArgs.TypedEventArgs<RosterOutType> e)
    {
        this.SignalRosterAddError(e);
    }

    /// <summary>
    /// Relays gateway errors to the GatewatError event unchanged.
    /// </summary>
    private void OnGatewayError(object sender, libjingleCSharp.Source.talk_base.TalkEventArgs.TypedEventArgs<String> e)
    {
        this.SignalGatewatError(e);
    }

    private void OnDeviceIDError(object sender, EventArgs e)
    {
    }

    private void OnDeviceIDSuccess(object sender, EventArgs e)
    {
    }
	#region licence info event handlers
	private void licenceInfo_OnInfoGetUpdate (string user, string pass)
	{
		if (OnLicenceInfoGetUpdate != null)
		{
		}
	}
	
	private void licenceInfo_OnInfoExpired (string user, string error, string licenceType)
	{
		if (OnLicenceInfoExpired != null)
		{
		}
	}
	
	private void licenceInfo_OnInfoError (string error, string errorString)
	{
		if (OnLicenceInfoError != null)
		{
		}
	}
	
	private void licenceInfo_OnInfoSetUpdate (string lic, string exp, string ver, string userId, bool upgrade)
	{
		if (OnLicenceInfoSetUpdate != null)
		{
		}
	}
	#endregion
}
}
