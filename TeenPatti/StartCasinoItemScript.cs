/*
 * Fills one tile of the create-casino grid: the group type, shortened opening and boot amounts, a
 * Yes/No credit label and an icon. The icon comes from the CasinoDialog images dictionary when it
 * holds the group type. Otherwise downloadImage shows defaultTexture and swaps in the texture
 * fetched from iconUrl. setAmtValues shortens amounts with the unit system that getFormat detects
 * from NumberFormatter.
 */
using UnityEngine;
using System.Collections;
using TeenPatti;
using TeenPatti.NetworkInterface;
using TeenPatti.UiScripts;
using Teenaptti.Structs;
using System.Collections.Generic;
using TeenPatti.Helpers;
using TeenPatti.Data;
using Poker.Structs;
using TeenPatti.Utils;

public class StartCasinoItemScript : MonoBehaviour {

	public GameObject blackFilm;
	public UILabel casinoType;
	public UILabel openingAmt;
	public UILabel isCredit;
	public UILabel bootAmt;
    private string iconUrl;
    public GameObject iconImage;
	public string formattedStr; 
	Texture2D defaultTexture;
	enum CurrenyType
	{
		Lac,
		Million
	}

	void Start ()
	{	
 		// LoadImage resizes the texture to the decoded image, so the initial 4 by 4 size does not
 		// limit it.
 		defaultTexture = new Texture2D(4, 4, TextureFormat.ARGB32, false);
		
		defaultTexture.LoadImage(Friend.DEFAULT_IMAGE_MALE);
	}
	
	void Update ()
	{
		
	}

	public void setValues(string casinoTypeText, string openingBalText, string bootAmtText, bool isCreditText,string icon_url)
	{

        CasinoDialog dialog = GameObject.Find(Const.CASINO_DIALOG).GetComponent<CasinoDialog>();

        casinoType.text = casinoTypeText;
        openingAmt.text = setAmtValues(openingBalText);
        bootAmt.text = setAmtValues(bootAmtText);
        
        iconUrl = icon_url;

        /*Assign Image if Present else Download New Image*/
        if (dialog.images.ContainsKey(casinoTypeText))
        {
            Texture tex = null;
		
            dialog.images.TryGetValue(casinoTypeText, out tex);

            iconImage.GetComponent<UITexture>().mainTexture = null;
            iconImage.GetComponent<UITexture>().mainTexture = tex;
        }
        else
        {
			setGroupIconImage();
        }

		if(isCreditText)
		{
			isCredit.text = "Yes";
		}
		else
		{
			isCredit.text = "No";
		}
		
    }

	public string setAmtValues (string chipValue)
	{				
		// long.Parse throws on empty or non-numeric text. In million mode 2500000 becomes 2.5 with
		// M, and anything smaller is shown in K, so 500 becomes 0.5K. In lakh mode 250000 becomes
		// 2.5 with L, and 10000000 or more uses CR. The scaled value goes through FormatNumber
		// before the suffix is appended, and the result is also kept in formattedStr.
		long tempChips = long.Parse (chipValue);
		string curr=string.Empty;
		float tempVar = 1;
		
		CurrenyType currencyType = getFormat();
		if(currencyType == CurrenyType.Million)
		{
			if (tempChips >= 1000000) {
				tempVar = (tempChips / 1000000.0f);
				curr = "M";
				formattedStr = NumberFormatter.FormatNumber(tempVar.ToString()) + curr;
			}
			else
			{
				tempVar = (tempChips / 1000.0f);
				curr = "K";
				formattedStr = NumberFormatter.FormatNumber(tempVar.ToString()) + curr;
			}
		}
		else
		{
			if (tempChips >= 10000000) {
				tempVar = (tempChips / 10000000.0f);
				curr = "CR";
				formattedStr = NumberFormatter.FormatNumber(tempVar.ToString()) + curr;
			}
			else if (tempChips >= 100000) {
				tempVar = (tempChips / 100000.0f);
				curr = "L";
				formattedStr = NumberFormatter.FormatNumber(tempVar.ToString()) + curr;
			}
			else if (tempChips >= 1000) {
				tempVar = (tempChips / 1000.0f);
				curr = "K";
				formattedStr = NumberFormatter.FormatNumber(tempVar.ToString()) + curr;
			}
			else if (tempChips >= 100) {
				tempVar = (tempChips / 100.0f);
				curr = "HUNDRED";
				formattedStr = NumberFormatter.FormatNumber(tempVar.ToString()) + curr;
			}

			else
			{
				tempVar = (tempChips);
				curr = string.Empty;
				formattedStr = NumberFormatter.FormatNumber(tempVar.ToString()) + curr;
			}
		}
		return formattedStr;
	}

	CurrenyType getFormat()
	{
		
		// Formats one million and checks whether its digits are grouped as "000,000". If so,
		// amounts use M and K, otherwise CR, L, K and HUNDRED.
		string number = NumberFormatter.FormatNumber("1000000");
		if(number.Contains("000,000"))
		{
			return CurrenyType.Million;
		}
		else
		{
			return CurrenyType.Lac;
		}
	}
	 
    public void setGroupIconImage()
    {
		StartCoroutine("downloadImage");
    }

	IEnumerator downloadImage()
	{
		iconImage.GetComponent<UITexture>().mainTexture = null;
		iconImage.GetComponent<UITexture>().mainTexture = defaultTexture;

		WWW firstDownload = new WWW(iconUrl);
        yield return firstDownload;
        if(firstDownload.error == null)
        {
			// On error nothing is assigned, so the defaultTexture set above stays visible; in both
			// cases the WWW is disposed afterwards.
			iconImage.GetComponent<UITexture>().material.mainTexture = firstDownload.texture;
			iconImage.SetActive(false);
			iconImage.SetActive(true);
        }
        firstDownload.Dispose();
        firstDownload = null;

	}
}
