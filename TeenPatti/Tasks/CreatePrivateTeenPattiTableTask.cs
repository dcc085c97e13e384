/*
 * Builds and sends an XMPP "set" IQ asking a server to create a private TeenPatti table, then
 * turns the server's reply into either a success event carrying a filled TableData or an error
 * event. A caller subscribes to the two events, calls CreatePrivateTeenPattiTable while the task
 * is still in its initial state to build the stanza, and the task framework then runs ProcessStart
 * to send it. HandleStanza picks up the matching reply by request id, parses it at once, and
 * queues it so ProcessResponse can finish the task. If no reply arrives within 30 seconds, the
 * error event fires with an empty message.
 */
using System;
using System.Text;

using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

using TeenPatti.Structs;
using TeenPatti.Helpers;

namespace TeenPatti.Tasks
{
	public class CreatePrivateTeenPattiTableTask : XmppTask
	{
		/// <summary>
		/// Raised once with the parsed table when the server answers with type "result" and
		/// includes a query element.
		/// </summary>
		public event EventHandler<GenericEventArgs1<TableData>> onCreatePriveteTableSuccess;
		/*
		 * show buy chips alert - bool
		*/
		public event EventHandler<GenericEventArgs2<string, bool>> onCreatePriveteTableError;

		protected static readonly String NS_MELVIZO_CREATE_TEENPATTI_TABLE = "teenpatti:iq:createtable";

