using UnityEngine;
using TeenPatti.NetworkInterface;
using TeenPatti.Helpers;
using TeenPatti.Game;
using TeenPatti.UiScripts;

/// <summary>
/// Converts diamonds to chips: in the store (a fixed row of the conversion table) or at the table,
/// where the server offers a value that can be stepped up to a maximum.
/// </summary>
public class ConvertNow : MonoBehaviour
{
	public int value;
	public UILabel diamondText;
	public UILabel chipsText;

	private int step;
	private int max;

	public void setTextValue(int diamondValue, int stepValue, int maxValue, TeenPatti3DPlayer player)
	{
		value = diamondValue;
		step = stepValue;
		max = maxValue;
		showValue();
	}

	public void onPlusButtonClick()
	{
		// A step of 0 disables both buttons; with step 10 and max 50, a value of 45 cannot rise.
		if (step > 0 && value + step <= max) {
			value += step;
			showValue();
		}
	}

	public void onMinusButtonClick()
	{
		// The value never drops below one step: with step 10 it may go from 20 to 10 but not to 0.
		if (step > 0 && value - step >= step) {
			value -= step;
			showValue();
		}
	}

	private void showValue()
	{
		diamondText.text = NumberFormatter.FormatNumberWithoutCurrency(value) + " DIAMONDS";
		// Widened to long so a large value times the rate cannot overflow int.
		chipsText.text = NumberFormatter.FormatNumber((long)value * MainApp.m_mainApp.msg_url.diamond_to_chips) + " CHIPS";
	}

	public void onConvertButtonClick()
	{
		// At the table the diamonds are redeemed for that table; otherwise this is the store
		// conversion.
		if (TeenPattiViewController.getInstance() != null) {
			MainApp.m_mainApp.getAppDelegate().redeemDiamonds(value.ToString(), TeenPattiGame.getInstance().getTableId());
		} else {
			MainApp.m_mainApp.getDiamonds(value);
		}
	}

	public void onCloseButtonClick()
	{
		gameObject.SetActive(false);
	}
}
