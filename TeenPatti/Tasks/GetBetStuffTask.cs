/*
 * Fetches betting settings from a game server with one XMPP IQ "get" and publishes them as a
 * BetStuffStruct. requestBetStuff stores the request while the task is still in its initial state.
 * ProcessStart sends it and ProcessResponse blocks until a reply is queued. HandleStanza matches
 * the reply by id and parses it immediately in Signal, which reads flags, a count and two URLs
 * from a bet_data element and raises the success or error event.
 */
using System;
using System.Linq;
using System.Text;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;

using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

using libjingleCSharp.Interfaces.XMLLite;

using TeenPatti.Structs;

namespace TeenPatti.Tasks
{
    public class GetBetStuffTask : XmppTask{

        /// <summary>
        /// Runs under the given parent with a 30-second timeout. On expiry OnTimeout marks the task
        /// done and neither event fires.
        /// </summary>
        public GetBetStuffTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE) { set_timeout_seconds(30); }
        private static readonly string NS_GET_BET_STUFF = "bet:iq:getbetstuff";
        private static readonly QName QN_GET_BET_STUFF_QUERY = new QName(true, NS_GET_BET_STUFF, "query");
        private static readonly QName QN_GET_BET_STUFF_ERROR = new QName(true, NS_GET_BET_STUFF, "error");
        /// <summary>
        /// Elements under bet_data that the parser reads: show_icon_on_lobby, show_icon_on_game,
        /// no_notification, upcoming_match_url and bet_history, all in this namespace.
        /// </summary>
        private static readonly QName QN_GET_BET_STUFF_BET_DATA = new QName(true, NS_GET_BET_STUFF, "bet_data");
        private static readonly QName QN_GET_BET_STUFF_SHOW_ICON_ON_LOBBY = new QName(true, NS_GET_BET_STUFF, "show_icon_on_lobby");
        private static readonly QName QN_GET_BET_STUFF_SHOW_ICON_ON_GAME = new QName(true, NS_GET_BET_STUFF, "show_icon_on_game");
        private static readonly QName QN_GET_BET_STUFF_NO_NOTIFICATION = new QName(true, NS_GET_BET_STUFF, "no_notification");
        private static readonly QName QN_GET_BET_STUFF_UPCOMING_MATCHES_URL = new QName(true, NS_GET_BET_STUFF, "upcoming_match_url");
        private static readonly QName QN_GET_BET_STUFF_BETTING_HISTORY_URL = new QName(true, NS_GET_BET_STUFF, "bet_history");
        
        private XmlElement stanza_ ;
        private string id_;
        /// <summary>
        /// Shared by all instances so each request id is distinct, e.g. "GetBetStuffTask0", then
        /// "GetBetStuffTask1".
        /// </summary>
        private static int next_id = 0;

        public event EventHandler<GenericEventArgs1<BetStuffStruct>> OnGetBetStuffSuccess;
        public event EventHandler<GenericEventArgs1<string>> OnGetBetStuffError;

        override protected Task.TaskState OnTimeout(){
            return Task.TaskState.STATE_DONE;
        }

        /// <summary>
        /// Must be called before the task starts; in any other state it returns
        /// XMPP_RETURN_BADSTATE and builds nothing.
        /// </summary>
        public XmppReturnStatus requestBetStuff(Jid jidGameServer)
        {


            if (GetState() != Task.TaskState.STATE_INIT) {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }
            id_ = NextId();
            XmlElement iq = MakeIq("get",jidGameServer, id_);
            XmlElement get_bet_stuff_query_stanza = new XmlElement(QN_GET_BET_STUFF_QUERY, true);


            iq.AddElement(get_bet_stuff_query_stanza);
            stanza_ = iq;
            return XmppReturnStatus.XMPP_RETURN_OK;

        }
        protected string NextId()
        {
            StringBuilder sb = new StringBuilder("GetBetStuffTask");
            sb.Append(next_id++);
            return sb.ToString();
        }

