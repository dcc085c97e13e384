/*
 * Sends the XMPP request that creates a new mini casino group and reports when the server answers.
 * A caller constructs the task and calls createGroupInfo while the task is still in its initial
 * state, to build an iq set stanza, and then starts it. ProcessStart sends that stanza and moves
 * to the response state. HandleStanza checks each incoming stanza with
 * MatchResponseIqFromArbitrary against the stored id, then queues and parses a match.
 * ParseResponse fires OnGetCreateGroupInfoInfoSuccess when the reply holds a query element, and
 * ProcessResponse finishes once a queued stanza is available. The task uses a single handler level
 * and a 30 second timeout.
 */
using System;
using System.Text;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using TeenPatti.Data;
using Poker.Structs;
using Teenaptti.Structs;
using UnityEngine;

namespace TeenPatti.Tasks
{
	public class StartMiniCasinoTask : XmppTask
    {
		/// <summary>
		/// Built by createGroupInfo and sent by ProcessStart, so createGroupInfo has to run before
		/// the task starts.
		/// </summary>
		private XmlElement stanza_ = null;
        /// <summary>
        /// Id of the outgoing iq, which HandleStanza uses to match the reply.
        /// </summary>
        private String id_ = null;
        

        public event EventHandler<GenericEventArgs1<String>> OnGetCreateGroupInfoInfoSuccess;
        
		public StartMiniCasinoTask(Task parent) :
            base(parent, HandlerLevel.HL_SINGLE)
        {
            set_timeout_seconds(30);
        }
		/// <summary>
		/// Every element of the request uses this namespace, and the query element wraps all the
		/// children added in createGroupInfo.
		/// </summary>
		protected static readonly string NS_MELVIZO_MINI_CASINO_START_MINI_CASINO = "teenpatti:iq:groupcreate";
		protected static readonly QName QN_MELVIZO_MINI_CASINO_START_MINI_CASINO_QUERY = new QName(true, NS_MELVIZO_MINI_CASINO_START_MINI_CASINO, "query");
		
		protected static readonly QName QN_MELVIZO_MINI_CASINO_START_MINI_CASINO_PLATFORM = new QName(true, NS_MELVIZO_MINI_CASINO_START_MINI_CASINO, "platform");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_START_MINI_CASINO_CLIENT_VERSION = new QName(true, NS_MELVIZO_MINI_CASINO_START_MINI_CASINO, "version");
		
		protected static readonly QName QN_MELVIZO_MINI_CASINO_START_MINI_CASINO_GROUP_NAME = new QName(true, NS_MELVIZO_MINI_CASINO_START_MINI_CASINO, "group_name");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_START_MINI_CASINO_GROUP_TYPE = new QName(true, NS_MELVIZO_MINI_CASINO_START_MINI_CASINO, "group_type");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_START_MINI_CASINO_ADMIN_RAKE = new QName(true, NS_MELVIZO_MINI_CASINO_START_MINI_CASINO, "admin_rake");
		
		protected static readonly QName QN_MELVIZO_MINI_CASINO_START_MINI_CASINO_IS_NO_LIMIT = new QName(true, NS_MELVIZO_MINI_CASINO_START_MINI_CASINO, "is_nolimit");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_START_MINI_CASINO_CLASSIC = new QName(true, NS_MELVIZO_MINI_CASINO_START_MINI_CASINO, "public_table");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_START_MINI_CASINO_VARIATION = new QName(true, NS_MELVIZO_MINI_CASINO_START_MINI_CASINO, "variation_table");
		
		protected static readonly QName QN_MELVIZO_MINI_CASINO_START_MINI_CASINO_USERS = new QName(true, NS_MELVIZO_MINI_CASINO_START_MINI_CASINO, "users");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_START_MINI_CASINO_ERROR = new QName(true, NS_MELVIZO_MINI_CASINO_START_MINI_CASINO, "error");
		
		/// <summary>
		/// Shared by all instances, so every task gets a distinct id: the first ones are
		/// "groupCreate0", "groupCreate1" and so on.
		/// </summary>
		private static int next_id = 0;

		protected override TaskState ProcessStart()
        {
            if (XmppReturnStatus.XMPP_RETURN_OK != SendStanza(stanza_))
            {
                return TaskState.STATE_ERROR;
            }

            // Success here only means the stanza was handed off; the reply is awaited in
            // ProcessResponse.
            return  TaskState.STATE_RESPONSE;
        }

