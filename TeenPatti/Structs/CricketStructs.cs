/*
 * Data for the cricket poker game: the pay table, the game info with ball counts and shot values,
 * and the win result. Card lists arrive as comma-separated strings, and both parseCardIndex
 * methods turn them into sprite indexes through the shared toCardIndexes.
 */
using System;
using System.Collections.Generic;

namespace TeenPatti.Structs
{
	public class PayTableStruct {
		public string name;
		public string factor;
		public int payTableIndex;
		public int[] cardIndex;

		public PayTableStruct() {
			// An empty array means that reading cardIndex before parsing gives no cards rather
			// than null.
			cardIndex = new int[0];
		}

		// cards of the hand, as "c1,c2,c3,c4,c5"
		public void parseCardIndex(string cardIndexString) {
			cardIndex = CricketInfoStruct.toCardIndexes(cardIndexString);
		}
	}

	public class CricketInfoStruct {
		public bool isCurrentlyFree;
		public long timeForNextGame;
		public long diamondForNextGame;
		public long totalDiamonds;
		public int totalBalls;
		public int totalWickets;
		public long maxWinAmount;
		public List<PayTableStruct> payTableStruct;
		public List<DeductionAmountStruct> deductionAmountStruct;
		public int[] cardIndexToOpen;
		public float oneRun;
		public float twoRun;
		public float threeRun;
		public float goodShot;
		public float perfectShot;

		public CricketInfoStruct() {
			payTableStruct = new List<PayTableStruct>();
			deductionAmountStruct = new List<DeductionAmountStruct>();
			cardIndexToOpen = new int[0];
		}

		public int overs {
			// Integer division drops a partial over, so 20 balls give 3 overs.
			get { return totalBalls / 6; }
		}

		// cards the hits of this game open, as "c1,c2,c3,c4,c5"
		public void parseCardIndex(string cardIndexString) {
			cardIndexToOpen = toCardIndexes(cardIndexString);
		}

		// server card numbers to card sprite indexes (13..52), as MainApp.parseCardIndexFromString does
		internal static int[] toCardIndexes(string cardIndexString) {
			List<int> indexes = new List<int>();
			// A null or empty string yields an empty array.
			if (!string.IsNullOrEmpty(cardIndexString)) {
				// The split stops at 5 parts, so a sixth card stays joined to the fifth element.
				foreach (string element in cardIndexString.Split(new char[] { ',' }, 5)) {
					int temp;
					// A part that does not parse leaves temp at 0 and gives index 12; "1,x" gives
					// 13 and 12.
					Int32.TryParse(element, out temp);
					indexes.Add(temp + 12);
				}
			}
			return indexes.ToArray();
		}
	}

	public class CricketWinStruct {
		public long amountWon;
		public long baseAmountWon;
		public bool isQuit;
		public int payTableIndexWon;
	}
}
