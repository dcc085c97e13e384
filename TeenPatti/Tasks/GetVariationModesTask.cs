/*
 * Asks the server for the list of game variations and reports the result through one of two
 * events: the parsed list, or an error string. A caller first calls getVariationList while the
 * task is still in its initial state; that call builds the iq set stanza and stores it. The task
 * runner then calls ProcessStart to send the stanza and ProcessResponse to wait for the reply.
 * HandleStanza claims only the reply whose id matches the stored one, queues it so ProcessResponse
 * can finish, and parses it at once through Signal. If no reply comes within 30 seconds, the error
 * event is raised instead.
 */
using System;
using System.Collections.Generic;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Interfaces.XMLLite;
using TeenPatti;
using TeenPatti.Structs;

namespace TeenPatti.Tasks
{
    public class GetVariationModesTask : XmppTask
    {        
		private static String NS_MELVIZO_GET_VARIATION_MODES = "teenpatti:iq:variationname";
		private static QName QN_MELVIZO_GET_VARIATION_MODES_QUERY = new QName(true, NS_MELVIZO_GET_VARIATION_MODES, "query");
		private static QName QN_MELVIZO_GET_VARIATION_MODES_ERROR = new QName(true, NS_MELVIZO_GET_VARIATION_MODES, "error");
		private static QName QN_MELVIZO_GET_VARIATION_MODES_VERSION = new QName(true, NS_MELVIZO_GET_VARIATION_MODES, "version");
		private static QName QN_MELVIZO_VARIATION_MODES_LIST = new QName(true, NS_MELVIZO_GET_VARIATION_MODES, "variation");
		private static QName QN_MELVIZO_VARIATION_MODE_NAME = new QName(true, NS_MELVIZO_GET_VARIATION_MODES, "name");
		/// <summary>
		/// The description of each variation is read from a child named document.
		/// </summary>
		private static QName QN_MELVIZO_VARIATION_MODE_DESCRIPTION = new QName(true, NS_MELVIZO_GET_VARIATION_MODES, "document");
		
		public event EventHandler<GenericEventArgs1<List<Variation>>> OnGetVariationModeSuccess;
		public event EventHandler<GenericEventArgs1<string>> OnGetVariationModeError;
		
        private XmlElement stanza_;
        private String id_ = null;
        /// <summary>
        /// Every instance shares this counter, so each request in the process gets its own id:
        /// GetVariationModesTask0, then GetVariationModesTask1, and so on.
        /// </summary>
        private static int next_id = 0;

        public GetVariationModesTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE) 
        {
            // If no matching reply arrives within 30 seconds, OnTimeout raises the error event.
            set_timeout_seconds(30);
        }
        
        protected override TaskState OnTimeout()
    	{
            // Listeners get this fixed message, and the task finishes as done rather than in an
            // error state.
            SignalGetVariationModesError("GetVariationModes task timeout");
        	return TaskState.STATE_DONE;
    	}
		
        public XmppReturnStatus getVariationList(Jid server, String version) 
        {
            // A task sends one request only; once it has left the initial state, further calls are
            // refused and no stanza is built.
            if (GetState() != TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            // The id is kept so HandleStanza can tell this request's reply apart from other
            // traffic.
            id_ = NextId();

            XmlElement iq = MakeIq(XmppConstants.STR_SET, server, id_);
            XmlElement query = new XmlElement(QN_MELVIZO_GET_VARIATION_MODES_QUERY, true);
            XmlElement versionEle = new XmlElement(QN_MELVIZO_GET_VARIATION_MODES_VERSION, true);			
            versionEle.SetBodyText(version);
            query.AddElement(versionEle);		
            iq.AddElement(query);
            stanza_ = iq;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }
        private String NextId()
        {
            // The counter is incremented after it is read, so the first call yields suffix 0 and
            // moves the shared counter to 1.
            return "GetVariationModesTask" + next_id++;
        }

        protected override TaskState ProcessStart() 
        {
            // getVariationList must have run before this; the stanza it stored is what gets sent
            // here.
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return TaskState.STATE_ERROR;
            }
            return TaskState.STATE_RESPONSE;
        }

