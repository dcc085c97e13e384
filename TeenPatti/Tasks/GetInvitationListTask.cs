/*
 * Retrieves the list of pending game invitations from a server and reports it either as
 * GameInvitationData objects or as an error message. GetInvitationList prepares an IQ get with an
 * empty query while the task is in its initial state; ProcessStart sends it, and ProcessResponse
 * ends the task after HandleStanza has queued the reply carrying the same id. Parsing runs inside
 * HandleStanza, so both events fire from there, and a 30-second timeout reports an error with an
 * empty message.
 */
using System.Text;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using System.Collections.Generic;
using TeenPatti.Structs;

namespace TeenPatti.Tasks {
    public class GetInvitationListTask : XmppTask {
        protected static readonly string NS_MELVIZO_GET_TEENPATTI_INVITATIONS;

        private static readonly QName QN_MELVIZO_GET_TEENPATTI_INVITATIONS_QUERY;
        private static readonly QName QN_MELVIZO_GET_TEENPATTI_INVITATIONS_INVITATION;
        private static readonly QName QN_MELVIZO_GET_TEENPATTI_INVITATIONS_TABLEID;
        private static readonly QName QN_MELVIZO_GET_TEENPATTI_INVITATIONS_SENDER;
        private static readonly QName QN_MELVIZO_GET_TEENPATTI_INVITATIONS_NAME;
        private static readonly QName QN_MELVIZO_GET_TEENPATTI_INVITATIONS_BOOTVALUE;
        private static readonly QName QN_MELVIZO_GET_TEENPATTI_INVITATIONS_TIME;
        private static readonly QName QN_MELVIZO_GET_TEENPATTI_INVITATIONS_ERROR;

        /// <summary>
        /// Counter shared by every instance, so the first request is GetInvitationListTask0 and the
        /// next is GetInvitationListTask1.
        /// </summary>
        protected static int next_id;

        private string id_;
        /// <summary>
        /// Request built by GetInvitationList and sent by ProcessStart.
        /// </summary>
        private XmlElement stanza_;

        public GetInvitationListTask(Task parent)
            : base(parent, HandlerLevel.HL_SINGLE) {
                set_timeout_seconds(30);
        }

        static GetInvitationListTask() {
            NS_MELVIZO_GET_TEENPATTI_INVITATIONS = "teenpatti:iq:invitations";
            QN_MELVIZO_GET_TEENPATTI_INVITATIONS_QUERY = new QName(true, NS_MELVIZO_GET_TEENPATTI_INVITATIONS, "query");
            QN_MELVIZO_GET_TEENPATTI_INVITATIONS_INVITATION = new QName(true, NS_MELVIZO_GET_TEENPATTI_INVITATIONS, "invitation");
            QN_MELVIZO_GET_TEENPATTI_INVITATIONS_TABLEID = new QName(true, NS_MELVIZO_GET_TEENPATTI_INVITATIONS, "tableid");
            QN_MELVIZO_GET_TEENPATTI_INVITATIONS_SENDER = new QName(true, NS_MELVIZO_GET_TEENPATTI_INVITATIONS, "sender");
            QN_MELVIZO_GET_TEENPATTI_INVITATIONS_NAME = new QName(true, NS_MELVIZO_GET_TEENPATTI_INVITATIONS, "name");
            QN_MELVIZO_GET_TEENPATTI_INVITATIONS_BOOTVALUE = new QName(true, NS_MELVIZO_GET_TEENPATTI_INVITATIONS, "bootvalue");
            QN_MELVIZO_GET_TEENPATTI_INVITATIONS_TIME = new QName(true, NS_MELVIZO_GET_TEENPATTI_INVITATIONS, "time");
            QN_MELVIZO_GET_TEENPATTI_INVITATIONS_ERROR = new QName(true, NS_MELVIZO_GET_TEENPATTI_INVITATIONS, "error");

            next_id = 0;
        }

        #region Events
        // Annouces the success of the getInvitationListTask with the list of invitations
        public event System.EventHandler<GenericEventArgs1<List<GameInvitationData>>> OnGetInvitationListSuccess;

        // Annouces the failure of the getInvitationListTask with an error message
        public event System.EventHandler<GenericEventArgs1<string>> OnGetInvitationListError;
        #endregion

        public override void Destructor() {
            base.Destructor();
            OnGetInvitationListSuccess = null;
            OnGetInvitationListError = null;

        }