		/// <summary>
		/// Every element name below lives in the same custom namespace, so lookups only match
		/// children written in that namespace.
		/// </summary>
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_QUERY 		= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "query");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_TABLEID 	= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "tableid");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_INDEX 	= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "index");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_BOOT_VALUE 	= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "bootvalue");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_MAX_BLINDS 	= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "max_blinds");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_MAX_CHAAL 	= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "max_chaal");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_POT_LIMIT 	= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "pot_limit");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_PLAYERMONEY 	= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "money");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_DIAMONDS 	= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "diamonds");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_MAXPLAYERS 	= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "maxplayers");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_FAST 		= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "fast");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_NOLIMIT 	= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "nolimit");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_ERROR 		= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "error");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_DEALER_INFO 			= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "dealer_info");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_DEALER_NAME 			= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "name");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_DEALER_IMAGE_URL		= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "image_3D_url");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_DEALER_IMAGE_URL_UNITY5	= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "image_3D_url_unity5");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_DEALER_IMAGE_URL_IOS	= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "image_3D_url_ios");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_DEALER_IMAGE_URL_WP8	= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "image_3D_url_wp8");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_DEALER_IMAGE_URL_IOS_UNITY5	= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "image_3D_url_unity5_ios");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_DEALER_IMAGE_URL_WP8_UNITY5	= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "image_3D_url_unity5_wp8");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_DEALER_BUY_VAL		= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "buy_val");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_DEALER_TIPS 			= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "tips");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_DEALER_MINTIP 		= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "mintip");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_DEALER_DEALING_SINCE 	= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "dealing_since");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_DEALER_AUTO_DOWNLOAD 	= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "autodownload");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_PLATFORM 	= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "platform");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_VARIATION 	= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "variation");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_VERSION 	= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "version");
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_RECONNECT_TIMEOUT 	= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "reconnecttimeout");

		/// <summary>
		/// Only the presence of this child inside an error reply's query matters; its text is never
		/// read.
		/// </summary>
		protected static readonly QName QN_MELVIZO_CREATE_TEENPATTI_TABLE_ERROR_MESSAGE_BUY_CHIPS 	= new QName(true, NS_MELVIZO_CREATE_TEENPATTI_TABLE, "buy_chips");




		/// <summary>
		/// Static, so ids keep counting across every instance of this task in the process rather
		/// than restarting per task.
		/// </summary>
		protected static int next_id_ 		= 0;

		/// <summary>
		/// Set when the request is built and used later to match the reply, so it must be assigned
		/// before any response can be recognised.
		/// </summary>
		private String				id_;
		private XmlElement			stanza_;
		
		/// <summary>
		/// The task accepts a single handler level and times out after 30 seconds; the timeout path
		/// is OnTimeout below.
		/// </summary>
		public CreatePrivateTeenPattiTableTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE)
		{
			set_timeout_seconds(30);
		}
		
		/// <summary>
		/// Clears both events after base cleanup so the task no longer holds references to its
		/// subscribers once it is torn down.
		/// </summary>
		public override void Destructor()
		{
			base.Destructor();
			
			onCreatePriveteTableSuccess = null;				
			onCreatePriveteTableError = null;
		}
		
		/// <summary>
		/// Reports a timeout through the ordinary error event with an empty message and no
		/// buy-chips prompt, so listeners cannot tell it apart from a server error by the flag
		/// alone; the base class then decides the final state.
		/// </summary>
		protected override Task.TaskState OnTimeout()
		{
			FireCreatePrivateTeenPattiTableError(string.Empty, false);
			
			return base.OnTimeout();
		}
		
		/// <summary>
		/// Only builds and stores the request; nothing is sent until ProcessStart runs. Returns
		/// XMPP_RETURN_BADSTATE, and builds nothing, if the task has already left STATE_INIT, so
		/// each instance sends at most one request.
		/// </summary>
		public XmppReturnStatus CreatePrivateTeenPattiTable(TableData tableData, Jid server, string platform, string version)
		{
			if (GetState() != Task.TaskState.STATE_INIT) {
				return XmppReturnStatus.XMPP_RETURN_BADSTATE;
			}
			
			// Each call consumes a fresh id, e.g. the first request in a process gets
			// "CreatePrivateTeenPattiTableTask0", the next "CreatePrivateTeenPattiTableTask1".
			id_ = NextId();
			XmlElement stanza = MakeIq(XmppConstants.STR_SET, server, id_);
			XmlElement query = new XmlElement(QN_MELVIZO_CREATE_TEENPATTI_TABLE_QUERY, true);

			XmlElement bootValue = new XmlElement(QN_MELVIZO_CREATE_TEENPATTI_TABLE_BOOT_VALUE);
			bootValue.AddText(tableData.bootValue_);

			XmlElement playerMoney = new XmlElement(QN_MELVIZO_CREATE_TEENPATTI_TABLE_PLAYERMONEY);
			playerMoney.AddText(tableData.playerMoney_);

			XmlElement maximumPlayers = new XmlElement(QN_MELVIZO_CREATE_TEENPATTI_TABLE_MAXPLAYERS);
			maximumPlayers.AddText(tableData.maxPlayers_);

			XmlElement fast = null;
			XmlElement noLimitTable = null;
					
			// No-limit and fast are sent as empty flag elements: their presence means true, and
			// they stay null when the flag is off.
			if (tableData.noLimitTable_) 
			{
				noLimitTable = new XmlElement(QN_MELVIZO_CREATE_TEENPATTI_TABLE_NOLIMIT);
			}
			if (tableData.fast_) 
			{
				fast = new XmlElement(QN_MELVIZO_CREATE_TEENPATTI_TABLE_FAST);
			}
			// The version element is added only for a non-empty version, and ahead of the other
			// children, so the query's child order is version, variation, boot value, money, max
			// players, the flags, then platform.
			if (!string.IsNullOrEmpty (version)) {
				XmlElement xmlVersion = new XmlElement(QN_MELVIZO_CREATE_TEENPATTI_TABLE_VERSION);
				xmlVersion.AddText(version);
				query.AddElement(xmlVersion);
			}

			// Like the flags above, a variation table is signalled by an empty element rather than
			// a value.
			if (tableData.isVariationTable_) {
				XmlElement variationElement = new XmlElement(QN_MELVIZO_CREATE_TEENPATTI_TABLE_VARIATION);
				query.AddElement(variationElement);
			}

			query.AddElement(bootValue);
			query.AddElement(playerMoney);
			query.AddElement(maximumPlayers);
			query.AddElement(noLimitTable);
			query.AddElement(fast);
			
			stanza.AddElement(query);
			
			// Added after the query is already attached to the stanza; it still ends up inside the
			// sent query because the stanza holds the same query object.
			XmlElement xmlPlatform = new XmlElement(QN_MELVIZO_CREATE_TEENPATTI_TABLE_PLATFORM);
			xmlPlatform.SetBodyText(platform);
			query.AddElement(xmlPlatform);

			stanza_ = stanza;
			return XmppReturnStatus.XMPP_RETURN_OK;
		}
		
		/// <summary>
		/// Appends the current counter to a fixed prefix and then increments it, so ids are unique
		/// within one run but repeat after a restart.
		/// </summary>
		protected String NextId()
		{
			StringBuilder sb = new StringBuilder("CreatePrivateTeenPattiTableTask");
			sb.Append(next_id_++);
			return sb.ToString();
		}

		
		/// <summary>
		/// Sends the stanza stored by CreatePrivateTeenPattiTable; a failed send ends the task in
		/// STATE_ERROR without raising either event.
		/// </summary>
		protected override Task.TaskState ProcessStart()
		{
			if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK) {
				return Task.TaskState.STATE_ERROR;
			}
			
			return Task.TaskState.STATE_RESPONSE;
		}
		
		/// <summary>
		/// Returns STATE_BLOCKED until HandleStanza has queued the reply, then finishes. Parsing
		/// and events have already happened in HandleStanza by the time this runs.
		/// </summary>
		protected override Task.TaskState ProcessResponse()
		{
			XmlElement stanza = NextStanza();
			if (stanza == null) {
				return Task.TaskState.STATE_BLOCKED;
			}
			
			return Task.TaskState.STATE_DONE;
		}
		
		/// <summary>
		/// Accepts an IQ response from any sender as long as it carries this task's id_; returning
		/// false leaves unrelated stanzas for other handlers.
		/// </summary>
		public override bool HandleStanza(XmlElement stanza)
		{
			Jid from = XmppConstants.JID_EMPTY;
			
			if (!MatchResponseIqFromArbitrary(stanza, from, id_)) {
				return false;
			}

			// The stanza is queued before it is parsed, so ProcessResponse can complete even if a
			// subscriber's handler throws during ParseResponse.
			QueueStanza(stanza);
			ParseResponse(stanza);
			
			return true;
		}
		
		/// <summary>
		/// Any reply whose type is not "result" is treated as an error; a result without a query
		/// element raises neither event.
		/// </summary>
		protected void ParseResponse(XmlElement stanza)
		{
			// The table id is taken from the sender, not from the payload: a reply from
			// "room@host/res" gives tableId_ "room@host".
			Jid fullJid = new Jid(stanza.Attr(XmppConstants.QN_FROM));
			if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT)) 
			{
				string errorText;
				// The error element is looked up as a direct child of the stanza, while the
				// buy-chips marker below is looked up inside the query.
				XmlElement errorNode = stanza.FirstNamed(QN_MELVIZO_CREATE_TEENPATTI_TABLE_ERROR);
				
				if (errorNode != null)
				{
					errorText = errorNode.BodyText();					
				}
				else {
					// Used when the server gives no error element, so error subscribers always
					// receive a message for a server-side failure.
					errorText = "Error occured while creating private table. Please try again.";
				}

				bool showBuyChipsAlert = false;

				XmlElement queryNode = stanza.FirstNamed (QN_MELVIZO_CREATE_TEENPATTI_TABLE_QUERY);
				if (queryNode != null) {
					showBuyChipsAlert = queryNode.FirstNamed(QN_MELVIZO_CREATE_TEENPATTI_TABLE_ERROR_MESSAGE_BUY_CHIPS) != null;
				}

				FireCreatePrivateTeenPattiTableError(errorText, showBuyChipsAlert);
				return;
			}

			// Every field below is optional: a missing child leaves that TableData member at
			// whatever new TableData() gives it.
			XmlElement xmlQueryNode = stanza.FirstNamed(QN_MELVIZO_CREATE_TEENPATTI_TABLE_QUERY);
			if (xmlQueryNode != null) {
				TableData tableData = new TableData();
				tableData.tableId_ = fullJid.BareJid.Str();
				
				XmlElement bootValueNode = xmlQueryNode.FirstNamed(QN_MELVIZO_CREATE_TEENPATTI_TABLE_BOOT_VALUE);
				if (bootValueNode != null) {
					tableData.bootValue_ = bootValueNode.BodyText();
				}
				XmlElement variationNode = xmlQueryNode.FirstNamed(QN_MELVIZO_CREATE_TEENPATTI_TABLE_VARIATION);
				if (variationNode != null) {
					tableData.isVariationTable_ = true;
				}

				XmlElement maxBlindsTag = xmlQueryNode.FirstNamed (QN_MELVIZO_CREATE_TEENPATTI_TABLE_MAX_BLINDS);
				if (maxBlindsTag != null) {
					tableData.m_max_blinds = maxBlindsTag.BodyText ();
				}

				XmlElement maxChaalTag = xmlQueryNode.FirstNamed (QN_MELVIZO_CREATE_TEENPATTI_TABLE_MAX_CHAAL);
				if (maxChaalTag != null) {
					tableData.m_max_chaal = maxChaalTag.BodyText ();
				}

				XmlElement potLimitTag = xmlQueryNode.FirstNamed (QN_MELVIZO_CREATE_TEENPATTI_TABLE_POT_LIMIT);
				if (potLimitTag != null) {
					tableData.m_pot_limit = potLimitTag.BodyText ();
				}

				XmlElement playerMoneyNode = xmlQueryNode.FirstNamed(QN_MELVIZO_CREATE_TEENPATTI_TABLE_PLAYERMONEY);
				if (playerMoneyNode != null) {
					tableData.playerMoney_ = playerMoneyNode.BodyText();
				}

				XmlElement playerDiamondsNode = xmlQueryNode.FirstNamed(QN_MELVIZO_CREATE_TEENPATTI_TABLE_DIAMONDS);
				if (playerDiamondsNode != null)
				{
					tableData.playerDiamonds_ = playerDiamondsNode.BodyText();
				}

				XmlElement maximumPlayersNode = xmlQueryNode.FirstNamed(QN_MELVIZO_CREATE_TEENPATTI_TABLE_MAXPLAYERS);
				if (maximumPlayersNode != null) {
					tableData.maxPlayers_ = maximumPlayersNode.BodyText();
				}

				XmlElement indexNode = xmlQueryNode.FirstNamed(QN_MELVIZO_CREATE_TEENPATTI_TABLE_INDEX);
				if (indexNode != null) {
					// Convert.ToInt32 throws on text that is not a whole number, and the exception
					// leaves ParseResponse before any event fires.
					tableData.index_ = Convert.ToInt32(indexNode.BodyText());
				}

				// Flags are read by presence only, mirroring how the request writes them.
				if (xmlQueryNode.FirstNamed(QN_MELVIZO_CREATE_TEENPATTI_TABLE_NOLIMIT) != null)
				{
					tableData.noLimitTable_ = true;
				}

				if (xmlQueryNode.FirstNamed(QN_MELVIZO_CREATE_TEENPATTI_TABLE_FAST) != null) {
					tableData.fast_ = true;
				}

				XmlElement dealerInfoElement = xmlQueryNode.FirstNamed (QN_MELVIZO_CREATE_TEENPATTI_TABLE_DEALER_INFO);
				if (dealerInfoElement != null) {
					XmlElement dealerNameElement = dealerInfoElement.FirstNamed (QN_MELVIZO_CREATE_TEENPATTI_TABLE_DEALER_NAME);
					if (dealerNameElement != null) {
						tableData.m_gameDealerInfo.m_dealerName = dealerNameElement.BodyText ();
					}

					// Of the several image URL names declared above, only the unity5 variant is
					// read here.
					XmlElement dealerImageUrlElement = dealerInfoElement.FirstNamed (QN_MELVIZO_CREATE_TEENPATTI_TABLE_DEALER_IMAGE_URL_UNITY5);
					if (dealerImageUrlElement != null) {
						tableData.m_gameDealerInfo.m_imageUrl = dealerImageUrlElement.BodyText ();
					}

					XmlElement dealerBuyValElement = dealerInfoElement.FirstNamed (QN_MELVIZO_CREATE_TEENPATTI_TABLE_DEALER_BUY_VAL);
					if (dealerBuyValElement != null) {
						tableData.m_gameDealerInfo.m_buyVal = dealerBuyValElement.BodyText ();
					}

					XmlElement dealertipsElement = dealerInfoElement.FirstNamed (QN_MELVIZO_CREATE_TEENPATTI_TABLE_DEALER_TIPS);
					if (dealertipsElement != null) {
						tableData.m_gameDealerInfo.m_tips = dealertipsElement.BodyText ();
					}

					XmlElement dealerMintipElement = dealerInfoElement.FirstNamed (QN_MELVIZO_CREATE_TEENPATTI_TABLE_DEALER_MINTIP);
					if (dealerMintipElement != null) {
						// Same Convert.ToInt32 rule as the index: non-numeric text throws instead
						// of defaulting.
						tableData.m_gameDealerInfo.m_minTip = Convert.ToInt32 (dealerMintipElement.BodyText ());
					}

					XmlElement dealerDealingSinceElement = dealerInfoElement.FirstNamed (QN_MELVIZO_CREATE_TEENPATTI_TABLE_DEALER_DEALING_SINCE);
					if (dealerDealingSinceElement != null) {
						string serverTime = dealerDealingSinceElement.BodyText ();

						long serverTimeInLong = Convert.ToInt64 (serverTime);

						// Stores the difference between local current time and the server value,
						// e.g. a local time of 1000 and a server value of 400 give 600; both must
						// use the same unit and epoch for this to mean anything.
						tableData.m_gameDealerInfo.m_dealingSince = TimeParser.getCurrentTime () - serverTimeInLong;
					}
					

					XmlElement AutoDownloadElement = dealerInfoElement.FirstNamed (QN_MELVIZO_CREATE_TEENPATTI_TABLE_DEALER_AUTO_DOWNLOAD);
					if (AutoDownloadElement != null) {
						string autoDownloadString = AutoDownloadElement.BodyText ();
						bool autoDownload = false;
						// TryParse accepts "true" or "false" in any letter case; any other text
						// leaves autoDownload false.
						bool.TryParse (autoDownloadString, out autoDownload);
						tableData.m_gameDealerInfo.m_autoDownload = autoDownload;
					}
				}

				XmlElement reconnectTimeoutElement = xmlQueryNode.FirstNamed (QN_MELVIZO_CREATE_TEENPATTI_RECONNECT_TIMEOUT);
				if (reconnectTimeoutElement != null) {
					long tableReconnectTimeOut = -1;
					// A value such as "30" gives reconnectTimeout 30.
					long.TryParse(reconnectTimeoutElement.BodyText (), out tableReconnectTimeOut);
					tableData.reconnectTimeout = tableReconnectTimeOut;
				}
					
				FireCreatePrivateTeenPattiTableSuccess(tableData);
			}
		}
		
		/// <summary>
		/// Copies the delegate into a local before testing it, so an unsubscribe between the null
		/// check and the call cannot turn into a null invocation.
		/// </summary>
		protected virtual void FireCreatePrivateTeenPattiTableError(string str, bool showBuyChipsAlert) 
		{
			EventHandler<GenericEventArgs2<string, bool>> temp = onCreatePriveteTableError;
			if (temp != null) {
				temp(this, new GenericEventArgs2<string, bool>(str, showBuyChipsAlert));
			}			
		}
		
		/// <summary>
		/// Same copy-then-invoke pattern as the error path; the TableData passed on is the new
		/// object built in ParseResponse.
		/// </summary>
		protected virtual void FireCreatePrivateTeenPattiTableSuccess(TableData data) 
		{
			EventHandler<GenericEventArgs1<TableData>> temp = onCreatePriveteTableSuccess;
			if (temp != null) {
				temp(this, new GenericEventArgs1<TableData>(data));
			}			
		}
	}
}
