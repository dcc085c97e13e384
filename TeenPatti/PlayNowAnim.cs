/*
 * Runs the entry animation for a menu tile. On enable it puts each chip back at its tween start,
 * hides the players and cards, and replays their alpha and position tweens. SetUpForVipTable
 * restyles the tile with VIP sprites and colours after a short delay, shows and slides in the VIP
 * tag, and starts the particles. ResetToDefault puts back the normal sprite and colours and turns
 * the tag and particles off.
 */
using UnityEngine;
using System.Collections;

public class PlayNowAnim : MonoBehaviour {

	private static readonly string BTN_PLAY_NOW = "Btn_PlayNow";
	private static readonly string BTN_TOURNAMENTS = "Btn_Tournaments";
	private static readonly string BTN_VARIATION = "Btn_Variation";
	private static readonly string BTN_PRIVATE_TABLE = "Btn_PrivateTable";
	public GameObject cards;
	public GameObject player1;
	public GameObject player2;
	public GameObject chips1;
	public GameObject chips2;
	public GameObject chips3;
	public GameObject chips4;
	public GameObject goBg;
	public GameObject goTextBg;
	public GameObject goVipTag;
	public GameObject pfxVip;
	

	private void OnEnable() {
		// Each reference is optional, but any assigned chip needs a TweenPosition, and players and
		// cards need a UISprite and TweenAlpha.
		if (chips1 != null)
			chips1.transform.localPosition = chips1.GetComponent<TweenPosition>().from;
		if (chips2 != null)
			chips2.transform.localPosition = chips2.GetComponent<TweenPosition>().from;
		if (chips3 != null)
			chips3.transform.localPosition = chips3.GetComponent<TweenPosition>().from;
		if (chips4 != null)
			chips4.transform.localPosition = chips4.GetComponent<TweenPosition>().from;
		if (player1 != null)
			player1.GetComponent<UISprite>().alpha = 0;
		if (player2 != null)
			player2.GetComponent<UISprite>().alpha = 0;
		if (cards != null)
			cards.GetComponent<UISprite>().alpha = 0;

		playAnims();
	}

	private void playAnims() {
		if (player1 != null) {
			// ResetToBeginning before PlayForward makes each enable replay the tween from the
			// start, not from where it last stopped.
			player1.GetComponent<TweenAlpha>().ResetToBeginning();
			player1.GetComponent<TweenAlpha>().PlayForward();
		}
		if (player2 != null) {
			player2.GetComponent<TweenAlpha>().ResetToBeginning();
			player2.GetComponent<TweenAlpha>().PlayForward();
		}
		if (cards != null) {
			cards.GetComponent<TweenAlpha>().ResetToBeginning();
			cards.GetComponent<TweenAlpha>().PlayForward();
		}
		if (chips1 != null) {
			chips1.GetComponent<TweenPosition>().ResetToBeginning();
			chips1.GetComponent<TweenPosition>().PlayForward();
		}
		
		if (chips2 != null) {
			chips2.GetComponent<TweenPosition>().ResetToBeginning();
			chips2.GetComponent<TweenPosition>().PlayForward();
		}
		
		if (chips3 != null) {
			chips3.GetComponent<TweenPosition>().ResetToBeginning();
			chips3.GetComponent<TweenPosition>().PlayForward();
		}
		
		if (chips4 != null) {
			chips4.GetComponent<TweenPosition>().ResetToBeginning();
			chips4.GetComponent<TweenPosition>().PlayForward();
		}
	}

	private void OnDisable() {
	}
	

	public void SetUpForVipTable(bool isPlayAnim)
	{
		StartCoroutine(SetUpForVipTableAnim(isPlayAnim));
	}

	IEnumerator SetUpForVipTableAnim(bool isPlayAnim)
	{
		// The restyle starts 0.1 s after the call. Unlike ResetToDefault, this path does not
		// null-check goBg, goTextBg, goVipTag or pfxVip.
		yield return new WaitForSeconds(0.1f);
		if(isPlayAnim)
		{
			// The scale pop only plays when asked. The restyle below runs either way.
			GetComponent<TweenScale>().ResetToBeginning();
			GetComponent<TweenScale>().PlayForward();
		}
		TweenPosition tagTweenPos = goVipTag.GetComponent<TweenPosition>();
		goBg.GetComponent<UIButton>().normalSprite = "Circle_vip";
		goTextBg.GetComponent<UISprite>().color = new Color(61/255f, 15/255f, 33/255f);
		goTextBg.transform.Find("FG_TEXT").GetComponent<UILabel>().color = new Color(255/255f, 210/255F, 0/255F);
		goTextBg.transform.Find("BG").GetComponent<UISprite>().color = new Color(61/255f, 15/255f, 33/255f);
		goTextBg.transform.Find("BG").Find("BG_TEXT").GetComponent<UILabel>().color = Color.black;
		// The tag is activated before its tween is reset and played, so the slide starts from the
		// tween's start position.
		goVipTag.SetActive(true);	
		tagTweenPos.ResetToBeginning();
		tagTweenPos.PlayForward();
		pfxVip.GetComponent<ParticleEmitter>().emit = true;
	}
	
	public void ResetToDefault()
	{
		// Each reference is null-checked, so this method also works on tiles that lack the VIP
		// parts.
		if(goBg != null)
			goBg.GetComponent<UIButton>().normalSprite = "Circle";
		if(goTextBg != null)
		{
			goTextBg.GetComponent<UISprite>().color = Color.white;
			goTextBg.transform.Find("FG_TEXT").GetComponent<UILabel>().color = Color.black;
			goTextBg.transform.Find("BG").GetComponent<UISprite>().color = Color.white;
			goTextBg.transform.Find("BG").Find("BG_TEXT").GetComponent<UILabel>().color = new Color(255/255f, 235/255F, 0/255F);
		}
		 if(goVipTag != null)
			goVipTag.SetActive(false);
		 if(pfxVip != null)
			pfxVip.GetComponent<ParticleEmitter>().emit = false;
	}
}
