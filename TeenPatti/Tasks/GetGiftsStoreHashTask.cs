/*
 * Requests a single hash value from a server with an IQ get and reports it through events. A
 * caller builds the request with GetGiftsStoreHash while the task is still in its initial state;
 * ProcessStart then sends the stored stanza, and ProcessResponse finishes once HandleStanza has
 * queued the matching reply. HandleStanza parses that reply straight away, so the success or error
 * event fires from there, and a 30-second timeout fires the error event instead.
 */
using System.Text;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;

namespace TeenPatti.Tasks {
    public class GetGiftsStoreHashTask : XmppTask {
        protected static readonly string NS_GIFTS_STORE_HASH;
        protected static readonly QName QN_GIFTS_STORE_HASH_QUERY;
        protected static readonly QName QN_GIFTS_STORE_HASH_HASH;

        /// <summary>
        /// Shared by every instance, so request ids keep rising across tasks of this type, for
        /// example GetGiftsStoreHashTask0 and then GetGiftsStoreHashTask1.
        /// </summary>
        private static int nextId_;
        /// <summary>
        /// Id of the outgoing request; HandleStanza accepts only replies that carry it.
        /// </summary>
        protected string id_;
        /// <summary>
        /// Request built by GetGiftsStoreHash and sent later by ProcessStart; it stays null until
        /// that call succeeds.
        /// </summary>
        protected XmlElement stanza_;

        public GetGiftsStoreHashTask(Task parent)
            : base(parent, HandlerLevel.HL_SINGLE) {
                set_timeout_seconds(30);
        }

        static GetGiftsStoreHashTask() {
            NS_GIFTS_STORE_HASH = "game:iq:giftshash";
            QN_GIFTS_STORE_HASH_QUERY = new QName(true, NS_GIFTS_STORE_HASH, "query");
            QN_GIFTS_STORE_HASH_HASH = new QName(true, NS_GIFTS_STORE_HASH, "giftshash");
            nextId_ = 0;
        }

        #region Events
        /// <summary>
        /// Annouces the success of the getGiftsHashTask.
        /// </summary>
        public event System.EventHandler<GenericEventArgs1<string>> OnGetGiftsHashSuccess;
        /// <summary>
        /// Annouces the error of the getGiftsHashTask.
        /// </summary>
        public event System.EventHandler OnGetGiftsHashError;
        #endregion

        /// <summary>
        /// Listeners are dropped after the base cleanup, so no event reaches them once the task is
        /// torn down.
        /// </summary>
        public override void Destructor() {
            base.Destructor();
            OnGetGiftsHashSuccess = null;
            OnGetGiftsHashError = null;
        }

        public XmppReturnStatus GetGiftsStoreHash(Jid server) {
            // Only a task that has not started can be prepared, so a running task keeps the
            // request it was first given.
            if (GetState() != TaskState.STATE_INIT) {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            /*
                 * <iq type="get" to="server" id="123">
                 *      <query xmlns="game:iq:giftshash" />
                 * </iq>
            */
            id_ = NextId();
            var iq = MakeIq(XmppConstants.STR_GET, server, id_);
            var query = new XmlElement(QN_GIFTS_STORE_HASH_QUERY, true);
            iq.AddElement(query);
            stanza_ = iq;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        public override bool HandleStanza(XmlElement stanza) {
            // Replies from any sender are accepted as long as the id matches; returning false
            // leaves every other stanza for other handlers.
            if (!MatchResponseIqFromArbitrary(stanza, XmppConstants.JID_EMPTY, id_)) {
                return false;
            }
            // Queuing lets ProcessResponse see the reply and move the task to done, while parsing
            // and event firing happen here.
            QueueStanza(stanza);
            ParseResponse(stanza);
            return true;
        }

        protected override TaskState OnTimeout() {
            fireGetGiftsHashErrorEvent();
            return base.OnTimeout();
        }

        protected override TaskState ProcessStart() {
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK) {
                return TaskState.STATE_ERROR;
            }
            return TaskState.STATE_RESPONSE;
        }

        protected override TaskState ProcessResponse() {
            var stanza = NextStanza();
            if (stanza == null) {
                return TaskState.STATE_BLOCKED;
            }
            return TaskState.STATE_DONE;
        }

        protected string NextId() {
            var ost = new StringBuilder("GetGiftsStoreHashTask");
            ost.Append(nextId_++);
            return ost.ToString();
        }

        protected void ParseResponse(XmlElement stanza) {
            if (stanza == null) {
                return;
            }
            var type = stanza.Attr(XmppConstants.QN_TYPE);
            // A missing type, or any value other than result such as an error reply, fires the
            // error event.
            if (type == null || !type.Equals(XmppConstants.STR_RESULT)) {
                fireGetGiftsHashErrorEvent();
                return;
            }
            var query = stanza.FirstNamed(QN_GIFTS_STORE_HASH_QUERY);
            // A result with no query element, or with an absent or empty hash element, fires
            // neither event, though the task still completes.
            if (query == null) {
                return;
            }
            var giftsHashElem = query.FirstNamed(QN_GIFTS_STORE_HASH_HASH);
            var hash = giftsHashElem == null ? string.Empty : giftsHashElem.BodyText();
            if (!string.IsNullOrEmpty(hash)) {
                fireGetGiftsHashSuccessEvent(hash);
            }
        }

        protected virtual void fireGetGiftsHashSuccessEvent(string giftsHash) {
            // Copying the delegate first means a listener removed between the null check and the
            // call cannot cause a null invocation.
            var evt = OnGetGiftsHashSuccess;
            if (evt != null) {
                evt(this, new GenericEventArgs1<string>(giftsHash));
            }
        }

        protected virtual void fireGetGiftsHashErrorEvent() {
            var evt = OnGetGiftsHashError;
            if (evt != null) {
                evt(this, System.EventArgs.Empty);
            }
        }
    }
}
