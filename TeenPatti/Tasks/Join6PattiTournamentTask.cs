/*
 * Asks a server to join the player to a six-card tournament table. It reports either the table id
 * and level, or an error message, through two events. Join6PattiTournamentTable builds an iq set
 * with optional version and level children, and ProcessStart sends it. HandleStanza claims the
 * reply whose id matches, queues it so ProcessResponse can finish, and passes it to ParseResponse,
 * which fires an event right away. Destructor clears both events, and the task's timeout is set to
 * 30 seconds.
 */
using System;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Interfaces.XMLLite;
using TeenPatti;

namespace TeenPatti.Tasks
{
	/// <summary>
	/// This task handles sending Tournament Join request.
	/// </summary>
    public class Join6PattiTournamentTask : XmppTask
    {
        /// <summary>
        /// The namespace is static but is only assigned in the constructor, so it holds its value
        /// only once an instance has been created; the QNames below belong to each instance and are
        /// built from it.
        /// </summary>
        protected static string NS_MELVIZO_JOIN_6PATTI_TOURNAMENT_TABLE;        
        protected QName QN_MELVIZO_JOIN_6PATTI_TOURNAMENT_TABLE_QUERY;
        protected QName QN_MELVIZO_JOIN_6PATTI_TOURNAMENT_TABLE_ERROR;
        protected QName QN_MELVIZO_JOIN_6PATTI_TOURNAMENT_TABLE_LEVEL;
        protected QName QN_MELVIZO_JOIN_6PATTI_TOURNAMENT_TABLE_VERSION;
        
        /// <summary>
        /// Every instance and subclass shares this counter; because NextId is virtual, a subclass
        /// can use its own prefix.
        /// </summary>
        protected static int next_id = 0;
        private String id_;
        
		public event EventHandler<GenericEventArgs2<string, string>> OnJoin6pattiTournamentSuccess;
		public event EventHandler<GenericEventArgs1<string>> OnJoin6pattiTournamentError;
		
		///This is the request stanza we send to the server.
		private XmlElement stanza_;				
	
        public Join6PattiTournamentTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE)
        {
            NS_MELVIZO_JOIN_6PATTI_TOURNAMENT_TABLE = "teenpatti:iq:jointournamentsixcards";
            
            QN_MELVIZO_JOIN_6PATTI_TOURNAMENT_TABLE_QUERY = new QName(true, NS_MELVIZO_JOIN_6PATTI_TOURNAMENT_TABLE, "query");
            QN_MELVIZO_JOIN_6PATTI_TOURNAMENT_TABLE_ERROR = new QName(true, NS_MELVIZO_JOIN_6PATTI_TOURNAMENT_TABLE, "error");
            QN_MELVIZO_JOIN_6PATTI_TOURNAMENT_TABLE_LEVEL = new QName(true, NS_MELVIZO_JOIN_6PATTI_TOURNAMENT_TABLE, "level");
            QN_MELVIZO_JOIN_6PATTI_TOURNAMENT_TABLE_VERSION = new QName(true, NS_MELVIZO_JOIN_6PATTI_TOURNAMENT_TABLE, "version");
            
            // This class does not override OnTimeout, so what happens after 30 seconds is left to
            // the base class.
            set_timeout_seconds(30);
        }		
		
        public XmppReturnStatus Join6PattiTournamentTable(Jid server, int level, string version)
        {
			// A task sends one join request; once it has left the initial state, further calls are
			// refused.
			if (GetState() != TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }
            
            id_ = NextId();            
            XmlElement iq = MakeIq(XmppConstants.STR_SET, server, id_);            
            XmlElement query = new XmlElement(QN_MELVIZO_JOIN_6PATTI_TOURNAMENT_TABLE_QUERY, true);
			// The version is sent only when it has text; a null or empty version leaves the
			// element out.
			if (!string.IsNullOrEmpty(version))
			{
				XmlElement versionEle = new XmlElement(QN_MELVIZO_JOIN_6PATTI_TOURNAMENT_TABLE_VERSION);
				versionEle.AddText(version);
				query.AddElement(versionEle);
			}
			// The level is sent only when it is positive, so 0 or a negative value sends the
			// request without a level; level 3 adds a level child with the text 3.
			if (level > 0)
			{
				XmlElement levelEle = new XmlElement(QN_MELVIZO_JOIN_6PATTI_TOURNAMENT_TABLE_LEVEL, true);
				levelEle.AddText(level.ToString());
				query.AddElement(levelEle);
			}			
			iq.AddElement(query);
            stanza_ = iq;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }
        
        public override void Destructor()
        {
            base.Destructor();
			
			// Delete Event Listeners
			OnJoin6pattiTournamentSuccess = null;
			OnJoin6pattiTournamentError = null;
        }
        
        protected virtual string NextId()
        {
            // The first call yields Join6PattiTournamentTask0 and moves the shared counter to 1.
            return "Join6PattiTournamentTask" + next_id++;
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
                // The task waits here until HandleStanza queues the reply.
                return TaskState.STATE_BLOCKED;
            }
            // The events were already fired in HandleStanza; reaching this point only ends the
            // task.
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
            
            // Any type other than result is a failure. The fixed message is used unless the server
            // sent an error child, whose text replaces it.
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT)) 
            {        
				string error="Tournament Error! Please try after some time.";
                XmlElement errorEle = stanza.FirstNamed(QN_MELVIZO_JOIN_6PATTI_TOURNAMENT_TABLE_ERROR);
                if (errorEle != null)
                {                    
					error=errorEle.BodyText();
                }                
				FireJoinTournamentError(error);
            }
			else if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT)) 
            {
                XmlElement query = stanza.FirstNamed(QN_MELVIZO_JOIN_6PATTI_TOURNAMENT_TABLE_QUERY);
                // A result without a query child fires neither event.
                if (query != null) 
                {
					// The table id is the bare JID of the reply's sender: table@host/res gives
					// table@host.
					string tableId=from.BareJid.Str();
					// The level comes back as text and stays an empty string when the reply has no
					// level child.
					string level=string.Empty;
                    XmlElement levelEle = query.FirstNamed(QN_MELVIZO_JOIN_6PATTI_TOURNAMENT_TABLE_LEVEL);
                    if (levelEle != null)
                    {
						level=levelEle.BodyText();
                    }
					FireJoinTournamentSuccess(tableId, level);
                }
            }
        }		
		/// <summary>
		/// This method is virtual so a subclass can change how the outcome is reported; copying the
		/// delegate first keeps the null check and the call on the same value.
		/// </summary>
		protected virtual void FireJoinTournamentError(string error)
		{
			EventHandler<GenericEventArgs1<string>> temporaryWaiter = OnJoin6pattiTournamentError;
			if(temporaryWaiter != null)
			{				
				temporaryWaiter(this, new GenericEventArgs1<string>(error));
			}
		}
		protected virtual void FireJoinTournamentSuccess(string tableId, string level)
		{
			EventHandler<GenericEventArgs2<string, string>> temporaryWaiter = OnJoin6pattiTournamentSuccess;
			if(temporaryWaiter != null)
			{				
				temporaryWaiter(this, new GenericEventArgs2<string, string>(tableId, level));
			}
		}
    }
}
