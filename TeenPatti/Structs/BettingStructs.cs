/*
 * Plain data holders for betting: server addresses and flags, rule texts, matches with per-team
 * bet summaries, bet limits and friends' bet histories. Every class that holds a list creates it
 * empty in its constructor, so readers can iterate without a null check. Most string fields start
 * null until they are filled.
 */
using System;
using System.Collections.Generic;

namespace TeenPatti.Structs
{
	public class BettingRulesStruct {
		public string heading;
		public List<string> rules;

		/// <summary>
		/// heading starts empty rather than null, so it can be shown or compared directly.
		/// </summary>
		public BettingRulesStruct() {
			heading = string.Empty;
			rules = new List<string>();
		}
	}

	public class BetStuffStruct {
		public string bettingServer;
		public string putBetServer;
		public bool m_showIconOnLobby;
		public bool m_showIconOnGame;
		public int minChipsToBet;
		public int m_noNotification;
		public bool matchStatusAlert;
		public BettingRulesStruct bettingRules;
		public BettingRulesStruct lockingRules;
		public string m_upcomingMatchesUrl;
		public string m_betHistoryUrl;

		/// <summary>
		/// Starting through Reset gives a new object the same state as a reset one, including two
		/// empty rule sets.
		/// </summary>
		public BetStuffStruct() {
			Reset();
		}

		/// <summary>
		/// Puts every field back to its empty value and replaces both rule objects with new ones. A
		/// caller still holding the old rule objects keeps their old contents.
		/// </summary>
		public void Reset() {
			bettingServer = null;
			putBetServer = null;
			m_showIconOnLobby = false;
			m_showIconOnGame = false;
			minChipsToBet = 0;
			m_noNotification = 0;
			matchStatusAlert = false;
			bettingRules = new BettingRulesStruct();
			lockingRules = new BettingRulesStruct();
			m_upcomingMatchesUrl = null;
			m_betHistoryUrl = null;
		}
	}

	public class MatchSummryStruct {
		public string teamName;
		public string totalBetAmt;
		public string totalWonAmt;
		public string betStatus;
	}

	public class MatchStruct {
		public string matchId;
		public string matchName;
		public List<MatchSummryStruct> TeamsBetSummary;

		public MatchStruct() {
			TeamsBetSummary = new List<MatchSummryStruct>();
		}
	}

	public class BetMatchIdsStruct {
		public string m_defaultMatchId;
		public string m_nextLabel;
		public string m_betHistoryUrl;
		public List<MatchStruct> m_matchIds;

		public BetMatchIdsStruct() {
			// Starts with no matches, so a reply without matches leaves an empty list, not null.
			m_matchIds = new List<MatchStruct>();
		}
	}

	public class BetDataStruct {
		public float m_minBetPercent;
		public float m_maxBetPercent;
		public int m_defaultStep;
		public long m_superBet;
		public int m_betSteps;
		public int m_oddsTimeout;
	}

	public class BetNotificationStruct {
		public List<MatchStruct> bettingMatchList;

		public BetNotificationStruct() {
			// The match list starts empty, so code that reads it sees no matches rather than null.
			bettingMatchList = new List<MatchStruct>();
		}
	}

	public class BetHistoryInfoStruct {
		public string mTeamId;
		public string mBetCount;
		public string mTotalBetAmount;
		public string mTotalBetWonAmount;
		public string mTeamName;
		public string mTeamFlagUrl;
	}

	public class FriendBetStruct {
		public string friendId;
		public List<BetHistoryInfoStruct> Bets;

		public FriendBetStruct() {
			// Starts with no bets, so a friend without bets has an empty list.
			Bets = new List<BetHistoryInfoStruct>();
		}
	}
}
