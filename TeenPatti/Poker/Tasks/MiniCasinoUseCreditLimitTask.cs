/*
 * Sends one credit-use request as an iq set and reports the outcome through one of two events. A
 * caller first calls useCredit while the task is still in its initial state; that call builds the
 * stanza, keeps it in stanza_ and remembers the requested amount. ProcessStart then sends it.
 * HandleStanza accepts only the reply whose id matches id_, queues it and parses it at once, so
 * the events fire on receipt, and ProcessResponse later just takes the queued reply and ends the
 * task. A reply with a non-empty error child raises OnPlayerUseCreditError, a reply without one
 * raises OnGetUseCreditLimitInfoSuccess, and a reply of type error raises neither.
 */
using System;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Interfaces.XMLLite;
using System.Text;
using Poker.Structs;

namespace Poker.Tasks
{
    public class MiniCasinoUseCreditLimitTask : XmppTask
    {
        public MiniCasinoUseCreditLimitTask(Task parent)
            : base(parent, HandlerLevel.HL_SINGLE)

        {
            set_timeout_seconds(30); //Cancel this task if the server doesn't respond in 30 seconds.
        }

        protected static readonly string NS_MELVIZO_MINI_CASINO_USE_CREDIT_LIMIT = "teenpatti:iq:groupusecredit";

        protected static readonly QName QN_MELVIZO_MINI_CASINO_USE_CREDIT_LIMIT_QUERY = new QName(true, NS_MELVIZO_MINI_CASINO_USE_CREDIT_LIMIT, "query");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USE_CREDIT_LIMIT_PLATFORM = new QName(true, NS_MELVIZO_MINI_CASINO_USE_CREDIT_LIMIT, "platform");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USE_CREDIT_LIMIT_VERSION = new QName(true, NS_MELVIZO_MINI_CASINO_USE_CREDIT_LIMIT, "version");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USE_CREDIT_LIMIT_AMOUNT = new QName(true, NS_MELVIZO_MINI_CASINO_USE_CREDIT_LIMIT, "amount");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USE_CREDIT_LIMIT_ERROR = new QName(true, NS_MELVIZO_MINI_CASINO_USE_CREDIT_LIMIT, "error");

        private XmlElement stanza_;
        private string id_;
        /// <summary>
        /// Static, so ids stay distinct across all instances of this class: the first request gets
        /// "GroupUseCredit0", the next "GroupUseCredit1".
        /// </summary>
        private static int next_id = 0;

        /// <summary>
        /// Holds the amount passed to useCredit; the success event reports this value back, not
        /// anything read from the reply.
        /// </summary>
        private String _usedCreditAmount;

        public event EventHandler<GenericEventArgs1<MiniCasinoUseCreditLimitStruct>> OnGetUseCreditLimitInfoSuccess;
        public event EventHandler<GenericEventArgs1<String>> OnPlayerUseCreditError;

        protected override Task.TaskState ProcessStart()
        {
            // stanza_ is only set by useCredit, so that call must come before the task is started.
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return TaskState.STATE_ERROR;
            }

            return TaskState.STATE_RESPONSE;
        }

        //Generate an id like: "GroupUseCredit42"
        protected string NextId()
        {
            var id = new StringBuilder("GroupUseCredit");
            id.Append(next_id++);
            return id.ToString();
        }

        protected override Task.TaskState OnTimeout()
        {
            //It's taking longer than 30 seconds to get a response from the server.
            return base.OnTimeout();
        }

        protected override Task.TaskState ProcessResponse()
        {
            // Parsing and events already happened in HandleStanza; this step only waits until the
            // matched reply is queued and then finishes.
            XmlElement stanza = this.NextStanza();
            if (stanza == null) //There are no stanza's in the queue, so we haven't received a response yet.
                return TaskState.STATE_BLOCKED;


            return TaskState.STATE_DONE;
        }

