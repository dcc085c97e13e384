/*
 * Shows the current table's rules in an info panel that slides in from the left and out to the
 * right. OnEnable starts the entrance coroutine by name so that close can stop it. Start fills the
 * labels from the level matching the room's boot value, and adds win amount and buy-in for
 * tournament tables. close plays the exit slide and then deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TeenPatti.UiScripts;
using TeenPatti.NetworkInterface;
using TeenPatti.Structs;
using TeenPatti.Utils;
using TeenPatti.Game;
using TeenPatti.Helpers;


public class TableInfoDialog : MonoBehaviour {

	public GameObject bootAmount;
	public GameObject maxChaal;
	public GameObject numOfBlinds;
	public GameObject potLimit;
	public GameObject infoDialog;
	public GameObject closeButton;
    public GameObject WinAmt,BuyInVal;

	void OnEnable()
	{
		// Started by name so that StopCoroutine("animateIN") in close can cancel it.
		StartCoroutine("animateIN");
	}

	// Use this for initialization
	void Start () {
		// Start runs once per component lifetime, so the labels are filled on first show only and
		// are not refreshed when the dialog is enabled again.
		showTableInfoView();
	}
	IEnumerator animateIN()
	{
		closeButton.GetComponent<TweenScale>().ResetToBeginning();
		closeButton.GetComponent<TweenScale>().PlayForward();
		yield return new WaitForSeconds(0.1f);
		// A TweenPosition is added for the slide and destroyed afterwards. close uses its presence
		// to tell that a slide is running.
		TweenPosition tp=infoDialog.AddComponent<TweenPosition>();
		tp.@from=new Vector3(infoDialog.transform.localPosition.x-1000.0f,infoDialog.transform.localPosition.y,infoDialog.transform.localPosition.z);
		tp.to=infoDialog.transform.localPosition;
		infoDialog.GetComponent<UIPanel>().alpha=1.0f;
		// The panel jumps to the start point, 1000 units to the left, before the tween plays, so
		// it is not seen at its resting spot first.
		infoDialog.transform.localPosition=tp.@from;
		tp.duration=0.3f;
		tp.animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
		tp.PlayForward();
		yield return new WaitForSeconds(tp.duration);
		Destroy(tp);
	}
	public void close()
	{
		// Ignored while either slide is running, so repeated taps cannot stack tweens.
		if(infoDialog.GetComponent<TweenPosition>()!=null)
		{
			return;
		}
		StopCoroutine("animateIN");
		StartCoroutine(animateOUT());
	}
	IEnumerator animateOUT()
	{
		TweenPosition tp=infoDialog.AddComponent<TweenPosition>();
		tp.to=new Vector3(infoDialog.transform.localPosition.x+1000.0f,infoDialog.transform.localPosition.y,infoDialog.transform.localPosition.z);
		tp.@from = infoDialog.transform.localPosition;
		tp.duration=0.3f;
		tp.animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
		tp.PlayForward();
		yield return new WaitForSeconds(tp.duration);
		Destroy(tp);
		// After the slide the panel is made transparent and the close button is scaled to zero.
		infoDialog.GetComponent<UIPanel>().alpha=0.0f;
		closeButton.transform.localScale = Vector3.zero;
		gameObject.SetActive(false);
	}
	
	public void showTableInfoView()
	{
		TeenPattiViewController roomObj=TeenPattiViewController.getInstance();
		TeenPattiLevelStruct mLvl=MainApp.m_mainApp.getAppDelegate().getTeenPattiLevelInfoFromBootAmount(roomObj.m_bootValue);
		// When no level matches this boot value, nothing is filled in.
		if(mLvl!=null)
		{
            if (TeenPattiViewController.getInstance().isTournament() || TeenPattiViewController.getInstance().is6PattiTournament())
            {
                List<TournamentLevel> TournamentLevels = MainApp.m_mainApp.TournamentInfoData.tournamentLevels;
                TournamentLevel TournamentDetails = null;
                foreach (TournamentLevel mTournamentLevel in TournamentLevels)
                {
                    // Every level is checked, so if several share the table level the last one
                    // wins.
                    if (mTournamentLevel.mLevel == TeenPattiViewController.getInstance().TableLevel)
                        TournamentDetails = mTournamentLevel;
                }
                if (TournamentDetails != null)
                {
                	WinAmt.SetActive(true);
				    WinAmt.transform.Find("WinAmtVal").GetComponent<UILabel>().text = NumberFormatter.FormatNumber(TournamentDetails.mWinAmt.ToString());
					BuyInVal.SetActive(true);
					Transform BuyInValTransform = BuyInVal.transform.Find("BuyInVal");
                	// The shown buy-in excludes rake. For example, a buy-in of 1000 with a rake of
                	// 100 displays 900.
                	BuyInValTransform.GetComponent<UILabel>().text = NumberFormatter.FormatNumber(TournamentDetails.mBuyIn - TournamentDetails.mRake);
                }
            }
			bootAmount.GetComponent<UILabel>().text=NumberFormatter.FormatNumber(mLvl.m_bootVal);
			// No-limit tables show fixed text instead of the level's caps and blinds.
			if(!roomObj.m_noLimitTable)
			{
				maxChaal.GetComponent<UILabel>().text=NumberFormatter.FormatNumber(mLvl.m_maxBet);
				numOfBlinds.GetComponent<UILabel>().text=mLvl.m_numBlinds;
				potLimit.GetComponent<UILabel>().text=NumberFormatter.FormatNumber(mLvl.m_potlimit);
			}
			else
			{
				maxChaal.GetComponent<UILabel>().text="NO LIMIT";
				numOfBlinds.GetComponent<UILabel>().text="NO LIMIT";;
				potLimit.GetComponent<UILabel>().text="NO LIMIT";;
			}
		}
	}

	

}
