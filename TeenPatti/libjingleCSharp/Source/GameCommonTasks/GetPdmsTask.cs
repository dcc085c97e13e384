using System;
using System.Collections.Generic;
using System.Linq;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.engine;

namespace libjingleCSharp.Source.GameCommonTasks
{
    /// <summary>
    /// Fetches a list of pdm strings from the server with a single iq get.
    /// </summary>
    public class GetPdmsTask : XmppTask
    {

        protected static readonly String NS_MELVIZO_GAME_PDMS;

        protected static readonly QName QN_MELVIZO_GAME_PDMS_QUERY;
        protected static readonly QName QN_MELVIZO_GAME_PDMS_MESSAGE;


        public event EventHandler<GenericEventArgs1<String>> OnGetPdmsError;

        public event EventHandler<GenericEventArgs1<List<String>>> OnGetPdmsSuccess;

        private String id_;

        /// <summary>
        /// Counter shared by all instances, starting at 0.
        /// </summary>
        private static int next_id = 0;



        private XmlElement stanza_;

        public GetPdmsTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE)
        {
            set_timeout_seconds(30);
        }

        static GetPdmsTask()
        {
            NS_MELVIZO_GAME_PDMS = "game:iq:pdm";
            QN_MELVIZO_GAME_PDMS_QUERY = new QName(true, NS_MELVIZO_GAME_PDMS, "query");
            QN_MELVIZO_GAME_PDMS_MESSAGE = new QName(true, NS_MELVIZO_GAME_PDMS, "pdm");
        }


        public XmppReturnStatus GetPdms (Jid server) {

            //Check if sent in wrong state.
            if (GetState() != TaskState.STATE_INIT) {
                // Only STATE_INIT is accepted. After the task has started, the stanza cannot be
                // rebuilt.
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }


            // Get the next id.
            id_ = NextId();

            // Create the message stanza.
            XmlElement stanza = MakeIq(XmppConstants.STR_GET, server, id_);
            XmlElement query = new XmlElement(QN_MELVIZO_GAME_PDMS_QUERY, true);
            stanza.AddElement(query);

            stanza_ = stanza;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        private String NextId()
        {
            // Appends the value read before the increment, so the first id is "GetPdmsTask0", then
            // "GetPdmsTask1".
            return "GetPdmsTask" + next_id++;
        }

        /// <summary>
        /// IQ Response timeout handle.
        /// </summary>
        /// <returns>The timeout.</returns>
        protected override TaskState OnTimeout()
        {
            // A timeout reports a fixed message through OnGetPdmsError.
            String e = "GetPdmsTask Task timeout.";
            FireGetPdmsErrorEvent(e);
            return base.OnTimeout();
        }

        /// <summary>
        /// Handle the start of the iq task.
        /// </summary>
        /// <returns>The start.</returns>
        protected override TaskState ProcessStart()
        {
            // A send failure ends the task in error without raising either event.
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return TaskState.STATE_ERROR;
            }

            return TaskState.STATE_RESPONSE;
        }

        /// <summary>
        /// Process the response from the Lobby.
        /// </summary>
        /// <returns>The response.</returns>
        protected override TaskState ProcessResponse()
        {
            // Stays blocked until the matching reply is queued; one reply finishes the task.
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return TaskState.STATE_BLOCKED;
            }

            return TaskState.STATE_DONE;
        }

        /// <summary>
        /// Handle the stanza from lobby.
        /// </summary>
        /// <param name="stanza">Stanza from the lobby.</param>
        public override bool HandleStanza(XmlElement stanza)
        {
            // Check if the response is from lobby JID arbitrary.
            Jid jid = XmppConstants.JID_EMPTY;

            // Matched by iq id from any sender.
            if (!MatchResponseIqFromArbitrary(stanza, jid, id_))
            {
                return false;
            }

            // Queue the stanza and parse the response.
            QueueStanza(stanza);
            // Events fire here on arrival; ProcessResponse only finishes the task.
            ParseResponse(stanza);
            return true;
        }

        /// <summary>
        /// Parse the stanza response to construct a List for pdm's and fire appropriate events.
        /// </summary>
        /// <param name="stanza">Response from the lobby.</param>
        protected virtual void ParseResponse(XmlElement stanza)
        {
            // Any type other than result raises the error event with a fixed message.
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                FireGetPdmsErrorEvent("Error in retrieving Pdms..!!");
                return;
            }

            List<String> pdmsList = new List<String>();

            XmlElement query = stanza.FirstNamed(QN_MELVIZO_GAME_PDMS_QUERY);
            // A result without a query raises neither event. An empty query still succeeds, with
            // an empty list.
            if (query != null)
            {
                XmlElement pdm = query.FirstNamed(QN_MELVIZO_GAME_PDMS_MESSAGE);
                // Collects the body text of each pdm in document order, keeping duplicates.
                while (pdm != null)
                {
                    String pdmString = pdm.BodyText();
                    pdmsList.Add(pdmString);
                    pdm = pdm.NextNamed(QN_MELVIZO_GAME_PDMS_MESSAGE);
                }

                FireGetPdmsSuccessEvent(pdmsList);
            }
        }

        /// <summary>
        /// Fires the get pdms .
        /// </summary>
        /// <param name="gps">Gps.</param>
        protected virtual void FireGetPdmsSuccessEvent(List<String> gps)
        {
            // Copying the delegate to a local means a listener removed between the check and the
            // call cannot cause a null dereference.
            EventHandler<GenericEventArgs1<List<String>>> h = OnGetPdmsSuccess;
            if (h != null)
            {
                h(this, new GenericEventArgs1<List<String>>(gps));
            }
        }

        /// <summary>
        /// Fires the get pdms  error.
        /// </summary>
        /// <param name="error">Error.</param>
        protected virtual void FireGetPdmsErrorEvent(String error)
        {
            EventHandler<GenericEventArgs1<String>> h = OnGetPdmsError;
            if (h != null)
            {
                h(this, new GenericEventArgs1<String>(error));
            }
        }
    }
}