        public XmppReturnStatus useCredit(String version, String platform, String playerid, String amount, Jid server)
        {
            // Only a task still in its initial state can be set up, so each instance carries one
            // request; calling this after the task has started returns XMPP_RETURN_BADSTATE.
            if (GetState() != TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }
            id_ = NextId();
            XmlElement stanza = MakeIq("set", new Jid(playerid), id_);
            _usedCreditAmount = amount;
            XmlElement queryElem = new XmlElement(QN_MELVIZO_MINI_CASINO_USE_CREDIT_LIMIT_QUERY, true);

            XmlElement versionelem = new XmlElement(QN_MELVIZO_MINI_CASINO_USE_CREDIT_LIMIT_VERSION);
            XmlElement platformElem = new XmlElement(QN_MELVIZO_MINI_CASINO_USE_CREDIT_LIMIT_PLATFORM);
            XmlElement amountElem = new XmlElement(QN_MELVIZO_MINI_CASINO_USE_CREDIT_LIMIT_AMOUNT);

            versionelem.AddText(version);
            platformElem.AddText(platform);
            amountElem.AddText(amount);

            queryElem.AddElement(versionelem);
            queryElem.AddElement(platformElem);
            queryElem.AddElement(amountElem);
            stanza.AddElement(queryElem);
            stanza_ = stanza;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        public override bool HandleStanza(XmlElement stanza)
        {
            Jid bare = XmppConstants.JID_EMPTY;
            // Stanzas whose id does not equal id_ are refused with false; a match is queued for
            // ProcessResponse and parsed right away.
            if (!MatchResponseIqFromArbitrary(stanza, bare, this.id_))
                return false;

            this.QueueStanza(stanza);
            this.ParseResponse(stanza);

            return true;
        }


        protected void ParseResponse(XmlElement stanza)
        {
            MiniCasinoUseCreditLimitStruct useCreditLimitInfoStruct = new MiniCasinoUseCreditLimitStruct();
            if (stanza != null)
            {

                XmlElement queryElem = stanza.FirstNamed(QN_MELVIZO_MINI_CASINO_USE_CREDIT_LIMIT_QUERY);

                // Nothing is reported for a stanza that is not an iq, lacks the query child, or
                // has type "error", so such a reply ends the task without firing either event.
                if (!stanza.Name().Equals(XmppConstants.QN_IQ) || queryElem == null || "error".Equals(stanza.Attr(XmppConstants.QN_TYPE)))
                    return;

                Jid jid = new Jid(stanza.Attr(XmppConstants.QN_FROM));
                useCreditLimitInfoStruct.m_tableId = jid.BareJid.Str();
                useCreditLimitInfoStruct.m_amount = _usedCreditAmount;

                // The error element is looked up on the iq itself, not inside queryElem. For
                // example, an error body of "limit reached" sends that text to
                // OnPlayerUseCreditError, while an absent or empty error gives the success event
                // with m_tableId set to the sender's bare JID.
                XmlElement useCreditErrorElem = stanza.FirstNamed(QN_MELVIZO_MINI_CASINO_USE_CREDIT_LIMIT_ERROR);
                if (useCreditErrorElem != null)
                {
                    useCreditLimitInfoStruct.m_error = useCreditErrorElem.BodyText();
                }
                if (string.IsNullOrEmpty(useCreditLimitInfoStruct.m_error))
                    FireOnUseCreditLimitInfoReceived(useCreditLimitInfoStruct);
                else
                    FirePlayerUseCreditError(useCreditLimitInfoStruct.m_error);
            }
        }
        protected virtual void FireOnUseCreditLimitInfoReceived(MiniCasinoUseCreditLimitStruct useCreditLimitInfoStruct)
        {
            // The delegate is copied to a local before the null check, so a handler removed
            // between the check and the call cannot cause a null reference. The method is virtual
            // so a subclass can change how the result is delivered.
            EventHandler<GenericEventArgs1<MiniCasinoUseCreditLimitStruct>> evt = OnGetUseCreditLimitInfoSuccess;
            if (evt != null)
                evt(this, new GenericEventArgs1<MiniCasinoUseCreditLimitStruct>(useCreditLimitInfoStruct));
        }
        protected virtual void FirePlayerUseCreditError(String useCreditLimitInfoStruct)
        {
            EventHandler<GenericEventArgs1<String>> evt = OnPlayerUseCreditError;
            if (evt != null)
                evt(this, new GenericEventArgs1<String>(useCreditLimitInfoStruct));
        }
    }
}
