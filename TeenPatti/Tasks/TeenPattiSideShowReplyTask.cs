/*
 * Sends a player's yes-or-no answer to a side-show request as an IQ set addressed to the table,
 * and reports the server's reply through two events. SideShowReply must be called while the task
 * is still in its initial state. It builds and stores the stanza, which ProcessStart sends once
 * the task runs. HandleStanza claims the reply by its generated id and parses it on the spot, so
 * the success or error event fires before ProcessResponse moves the task to done. The task is
 * given a 30-second timeout.
 */
using System;
using System.Linq;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.XMPP;
using TeenPatti.Structs;

namespace TeenPatti.Tasks
{
	public class TeenPattiSideShowReplyTask : XmppTask
	{
        /// <summary>
        /// Raised for a result reply. The arguments are the table's bare JID, the from-player id,
        /// the to-player id, and true only when the reply carried a yes element.
        /// </summary>
        public event EventHandler<GenericEventArgs4<string, string, string, bool>> OnSideShowReplySuccess;
		/// <summary>
		/// Raised for a non-result reply that contains the query element. The error argument stays
		/// null when that query has no error child.
		/// </summary>
		public event EventHandler<GenericEventArgs2<string, string>> OnSideShowReplyError;
		
		public TeenPattiSideShowReplyTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE) {
			set_timeout_seconds(30);
		}

		public override void Destructor()
		{
			base.Destructor();
			
			// The handlers are cleared after base teardown so the finished task no longer holds
			// references to its subscribers.
			OnSideShowReplySuccess = null;
			OnSideShowReplyError = null;
		}
		
		protected override TaskState OnTimeout() {
			return base.OnTimeout();
		}

        /// <summary>
        /// Every element shares one namespace. The yes and no elements are empty markers: their
        /// presence, not any text, carries the answer.
        /// </summary>
        protected  static readonly string NS_MELVIZO_SIDE_SHOW_REPLY_SET = "teenpatti:iq:sideshowreply";
        protected static readonly QName QN_MELVIZO_SIDE_SHOW_REPLY_QUERY = new QName(true, NS_MELVIZO_SIDE_SHOW_REPLY_SET, "query");
        protected static readonly QName QN_MELVIZO_SIDE_SHOW_REPLY_FROM_PLAYER = new QName(true, NS_MELVIZO_SIDE_SHOW_REPLY_SET, "fromplayer");
        protected static readonly QName QN_MELVIZO_SIDE_SHOW_REPLY_TO_PLAYER = new QName(true, NS_MELVIZO_SIDE_SHOW_REPLY_SET, "toplayer");
        protected static readonly QName QN_MELVIZO_SIDE_SHOW_REPLY_ERROR = new QName(true, NS_MELVIZO_SIDE_SHOW_REPLY_SET, "error");
        protected static readonly QName QN_MELVIZO_SIDE_SHOW_REPLY_YES = new QName(true, NS_MELVIZO_SIDE_SHOW_REPLY_SET, "yes");
        protected static readonly QName QN_MELVIZO_SIDE_SHOW_REPLY_NO = new QName(true, NS_MELVIZO_SIDE_SHOW_REPLY_SET, "no");

        /// <summary>
        /// Only builds the IQ; sending waits for ProcessStart. The method returns BADSTATE once the
        /// task has left STATE_INIT, so one instance carries one reply. The query holds fromplayer,
        /// toplayer, then exactly one of yes or no, chosen by isReply.
        /// </summary>
        public XmppReturnStatus SideShowReply(ShowReplyData data)
		{
			if (GetState() != Task.TaskState.STATE_INIT) {
				return XmppReturnStatus.XMPP_RETURN_BADSTATE;
			}

			// HandleStanza later matches the response's id against this value, so it must be set
			// before the stanza is built with it.
			id_ = NextId();
			
			XmlElement stanza = MakeIq(XmppConstants.STR_SET, new Jid(data.getTableId()), id_);
			
			XmlElement _set = new XmlElement(QN_MELVIZO_SIDE_SHOW_REPLY_QUERY, true);
			XmlElement block0 = new XmlElement(QN_MELVIZO_SIDE_SHOW_REPLY_FROM_PLAYER);
			block0.SetBodyText(data.getFromPlayerId());
			_set.AddElement(block0);
			
			XmlElement block1 = new XmlElement(QN_MELVIZO_SIDE_SHOW_REPLY_TO_PLAYER);
			block1.SetBodyText(data.getToPlayerId());
			_set.AddElement(block1);
			
			if (data.isReply()) {
				XmlElement block2 = new XmlElement(QN_MELVIZO_SIDE_SHOW_REPLY_YES);
				_set.AddElement(block2);
			} else {
				XmlElement block3 = new XmlElement(QN_MELVIZO_SIDE_SHOW_REPLY_NO);
				_set.AddElement(block3);
			}
			stanza.AddElement(_set);
			
			stanza_ = stanza;
			return XmppReturnStatus.XMPP_RETURN_OK;
		}

