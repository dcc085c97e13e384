/*
 * Drives one selectable gift tile. OnEnable repaints its sprites and price label from the shared
 * palette. setCost keeps the raw price while showing a formatted copy. The two animate methods
 * swap the highlight and plain sprites and tween the scale between 1 and 1.15.
 */
using UnityEngine;
using TeenPatti.Helpers;
using TeenPatti.UiScripts.GameScreens;
using UnityEngine.UI;

public class GiftItem : MonoBehaviour
{
    public GameObject priceBG, cost, highlight, nonHighlight, itemBG;
    /// <summary>
    /// Raw price string. It starts as "0", so getcost returns that until setCost runs.
    /// </summary>
    private string giftPrice = "0";
    public int Index { get; set; }
    public VirtualGiftDialog dialog { get; set; }
    private void OnEnable()
    {
		setColorProfile ();
    }
    private void setColorProfile()
	{
		ColorUtils.resetDefaultSpriteColor (priceBG, ColorData.CIRCULAR_BUTTON);
		ColorUtils.resetDefaultSpriteColor (highlight, ColorData.CIRCULAR_BUTTON);
		ColorUtils.resetDefaultSpriteColor (nonHighlight, ColorData.CIRCULAR_BUTTON);
		ColorUtils.resetDefaultSpriteColor (itemBG, ColorData.GIFTS_ITEM_BG_COLOR);
		ColorUtils.resetTextColor (cost, ColorData.GIFTS_PRICE_TEXT_COLOR);
	}

    public void setCost(string price)
    {
        // The unformatted value is kept because the label only holds the display form from
        // NumberFormatter.
        giftPrice = price;
        cost.GetComponent<UILabel>().text = NumberFormatter.FormatNumber(price);
    }

    public string getcost()
    {
        return giftPrice;
    }

    public void setGiftName(string name)
    {
        // The name goes into the UILabel on this tile's own GameObject, not a child.
        this.gameObject.GetComponent<UILabel>().text = name;
    }

    private void swapColorsForPrice()
    {

    }

    public void animateScaleSelected()
    {
        swapColorsForPrice();
		highlight.GetComponent<UISprite> ().enabled = true;
		nonHighlight.GetComponent<UISprite> ().enabled = false;
		// ResetToBeginning runs before from and to change, so each selection restarts the tween at
		// 1 and grows toward 1.15.
		GetComponent<TweenScale>().ResetToBeginning();
		GetComponent<TweenScale>().to = new Vector3(1.15f, 1.15f, 1.15f);
		GetComponent<TweenScale>().from = new Vector3(1f, 1f, 1f);
		GetComponent<TweenScale>().enabled = true;
    }

    public void animateScaleDeselected()
    {
        swapColorsForPrice();
		highlight.GetComponent<UISprite> ().enabled = false;
		nonHighlight.GetComponent<UISprite> ().enabled = true;
		GetComponent<TweenScale>().ResetToBeginning();
		// This is the reverse of the selected tween: 1.15 shrinks back to 1.
		GetComponent<TweenScale>().from = new Vector3(1.15f, 1.15f, 1.15f);
		GetComponent<TweenScale>().to = new Vector3(1f, 1f, 1f);
		GetComponent<TweenScale>().enabled = true;
    }
}
