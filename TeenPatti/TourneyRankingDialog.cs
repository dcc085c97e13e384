/*
 * Shows a tournament rank and a chips text, both passed in as strings to setInfo. The close button
 * goes through the DialogManager's hideTourneyRanking, while close only deactivates this object.
 */
using UnityEngine;
using TeenPatti.Utils;
using TeenPatti.UiScripts;

public class TourneyRankingDialog : MonoBehaviour {
	public UILabel lblRank;
	public UILabel lblChipsInfo;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnClosePressed() {
		DialogManager dlgMgr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
		dlgMgr.hideTourneyRanking();
	}
	public void close() {
		gameObject.SetActive(false);
	}
	public void setInfo(string rank, string money) {
		this.lblRank.text=rank;
		this.lblChipsInfo.text=money;
	}
}
