/*
 * Asks an XMPP server for friends' betting summaries for one match and delivers them as a list of
 * FriendBetStruct, or an error string, through events. getFrndsBetHistory builds the request in
 * the init state, putting the match id in the query. ProcessStart sends the request. HandleStanza
 * claims the reply by id and hands it to Signal, which parses it and fires the events.
 * ProcessResponse consumes the queued reply and ends the task. All summary values are kept as raw
 * text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using TeenPatti.Structs;

namespace TeenPatti.Tasks {
	public class GetFrndsCurrBetHistoryTask : XmppTask {

		#region Events
		public event EventHandler<TalkEventArgs.GenericEventArgs1<List<FriendBetStruct>>> OnGetFrndsBetHistorySuccess;
		public event EventHandler<TalkEventArgs.GenericEventArgs1<string>> OnGetFrndsBetHistoryError;
		#endregion

		#region Attributes/Constants
		private XmlElement stanza_;
		private string id_;
		private static readonly string NS_GET_BET_HISTORY = ("bet:iq:getbethistoryfriends");
		private static readonly QName QN_GET_BET_HISTORY_QUERY = new QName(true, NS_GET_BET_HISTORY, "query");
		private static readonly QName QN_GET_BET_HISTORY_ERROR = new QName(true, NS_GET_BET_HISTORY, "error");
		private static readonly QName QN_GET_BET_HISTORY_MATCH_ID = new QName(true, NS_GET_BET_HISTORY, "match_id");
		private static readonly QName QN_GET_BET_HISTORY_FRIENDS = new QName(true, NS_GET_BET_HISTORY, "friends");
		private static readonly QName QN_GET_BET_HISTORY_FRIEND = new QName(true, NS_GET_BET_HISTORY, "friend");
		private static readonly QName QN_GET_BET_HISTORY_FID = new QName(true, NS_GET_BET_HISTORY, "FId");
		private static readonly QName QN_GET_BET_HISTORY_BET_SUMMARY = new QName(true, NS_GET_BET_HISTORY, "bet_summary");
		private static readonly QName QN_GET_BET_HISTORY_TEAM_ID = new QName(true, NS_GET_BET_HISTORY, "team_id");
		private static readonly QName QN_GET_BET_HISTORY_BET_COUNT = new QName(true, NS_GET_BET_HISTORY, "bet_count");
		private static readonly QName QN_GET_BET_HISTORY_TOTAL_BET_AMOUNT = new QName(true, NS_GET_BET_HISTORY, "total_bet_amt");
		private static readonly QName QN_GET_BET_HISTORY_TOTAL_BET_AMOUNT_WON = new QName(true, NS_GET_BET_HISTORY, "total_bet_amt_won");
		/// <summary>
		/// Static, so it is shared across instances and gives each request a distinct id within
		/// this class.
		/// </summary>
		private static int next_id = 0;
		#endregion

		#region Constructor
		public GetFrndsCurrBetHistoryTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE) {
			set_timeout_seconds(30);
		}
		#endregion

		#region public methods
		/// <summary>
		/// Unlike the base handling, a timeout raises the error event and ends the task directly in
		/// the done state.
		/// </summary>
		protected override Task.TaskState OnTimeout() {
			fireGetFrndsBetHistoryError("GetFrndsCurrBetHistory task timeout.");
			return Task.TaskState.STATE_DONE;
		}

		/// <summary>
		/// Returns BADSTATE without building anything if the task has already left the init state.
		/// The match id is sent as the body text of a match_id child of the query.
		/// </summary>
		public XmppReturnStatus getFrndsBetHistory(string matchId, Jid server) {
			if (GetState() != TaskState.STATE_INIT) {
				return XmppReturnStatus.XMPP_RETURN_BADSTATE;
			}

			this.id_ = NextId();
			XmlElement iq = MakeIq(XmppConstants.STR_GET, server, this.id_);
			XmlElement getBetHistoryElem = new XmlElement(QN_GET_BET_HISTORY_QUERY, true);

			XmlElement matchIdElem = new XmlElement(QN_GET_BET_HISTORY_MATCH_ID);
			matchIdElem.SetBodyText(matchId);
			getBetHistoryElem.AddElement(matchIdElem);

			iq.AddElement(getBetHistoryElem);

			this.stanza_ = iq;

			return XmppReturnStatus.XMPP_RETURN_OK;

		}
		#endregion

		#region private methods
		/// <summary>
		/// Example: the first call returns "GetFrndsCurrBetHistoryTask0" and the next returns
		/// "GetFrndsCurrBetHistoryTask1".
		/// </summary>
		protected string NextId() {
			StringBuilder str = new StringBuilder("GetFrndsCurrBetHistoryTask");
			str.Append(next_id++);

			return str.ToString();
		}

		protected override Task.TaskState ProcessStart() {
			if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK) {
				return Task.TaskState.STATE_ERROR;
			}

			return Task.TaskState.STATE_RESPONSE;
		}

		protected override Task.TaskState ProcessResponse() {
			XmlElement stanza = NextStanza();

			if (stanza == null) {
				return Task.TaskState.STATE_BLOCKED;
			}

			return Task.TaskState.STATE_DONE;
		}

		public override bool HandleStanza(XmlElement stanza) {
			Jid from = XmppConstants.JID_EMPTY;
			// Matches on id_ from any sender; returning false leaves unrelated stanzas for other
			// handlers.
			if (!MatchResponseIqFromArbitrary(stanza, from, this.id_))
				return false;

			QueueStanza(stanza);
			Signal(stanza);
			return true;
		}

		private void Signal(XmlElement stanza) {
			// The error text is taken from an error child of the stanza itself, not of the query.
			// If there is none, the error event carries an empty string.
			if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT)) {
				string error = string.Empty;
				if (stanza.FirstNamed(QN_GET_BET_HISTORY_ERROR) != null) {
					error = stanza.FirstNamed(QN_GET_BET_HISTORY_ERROR).BodyText();
				}
				fireGetFrndsBetHistoryError(error);
			} else if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT)) {
				XmlElement queryElem = stanza.FirstNamed(QN_GET_BET_HISTORY_QUERY);
				// A result with no query element fires neither event, although the task still
				// completes through ProcessResponse.
				if (queryElem != null) {
					XmlElement frndsElem = queryElem.FirstNamed(QN_GET_BET_HISTORY_FRIENDS);
					XmlElement frndElem = frndsElem.FirstNamed(QN_GET_BET_HISTORY_FRIEND);

					List<FriendBetStruct> FList = new List<FriendBetStruct>();

					while (frndElem != null) {
						XmlElement fIdElem = frndElem.FirstNamed(QN_GET_BET_HISTORY_FID);
						// A friend element without an FId child is skipped together with all its
						// bet summaries.
						if (fIdElem != null) {
							FriendBetStruct _fInfo = new FriendBetStruct();
							_fInfo.friendId = fIdElem.BodyText();

							XmlElement betSummaryElem = frndElem.FirstNamed(QN_GET_BET_HISTORY_BET_SUMMARY);
							// Each bet_summary becomes one entry in that friend's Bets. A missing
							// child leaves that field unset. Example: a friend with two
							// bet_summary elements yields one FriendBetStruct holding two entries.
							while (betSummaryElem != null) {
								BetHistoryInfoStruct bInfo = new BetHistoryInfoStruct();
								XmlElement betTeamIdElem = betSummaryElem.FirstNamed(QN_GET_BET_HISTORY_TEAM_ID);
								if (betTeamIdElem != null) {
									bInfo.mTeamId = betTeamIdElem.BodyText();
								}

								XmlElement betCountElem = betSummaryElem.FirstNamed(QN_GET_BET_HISTORY_BET_COUNT);
								if (betCountElem != null) {
									bInfo.mBetCount = betCountElem.BodyText();
								}

								XmlElement betTotalAmountElem = betSummaryElem.FirstNamed(QN_GET_BET_HISTORY_TOTAL_BET_AMOUNT);
								if (betTotalAmountElem != null) {
									bInfo.mTotalBetAmount = betTotalAmountElem.BodyText();
								}

								XmlElement betWonTotalAmountElem = betSummaryElem.FirstNamed(QN_GET_BET_HISTORY_TOTAL_BET_AMOUNT_WON);
								if (betWonTotalAmountElem != null) {
									bInfo.mTotalBetWonAmount = betWonTotalAmountElem.BodyText();
								}

								// The next sibling is fetched before the add, which is harmless
								// because bInfo is already complete at this point.
								betSummaryElem = betSummaryElem.NextNamed(QN_GET_BET_HISTORY_BET_SUMMARY);
								_fInfo.Bets.Add(bInfo);

							}

							FList.Add(_fInfo);

						}

						frndElem = frndElem.NextNamed(QN_GET_BET_HISTORY_FRIEND);
					}

					// Success fires even when no friend had an FId, in which case the list is
					// empty.
					fireGetFrndsBetHistorySuccess(FList);
				}
			}
		}

		private void fireGetFrndsBetHistorySuccess(List<FriendBetStruct> bettingFrndsList) {
			if (OnGetFrndsBetHistorySuccess != null) {
				OnGetFrndsBetHistorySuccess(this, new TalkEventArgs.GenericEventArgs1<List<FriendBetStruct>>(bettingFrndsList));
			}
		}

		private void fireGetFrndsBetHistoryError(string error) {
			if (OnGetFrndsBetHistoryError != null) {
				OnGetFrndsBetHistoryError(this, new TalkEventArgs.GenericEventArgs1<string>(error));
			}
		}
		#endregion
	}
}
