/*
 * Draws the shot-timing bar: each scoring window's width is its share of the total ball time
 * scaled to the 160-wide background, and the slider is offset by the reference perfect-shot time.
 * It also routes rule text, reset and the level-finish screen to GameManager.Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayUI : MonoBehaviour {

    public RectTransform perfectShot;
    public RectTransform goodShotRight;
    public RectTransform goodShotLeft;
    public RectTransform threeRunShot;
    public RectTransform twoRunShot;
    public RectTransform oneRunShot;

    private float shotTimingSliderBgWidth = 160;

    public Slider shotTimingSlider;
   
    public Text fourOrWicketText;
    public Text timeOrBallText;


    void Start()
    {

    }

    /// <summary>
    /// Each band width is 2 × range/totalTime × 160; e.g. totalTime 2 and a perfect range of 0.1
    /// give a 16-wide band. Bands are placed at x 80, half the background width.
    /// </summary>
    public void updateShotSliderBars(float totalTime, float deltaPerfectShotRange , float deltaGoodShotRange , float deltaThreeRunShotRange , float deltaTwoRunShotRange , float deltaOneRunShotRange, float currentBallTime , float refPerfectShot )
    {
        float perfectShotVal = deltaPerfectShotRange/totalTime;
        float goodShotVal = deltaGoodShotRange /totalTime;
        float threeShotVal = deltaThreeRunShotRange /totalTime; 
        float twoShotVal = deltaTwoRunShotRange /totalTime;
        float oneShotVal = deltaOneRunShotRange /totalTime;

        float offsetRef = 1 - refPerfectShot/totalTime;

        perfectShot.anchoredPosition = new Vector2(80.0f, 0);
        goodShotLeft.anchoredPosition =  perfectShot.anchoredPosition;
        threeRunShot.anchoredPosition = perfectShot.anchoredPosition;
        twoRunShot.anchoredPosition = perfectShot.anchoredPosition;
        oneRunShot.anchoredPosition = perfectShot.anchoredPosition;

        setPerfectShot(2 * perfectShotVal * shotTimingSliderBgWidth);
        setGoodShot(2 * goodShotVal * shotTimingSliderBgWidth);
        threeRunShot.sizeDelta = new Vector2(2 * threeShotVal * shotTimingSliderBgWidth, threeRunShot.sizeDelta.y);
        twoRunShot.sizeDelta = new Vector2(2 * twoShotVal * shotTimingSliderBgWidth , twoRunShot.sizeDelta.y);
        oneRunShot.sizeDelta = new Vector2(2*oneShotVal*shotTimingSliderBgWidth, oneRunShot.sizeDelta.y);

        // Both branches reduce to currentBallTime/totalTime + refPerfectShot/totalTime − 0.5; e.g.
        // total 2, reference 1.5 and current 0.5 give 0.5, the slider's middle.
        if (offsetRef > 0.5f)
        {
            shotTimingSlider.value = currentBallTime / totalTime - (offsetRef - 0.5f);
        }
        else
        {
            shotTimingSlider.value = currentBallTime / totalTime + (0.5f - offsetRef);
        }
		
	}

    public void setGoodShot(float width)
    {
        goodShotLeft.sizeDelta = new Vector2(width, goodShotLeft.sizeDelta.y);
    }

    public void setPerfectShot(float width)
    {
        perfectShot.sizeDelta = new Vector2(width, perfectShot.sizeDelta.y);
    }

    public void ResetClicked()
    {
        GameManager.Instance.ResetGame();
    }

    public void setRoolText(string str)
    {
        GameManager.Instance.ruleText.text = str;
    }

    /// <summary>
    /// Setting GAME_OVER first stops Update from driving the game; the Next Level button shows only
    /// when NextLevel is true.
    /// </summary>
    public void showLevelFinish(string str , bool NextLevel)
    {
        GameManager.Instance.batsmanBehaviorScript.infoText.text = str ;
        GameManager.Instance.changeGameStatus(GameStatusEnum.GAME_OVER);
        GameManager.Instance.levelFinishText.text = str;
        GameManager.Instance.nextLevelButton.SetActive(NextLevel);
        GameManager.Instance.levelFinishScreen.SetActive(true);
    }
}
