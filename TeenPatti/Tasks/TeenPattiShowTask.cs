/*
 * TeenPattiShowTask makes one show request and then ends. Show must be called while the task is
 * still in STATE_INIT; it builds an iq set addressed to the table, gives it a unique id, and
 * stores it along with the bet. When the task runs, ProcessStart sends that stanza and moves to
 * waiting for a response. HandleStanza accepts the iq response that carries the same id, from any
 * sender, and parses it straight away into OnShowSuccess or OnShowError. ProcessResponse then
 * finishes the task. A 30-second timeout limits how long it waits.
 */
using System;
using System.Linq;

using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

namespace TeenPatti.Tasks
{
    /// <summary>
    /// Sends a show request for a table to the server
    /// </summary>
    public class TeenPattiShowTask : XmppTask
    {

        /// <summary>
        /// The request query and its error child are both qualified with this namespace.
        /// </summary>
        protected static readonly string NS_MELVIZO_SHOW_SET = "teenpatti:iq:show";
        protected static readonly QName QN_MELVIZO_SHOW_QUERY = new QName(true, NS_MELVIZO_SHOW_SET, "query");
        protected static readonly QName QN_MELVIZO_SHOW_ERROR = new QName(true,NS_MELVIZO_SHOW_SET,"error");
        /// <summary>
        /// id_ is the iq id of the stored request and is used to recognise its response.
        /// </summary>
        string id_;
        XmlElement stanza_;
        /// <summary>
        /// The bet is not placed in the request; it is kept only so the success and error events
        /// can report it back.
        /// </summary>
        string bet_;
        /// <summary>
        /// The counter is static, so ids stay unique across every instance in the process.
        /// </summary>
        protected static int next_id = 0;

        public TeenPattiShowTask(Task parent)
            : base(parent, HandlerLevel.HL_SINGLE)
        {
            // If no matching response arrives within 30 seconds, OnTimeout runs.
            set_timeout_seconds(30);
        }

        public event EventHandler<GenericEventArgs2<string, string>> OnShowSuccess;
        public event EventHandler<GenericEventArgs3<string, string, string>> OnShowError;


        /// <summary>
        /// Clearing both events drops the subscribers' references when the task is destroyed.
        /// </summary>
        public override void Destructor()
        {
            base.Destructor();
            OnShowSuccess = null;
            OnShowError = null;
        }

        protected override Task.TaskState OnTimeout()
        {
            return base.OnTimeout();
        }

        public XmppReturnStatus Show(string tableId, string bet)
        {
            // Once the task has started, the request can no longer be changed, so any later call
            // returns BADSTATE and builds nothing.
            if (this.GetState() != TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }
            this.bet_ = bet;
            id_ = NextId();
            // The request is addressed to the table JID and carries id_ so that HandleStanza can
            // match the reply.
            XmlElement iq = MakeIq("set", new Jid(tableId), id_);
            XmlElement iqBody = new XmlElement(QN_MELVIZO_SHOW_QUERY, true);
            iq.AddElement(iqBody);
            stanza_ = iq;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }
        protected virtual string NextId()
        {
            // Ids run TeenPattiShowTask0, TeenPattiShowTask1 and so on, with the counter
            // increasing after each use.
            return "TeenPattiShowTask" + next_id++;
        }
        protected override Task.TaskState ProcessStart()
        {
            // If sending fails, the task goes to the error state and never waits for a reply.
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return TaskState.STATE_ERROR;
            }

            return TaskState.STATE_RESPONSE;
        }

        /// <summary>
        /// The response was already parsed in HandleStanza; this only takes it off the queue and
        /// completes the task.
        /// </summary>
        protected override Task.TaskState ProcessResponse()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
                return TaskState.STATE_BLOCKED;

            return TaskState.STATE_DONE;

        }

        public override bool HandleStanza(XmlElement stanza)
        {
            // With an empty JID only the id is compared, so a response from any sender with a
            // matching id is accepted.
            Jid jid = XmppConstants.JID_EMPTY;
            if (!MatchResponseIqFromArbitrary(stanza, jid, id_))
            {
                return false;
            }
            // Queuing wakes the task so that ProcessResponse can move it to STATE_DONE.
            QueueStanza(stanza);
            ParseResponse(stanza);
            return true;
        }
        protected virtual void ParseResponse(XmlElement stanza)
        {

            Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            // Any type other than result, such as error, is taken as failure.
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                XmlElement query = stanza.FirstNamed(QN_MELVIZO_SHOW_QUERY);
                // Without a query child neither event is raised, in this branch or in the success
                // branch.
                if (query != null)
                {
                    string tableId;
                    string error = null;
                    tableId = from.BareJid.Str();
                    XmlElement errorE = query.FirstNamed(QN_MELVIZO_SHOW_ERROR);
                    if (errorE != null)
                    {
                        // If the error element is missing, the error text stays null.
                        error = errorE.BodyText();
                    }
                    FireShowError(tableId,bet_, error);
                }
            }
            else
            {
                XmlElement query = stanza.FirstNamed(QN_MELVIZO_SHOW_QUERY);
                if (query != null)
                {
                    string tableId = from.BareJid.Str();
                    FireShowSuccess(tableId, bet_);
                }
            }
        }

        protected virtual void FireShowError(string tableId, string bet, string error)
        {
            var handler = OnShowError;
            if (handler != null)
            {
                handler(this, new GenericEventArgs3<string, string, string>(tableId, bet, error));
            }
        }

        protected virtual void FireShowSuccess(string tableId, string bet)
        {
            var handler = OnShowSuccess;
            if (handler != null)
            {
                handler(this, new GenericEventArgs2<string, string>(tableId, bet));
            }
        }
    }
}
