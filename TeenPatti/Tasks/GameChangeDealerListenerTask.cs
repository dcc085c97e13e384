/*
 * Listens for server-pushed dealer-change IQs in the game:iq:broadcast:dealer namespace and turns
 * each one into a GameDealerInfo event. HandleStanza accepts any IQ that carries that namespace's
 * query. It queues the IQ, reads the table id, player and dealer_info children, and raises
 * OnChangeDealerReceived at once. ProcessStart later drains the queue and answers each set-type IQ
 * with an IQ result. It returns STATE_START, so the task keeps running for further broadcasts
 * instead of finishing.
 */
using System;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

using TeenPatti.Structs;
using TeenPatti.Helpers;

namespace TeenPatti.Tasks
{
	public class GameChangeDealerListenerTask : XmppTask {

		/// <summary>
		/// HandleStanza does its own filtering by element name and namespace, so this task accepts
		/// every matching IQ, not only the reply to one request.
		/// </summary>
		public GameChangeDealerListenerTask(Task parent)
			: base(parent, HandlerLevel.HL_TYPE)
		{
		}

		protected static readonly string NS_MELVIZO_RECEIVED_DEALER = "game:iq:broadcast:dealer";

		protected static readonly QName NS_MELVIZO_RECEIVED_DEALER_QUERY = new QName(true, NS_MELVIZO_RECEIVED_DEALER, "query");
		protected static readonly QName QN_MELVIZO_RECEIVED_DEALER_INFO = new QName(true, NS_MELVIZO_RECEIVED_DEALER, "dealer_info");
		protected static readonly QName QN_MELVIZO_RECEIVED_DEALER_NAME = new QName(true, NS_MELVIZO_RECEIVED_DEALER, "name");
		protected static readonly QName QN_MELVIZO_RECEIVED_DEALER_IMAGE_URL = new QName(true, NS_MELVIZO_RECEIVED_DEALER, "image_3D_url");
		protected static readonly QName QN_MELVIZO_RECEIVED_DEALER_IMAGE_URL_UNITY5 = new QName(true, NS_MELVIZO_RECEIVED_DEALER, "image_3D_url_unity5");
		protected static readonly QName QN_MELVIZO_RECEIVED_DEALER_IMAGE_URL_IOS = new QName(true, NS_MELVIZO_RECEIVED_DEALER, "image_3D_url_ios");
		protected static readonly QName QN_MELVIZO_RECEIVED_DEALER_IMAGE_URL_WP8 = new QName(true, NS_MELVIZO_RECEIVED_DEALER, "image_3D_url_wp8");

		protected static readonly QName QN_MELVIZO_RECEIVED_DEALER_IMAGE_URL_IOS_UNITY5 = new QName(true, NS_MELVIZO_RECEIVED_DEALER, "image_3D_url_unity5_ios");

		protected static readonly QName QN_MELVIZO_RECEIVED_DEALER_IMAGE_URL_WP8_UNITY5 = new QName(true, NS_MELVIZO_RECEIVED_DEALER, "image_3D_url_unity5_wp8");
		protected static readonly QName QN_MELVIZO_RECEIVED_DEALER_BUY_VAL = new QName(true, NS_MELVIZO_RECEIVED_DEALER, "buy_val");
		protected static readonly QName QN_MELVIZO_RECEIVED_DEALER_TIPS = new QName(true, NS_MELVIZO_RECEIVED_DEALER, "tips");
		protected static readonly QName QN_MELVIZO_RECEIVED_DEALER_DEALING_SINCE = new QName(true, NS_MELVIZO_RECEIVED_DEALER, "dealing_since");
		protected static readonly QName QN_MELVIZO_RECEIVED_DEALER_MINTIP = new QName(true, NS_MELVIZO_RECEIVED_DEALER, "mintip");

		protected static readonly QName QN_MELVIZO_RECEIVED_DEALER_PLAYER_ID = new QName(true, NS_MELVIZO_RECEIVED_DEALER, "player");
		/// <summary>
		/// This is the same QName as the dealer's name, and the two are told apart only by their
		/// parent element: this one is read from query, the dealer's from dealer_info.
		/// </summary>
		protected static readonly QName QN_MELVIZO_RECEIVED_DEALER_PLAYER_NAME = new QName(true, NS_MELVIZO_RECEIVED_DEALER, "name");

		protected static readonly QName QN_MELVIZO_RECEIVED_DEALER_AUTO_DOWNLOAD = new QName(true, NS_MELVIZO_RECEIVED_DEALER, "autodownload");
		protected static readonly QName QN_MELVIZO_RECEIVED_DEALER_DEFAULT_DEALER = new QName(true, NS_MELVIZO_RECEIVED_DEALER, "default_dealer");

		/// <summary>
		/// Raised inside HandleStanza, before ProcessStart has taken the queued stanza and replied
		/// to it.
		/// </summary>
		public event EventHandler<GenericEventArgs1<GameDealerInfo>> OnChangeDealerReceived;

		protected override TaskState ProcessStart() {

			XmlElement stanza = NextStanza();

			// A null stanza means the queue is empty, and STATE_BLOCKED parks the task until
			// another stanza is queued.
			if (stanza == null)
				return TaskState.STATE_BLOCKED;

			// Only set-type IQs are acknowledged; get or other types are dequeued without a reply.
			// Returning STATE_START rather than STATE_DONE loops back for the next queued stanza.
			if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_SET))
				SendResponseToServer(stanza);

