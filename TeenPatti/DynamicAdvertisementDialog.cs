/*
 * Shows a downloaded ad image as a dialog and turns a tap on it into an in-app deep link. On
 * enable the panel is made nearly invisible and the ad entry for the tournament's action key is
 * looked up in the app's shared map. A coroutine then fetches the image. A successful download
 * makes the panel fully visible, while a failed one deactivates the object. A tap closes the
 * parent cross-promo view and hands the query part of the ad's link to the app.
 */
using UnityEngine;
using System.Collections.Generic;
using TeenPatti.NetworkInterface;
using TeenPatti.Structs;
using TeenPatti.Utils;
using System.Collections;

public class DynamicAdvertisementDialog : MonoBehaviour {

	public GameObject BGSpriteObj;
	public GameObject mainActivityObj;

	Dictionary<string, AdInfoData> backToLobbyAdKeyMap;
	private string actionkey;
	private string actiondata;
	private string adimageurl;
	private Texture2D downloadedTexture;
	public GameObject webview1;

	public string ActionKey { get; private set; }

	void OnEnable () {
		GetComponent<UIPanel> ().alpha = 0.01f;
		backToLobbyAdKeyMap = MainApp.m_mainApp.backToLobbyAdKeyMap;
		SetActionKeyDataValues (MainApp.m_mainApp.TournamentInfoData.actionkey);
	}

	public void SetActionKeyDataValues(string action){
		// An action key missing from the map leaves the old fields as they were and starts no
		// download.
		if (backToLobbyAdKeyMap.ContainsKey (action)) {
			var adinfo = backToLobbyAdKeyMap [action];
			this.actiondata = adinfo.deeplinkURL;
			this.adimageurl = adinfo.adimageurl;
			this.actionkey = adinfo.actionkey;
			// The stored image URL is a base that gets a density suffix, so a base of "banner_"
			// becomes "banner_hdpi.png".
			this.adimageurl = adimageurl + "hdpi.png";
			StartCoroutine (DownloadSomeStuff (adimageurl));
		}
	}

	IEnumerator DownloadSomeStuff(string url)
	{
		WWW www = new WWW (url);
		yield return www;
		
		if (www.error == null) {
			byte[] b = www.bytes;
			Texture2D t = new Texture2D (4, 4, TextureFormat.ARGB32, false);
			t.LoadImage (b);
			BGSpriteObj.GetComponent<UITexture> ().mainTexture = t;
			// The previous texture is destroyed when a new one replaces it, so repeated downloads
			// don't pile up textures.
			if (downloadedTexture != null)
				Destroy (downloadedTexture);
			downloadedTexture = t;
			GetComponent<UIPanel> ().alpha = 1;
		} else {
			//Dismiss the dialog
			GetComponent<UIPanel> ().alpha = 0.01f;
			this.gameObject.SetActive(false);
		} 
	}

	public string GetDeepLinkURL (string url){
		// Only the text between the first and second '?' is returned, so "a?b=1" gives "b=1" and
		// "a?b?c" gives "b".
		string[] parts = url.Split ('?');
		if(parts.Length < 2)
			return string.Empty;
		string deeplinkStr = parts[1];
		if(deeplinkStr == null)
			return string.Empty;
		return deeplinkStr;
	}

	public void dyanmicAdClicked() {
		
		string deeplinkStr = string.Empty;
		if(!string.IsNullOrEmpty(actiondata)){
			deeplinkStr = GetDeepLinkURL(actiondata);
		}

		if (!string.IsNullOrEmpty(deeplinkStr)) {
			bool isDeepLinkValid = false;
			GetComponentInParent<CrossPromoAndMoneyUpdate>().OnCloseButtonClick();
			isDeepLinkValid = MainApp.m_mainApp.DeepLinkAction(deeplinkStr);
		}
	}

}

public enum BatsmanState {
	IDEAL,
	CHARGE_UP,
	SHOT_PLAYED,
}

struct BoshSettings {
	public int hold;
	public int wait;
	public int polling;
	public int inactivity;
	public int maxpause;
	public int requests;
	public bool secure;
	public string authid;
	public string sid;
	public int ack;
}