        protected override TaskState ProcessResponse() 
        {
            XmlElement stanza = NextStanza();
            if (stanza == null) 
            {
                // No reply has been queued yet, so the task waits; HandleStanza queues the reply
                // when it arrives.
                return TaskState.STATE_BLOCKED;
            }
            // Returning done here only ends the task; parsing and event firing already happened in
            // HandleStanza.
            return TaskState.STATE_DONE;
        }

        public override bool HandleStanza(XmlElement stanza) 
        {
            Jid from = XmppConstants.JID_EMPTY;
            // Only a response iq that carries this request's id is accepted, whoever sent it;
            // every other stanza returns false and is left for other handlers.
            if (!MatchResponseIqFromArbitrary(stanza, from, id_)) 
            {
                return false;
            }

            QueueStanza(stanza);
            // Parsing happens here, synchronously, so listeners hear the outcome before
            // ProcessResponse takes the queued stanza.
            Signal(stanza);
            return true;
        }
        private void Signal(XmlElement stanza) 
        {
            // Any type other than result counts as a failure.
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT)) 
            {
				String error=string.Empty;
                if (stanza.FirstNamed(QN_MELVIZO_GET_VARIATION_MODES_ERROR) != null)
                {
					// The error text comes from an error child directly under the iq; when there
					// is none, listeners receive an empty string.
					error = stanza.FirstNamed(QN_MELVIZO_GET_VARIATION_MODES_ERROR).BodyText();
                }
                SignalGetVariationModesError(error);
            } 
            else if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT)) 
            {
                XmlElement query = stanza.FirstNamed(QN_MELVIZO_GET_VARIATION_MODES_QUERY);                
                // A result without a query child raises neither event.
                if (query != null) 
                {
					List<Variation> variationList=new List<Variation>();
                    XmlElement variationItem = query.FirstNamed(QN_MELVIZO_VARIATION_MODES_LIST);
					
                    // Walks the sibling variation elements in document order; a variation missing
                    // its name or document child is still added, with those fields left unset. For
                    // example, three variation children give a list of three.
                    while (variationItem != null) 
                    {
						Variation variationVariable=new Variation();
                        XmlElement variationName = variationItem.FirstNamed(QN_MELVIZO_VARIATION_MODE_NAME);
                        if (variationName != null)
                        {
                            variationVariable.m_variationName = variationName.BodyText();
                        }
                        XmlElement variationDescription = variationItem.FirstNamed(QN_MELVIZO_VARIATION_MODE_DESCRIPTION);
                        if (variationDescription != null)
                        {
                            variationVariable.m_variationDescription = variationDescription.BodyText();
                        }	
						variationList.Add(variationVariable);
						// NextNamed yields null after the last sibling with this name, which ends
						// the loop.
						variationItem = variationItem.NextNamed(QN_MELVIZO_VARIATION_MODES_LIST);
                    }
					SignalGetVariationModesSuccess(variationList);
                }
            }
        }
        private void SignalGetVariationModesSuccess(List<Variation> vl)
        {
			// The delegate is copied first so the null check and the call use the same value even
			// if a listener is removed in between.
			EventHandler<GenericEventArgs1<List<Variation>>> temporaryWaiter = OnGetVariationModeSuccess;
			if (temporaryWaiter != null)
			{
				temporaryWaiter(this, new GenericEventArgs1<List<Variation>>(vl));			
			}
        }

        private void SignalGetVariationModesError(String error)
        {
			EventHandler<GenericEventArgs1<string>> temporaryWaiter = OnGetVariationModeError;
			if (temporaryWaiter != null)
			{
				temporaryWaiter(this, new GenericEventArgs1<string>(error));					
			}
        }
    }
}