			return TaskState.STATE_START;
		}

		public void SendResponseToServer(XmlElement stanza) {

			XmlElement result = MakeIqResult(stanza);
			// The id is copied from the incoming IQ explicitly so the server can pair this result
			// with its request.
			result.SetAttr(XmppConstants.QN_ID, stanza.Attr(XmppConstants.QN_ID));

			SendStanza(result);
		}

		public override bool HandleStanza(XmlElement stanza) {

			if(stanza != null) {

				XmlElement iogDealerQuery = stanza.FirstNamed(NS_MELVIZO_RECEIVED_DEALER_QUERY);

				// Returns false, leaving the stanza unclaimed, unless it is an IQ that holds a
				// query in the broadcast namespace.
				if(!stanza.Name().Equals(XmppConstants.QN_IQ) || iogDealerQuery == null)
					return false;

				// Queued before parsing so ProcessStart can acknowledge it. If a numeric parse
				// below throws, the stanza stays queued but the event never fires.
				QueueStanza(stanza);

				Jid room = new Jid(stanza.Attr(XmppConstants.QN_FROM));

				// The table id is the bare JID of the sender, so the resource part after the slash
				// is dropped.
				string tableId = room.BareJid.Str();

				if(iogDealerQuery != null) {

					GameDealerInfo gds = new GameDealerInfo();
					gds.m_tableId = tableId;

					XmlElement playerId = iogDealerQuery.FirstNamed(QN_MELVIZO_RECEIVED_DEALER_PLAYER_ID);
					if(playerId != null)
						gds.m_playerid = playerId.BodyText();

					XmlElement playerName = iogDealerQuery.FirstNamed(QN_MELVIZO_RECEIVED_DEALER_PLAYER_NAME);
					if(playerName != null)
						gds.m_playerName = playerName.BodyText();

					XmlElement dealerInfo = iogDealerQuery.FirstNamed(QN_MELVIZO_RECEIVED_DEALER_INFO);

					if(dealerInfo != null) {

						XmlElement name = dealerInfo.FirstNamed(QN_MELVIZO_RECEIVED_DEALER_NAME);
						if(name != null)
							gds.m_dealerName = name.BodyText();

						// m_imageUrl comes from the image_3D_url_unity5 element and stays unset
						// when that element is absent.
						XmlElement imageUrl = dealerInfo.FirstNamed(QN_MELVIZO_RECEIVED_DEALER_IMAGE_URL_UNITY5);
						if(imageUrl != null) {

							gds.m_imageUrl = imageUrl.BodyText();

						}

						XmlElement buyVal = dealerInfo.FirstNamed(QN_MELVIZO_RECEIVED_DEALER_BUY_VAL);
						if(buyVal != null)
							gds.m_buyVal = buyVal.BodyText();

						XmlElement tips = dealerInfo.FirstNamed(QN_MELVIZO_RECEIVED_DEALER_TIPS);
						if(tips != null)
							gds.m_tips = tips.BodyText();

						XmlElement mintip = dealerInfo.FirstNamed(QN_MELVIZO_RECEIVED_DEALER_MINTIP);
						// Convert.ToInt32 throws FormatException or OverflowException on text that
						// is not an int, and the exception escapes HandleStanza.
						if(mintip != null)
							gds.m_minTip = Convert.ToInt32(mintip.BodyText());

						XmlElement dealingSince = dealerInfo.FirstNamed(QN_MELVIZO_RECEIVED_DEALER_DEALING_SINCE);
						if(dealingSince != null) {

							string ds = dealingSince.BodyText();
							long dsl = Convert.ToInt64(ds);
							// This stores the difference from the current time, not the server's
							// value. If getCurrentTime returns 5000 and the text is "1200",
							// m_dealingSince becomes 3800. Non-numeric text throws, as with
							// mintip.
							gds.m_dealingSince = TimeParser.getCurrentTime() - dsl;

						}

						XmlElement autoDownload = dealerInfo.FirstNamed(QN_MELVIZO_RECEIVED_DEALER_AUTO_DOWNLOAD);
						if(autoDownload != null) {

							string ad = autoDownload.BodyText();
							bool bad = false;
							// TryParse accepts "true" or "false" in any letter case; anything
							// else, such as "1", leaves bad false.
							bool.TryParse(ad, out bad);
							gds.m_autoDownload = bad;

						}

						XmlElement isDefaultDealer = dealerInfo.FirstNamed(QN_MELVIZO_RECEIVED_DEALER_DEFAULT_DEALER);
						// Presence alone sets the flag, so <default_dealer>false</default_dealer>
						// still yields true; when the element is absent, the struct default stays.
						if(isDefaultDealer != null) {
							
							gds.m_defaultDealer = true;
							
						}
					}

					FireChangeDealerReceived(gds);

				}
				return true;
			}
			return false;
		}

		protected virtual void FireChangeDealerReceived(GameDealerInfo gds) {

			// The local copy prevents a NullReferenceException if a handler unsubscribes between
			// the null check and the call.
			var handler = OnChangeDealerReceived;
			if(handler != null)
				handler(this, new GenericEventArgs1<GameDealerInfo>(gds));

		}
	}
}
