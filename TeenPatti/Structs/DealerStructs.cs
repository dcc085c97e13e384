/*
 * Data for table dealers: the dealer at a table with its tips, a dealer offered in the store, and
 * the store's layout with its dealer list and a URL-to-name map.
 */
using System;
using System.Collections.Generic;

namespace TeenPatti.Structs
{
	public class GameDealerInfo {
		public string m_tableId;
		public string m_playerid;
		public string m_playerName;
		public string m_dealerName;
		public string m_imageUrl;
		public string m_buyVal;
		public string m_tips;
		public int m_minTip;
		public string m_tipValue;
		public string m_dealerCost;
		public long m_dealingSince;
		public bool m_autoDownload;
		public bool m_defaultDealer;
		public string m_message;
		public string m_error;

		/// <summary>
		/// m_tips is kept as text and summed as a long. A value that does not parse counts as 0, so
		/// "10" plus 5 gives "15" and "abc" plus 5 gives "5".
		/// </summary>
		public void AddTip(int chips) {
			long tips = 0;
			long.TryParse(m_tips, out tips);
			m_tips = (tips + chips).ToString();
		}
	}

	public class DealerStruct {
		public string m_dealerName;
		public string m_buyVal;
		public int m_index;
		public long m_totalTips;

		public string ImageUrl { get; set; }

		public string DealerName {
			get { return m_dealerName; }
		}

		public int Index {
			get { return m_index; }
		}
	}

	public class GameDealerStoreStruct {
		public string m_hash;
		public string m_imageUrl;
		public string m_imageName;
		public int m_iconsPerRow;
		public int m_dealerImageWidth;
		public int m_dealerImageHeight;
		public List<DealerStruct> dealersList;
		public Dictionary<string, string> urlNameMap;

		/// <summary>
		/// Both collections start empty, so a store with no dealers can still be iterated.
		/// </summary>
		public GameDealerStoreStruct() {
			dealersList = new List<DealerStruct>();
			urlNameMap = new Dictionary<string, string>();
		}
	}
}
