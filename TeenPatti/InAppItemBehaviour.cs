/*
 * Holds the SKU and raw value given by setValues and shows the value with Indian digit grouping. A
 * click passes the SKU up to the StoreUI above it.
 */
using UnityEngine;
using TeenPatti.Helpers;

/// <summary>
/// One product of the store: shows what it gives and buys it when clicked.
/// </summary>
public class InAppItemBehaviour : MonoBehaviour
{
	public UILabel valueLabel;
	public GameObject chipsStack;
	public GameObject diamondStack;
	public GameObject tagHolder;
	public GameObject tagName;
	public GameObject shine;

	private string sku;
	private string productValue;

	public void setValues(SkuDetails skuDetails, string value)
	{
		sku = skuDetails.Sku;
		productValue = value;
		// The raw value is kept so that appendDescription rebuilds the label from it, and repeated
		// descriptions replace each other instead of piling up.
		valueLabel.text = NumberFormatter.FormatNumberWithoutCurrency(value);
	}

	public void appendDescription(string description)
	{
		valueLabel.text = NumberFormatter.FormatNumberWithoutCurrency(productValue) + " " + description;
	}

	public void setChipsStack(bool isDiamond)
	{
		chipsStack.SetActive(!isDiamond);
		diamondStack.SetActive(isDiamond);
	}

	void OnClick()
	{
		// The StoreUI must be a parent of this item. Before setValues runs, sku is null.
		GetComponentInParent<StoreUI>().onButtonClicked(sku);
	}
}