        override protected Task.TaskState ProcessStart()
        {

            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
                return Task.TaskState.STATE_ERROR;
            return Task.TaskState.STATE_RESPONSE;
        }

        override protected Task.TaskState ProcessResponse()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null) {
                return Task.TaskState.STATE_BLOCKED;
            }

            return Task.TaskState.STATE_DONE;
        }

        override public bool HandleStanza(XmlElement stanza)
        {
            Jid f = XmppConstants.JID_EMPTY;
            // The sender is not checked; only a response IQ carrying id_ is claimed.
            if (!MatchResponseIqFromArbitrary(stanza, f, id_))
                return false;
            this.QueueStanza(stanza);
            // Parsing and event dispatch happen here, before ProcessResponse dequeues the same
            // stanza.
            Signal(stanza);
            return true;
        }

        private void Signal(XmlElement stanza)
        {
            // Any reply type except the result type is reported as an error. The text comes from
            // the bet-namespace error child, or is empty if that child is absent.
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                string error = string.Empty;
                if (stanza.FirstNamed(QN_GET_BET_STUFF_ERROR) != null)
                    error = stanza.FirstNamed(QN_GET_BET_STUFF_ERROR).BodyText();
                fireGetBetStuffError(error);
            }
            else if(stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                XmlElement query = stanza.FirstNamed(QN_GET_BET_STUFF_QUERY);

                // A result without a query element raises no event.
                if (query != null)
                {
                    var betstuff = new BetStuffStruct();
                    XmlElement betdata = query.FirstNamed(QN_GET_BET_STUFF_BET_DATA);
                    // Without bet_data, success still fires with the struct's default values.
                    if (betdata != null)
                    	{
	                        XmlElement showIconLobby = betdata.FirstNamed(QN_GET_BET_STUFF_SHOW_ICON_ON_LOBBY);
	                        // Only the exact text "true" sets a flag, so "True" or "1" leaves it
	                        // at its default.
	                        if (showIconLobby != null && showIconLobby.BodyText().Equals("true"))
	                            betstuff.m_showIconOnLobby = true;
	                        XmlElement showIconGame = betdata.FirstNamed(QN_GET_BET_STUFF_SHOW_ICON_ON_GAME);
	                        if (showIconGame != null &&showIconGame.BodyText().Equals("true"))
	                            betstuff.m_showIconOnGame = true;
	                        XmlElement noNotification = betdata.FirstNamed(QN_GET_BET_STUFF_NO_NOTIFICATION);
	                        if (noNotification != null)
	                            betstuff.m_noNotification = Convert.ToInt32(noNotification.BodyText());
	                        XmlElement upcomingMatches = betdata.FirstNamed(QN_GET_BET_STUFF_UPCOMING_MATCHES_URL);
	                        if (upcomingMatches != null)
	                            betstuff.m_upcomingMatchesUrl = upcomingMatches.BodyText();
	                        XmlElement bettingHistory = betdata.FirstNamed(QN_GET_BET_STUFF_BETTING_HISTORY_URL);
	                        if (bettingHistory != null)
	                            betstuff.m_betHistoryUrl = bettingHistory.BodyText();
                   		 }

                    fireGetBetStuffSuccess(betstuff);
                }
            }
        }

        private void fireGetBetStuffSuccess(BetStuffStruct bss)
        {
            // The local copy keeps an unsubscribe between the check and the call from causing a
            // null invocation.
            EventHandler<GenericEventArgs1<BetStuffStruct>> h = OnGetBetStuffSuccess;
            if (h != null)
                h(this, new GenericEventArgs1<BetStuffStruct>(bss));
        }

        private void fireGetBetStuffError(string error)
        {
            EventHandler<GenericEventArgs1<string>> ge = OnGetBetStuffError;
            if (ge != null)
                ge(this, new GenericEventArgs1<string>(error));

        }

    }
}
