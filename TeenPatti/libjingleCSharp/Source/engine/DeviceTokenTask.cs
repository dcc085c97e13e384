/*
 * Sends a device token to the server in one set iq and reports only whether it worked, through two
 * events that carry no arguments. SendDeviceToken builds the request while the task is in its
 * initial state. ProcessStart sends it, and ProcessResponse reads the matched reply that
 * HandleStanza queued. A 30-second timeout raises the error event and ends the task as done.
 */
using System;
using System.Text;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base;

namespace libjingleCSharp.Source.engine {
    public class DeviceTokenTask : XmppTask {
        private static int nextId = 0;

        public event EventHandler DeviceTokenError;

        public event EventHandler DeviceTokenSuccess;

        public DeviceTokenTask(XmppClient parent)
            : base(parent, HandlerLevel.HL_SINGLE) {
            set_timeout_seconds(30);
        }

        public XmppReturnStatus SendDeviceToken(string token) {
            // A null token or an already-started task returns BADSTATE and builds nothing.
            if (token == null || GetState() != TaskState.STATE_INIT) {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            id_ = NextId();


            // The iq is addressed with the empty JID constant, and its query carries the token
            // plus a fixed OS label.
            XmlElement iq = MakeIq(XmppConstants.STR_SET, XmppConstants.JID_EMPTY, id_);
            XmlElement query = new XmlElement(XmppConstants.QN_DEVICETOKEN_QUERY, true);

            XmlElement tokenQueryElement = new XmlElement(XmppConstants.QN_DEVICETOKEN_TOKEN);
            tokenQueryElement.AddText(token);
            query.AddElement(tokenQueryElement);

            XmlElement osTokenElement = new XmlElement(XmppConstants.QN_DEVICE_OS_TOKEN);
            osTokenElement.AddText("android_gcm");
            query.AddElement(osTokenElement);

            iq.AddElement(query);

            stanza_ = new XmlElement(iq);

            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        public string NextId() {
            // The static counter is shared by all instances, so ids run as the prefix plus 0, then
            // plus 1, and so on.
            StringBuilder sb = new StringBuilder("SetDeviceTokenTask");
            sb.Append(nextId++);
            return sb.ToString();
        }

        protected override TaskState OnTimeout() {
            SignalDeviceTokenError(EventArgs.Empty);
            // Returns STATE_DONE directly instead of calling the base timeout handler, so a
            // timed-out request finishes like a normal one after signalling the error.
            return TaskState.STATE_DONE;
        }

        protected override TaskState ProcessStart() {
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK) {
                return TaskState.STATE_ERROR;
            }

            return TaskState.STATE_RESPONSE;
        }

        protected override TaskState ProcessResponse() {
            XmlElement stanza = NextStanza();
            if (stanza == null) {
                return TaskState.STATE_BLOCKED;
            }

            var from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            // Any reply type other than result signals error, and a result signals success;
            // neither event carries details from the reply.
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT)) {
                SignalDeviceTokenError(EventArgs.Empty);
            } else if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT)) {
                SignalDeviceTokenSuccess(EventArgs.Empty);
            }

            return TaskState.STATE_DONE;
        }

        public override bool HandleStanza(XmlElement stanza)
        {
            Jid arbitraryServer = XmppConstants.JID_EMPTY;

            // Only a stanza matching id_, with the empty JID as expected sender, is queued; others
            // return false.
            if (!MatchResponseIqFromArbitrary(stanza, arbitraryServer,  id_))
            {
                return false;
            }

            QueueStanza(stanza);
            return true;
        }

        //============================================================================
        // Private
        private void SignalDeviceTokenSuccess(EventArgs eventArgs) {
            if (DeviceTokenSuccess != null) {
                DeviceTokenSuccess(this, eventArgs);
            }
        }

        private void SignalDeviceTokenError(EventArgs eventArgs) {
            if (DeviceTokenError != null) {
                DeviceTokenError(this, eventArgs);
            }
        }

        private string id_;
        private XmlElement stanza_;
    }
}