        /// <summary>
        /// Appends a static counter to the class name, so the first call yields
        /// TeenPattiSideShowReplyTask0 and the next TeenPattiSideShowReplyTask1. The counter is
        /// shared by all instances, which keeps ids distinct between concurrent tasks of this type.
        /// </summary>
        protected string NextId()
		{
            return "TeenPattiSideShowReplyTask" + next_id++;
		}

        /// <summary>
        /// If the send fails, the task ends in the error state and neither event is raised.
        /// </summary>
        protected override TaskState  ProcessStart()
		{
			if (XmppReturnStatus.XMPP_RETURN_OK != SendStanza(stanza_)) {
				return TaskState.STATE_ERROR;
			}
			
			return TaskState.STATE_RESPONSE;
		}

        /// <summary>
        /// Stays blocked until HandleStanza has queued the matching reply. Parsing already happened
        /// there, so this step only finishes the task.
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
		/// Only IQ responses whose id equals id_ are claimed, checked with an empty expected
		/// sender. Returning false leaves the stanza for other handlers.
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


        /// <summary>
        /// Any type other than result is treated as an error. In either branch nothing fires if the
        /// reply lacks the query element. The table id is the bare form of the sender JID, so
        /// table@host/res becomes table@host.
        /// </summary>
        protected virtual void ParseResponse(XmlElement stanza)
        {
            Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));

            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                XmlElement errorElement = stanza.FirstNamed(QN_MELVIZO_SIDE_SHOW_REPLY_QUERY);
                if (errorElement != null)
                {
                    String tableId;
                    String error = null;
                    
                    tableId = from.BareJid.Str();
                    XmlElement tmp2 = errorElement.FirstNamed(QN_MELVIZO_SIDE_SHOW_REPLY_ERROR);
                    if (tmp2 != null)
                    error = tmp2.BodyText();
                    
                    FireSideShowReplyError(tableId, error);
                }
            }
            else
            {
                XmlElement result = stanza.FirstNamed(QN_MELVIZO_SIDE_SHOW_REPLY_QUERY);
				if (result != null)
                {
                    String tableId = from.BareJid.Str();

                    // Defaults to false and only a yes element sets it. A result that holds
                    // neither yes nor no therefore reports false.
                    bool reply = false;
                    XmlElement yes = result.FirstNamed(QN_MELVIZO_SIDE_SHOW_REPLY_YES);
                    if (yes != null)
                    {
                        reply = true;
                    }

                    // A missing player element leaves an empty string rather than null in the
                    // event.
                    string toPlayerId = string.Empty;
                    XmlElement temp = result.FirstNamed(QN_MELVIZO_SIDE_SHOW_REPLY_TO_PLAYER);
                    if(temp != null)
                    {
                        toPlayerId = temp.BodyText();
                    }

                    string fromPlayerId = string.Empty;
                    XmlElement temp2 = result.FirstNamed(QN_MELVIZO_SIDE_SHOW_REPLY_FROM_PLAYER);
                    if (temp2 != null)
                    {
                        fromPlayerId = temp2.BodyText();
                    }
                    
                    FireSideShowReplySuccess(tableId, fromPlayerId, toPlayerId, reply);
                }
            }
        }

        protected virtual void FireSideShowReplySuccess(String tableId, String fromPlayerId, String toPlayerId, bool reply)
		{
			// The handler is copied to a local first so that an unsubscribe between the null check
			// and the call cannot null the delegate being invoked.
			EventHandler<GenericEventArgs4<String, String, string, bool>> handler = OnSideShowReplySuccess;
			if(handler != null){
                handler(this, new GenericEventArgs4<string, string, string, bool>(tableId, fromPlayerId, toPlayerId, reply));
			}
		}

        protected virtual void FireSideShowReplyError(String tableId, String error)
		{
			EventHandler<GenericEventArgs2<String, String>> handler = OnSideShowReplyError;
			if(handler != null){
                handler(this, new GenericEventArgs2<String, String>(tableId, error));
			}
		}

		/// <summary>
		/// Static, so the count continues across every instance created during the process.
		/// </summary>
		protected static int next_id = 0;
        
		private string id_;
		/// <summary>
		/// Built by SideShowReply and sent by ProcessStart. It is null if the task starts without
		/// SideShowReply having succeeded.
		/// </summary>
		private XmlElement stanza_;
	}
}
