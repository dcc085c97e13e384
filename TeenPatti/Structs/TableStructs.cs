/*
 * Plain data for a card table's round: the boot with player ids, rank amounts and discarded cards,
 * the card dealing, a player's cards with chaal limits, a bet result, a variation choice and a
 * chat action. Each list and the dictionary are created empty in the constructors.
 */
using System;
using System.Collections.Generic;

namespace TeenPatti.Structs
{
	public class BootInfo {
		public string tableId_;
		public string dealerIndex_;
		public string bootValue_;
		public List<string> playerIdsList_;
		public Dictionary<int, long> RankAmount;
		public List<string> discardedCards;
		public string discardedText;
		public string totalPlayer;

		/// <summary>
		/// Players, rank amounts and discarded cards all start empty, never null.
		/// </summary>
		public BootInfo() {
			playerIdsList_ = new List<string>();
			RankAmount = new Dictionary<int, long>();
			discardedCards = new List<string>();
		}
	}

	public class DistributeCards {
		public string tableId;
		public string cardsCount;
		public List<string> playerID;

		public DistributeCards() {
			playerID = new List<string>();
		}
	}

	public class CardInfo {
		public string tableId;
		public string playerId;
		public List<string> cards;
		public int chaalMin;
		public int chaalInc;
		public int chaalMax;
		public ShowSideShowState state;

		public CardInfo() {
			cards = new List<string>();
		}
	}

	public class BetInfo {
		public string tableId;
		public string bet;
		public string error;
		public bool isRaised;
		public List<string> cardlist;
		public List<string> selectedCardlist;

		/// <summary>
		/// Both card lists start empty, so readers see empty lists and not null when no cards are
		/// set.
		/// </summary>
		public BetInfo() {
			cardlist = new List<string>();
			selectedCardlist = new List<string>();
		}
	}

	public class ChooseVariationStruct {
		public string m_tableId;
		public string m_dealerId;
		public long m_timeout;
	}

	public class GameChatActionStruct {
		public string m_tableId;
		public string m_playerId;
		public string m_action;
		public string m_error;
	}
}
