/*
 * Sends a request inviting a list of friends to a private table and reports the outcome through a
 * success event or an error event. InviteFriend builds an iq set addressed to the table's JID and
 * remembers the table id and the friend list. ProcessStart sends the stanza. HandleStanza claims
 * the reply by id, queues it so ProcessResponse can finish, and calls ParseResponse, which raises
 * the events. Destructor clears both events, and after 30 seconds without a reply the error event
 * is raised with an empty message.
 */
using System;
using System.Collections.Generic;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Interfaces.XMLLite;
using TeenPatti;

namespace TeenPatti.Tasks
{
    public class InviteFriendsToPrivateTableTask : XmppTask
    {
		protected static readonly string NS_MELVIZO_INVITEFRIEND = "teenpatti:iq:invitefriend";
        protected static readonly QName QN_MELVIZO_INVITEFRIEND_QUERY = new QName(true, NS_MELVIZO_INVITEFRIEND, "query");
        protected static readonly QName QN_MELVIZO_INVITEFRIEND_FRIEND = new QName(true, NS_MELVIZO_INVITEFRIEND, "friend");
        protected static readonly QName QN_MELVIZO_INVITEFRIEND_ERROR = new QName(true, NS_MELVIZO_INVITEFRIEND, "error");
		
		public event EventHandler<GenericEventArgs2<string, List<Jid>>> OnInviteFriendsToPrivateTableSuccess;
		public event EventHandler<GenericEventArgs2<string, string>> OnInviteFriendsToPrivateTableError;
		
        private String table_id_;
        private String id_ = null;
        /// <summary>
        /// This counter is shared by all instances, and it is protected, so subclasses draw ids
        /// from the same sequence: InviteFriendsToPrivateTableTask0, then 1, and so on.
        /// </summary>
        protected static int next_id = 0;
		/// <summary>
		/// This list is handed back as it stands in the success event; nothing from the server's
		/// reply goes into it.
		/// </summary>
		List<Jid> frnd_list_ = null;
		XmlElement stanza_;
		
        public InviteFriendsToPrivateTableTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE)
        {
            set_timeout_seconds(30);
        }
        
        public override void Destructor()
        {
            // The listeners are dropped after the base teardown, so a destroyed task no longer
            // holds references to its subscribers.
            base.Destructor();
			
			// Delete Event Listeners
			OnInviteFriendsToPrivateTableSuccess = null;
			OnInviteFriendsToPrivateTableError = null;
        }
        public XmppReturnStatus InviteFriend(string tableId, List<Jid> frndList)
        {
			// The list is stored before the state check, so even a refused call replaces it.
			frnd_list_ = frndList;
            if (GetState() != TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }
            
			table_id_ = tableId;			
			id_ = NextId();
            
            // The request is addressed to the table's own JID.
            XmlElement iq = MakeIq(XmppConstants.STR_SET, new Jid(tableId), id_);
            XmlElement query = new XmlElement(QN_MELVIZO_INVITEFRIEND_QUERY, true);
			
			foreach(Jid frnd in frndList)
			{
				XmlElement friendEle = new XmlElement(QN_MELVIZO_INVITEFRIEND_FRIEND);
				// Each friend is sent as a bare JID, so the resource part is dropped:
				// friend@host/phone becomes friend@host.
				friendEle.AddText(frnd.BareJid.Str());
				query.AddElement(friendEle);
			}
			 
			iq.AddElement(query);
            stanza_ = iq;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        protected override TaskState OnTimeout()
    	{            
			// On a timeout the error message is empty; a server error sends either its own text or
			// a fixed fallback.
			FireInviteFriendsToPrivateTableError(table_id_, string.Empty);
        	// The final state after a timeout is left to the base class.
        	return base.OnTimeout();
    	}
        protected String NextId()
        {
            return "InviteFriendsToPrivateTableTask" + next_id++;
        }

        protected override TaskState ProcessStart() 
        {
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
                return TaskState.STATE_BLOCKED;
            }
            return TaskState.STATE_DONE;
        }

        public override bool HandleStanza(XmlElement stanza) 
        {
            Jid from = XmppConstants.JID_EMPTY;
            // Only a response that carries this request's id is claimed, whoever sent it.
            if (!MatchResponseIqFromArbitrary(stanza, from, id_)) 
            {
                return false;
            }

            QueueStanza(stanza);
            ParseResponse(stanza);
            return true;
        }
        protected void ParseResponse(XmlElement stanza) 
        {
            Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
			
            // Any type other than result is a failure. The message is the text of the error child,
            // or the fixed fallback when the server sent no error child.
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT)) 
            {                
                XmlElement error = stanza.FirstNamed(QN_MELVIZO_INVITEFRIEND_ERROR);
				string err;
				if (error != null)
                {
                    err = error.BodyText();                    
                } 
				else
				{
					err = "Error occured while syncing game";
				}
                
                FireInviteFriendsToPrivateTableError(table_id_, err);
            } 
            else
            {
                XmlElement query = stanza.FirstNamed(QN_MELVIZO_INVITEFRIEND_QUERY);
                // A result with no query child raises neither event.
                if (query != null) 
                {
                   FireInviteFriendsToPrivateTableSuccess(table_id_, frnd_list_);
                }
			}
        } 
		
		/// <summary>
		/// This method is virtual, so a subclass can change how success and error are reported
		/// without touching the parsing.
		/// </summary>
		protected virtual void FireInviteFriendsToPrivateTableSuccess(string table_id, List<Jid> frnd_list)
        {
			EventHandler<GenericEventArgs2<string, List<Jid>>> temporaryWaiter = OnInviteFriendsToPrivateTableSuccess;
			if(temporaryWaiter != null)
			{
				temporaryWaiter(this, new GenericEventArgs2<string, List<Jid>>(table_id, frnd_list));
			}
		}
		
		protected virtual void FireInviteFriendsToPrivateTableError(string table_id, string str)
		{
			EventHandler<GenericEventArgs2<string, string>> temporaryWaiter = OnInviteFriendsToPrivateTableError;
			if(temporaryWaiter != null)
			{
				temporaryWaiter(this, new GenericEventArgs2<string, string>(table_id, str));
			}
		}
    }
}
