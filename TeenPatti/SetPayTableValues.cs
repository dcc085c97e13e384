using UnityEngine;
using System.Collections.Generic;
using TeenPatti.NetworkInterface;
using TeenPatti.Structs;

/// <summary>
/// Fills the pay table rows (Hand, the children of this object) from the server's pay table
/// </summary>
public class SetPayTableValues : MonoBehaviour
{
	public Color wonColor;
	private Color defaultColor;

	public void setTableData ()
	{
		List<PayTableStruct> payTable = MainApp.m_mainApp.cricketInfo.payTableStruct;
		// Rows beyond the pay table's length keep their old values; extra pay table entries are
		// ignored.
		for (int i = 0; i < transform.childCount && i < payTable.Count; i++) {
			Hand hand = transform.GetChild (i).GetComponent<Hand> ();
			hand.id = payTable [i].payTableIndex;
			hand.factor.text = payTable [i].factor;
			// Assumes every row starts with the same colour; the last row's colour is kept as the
			// default.
			defaultColor = hand.colorImage.color;
		}
	}

	// clears the rows lit by an earlier win; MenuScreen's pay table animation then lights the won hand
	public void setWonPayTable (int payTableIndex)
	{
		foreach (Transform child in transform) {
			Hand hand = child.GetComponent<Hand> ();
			if (hand.id != payTableIndex)
				hand.colorImage.color = defaultColor;
		}
	}
}
