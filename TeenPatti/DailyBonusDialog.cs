using UnityEngine;
using TeenPatti.Helpers;
using TeenPatti.Structs;

/// <summary>
/// The daily (loyalty) bonus the server announces: the bonus of each day, today's marked, and the message.
/// </summary>
public class DailyBonusDialog : MonoBehaviour {

	public UILabel message;
	public UILabel[] dayBonus;
	public GameObject[] dayMark;

	public void ShowPanel(AdminMessageStruct msgStruct) {
		message.text = msgStruct.Message;
		foreach (var bonus in msgStruct.LoyaltyBonusList) {
			// Days are counted from 1; a day with no matching label is skipped.
			int index = bonus.Key - 1;
			if (index >= 0 && index < dayBonus.Length) {
				dayBonus[index].text = NumberFormatter.FormatNumber(bonus.Value);
			}
		}
		// Today is also counted from 1, so a zero or out-of-range day marks no day.
		for (int i = 0; i < dayMark.Length; i++) {
			dayMark[i].SetActive(i == msgStruct.Today - 1);
		}
	}

	public void Close() {
		gameObject.SetActive(false);
	}
}
