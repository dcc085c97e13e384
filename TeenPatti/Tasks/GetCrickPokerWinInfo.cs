/*
 * Reports a finished cricket poker round to the server and reads back the win amounts.
 * GetCrickPokerWin builds an iq "set" whose query holds the won pay-table index and the quit flag,
 * and ProcessStart sends it. The reply matching the stored id is queued for ProcessResponse and
 * parsed at once. Parsing fills a new CricketWinStruct from "index", "base_value", "win_amount"
 * and "quit" and raises the success event. An error reply or a timeout raises the error event
 * instead.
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
    public class GetCrickPokerWinInfo : XmppTask
    {
        #region Private Variables
        protected static readonly string NS_MELVIZO_CRICKET_WIN_INFO_ = "game:iq:cricpokerwin";
        protected static readonly QName QN_MELVIZO_CRICKET_WIN_INFO_QUERY = new QName(true, NS_MELVIZO_CRICKET_WIN_INFO_, "query");

        protected static readonly QName QN_MELVIZO_CRICKET_WIN_INFO_ERROR = new QName(true, NS_MELVIZO_CRICKET_WIN_INFO_, "error");
        protected static readonly QName QN_MELVIZO_CRICKET_WIN_INFO_CARD_INDEX = new QName(true, NS_MELVIZO_CRICKET_WIN_INFO_, "card_str");
        protected static readonly QName QN_MELVIZO_CRICKET_WIN_INFO_BALL_PLAYED = new QName(true, NS_MELVIZO_CRICKET_WIN_INFO_, "balls");
        protected static readonly QName QN_MELVIZO_CRICKET_WIN_INFO_WICKETS = new QName(true, NS_MELVIZO_CRICKET_WIN_INFO_, "wickets");
        protected static readonly QName QN_MELVIZO_CRICKET_WIN_INFO_BASE_AMOUNT = new QName(true, NS_MELVIZO_CRICKET_WIN_INFO_, "base_value");
        protected static readonly QName QN_MELVIZO_CRICKET_WIN_INFO_AMOUNT = new QName(true, NS_MELVIZO_CRICKET_WIN_INFO_, "win_amount");
        protected static readonly QName QN_MELVIZO_CRICKET_WIN_INFO_QUIT = new QName(true, NS_MELVIZO_CRICKET_WIN_INFO_, "quit");
        protected static readonly QName QN_MELVIZO_CRICKET_WIN_INFO_FIVE_CARDS_NOT_OPEN = new QName(true, NS_MELVIZO_CRICKET_WIN_INFO_, "five_cards");
        protected static readonly QName QN_MELVIZO_CRICKET_GAME_INFO_TIME_FREE_GAME = new QName(true, NS_MELVIZO_CRICKET_WIN_INFO_, "free_game_time");
        protected static readonly QName QN_MELVIZO_CRICKET_WIN_INFO_PAYTABLE_ID = new QName(true, NS_MELVIZO_CRICKET_WIN_INFO_, "index");

        /// <summary>
        /// This counter is separate from the game-info task's counter; ids run
        /// "GetCrickPokerGameWin0", "GetCrickPokerGameWin1", and so on.
        /// </summary>
        protected static int next_id = 0;

        private string id_;
        XmlElement stanza_;

        #endregion

        #region Event
        public event EventHandler<GenericEventArgs1<CricketWinStruct>> OnGetCrickPokerGameWinSuccess;
        public event EventHandler<GenericEventArgs1<string>> OnGetCrickPokerGameWinError;
        #endregion

        #region Methods
        /// <summary>
        /// Same single-handler setup and 30-second timeout as the game-info request.
        /// </summary>
        public GetCrickPokerWinInfo(Task parent)
            : base(parent, HandlerLevel.HL_SINGLE)
        {
            set_timeout_seconds(30);
        }

        public override void Destructor()
        {
            base.Destructor();
            OnGetCrickPokerGameWinSuccess = null;
            OnGetCrickPokerGameWinError = null;
        }

        protected override Task.TaskState OnTimeout()
        {
            FireGetCrickPokerWinError("Task timeout, try after some time.");
            return base.OnTimeout();
        }

        /// <summary>
        /// Must be called while the task is in STATE_INIT. For example, payTableIndexWon 3 and
        /// isQuit false produce a query of index "3" and quit "False".
        /// </summary>
        public XmppReturnStatus GetCrickPokerWin(Jid server, CricketWinStruct cricketWinStruct)
        {
            if (GetState() != Task.TaskState.STATE_INIT)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            id_ = NextId();
            XmlElement iq = MakeIq(XmppConstants.STR_SET, server, id_);
            XmlElement query = new XmlElement(QN_MELVIZO_CRICKET_WIN_INFO_QUERY, true);
            XmlElement index = new XmlElement(QN_MELVIZO_CRICKET_WIN_INFO_PAYTABLE_ID);
            index.SetBodyText(cricketWinStruct.payTableIndexWon.ToString());
            query.AddElement(index);
            XmlElement quit = new XmlElement(QN_MELVIZO_CRICKET_WIN_INFO_QUIT);
            // bool.ToString writes "True" or "False"; bool.TryParse ignores case, so the same text
            // reads back correctly from the reply.
            quit.SetBodyText(cricketWinStruct.isQuit.ToString());
            query.AddElement(quit);
            iq.AddElement(query);
            stanza_ = iq;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        public string NextId()
        {
            StringBuilder sb = new StringBuilder("GetCrickPokerGameWin");
            sb.Append(next_id++);
            return sb.ToString();
        }

        protected override Task.TaskState ProcessStart()
        {
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
                return Task.TaskState.STATE_ERROR;
            return Task.TaskState.STATE_RESPONSE;
        }

        /// <summary>
        /// The reply was already handled in HandleStanza; this only finishes the task once it is
        /// queued.
        /// </summary>
        protected override Task.TaskState ProcessResponse()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
                return Task.TaskState.STATE_BLOCKED;
            return Task.TaskState.STATE_DONE;
        }

        public override bool HandleStanza(XmlElement stanza)
        {
            Jid from = XmppConstants.JID_EMPTY;
            // Only the reply whose id equals id_ is taken; any other stanza returns false.
            if (!MatchResponseIqFromArbitrary(stanza, from, id_))
                return false;

            QueueStanza(stanza);

            ParseResponse(stanza);
            return true;
        }

        protected void ParseResponse(XmlElement stanza)
        {
            // A non-"result" type uses the server's "error" text, or a fixed message when there is
            // none.
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                string error_string = "";
                XmlElement error = stanza.FirstNamed(QN_MELVIZO_CRICKET_WIN_INFO_ERROR);
                if (error != null)
                    error_string = error.BodyText();
                else
                    error_string = "Error occured while sending cricket result";
                FireGetCrickPokerWinError(error_string);
            }
            else
            {
                XmlElement result = stanza.FirstNamed(QN_MELVIZO_CRICKET_WIN_INFO_QUERY);
                // A new struct, not the one that was sent; fields missing from the reply stay as
                // constructed, and bad text parses to 0 or false.
                CricketWinStruct winInfo = new CricketWinStruct();
                if (result != null)
                {
                    XmlElement index = result.FirstNamed(QN_MELVIZO_CRICKET_WIN_INFO_PAYTABLE_ID);
                    if (index != null)
                        int.TryParse(index.BodyText(), out winInfo.payTableIndexWon);

                    XmlElement base_amount = result.FirstNamed(QN_MELVIZO_CRICKET_WIN_INFO_BASE_AMOUNT);
                    if (base_amount != null)
                        long.TryParse(base_amount.BodyText(), out winInfo.baseAmountWon);

                    XmlElement amount = result.FirstNamed(QN_MELVIZO_CRICKET_WIN_INFO_AMOUNT);
                    if (amount != null)
                        long.TryParse(amount.BodyText(), out winInfo.amountWon);

                    XmlElement quit = result.FirstNamed(QN_MELVIZO_CRICKET_WIN_INFO_QUIT);
                    if (quit != null)
                        bool.TryParse(quit.BodyText(), out winInfo.isQuit);
                }
                // Fires even when the reply has no query child.
                FireGetCrickPokerPlaySuccess(winInfo);
            }
        }

        protected virtual void FireGetCrickPokerPlaySuccess(CricketWinStruct crickInfo)
        {
            var eh = OnGetCrickPokerGameWinSuccess;
            if (eh != null)
                eh(this, new GenericEventArgs1<CricketWinStruct>(crickInfo));
        }

        /// <summary>
        /// Reached from both error replies and OnTimeout.
        /// </summary>
        protected virtual void FireGetCrickPokerWinError(String error)
        {
            var eh = OnGetCrickPokerGameWinError;
            if (eh != null)
                eh(this, new GenericEventArgs1<string>(error));
        }
        #endregion
    }
}
