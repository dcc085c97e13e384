/*
 * Places a bet by sending an IQ set to a given server Jid, with a query that carries the match id,
 * team id, bet amount and odds, then waits for the reply with the same id. setBetData has to be
 * called while the task is in its initial state, before ProcessStart sends the stanza it builds.
 * HandleStanza takes only that reply and queues it so ProcessResponse can finish the task. It then
 * turns the reply into OnSetBetSuccess or OnSetBetError. A timeout after 30 seconds ends the task
 * without raising either event.
 */
using System;
using System.Linq;
using System.Text;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using TeenPatti.Structs;

namespace TeenPatti.Tasks
{
    public class SetBetTask : XmppTask
    {
        private XmlElement stanza_;
        private string id_;
        /// <summary>
        /// Kept from setBetData because the success result takes the team id from here rather than
        /// from the reply.
        /// </summary>
        private string teamId;

		public event EventHandler<GenericEventArgs1<SetBetResult>> OnSetBetSuccess;
		public event EventHandler<GenericEventArgs1<string>> OnSetBetError;

		public SetBetTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE)
		{
			set_timeout_seconds(30);
		}
		protected override TaskState OnTimeout()
		{
			// A timeout raises no event, so subscribers hear nothing when the server never
			// answers.
			return TaskState.STATE_DONE;
		}

		private static readonly string NS_MELVIZO_SET_BET = "bet:iq:putbet";
		
		private static readonly QName QN_MELVIZO_SET_BET_QUERY = new QName(true, NS_MELVIZO_SET_BET, "query");
		private static readonly QName QN_MELVIZO_SET_BET_ERROR = new QName(true, NS_MELVIZO_SET_BET, "error");
		
		private static readonly QName QN_MELVIZO_SET_BET_MATCH_ID = new QName(true, NS_MELVIZO_SET_BET, "match_id");
		private static readonly QName QN_MELVIZO_SET_BET_TEAM_ID = new QName(true, NS_MELVIZO_SET_BET, "team_id");
		private static readonly QName QN_MELVIZO_SET_BET_BET_AMOUNT = new QName(true, NS_MELVIZO_SET_BET, "bet_amt");
		private static readonly QName QN_MELVIZO_SET_BET_BET_ODDS = new QName(true, NS_MELVIZO_SET_BET, "bet_odds");
		
		private static readonly QName QN_MELVIZO_SET_BET_PUTRESULT = new QName(true, NS_MELVIZO_SET_BET, "put_bet_result");
		private static readonly QName QN_MELVIZO_SET_BET_RESULT = new QName(true, NS_MELVIZO_SET_BET, "result");
		private static readonly QName QN_MELVIZO_SET_BET_ID = new QName(true, NS_MELVIZO_SET_BET, "bet_id");

		/// <summary>
		/// The parameters put odds before amount, while the query lists amount before odds.
		/// </summary>
		public XmppReturnStatus setBetData(string matchId, string teamId, string betOdds, string betAmount, Jid server)
		{
			if (GetState() != TaskState.STATE_INIT)
			{
				return XmppReturnStatus.XMPP_RETURN_BADSTATE;
			}

			XmlElement iq = null;

			id_ = NextId();
			this.teamId = teamId;
			iq = MakeIq(XmppConstants.STR_SET, server, id_);

			XmlElement query = new XmlElement(QN_MELVIZO_SET_BET_QUERY, true);

			XmlElement matchElem = new XmlElement(QN_MELVIZO_SET_BET_MATCH_ID);
			matchElem.SetBodyText(matchId);
			query.AddElement(matchElem);

			XmlElement teamIdElem = new XmlElement(QN_MELVIZO_SET_BET_TEAM_ID);
			teamIdElem.SetBodyText(teamId);
			query.AddElement(teamIdElem);

			XmlElement betAmountElem = new XmlElement(QN_MELVIZO_SET_BET_BET_AMOUNT);
			betAmountElem.SetBodyText(betAmount);
			query.AddElement(betAmountElem);

			XmlElement betOddsElem = new XmlElement(QN_MELVIZO_SET_BET_BET_ODDS);
			betOddsElem.SetBodyText(betOdds);
			query.AddElement(betOddsElem);

			iq.AddElement(query);

			stanza_ = iq;
			return XmppReturnStatus.XMPP_RETURN_OK;
		}
		protected string NextId()
		{
			string id = null;
			StringBuilder sb = new StringBuilder("SetBetTask");
			sb.Append(next_id++);
			id = sb.ToString();
			return id;
		}
		/// <summary>
		/// Static, so ids stay distinct across all SetBetTask instances: SetBetTask0, SetBetTask1
		/// and so on.
		/// </summary>
		private static int next_id = 0;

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
			XmlElement Stanza = NextStanza();
			if (Stanza == null)
			{
				return TaskState.STATE_BLOCKED;
			}

			return TaskState.STATE_DONE;
		}

		public override bool HandleStanza(XmlElement stanza)
		{

			Jid expected_from = XmppConstants.JID_EMPTY;
			// Any stanza that is not the reply to id_ is declined with false and is neither queued
			// nor signalled.
			if (!MatchResponseIqFromArbitrary(stanza, expected_from, id_))
			{
				return false;
			}

			QueueStanza(stanza);
			Signal(stanza);
			return true;
		}
		private void Signal(XmlElement stanza)
		{
			if (!(stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT)))
			{
				// Fallback text used when a reply that is not a result has no error element.
				string error = "place bet error";
				if(stanza.FirstNamed(QN_MELVIZO_SET_BET_ERROR) != null){
					error = stanza.FirstNamed(QN_MELVIZO_SET_BET_ERROR).BodyText();
				}
				fireSetBetError(error);

			}
			else
			{
				if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
				{

					XmlElement setBetResult = stanza.FirstNamed(QN_MELVIZO_SET_BET_QUERY);
					// A result with no query element raises no event at all.
					if (setBetResult != null)
					{

						SetBetResult sbr = new SetBetResult();

						XmlElement betAmtElem = setBetResult.FirstNamed(QN_MELVIZO_SET_BET_BET_AMOUNT);
						if (betAmtElem != null)
						{
							// The reply's bet_amt text is parsed as a 64-bit integer, so "250"
							// gives 250. When the element is absent, m_betAmt keeps the value
							// SetBetResult starts with. A value that is not numeric makes
							// Convert.ToInt64 throw.
							sbr.m_betAmt = Convert.ToInt64(betAmtElem.BodyText());
						}

						sbr.m_teamId = teamId;

						fireSetBetSuccess(sbr);
					}
				}
			}
		}
		
		private void fireSetBetSuccess(SetBetResult sbr)
		{
			if (OnSetBetSuccess != null)
				OnSetBetSuccess(this, new GenericEventArgs1<SetBetResult>(sbr));
		}

		private void fireSetBetError(string error)
		{
			if (OnSetBetError != null)
				OnSetBetError(this, new GenericEventArgs1<string>(error));
		}
		
    }
}
