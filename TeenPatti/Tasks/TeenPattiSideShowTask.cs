/*
 * Asks the table for a side show by sending an IQ set with an empty query, and reports the reply
 * through success and error events that also echo the caller's bet. sideShow must be called while
 * the task is in its initial state; it stores the bet and builds the stanza, which ProcessStart
 * sends. HandleStanza claims the response with the matching id and parses it at once, and
 * ProcessResponse then ends the task. On timeout an error event fires and the task finishes as
 * done, not as error.
 */
using System;
using System.Linq;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.XMPP;

namespace TeenPatti.Tasks
{
	public class TeenPattiSideShowTask : XmppTask
	{		
		/// <summary>
		/// The arguments are the table id, the bet, the to-player and the from-player, in that
		/// order.
		/// </summary>
		public event EventHandler<GenericEventArgs4<String, String, String, String>> OnSideShowSuccess;
		/// <summary>
		/// The arguments are the table id, the bet and the error text. The first two are null when
		/// the error comes from a timeout.
		/// </summary>
		public event EventHandler<GenericEventArgs3<String, String, String>> OnSideShowError;
		
		public TeenPattiSideShowTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE) {
			set_timeout_seconds(30);
		}

		public override void Destructor()
		{
			base.Destructor();
			
			OnSideShowSuccess = null;
			OnSideShowError = null;
		}
		
		/// <summary>
		/// No reply identified the table, so the error carries null table id and bet with a fixed
		/// message. Returning DONE ends the task without a second error path.
		/// </summary>
		protected override TaskState OnTimeout() {
			FireSideShowError(null, null, "Task timeout!!");
			return Task.TaskState.STATE_DONE;
		}

        protected static readonly string NS_MELVIZO_SIDE_SHOW_SET = "teenpatti:iq:sideshow";
        protected static readonly QName QN_MELVIZO_SIDE_SHOW_QUERY = new QName(true, NS_MELVIZO_SIDE_SHOW_SET, "query");
        protected static readonly QName QN_MELVIZO_SIDE_SHOW_ERROR = new QName(true, NS_MELVIZO_SIDE_SHOW_SET, "error");
        protected static readonly QName QN_MELVIZO_SIDE_SHOW_FROM_PLAYER = new QName(true, NS_MELVIZO_SIDE_SHOW_SET, "fromplayer");
        protected static readonly QName QN_MELVIZO_SIDE_SHOW_TO_PLAYER = new QName(true, NS_MELVIZO_SIDE_SHOW_SET, "toplayer");

        /// <summary>
        /// The bet is not written into the stanza. It is only kept in bet_ so both events can echo
        /// it. The query element goes out with no children, and the task returns BADSTATE once it
        /// has left STATE_INIT.
        /// </summary>
        public XmppReturnStatus sideShow(String tableId, string bet)
		{
			if (GetState() != Task.TaskState.STATE_INIT) {
				return XmppReturnStatus.XMPP_RETURN_BADSTATE;
			}

			bet_	= bet;
			id_		= NextId();
			
			XmlElement stanza = MakeIq(XmppConstants.STR_SET, new Jid(tableId), id_);
			
			XmlElement _set = new XmlElement(QN_MELVIZO_SIDE_SHOW_QUERY, true);
			stanza.AddElement(_set);
			
			stanza_ = stanza;
			return XmppReturnStatus.XMPP_RETURN_OK;
		}

        protected static int next_id = 0;

        /// <summary>
        /// Ids combine the class name with a static counter shared by all instances, such as
        /// TeenPattiSideShowTask0 and then TeenPattiSideShowTask1. The method is virtual so a
        /// subclass can change the prefix.
        /// </summary>
        protected virtual string NextId()
		{
            return "TeenPattiSideShowTask" + next_id++;
		}

        protected override TaskState  ProcessStart()
		{
			if (XmppReturnStatus.XMPP_RETURN_OK != SendStanza(stanza_)) {
				return TaskState.STATE_ERROR;
			}
			
			return TaskState.STATE_RESPONSE;
		}

        /// <summary>
        /// Waits until HandleStanza has queued the matching reply. The events have already fired by
        /// then, so this only completes the task.
        /// </summary>
        protected override TaskState ProcessResponse()
		{
			XmlElement stanza = NextStanza ();
			if (stanza == null) {
				return Task.TaskState.STATE_BLOCKED;
			}
			return Task.TaskState.STATE_DONE;
		}
		
		/// <summary>
		/// Accepts only the IQ response whose id equals id_, checked against an empty expected
		/// sender; anything else is left for other handlers.
		/// </summary>
		public override bool HandleStanza(XmlElement stanza)
		{
			Jid valid_from = XmppConstants.JID_EMPTY;
			if (!MatchResponseIqFromArbitrary(stanza, valid_from, id_)) {
				return false;
			}
			QueueStanza(stanza);
			ParseResponse(stanza);
			return true;
		}


        protected virtual void ParseResponse(XmlElement stanza)
        {
            Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            // Any non-result type is an error. When the query has no error child, the fixed
            // default message is reported instead of null. Nothing fires if the query element is
            // missing.
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                XmlElement errorElement = stanza.FirstNamed(QN_MELVIZO_SIDE_SHOW_QUERY);
                if (errorElement != null)
                {
                    String tableId;
                    String error = "Error in sideshow";
                    
                    tableId = from.BareJid.Str();
                    XmlElement tmp2 = errorElement.FirstNamed(QN_MELVIZO_SIDE_SHOW_ERROR);
                    if (tmp2 != null)
                    error = tmp2.BodyText();
                    
                    FireSideShowError(tableId, bet_, error);
                }
            }
            else
            {
                XmlElement result = stanza.FirstNamed(QN_MELVIZO_SIDE_SHOW_QUERY);
				if (result != null)
                {
                    String tableId;
                    string toPlayer = string.Empty;
                    string fromPlayer = string.Empty;
					
                    tableId = from.BareJid.Str();

                    XmlElement temp = result.FirstNamed(QN_MELVIZO_SIDE_SHOW_TO_PLAYER);
                    if(temp != null)
                    {
                        toPlayer = temp.BodyText();
                    }

                    XmlElement temp2 = result.FirstNamed(QN_MELVIZO_SIDE_SHOW_FROM_PLAYER);
                    if (temp2 != null)
                    {
                        fromPlayer = temp2.BodyText();
                    }
                    
					// The player ids are passed as to-player then from-player, matching the
					// parameter order of FireSideShowSuccess.
					FireSideShowSuccess(tableId, bet_, toPlayer, fromPlayer);
                }
            }
        }

        protected virtual void FireSideShowSuccess(String tableId, String bet, String toPlayer, String fromPlayer)
		{
			// A local copy keeps the delegate stable if a subscriber detaches between the check
			// and the call.
			EventHandler<GenericEventArgs4<String, String, String, String>> handler = OnSideShowSuccess;
			if(handler != null){
				handler(this, new GenericEventArgs4<string, string, string, string>(tableId, bet, toPlayer, fromPlayer));
			}
		}

        protected virtual void FireSideShowError(String tableId, String bet, String error)
		{
			EventHandler<GenericEventArgs3<String, String, String>> handler = OnSideShowError;
			if(handler != null){
				handler(this, new GenericEventArgs3<string, string, string>(tableId, bet, error));
			}
		}
        
		private string id_;
		private XmlElement stanza_;
		private String bet_;
	}
}
