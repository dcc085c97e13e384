/*
 * Fills one row of the administered-casino list: name, player count, starting balance and boot
 * amount as short figures, a round group icon, and an inactive marker. Amounts use million-style
 * or lakh/crore-style suffixes, chosen by how NumberFormatter groups the digits of one million.
 * The icon comes from CasinoDialog.images when that cache holds the group type; otherwise a
 * coroutine downloads it.
 */
using UnityEngine;
using System.Collections;
using TeenPatti;
using TeenPatti.Helpers;
using TeenPatti.Utils;

public class ManageCasinoItemScript : MonoBehaviour {
	
	public UILabel casinoName;
	public UILabel noOfPlayers;
	public UILabel startingBal;
	public UILabel bootAmt;
	public GameObject iconImage;
	
	public string icon;
	public string formattedStr;
	
	public GameObject inActiveMark;

    private enum CurrenyType
    {
        Lac,
        Million
    }
	
	Texture2D defaultTexture;
	
	void Start () {
		defaultTexture = new Texture2D(4, 4, TextureFormat.ARGB32, false);
	}
	
	// Update is called once per frame
	void Update () {
		
	}	
	
	/// <summary>
	/// bal and boot must be whole-number strings, because setAmtValues parses them with long.Parse,
	/// which throws on null or non-numeric text.
	/// </summary>
	public void setValues(string CasinoName_, string players_, string bal, string boot, string icon_url, string groupType,bool isGroupActive){
		CasinoDialog cDialog = GameObject.Find (Const.CASINO_DIALOG).GetComponent <CasinoDialog> ();
		
		casinoName.text = CasinoName_;
		noOfPlayers.text = players_;
		startingBal.text = setAmtValues(bal);
		bootAmt.text = setAmtValues(boot);
		icon = icon_url;

		// Cached textures are looked up by group type, not by URL, so rows of the same type show
		// the same image.
		if (cDialog.images.ContainsKey (groupType)) {
			
			Texture texture = null;
			cDialog.images.TryGetValue(groupType, out texture);

			//load stored texture
			iconImage.GetComponent<UITexture>().mainTexture = null;
			iconImage.GetComponent<UITexture>().material = new Material(Shader.Find("Chat/Circular (SoftClip)"));
			iconImage.GetComponent<UITexture>().material.mainTexture= texture;
			
		} else {
			
			//start downloading
			setGroupIconImage();
			
		}
		
		if (!isGroupActive) {
			inActiveMark.SetActive (true);
		} else {
			inActiveMark.SetActive (false);
		}
	}
	
	/// <summary>
	/// Divides by the largest unit the amount reaches and appends that unit's suffix; the result is
	/// also kept in formattedStr. Million mode: 2,500,000 gives 2.5 with "M", and 500 gives 0.5
	/// with "K" because there is no smaller band. Lakh mode: 25,000,000 gives 2.5 with "CR",
	/// 2,500,000 gives 25 with "L", 250 gives 2.5 with "HUNDRED", and amounts below 100 stay as
	/// they are.
	/// </summary>
	public string setAmtValues(string chipValue){
		long balAmt = long.Parse(chipValue);
		string currency = string.Empty;
		float amt = 1.0f;
		
		CurrenyType currType = getFormat ();
		
		if (currType==CurrenyType.Million) {
			
			if (balAmt >= 1000000){
				
				amt = balAmt / 1000000.0f;
				currency = "M";
				formattedStr = NumberFormatter.FormatNumber(amt.ToString()) + currency;
				
			}else{
				
				amt = balAmt / 1000.0f;
				currency = "K";
				formattedStr = NumberFormatter.FormatNumber(amt.ToString()) + currency;
				
			}
			
		}else{
			
			if (balAmt >= 10000000){
				
				amt = balAmt / 10000000.0f;
				currency = "CR";
				formattedStr = NumberFormatter.FormatNumber(amt.ToString()) + currency;
				
			}else if (balAmt >= 100000){
				
				amt = balAmt / 100000.0f;
				currency = "L";
				formattedStr = NumberFormatter.FormatNumber(amt.ToString()) + currency;
				
			}else if (balAmt >= 1000){
				
				amt = balAmt / (float)1000;
				currency = "K";
				formattedStr = NumberFormatter.FormatNumber(amt.ToString()) + currency;
				
			}else if (balAmt >= 100){
				
				amt = balAmt / 100.0f;
				currency = "HUNDRED";
				formattedStr = NumberFormatter.FormatNumber(amt.ToString()) + currency;
				
			}else{
				
				amt = balAmt;
				currency = string.Empty;
				formattedStr = NumberFormatter.FormatNumber(amt.ToString()) + currency;
			}
		}
		
		return formattedStr;
		
	}
	
	/// <summary>
	/// Formats one million and picks million-style units only when the result contains the group
	/// "000,000". Any other grouping selects lakh-style units.
	/// </summary>
	private CurrenyType getFormat(){
		
		string str = NumberFormatter.FormatNumber ("1000000");
		if (str.Contains ("000,000")) {
			return CurrenyType.Million;
		} else {
			return CurrenyType.Lac;
		}
		
	}
	
	public void setGroupIconImage()
	{
		StartCoroutine("downloadImage");
	}
	
	/// <summary>
	/// Shows defaultTexture under the circular shader, waits for the download, and swaps in the
	/// downloaded texture only when there is no error. On error the placeholder stays.
	/// </summary>
	IEnumerator downloadImage()
	{
		iconImage.GetComponent<UITexture>().mainTexture = null;
		iconImage.GetComponent<UITexture>().material = new Material(Shader.Find("Chat/Circular (SoftClip)"));
		iconImage.GetComponent<UITexture>().material.mainTexture = defaultTexture;
		WWW firstDownload = new WWW(icon);
		yield return firstDownload;
		if (firstDownload.error == null) {
			
			iconImage.GetComponent<UITexture>().material.mainTexture = firstDownload.texture;
			iconImage.SetActive(false);
			iconImage.SetActive(true);
		}
		firstDownload.Dispose ();
		firstDownload = null;
	}	
}
