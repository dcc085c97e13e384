/*
 * Sends one request asking a table to switch to a named game variation and reports the outcome
 * through two events. The caller first calls requestSelectedVariation while the task is still in
 * its init state; that builds a "set" IQ and stores it. ProcessStart then sends it and moves to
 * the response state. HandleStanza claims the reply whose id matches and raises the success event
 * with the table's bare JID for a "result" reply, or the error event otherwise. ProcessResponse
 * ends the task once that reply is queued. If no reply arrives within 30 seconds, the error event
 * is raised as well.
 */
using System;

using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMPP;
using TeenPatti.Structs;

namespace TeenPatti.Tasks
{
    internal class VariationModeSelectionTask : XmppTask
    {
        private static readonly string NS_MELVIZO_SELECTED_VARIATION = "teenpatti:iq:selectedvariation";
        private static readonly QName QN_MELVIZO_SELECTED_VARIATION_QUERY = new QName(true, NS_MELVIZO_SELECTED_VARIATION, "query");
        private static readonly QName QN_MELVIZO_SELECTED_VARIATION_ERROR = new QName(true, NS_MELVIZO_SELECTED_VARIATION, "error");
        private static readonly QName QN_MELVIZO_SELECTED_VARIATION_NAME = new QName(true, NS_MELVIZO_SELECTED_VARIATION, "selectedvariation");
        private static readonly QName QN_MELVIZO_SELECTED_VARIATION_PLATFORM = new QName(true, NS_MELVIZO_SELECTED_VARIATION, "platform");
        private static readonly QName QN_MELVIZO_SELECTED_VARIATION_VERSION = new QName(true, NS_MELVIZO_SELECTED_VARIATION, "version");

        /// <summary>
        /// HL_SINGLE is passed with a 30-second limit, after which OnTimeout runs.
        /// </summary>
        public VariationModeSelectionTask(Task parent) 
            : base(parent, HandlerLevel.HL_SINGLE) {
            set_timeout_seconds(30);
        }

        public event EventHandler<GenericEventArgs1<string>> OnVariationModeSelectionSuccess;
        public event EventHandler<GenericEventArgs1<string>> OnVariationModeSelectionError;

        /// <summary>
        /// The error event is raised before the base timeout handling decides the next task state.
        /// </summary>
        protected override TaskState OnTimeout()
        {
            FireVariationModeSelectionError("VariationModeSelection task timeout");
            return base.OnTimeout();
        }      

        /// <summary>
        /// This returns XMPP_RETURN_BADSTATE once the task has left STATE_INIT, so each instance
        /// sends exactly one request. The query children end up in the order selectedvariation,
        /// platform, version.
        /// </summary>
        public XmppReturnStatus requestSelectedVariation(string tableId, string variationName
                                    , string platform, string version)
        {
            if (GetState() != TaskState.STATE_INIT)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;

            // The id is kept in id_ so that HandleStanza can recognise the matching reply.
            id_ = NextId();
            // tableId is parsed as a JID and used as the IQ's recipient.
            XmlElement stanza = this.MakeIq(XmppConstants.STR_SET, new Jid(tableId), id_);
            XmlElement query = new XmlElement(QN_MELVIZO_SELECTED_VARIATION_QUERY, true);

            XmlElement selectedVarElem = new XmlElement(QN_MELVIZO_SELECTED_VARIATION_NAME);
            selectedVarElem.SetBodyText(variationName);
            query.AddElement(selectedVarElem);

            // The version element is built here but appended only after platform.
            XmlElement versionElem = new XmlElement(QN_MELVIZO_SELECTED_VARIATION_VERSION);
            versionElem.SetBodyText(version);

            XmlElement platformElem = new XmlElement(QN_MELVIZO_SELECTED_VARIATION_PLATFORM);
            platformElem.SetBodyText(platform);
            query.AddElement(platformElem);
            
            query.AddElement(versionElem);            

            stanza.AddElement(query);

            // The stanza is held here until ProcessStart sends it.
            this.stanza_ = stanza;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        /// <summary>
        /// Produces ids such as "VariationModeSelectionTask0", then "VariationModeSelectionTask1".
        /// The counter is static, so ids keep increasing across all instances.
        /// </summary>
        private string NextId()
        {
            return "VariationModeSelectionTask" + next_id++;
        }
        static int next_id = 0;        

        private XmlElement stanza_;        
        private string id_;


        /// <summary>
        /// A failed send puts the task into STATE_ERROR; otherwise it waits for the reply.
        /// </summary>
        protected override TaskState ProcessStart()
        {
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return TaskState.STATE_ERROR;
            }
            return TaskState.STATE_RESPONSE;
        }

        /// <summary>
        /// The first matching reply in the queue ends the task.
        /// </summary>
        protected override TaskState ProcessResponse()
        {            
            XmlElement stanza = NextStanza();
            if (stanza == null) {
                return TaskState.STATE_BLOCKED;
            }
            return TaskState.STATE_DONE;
        }

        /// <summary>
        /// The match uses the empty JID together with id_, so only an IQ response carrying this
        /// request's id is claimed.
        /// </summary>
        public override bool HandleStanza(XmlElement stanza) {
            Jid remote_jid = XmppConstants.JID_EMPTY;           
            String id = stanza.Attr(XmppConstants.QN_ID);          
            if (!MatchResponseIqFromArbitrary(stanza, remote_jid, id_)) {
                return false;
            }
            QueueStanza(stanza);
            Signal(stanza);
            return true;
        }

        /// <summary>
        /// Any type other than "result" counts as a failure. The error text comes from an error
        /// element directly under the IQ, not under the query, and is an empty string when that
        /// element is absent.
        /// </summary>
        private void Signal(XmlElement stanza)
        {
            Jid jidFrom = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            string tableId = jidFrom.BareJid.Str();

            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                SelectedVariation strt = new SelectedVariation();
                strt.m_tableId = tableId;                
                
                string error = String.Empty;
                if (stanza.FirstNamed(QN_MELVIZO_SELECTED_VARIATION_ERROR) != null)
                {
                    error = stanza.FirstNamed(QN_MELVIZO_SELECTED_VARIATION_ERROR).BodyText();
                }
                FireVariationModeSelectionError(error);
            }
            else if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                FireVariationSelectionSuccess(tableId);
            }            
        }

         /// <summary>
         /// On success, the event carries the table's bare JID rather than any payload.
         /// </summary>
         protected virtual void FireVariationSelectionSuccess(string tableId)
         {
             EventHandler<GenericEventArgs1<string>> handler = OnVariationModeSelectionSuccess;
             if (handler != null)
             {
                 handler(this, new GenericEventArgs1<string>(tableId));
             }
         }

        protected virtual void FireVariationModeSelectionError(string error)
        {
            EventHandler<GenericEventArgs1<string>> handler = OnVariationModeSelectionError;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<string>(error));
            }            
        }
    }
}
