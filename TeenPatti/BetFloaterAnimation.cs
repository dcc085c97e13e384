/*
 * Shows a floating bet label that plays its Animation and fades a background and text in and out
 * over a fixed 1.5 seconds, then hides itself. startFloater resets the timer and sets the flag
 * that Update polls each frame. The setters are meant to be called before startFloater to fill the
 * text, pick the bet icon and tint it. The object deactivates itself when the fade ends, so a new
 * show needs it re-activated first.
 */
using UnityEngine;
using TeenPatti.UiScripts;
using TeenPatti.Utils;



public class BetFloaterAnimation : MonoBehaviour {
	
	public Transform text;
	public Transform bg;
	public GameObject icon;
	
	/// <summary>
	/// Seconds elapsed since startFloater; compared with totalTime to decide when the fade is over.
	/// </summary>
	private float totalTimePassed = 0.0f;
	private float totalTime = 1.5f;
   
    /// <summary>
    /// Both colours are reused every frame and only their alpha is overwritten, so the RGB stays
    /// black for the background and white for the text.
    /// </summary>
    Color blackColor =  new Color(0, 0f, 0f, 1);
    Color whiteColor =  new Color(1, 1, 1, 1);
	
	private bool startFloaterAnim = false;
	
	private int iconIndex;
	
	public void setText(string input){
		text.GetComponent<TextMesh>().text = input;
	}
	
	public void setAnimSpeed(float speed){
		// Only the clip state named "dealerFloaterAnim" is sped up, so the Animation component
		// must hold a state by that name.
		gameObject.GetComponent<Animation>()["dealerFloaterAnim"].speed = speed;
	}
	
	public void setActiveBetIcon(bool isActive){
		icon.SetActive(isActive);
	}
	
	public void setBetIcomIndex(int index)
	{
		// Preset to the blind colour so an index that matches no case still tints the icon with
		// it.
		Color colorA = ColorData.BTN_BLIND_COLOR;
		// The same index picks the sprite frame and, below, the tint, so frame order must line up
		// with the bet constants.
		icon.GetComponent<SpriteSheetScript>().index=index;
		switch(index)       
		{
		case Const.BET_INFO_BLIND:
		{
			 colorA=ColorData.BTN_BLIND_COLOR;
		}
			break;
		case Const.BET_INFO_BLIND_RAISE:
		{
			 colorA=ColorData.BTN_BLIND_RAISE_COLOR;
		}
			break;
		case Const.BET_INFO_CHAAL:
		{
			colorA=ColorData.BTN_CHAAL_COLOR;
		}
			break;
		case Const.BET_INFO_CHAAL_RAISE:
		{
			colorA=ColorData.BTN_CHAAL_RAISE_COLOR;
		}
			break;
		case Const.BET_INFO_SHOW:
		{
			colorA=ColorData.BTN_SHOW_COLOR;
		}
			break;
		case Const.BET_INFO_SHIDE_SHOW:
		{
			colorA=ColorData.BTN_SIDE_SHOW_COLOR;
		}
			break;
			
		}
		// Renderer.material gives this renderer its own material instance, so the tint does not
		// spread to other icons sharing the material.
		icon.GetComponent<Renderer>().material.SetColor("_ObjectColor", colorA);
	}
	
	void Update () {
	
		if(startFloaterAnim) {

   		// Once elapsed time reaches totalTime the else branch runs on the next frame and ends the
   		// floater.
   		if(totalTimePassed < totalTime) {
			 	totalTimePassed += Time.deltaTime;
                
			    float alpha ;
                float factor = totalTimePassed / totalTime;

                // The alpha envelope fades in over the first quarter, holds at full, and fades out
                // over the last quarter. For example, factor 0.1 gives 1 - 0.15 * 4 = 0.4, and
                // factor 0.9 gives 1 - 0.15 * 4 = 0.4.
                if (factor <= 0.25f)
                {
                    alpha = 1 - (0.25f - factor) * 4;
                }
                else if (factor > 0.75f)
                {
                    alpha =1- (factor - 0.75f)*4 ;
                }
                else
                {
                    alpha = 1;
                }
                blackColor.a = alpha;
                bg.GetComponent<Renderer>().material.SetColor("_ObjectColor", blackColor);
                
                    whiteColor.a = alpha;
                
                text.GetComponent<TextMesh>().color = whiteColor;
                
			} else {
				// Deactivating the object stops Update; clearing the flag keeps a later
				// re-activation from resuming the old fade.
				gameObject.SetActive(false);
				startFloaterAnim = false;
			}
		}
	}
	
	/// <summary>
	/// The timer is reset before the flag is set, so a restart mid-fade begins again from fully
	/// transparent.
	/// </summary>
	public void startFloater() {
		totalTimePassed = 0.0f;
		startFloaterAnim = true;
		gameObject.GetComponent<Animation>().Play();
	}
}