        protected override TaskState ProcessResponse()
        {
            XmlElement stanza = NextStanza();
            if (null == stanza)
            {
                // The task stays blocked while nothing is queued, and the reply queued by
                // HandleStanza lets it return done.
                return TaskState.STATE_BLOCKED;
            }
            return TaskState.STATE_DONE;
        }


		public XmppReturnStatus createGroupInfo(String version, string platform,String group_name,String users,String group_type,String admin_rake,Boolean isClassic, Boolean isVariation,Jid server)
        {
            // The stanza can be built only before the task starts; any later call returns
            // XMPP_RETURN_BADSTATE and leaves stanza_ unchanged.
            if (this.GetState() != Task.TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

			id_ = NextId();
            XmlElement iq = MakeIq("set", server, id_);
            XmlElement query = new XmlElement(QN_MELVIZO_MINI_CASINO_START_MINI_CASINO_QUERY, true);
			
			XmlElement client_version = new XmlElement(QN_MELVIZO_MINI_CASINO_START_MINI_CASINO_CLIENT_VERSION);
			XmlElement platform_name = new XmlElement(QN_MELVIZO_MINI_CASINO_START_MINI_CASINO_PLATFORM);
			XmlElement group_name_name = new XmlElement(QN_MELVIZO_MINI_CASINO_START_MINI_CASINO_GROUP_NAME);
			XmlElement users_name = new XmlElement(QN_MELVIZO_MINI_CASINO_START_MINI_CASINO_USERS);
			XmlElement group_type_name = new XmlElement(QN_MELVIZO_MINI_CASINO_START_MINI_CASINO_GROUP_TYPE);
			XmlElement admin_rake_name = new XmlElement(QN_MELVIZO_MINI_CASINO_START_MINI_CASINO_ADMIN_RAKE);
			XmlElement classic_name = new XmlElement(QN_MELVIZO_MINI_CASINO_START_MINI_CASINO_CLASSIC);
			XmlElement variation_name = new XmlElement(QN_MELVIZO_MINI_CASINO_START_MINI_CASINO_VARIATION);
			// version, platform, group_name, users, group_type and admin_rake carry the given
			// strings as text, while public_table and variation_table are added as empty elements.
			client_version.AddText(version);
			platform_name.AddText(platform);
			group_name_name.AddText(group_name);		
			users_name.AddText(users);	
			group_type_name.AddText(group_type);
			admin_rake_name.AddText(admin_rake);
			
			query.AddElement(client_version);
			query.AddElement(platform_name);
			query.AddElement(group_name_name);
			query.AddElement(users_name);
			query.AddElement(group_type_name);
			query.AddElement(admin_rake_name);
			query.AddElement(classic_name);
			query.AddElement(variation_name);

            iq.AddElement(query);
			
			stanza_ = iq;
			
            return XmppReturnStatus.XMPP_RETURN_OK;
        }
		
		protected string NextId()
        {
            StringBuilder id = new StringBuilder("groupCreate");
            id.Append(next_id++);
            return id.ToString();
        }  
		
		public override bool HandleStanza(XmlElement stanza)
        {
			Debug.LogError("inside stratminiCasinotask========= handleStanza");
            Jid from = XmppConstants.JID_EMPTY;
            if (!MatchResponseIqFromArbitrary(stanza, from, id_))
            {
                return false;
            }
            // Queuing lets ProcessResponse see the reply, and parsing here fires the event while
            // the stanza is still being handled.
            QueueStanza(stanza);
            ParseResponse(stanza);
            return true;
        }


		protected void ParseResponse(XmlElement stanza)
        { 
			Debug.LogError("inside stratminiCasinotask========= parseResponse");
            XmlElement query = stanza.FirstNamed(QN_MELVIZO_MINI_CASINO_START_MINI_CASINO_QUERY);
				
			// A reply without a query element fires no event, yet ProcessResponse still completes
			// the task.
			if(query != null)
            {
				FireCreateGroupInfoReceived(String.Empty);
            }
        }
		
		protected virtual void FireCreateGroupInfoReceived(String success)
        {
			Debug.LogError("inside create group info received success=================");
			// Copying the delegate to a local before the null check stops a handler removed on
			// another thread from causing a null call between the check and the invoke.
			var handler = OnGetCreateGroupInfoInfoSuccess;

            if (handler != null)
            {
                // ParseResponse passes an empty string, so subscribers learn only that the reply
                // arrived.
                handler(this, new GenericEventArgs1<string>(success));
            }
			
        }
    }
}
