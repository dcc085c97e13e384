/*
 * Fetches a contact's vCard, or publishes the user's own vCard with its nickname, over XMPP IQ and
 * reports the outcome through events. The caller first calls SendGet or SendSet while the task is
 * in its initial state. Either one stores the stanza and a fresh id_, and ProcessStart sends that
 * stanza and moves to the response state. HandleStanza queues replies whose id matches id_, and
 * ProcessResponse takes one of them. It raises VCardSetOk for a successful set or VCardError for a
 * reply that is not a result. A timeout after 30 seconds also raises VCardError, while a
 * successful get ends the task without raising any event here.
 */
using System;
using System.Linq;
using System.Text;
using libjingle.Source.talk_base;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;

namespace libjingleCSharp.Source.engine
{
    public class VCardTask : XmppTask
    {
        /// <summary>
        /// This counter is static, so it is shared by every VCardTask; ids keep rising across
        /// instances, for example vcard0 and then vcard1.
        /// </summary>
        static int m_nextId = 0;
        XmlElement stanza_;
        Jid m_jid;
        String id_;
        bool set_;
        bool mine_;
        string file_name_;

        public VCardTask(Task parent, bool mine)
            :
            base(parent, HandlerLevel.HL_SINGLE)
        {
            // When these 30 seconds pass without a response, OnTimeout runs.
            this.set_timeout_seconds(30);
            this.mine_ = mine;
        }



        public XmppReturnStatus SendGet(Jid to, string file_name)
        {
            // These fields are set before the state check, so they change even when the call
            // returns BADSTATE; m_jid is later carried in the error event args.
            m_jid = to;
            set_ = false;
            file_name_ = file_name;

            if (GetState() != TaskState.STATE_INIT)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;

            id_ = NextId();
            // The request goes to the bare JID, so a resource such as "a@b/res" is reduced to
            // "a@b".
            Jid orig = new Jid(to.BareJid.Str());
            XmlElement iqStanza = MakeIq("get", orig, id_);

            var pVCard = new XmlElement(XmppConstants.QN_VCARD, true);

            iqStanza.AddElement(pVCard);
            stanza_ = iqStanza;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        public XmppReturnStatus SendSet(VCardInfoStrt pVCardInfo)
        {
            set_ = true;

            if (GetState() != TaskState.STATE_INIT)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;

            id_ = NextId();
            Jid orig = new Jid(XmlConstants.STR_EMPTY);
            XmlElement iqStanza = MakeIq("set", orig, id_);

            XmlElement vCard = new XmlElement(XmppConstants.QN_VCARD, true);
            // Only the nickname is written; when it is null or empty, an empty vCard element is
            // sent.
            if (string.IsNullOrEmpty(pVCardInfo.m_nick) == false)
            {
                // nickname
                var pNickName = new XmlElement(XmppConstants.QN_VCARD_NICKNAME, false);
                pNickName.AddText(pVCardInfo.m_nick);
                vCard.AddElement(pNickName);
            }

            iqStanza.AddElement(vCard);
            stanza_ = iqStanza;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        protected override TaskState ProcessStart()
        {
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
                return TaskState.STATE_ERROR;

            // Entering the response state makes ProcessResponse run next.
            return TaskState.STATE_RESPONSE;
        }

        protected override TaskState ProcessResponse()
        {
            XmlElement stanza = NextStanza();
            // The task stays blocked until HandleStanza has queued a matching reply.
            if (stanza == null)
                return TaskState.STATE_BLOCKED;

            string from = stanza.Attr(XmppConstants.QN_FROM);

            // The reply must have a type attribute equal to "result"; a missing type or any other
            // type, such as "error", goes to the error branch.
            if (stanza.HasAttr(XmppConstants.QN_TYPE)
                && (stanza.Attr(XmppConstants.QN_TYPE) == XmppConstants.STR_RESULT))
            {
                if (set_)
                {
                    SignalVCardSetOk(EventArgs.Empty);
                }
            }
            else
            {
                SignalError(new Source.talk_base.TalkEventArgs.VCardErrorEventArgs(m_jid, set_));
            }

            // Exactly one reply is handled before the task finishes, whatever the outcome.
            return TaskState.STATE_DONE;
        }

        public override bool HandleStanza(XmlElement stanza)
        {

            Jid jid = new Jid(XmlConstants.STR_EMPTY);
            // A stanza whose id is not id_ makes this return false, leaving that stanza unclaimed
            // by this task.
            if (!this.MatchResponseIqFromArbitrary(stanza, jid, id_))
            {
                return false;
            }

            this.QueueStanza(stanza);
            return true;
        }

        protected override TaskState OnTimeout()
        {
            SignalError(new Source.talk_base.TalkEventArgs.VCardErrorEventArgs(m_jid, set_));
            return TaskState.STATE_DONE;
        }

        public string NextId()
        {
            StringBuilder strBuilder = new StringBuilder("vcard");
            // The post-increment uses the current value first, so a counter at 0 yields "vcard0"
            // and leaves the counter at 1.
            strBuilder.Append(m_nextId++);
            return strBuilder.ToString();
        }

        #region events
        public event EventHandler<Source.talk_base.TalkEventArgs.BuddyVCardUpdatedEventArgs> BuddyVCardUpdated;
        public event EventHandler VCardSetOk;
        public event EventHandler<Source.talk_base.TalkEventArgs.VCardErrorEventArgs> VCardError;
        #endregion

        #region Signal Functions

        /// <summary>
        /// Each Signal method raises its event only when a handler is attached, which avoids
        /// invoking a null delegate.
        /// </summary>
        protected virtual void SignalBuddyVCardUpdated(Source.talk_base.TalkEventArgs.BuddyVCardUpdatedEventArgs e)
        {
            if (BuddyVCardUpdated != null)
            {
                BuddyVCardUpdated(this, e);
            }
        }

        protected virtual void SignalVCardSetOk(EventArgs e)
        {
            if (VCardSetOk != null)
            {
                VCardSetOk(this, e);
            }
        }

        protected virtual void SignalError(Source.talk_base.TalkEventArgs.VCardErrorEventArgs e)
        {
            if (VCardError != null)
            {
                VCardError(this, e);
            }
        }
        #endregion
    }
}