        public XmppReturnStatus GetInvitationList(Jid server) {
            // The server argument is not checked here and goes straight to MakeIq.
            if (GetState() != TaskState.STATE_INIT) {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            id_ = NextId();

            var iq = MakeIq(XmppConstants.STR_GET, server, id_);
            var query = new XmlElement(QN_MELVIZO_GET_TEENPATTI_INVITATIONS_QUERY, true);
            iq.AddElement(query);
            stanza_ = iq;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        protected override TaskState OnTimeout() {
            // An empty message marks a timeout and sets it apart from server errors, which carry
            // text or the generic message.
            FireGetInvitationListError(string.Empty);
            return base.OnTimeout();
        }

        private string NextId() {
            var ost = new StringBuilder("GetInvitationListTask");
            ost.Append(next_id++);
            return ost.ToString();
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

        public override bool HandleStanza(XmlElement stanza) {
            // Matching by id alone lets replies from any sender through, while other stanzas are
            // returned unclaimed.
            if (!MatchResponseIqFromArbitrary(stanza, XmppConstants.JID_EMPTY, id_)) {
                return false;
            }

            QueueStanza(stanza);
            ParseResponse(stanza);
            return true;
        }

        protected void ParseResponse(XmlElement stanza) {
            // The reply's sender becomes the origin recorded on every invitation built below.
            var from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT)) {
                string errString;
                // The error element is looked up directly under the iq in the invitations
                // namespace; when it is absent, the fixed generic message is reported instead.
                var error = stanza.FirstNamed(QN_MELVIZO_GET_TEENPATTI_INVITATIONS_ERROR);
                if (error != null)
                    errString = error.BodyText();
                else {
                    // Send a generic error.
                    errString = "Error occured while retrieving invitation list";
                }
                FireGetInvitationListError(errString);
            } else {
                var query = stanza.FirstNamed(QN_MELVIZO_GET_TEENPATTI_INVITATIONS_QUERY);
                // The list starts empty, so a result without a query, or one with no invitation
                // elements, still fires success with zero items.
                var invitationList = new List<GameInvitationData>();
                if (query != null) {
                    var invitation = query.FirstNamed(QN_MELVIZO_GET_TEENPATTI_INVITATIONS_INVITATION);

                    // Invitations are read in document order, and each child is optional; an
                    // absent child leaves that field as the GameInvitationData constructor set it.
                    while (invitation != null) {
                        var invitationData = new GameInvitationData(from);

                        var tableId = invitation.FirstNamed(QN_MELVIZO_GET_TEENPATTI_INVITATIONS_TABLEID);
                        if (tableId != null) {
                            // Table and sender texts are turned into Jid objects, while the name
                            // stays plain text.
                            invitationData.TableId = new Jid(tableId.BodyText());
                        }

                        var sender = invitation.FirstNamed(QN_MELVIZO_GET_TEENPATTI_INVITATIONS_SENDER);
                        if (sender != null) {
                            invitationData.Sender = new Jid(sender.BodyText());
                        }

                        var senderName = invitation.FirstNamed(QN_MELVIZO_GET_TEENPATTI_INVITATIONS_NAME);
                        if (senderName != null) {
                            invitationData.SenderName = senderName.BodyText();
                        }
                        var time = invitation.FirstNamed(QN_MELVIZO_GET_TEENPATTI_INVITATIONS_TIME);
                        if (time != null) {
                            // Convert.ToInt64 turns "42" into 42, but it throws FormatException on
                            // non-numeric or empty text and OverflowException beyond the long
                            // range; such an exception leaves ParseResponse before any event
                            // fires.
                            invitationData.Time = System.Convert.ToInt64(time.BodyText());
                        }
                        var bootValue = invitation.FirstNamed(QN_MELVIZO_GET_TEENPATTI_INVITATIONS_BOOTVALUE);
                        if (bootValue != null) {
                            invitationData.BootValue = System.Convert.ToInt64(bootValue.BodyText());
                        }

                        invitationList.Add(invitationData);
                        invitation = invitation.NextNamed(QN_MELVIZO_GET_TEENPATTI_INVITATIONS_INVITATION);
                    }
                }

                FireGetInvitationListSuccess(invitationList);
            }
        }

        /// <summary>
        /// The method is virtual so subclasses can change how failures are reported, and the
        /// delegate is copied first so an unsubscribe cannot null it between the check and the
        /// call.
        /// </summary>
        protected virtual void FireGetInvitationListError(string str) {
            var invitationListError = OnGetInvitationListError;
            if (invitationListError != null) {
                invitationListError(this, new GenericEventArgs1<string>(str));
            }
        }

        protected virtual void FireGetInvitationListSuccess(List<GameInvitationData> invitationList) {
            var invitationListSuccess = OnGetInvitationListSuccess;
            if (invitationListSuccess != null) {
                invitationListSuccess(this, new GenericEventArgs1<List<GameInvitationData>>(invitationList));
            }
        }
    }
}
