/*
 * Runs the dealer-tip popup at a game table. openTipDealer seeds the tip with the dealer's minimum
 * and starts an animation that grows the background and reveals the plus, minus and send buttons.
 * Send is disabled when the player holds fewer than 10 chips. Plus doubles the tip while the
 * relevant balance covers twice the current value, and minus halves it down to the minimum.
 * Sending passes the amount to the view controller and logs an analytics event. CloseAnim then
 * reverses the animation, deactivates the object and clears the dealer's isOpen flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using TeenPatti.Structs;
using Analytics;
using TeenPatti.Utils;
using TeenPatti.Helpers;
using TeenPatti.UiScripts;
using TeenPatti.NetworkInterface;

public class TipDealer : MonoBehaviour
{
    public GameObject bg;
    public GameObject btnPlus;
    public GameObject btnMinus;
    public GameObject btnSend;
    public GameObject lblMoney;
    public GameObject goColider;
    public GameObject changeDealerButton;
    public DialogManager dlgMgr;

    /// <summary>
    /// Current tip amount. It moves by powers of two from m_minTip: a minimum of 50 steps to 100,
    /// then 200.
    /// </summary>
    int defaultTipValue;
    /// <summary>
    /// Set while CloseAnim runs, so overlapping close requests return at once instead of shrinking
    /// the background twice.
    /// </summary>
    bool isClosing = false;

    /// <summary>
    /// The change-dealer button is visible only while this popup is active.
    /// </summary>
    void OnEnable()
    {
        changeDealerButton.SetActive(true);
    }

    void OnDisable()
    {
        changeDealerButton.SetActive(false);
    }

    #region Public Funtions
    public void openTipDealer()
    {
        TeenPattiViewController tippingController = TeenPattiViewController.getInstance();
        // Convert.ToInt32 needs m_minTip to fit in an int.
        this.defaultTipValue = Convert.ToInt32(tippingController.game_.getGameDealerInfo().m_minTip);
        lblMoney.GetComponent<UILabel>().text = NumberFormatter.FormatNumber(defaultTipValue);
        StartCoroutine(OpenAnim());
    }

    IEnumerator OpenAnim()
    {
        setBtnActive(btnPlus, true);
        // The tip starts at the minimum, so minus starts disabled.
        setBtnActive(btnMinus, false);
        // A new TweenScale is added to bg on each open. The background scales from 0 to 0.7 over
        // 0.1 s, then widens by 60 px on each of 5 frames, 300 px in all, which CloseAnim undoes.
        TweenScale tsBg = bg.AddComponent<TweenScale>();
        tsBg.from = new Vector3(0, 0, 0);
        tsBg.to = new Vector3(0.7f, 0.7f, 1);
        tsBg.duration = 0.1f;
        tsBg.PlayForward();
        yield return new WaitForSeconds(0.1f);
        UISprite uiSprite = bg.GetComponent<UISprite>();
        for (int i = 0; i < 5; i++)
        {
            uiSprite.width = uiSprite.width + 60;
            yield return new WaitForEndOfFrame();
        }
        lblMoney.SetActive(true);
        TweenScale tsBtnPlus = btnPlus.GetComponent<TweenScale>();
        tsBtnPlus.PlayForward();
        TweenScale tsBtnMinus = btnMinus.GetComponent<TweenScale>();
        tsBtnMinus.PlayForward();
        yield return new WaitForSeconds(0.2f);
        TweenScale tsBtnSend = btnSend.GetComponent<TweenScale>();
        tsBtnSend.PlayForward();
        // Send goes back to normal colours and state before the balance check below can disable
        // it.
        ColorUtils.resetDefaultButtonColor(btnSend.GetComponent<UIButton>(), Color.white, Color.white, Color.white, Color.gray);
        tsBtnSend.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);

        //If Player in table and total chips less than minimum tip value, tip button will be disabled
        //Checking for spectator mode as well
        TeenPattiViewController tippingController = TeenPattiViewController.getInstance();
        // 10 is the same floor that OnClickSendBtn checks against Money.
        if (tippingController.game_.myPlayer() != null)
        {
            if (tippingController.game_.myPlayer().totalChips < 10)
            {
                tsBtnSend.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
            }
        }
        else if (MainApp.m_mainApp.CurrentUser.Money < 10)
        {
            tsBtnSend.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        }

        // The collider stays active while the popup is open; CloseAnim turns it off.
        goColider.SetActive(true);
    }

    public void OnClickIncBtn()
    {
        if (btnPlus.activeSelf)
        {
            AudioManager.INSTANCE.playBtnTapAudio();
        }
        TeenPattiViewController controller = TeenPattiViewController.getInstance();


        //Checking for table conditions as chip amount is gross for tournament
        if (controller.game_.myPlayer() != null && !controller.isTournament() && !controller.is6PattiTournament())
        {
            if (controller.game_.myPlayer().totalChips >= defaultTipValue * 2)
            {
                defaultTipValue = defaultTipValue * 2;
                if (controller.game_.myPlayer().totalChips < defaultTipValue * 2)
                {
                    setBtnActive(btnPlus, false);
                }
            }
        }
        else
        {
            if (controller.game_.myPlayer() != null && (controller.isTournament() || controller.is6PattiTournament()))
            {
                if (MainApp.m_mainApp.CurrentUser.grossChips >= defaultTipValue * 2)
                {
                    defaultTipValue = defaultTipValue * 2;
                    if (MainApp.m_mainApp.CurrentUser.grossChips < defaultTipValue * 2)
                    {
                        setBtnActive(btnPlus, false);
                    }
                }
            }
            else if (MainApp.m_mainApp.CurrentUser.Money >= defaultTipValue * 2)
            {
                defaultTipValue = defaultTipValue * 2;
                if (MainApp.m_mainApp.CurrentUser.Money < defaultTipValue * 2)
                {
                    setBtnActive(btnPlus, false);
                }
            }           
        }

        // Minus is re-enabled once the tip is above the dealer minimum.
        if (this.defaultTipValue > Convert.ToInt32(controller.game_.getGameDealerInfo().m_minTip))
        {
            setBtnActive(btnMinus, true);
        }
        lblMoney.GetComponent<UILabel>().text = NumberFormatter.FormatNumber(defaultTipValue);
    }

    public void OnClickDecBtn()
    {
        if (btnMinus.activeSelf)
        {
            AudioManager.INSTANCE.playBtnTapAudio();
        }
        TeenPattiViewController controller = TeenPattiViewController.getInstance();
        GameDealerInfo gameDealerInfo = controller.game_.getGameDealerInfo();
        long minTipValue = Convert.ToInt32(gameDealerInfo.m_minTip);
        if (this.defaultTipValue > minTipValue)
        {
            // Halving exactly undoes an earlier doubling; with a minimum of 50, 200 → 100 → 50
            // disables minus.
            defaultTipValue = defaultTipValue / 2;
            if (defaultTipValue <= minTipValue)
            {
                setBtnActive(btnMinus, false);
            }
            lblMoney.GetComponent<UILabel>().text = NumberFormatter.FormatNumber(defaultTipValue);
        }
        // For spectators the plus button is not re-checked here.
        if (controller.game_.myPlayer() == null)
        {
            return;
        }
		// Plus is re-enabled when table totalChips is strictly more than twice the new tip, even
		// at tournament tables.
		if ((controller.game_.myPlayer().totalChips > defaultTipValue * 2))
        {
            setBtnActive(btnPlus, true);
        }

        if ((controller.game_.myPlayer().totalChips > defaultTipValue * 2))
        {
            setBtnActive(btnPlus, true);
        }
    }

    public void OnClickSendBtn()
    {
        // Checks account Money, whatever the table chips are; below 10, nothing is sent and the
        // popup stays open.
        if (MainApp.m_mainApp.CurrentUser.Money < 10)
            return;

        AudioManager.INSTANCE.playBtnTapAudio();
        TeenPattiViewController controller = TeenPattiViewController.getInstance();
        controller.tipDealer(defaultTipValue);
        StartCoroutine(CloseAnim());

        //Log event for tip dealer
        Dictionary<string, string> map = FlurryParameters.getMainPanelParams();
        map.Add("tipAmount", defaultTipValue.ToString());
        FlurryHelper.LogEvent("TipDealer", map);

    }

    public void closeTipDealer()
    {
        // Finds the dealer object by name on each call. The popup animates closed only when the
        // dealer reports it open.
        DealerScript dealerScript = GameObject.Find(Const.GO_DEALER).GetComponent<DealerScript>();
        if (dealerScript.isOpen)
        {
            StartCoroutine(CloseAnim());
        }
    }

    IEnumerator CloseAnim()
    {
        // The isClosing guard makes a second call return while a close is already running.
        if (isClosing)
        {
            yield break;
        }
        isClosing = true;

        TweenScale tsBtnSend = btnSend.GetComponent<TweenScale>();
        AnimationCurve btnCurve = tsBtnSend.animationCurve;
        UITweener.Method m = tsBtnSend.method;
        // Button tweens switch to a 0.2 s ease-in-out to play in reverse. Their saved curve is put
        // back afterwards with a 0.5 s duration, which the next open then uses.
        tsBtnSend.animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        tsBtnSend.duration = 0.2f;
        tsBtnSend.PlayReverse();

        TweenScale tsBtnMinus = btnMinus.GetComponent<TweenScale>();
        tsBtnMinus.animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        tsBtnMinus.duration = 0.2f;
        tsBtnMinus.PlayReverse();

        TweenScale tsBtnPlus = btnPlus.GetComponent<TweenScale>();
        tsBtnPlus.animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        tsBtnPlus.duration = 0.2f;
        tsBtnPlus.PlayReverse();
        yield return new WaitForSeconds(0.2f);

        lblMoney.SetActive(false);

        UISprite uiSprite = bg.GetComponent<UISprite>();
        for (int i = 0; i < 5; i++)
        {
            uiSprite.width = uiSprite.width - 60;
            yield return new WaitForEndOfFrame();
        }
        TweenScale tsBg = bg.GetComponent<TweenScale>();
        // Reuses bg's TweenScale with from and to swapped to shrink it back to zero.
        tsBg.from = new Vector3(0.7f, 0.7f, 1);
        tsBg.to = new Vector3(0, 0, 0);
        tsBg.duration = 0.1f;
        tsBg.PlayForward();

        tsBtnSend.animationCurve = btnCurve;
        tsBtnSend.duration = 0.5f;
        tsBtnMinus.animationCurve = btnCurve;
        tsBtnMinus.duration = 0.5f;
        tsBtnPlus.animationCurve = btnCurve;
        tsBtnPlus.duration = 0.5f;
        yield return new WaitForSeconds(0.2f);
        goColider.SetActive(false);
        // No yield follows, so the remaining lines still run in this step even though deactivation
        // stops this object's coroutines. OnDisable also hides the change-dealer button.
        gameObject.SetActive(false);
        DealerScript dealerScript = GameObject.Find(Const.GO_DEALER).GetComponent<DealerScript>();
        // Clearing isOpen lets closeTipDealer ignore later calls until the dealer opens the popup
        // again.
        dealerScript.isOpen = false;
        isClosing = false;
    }
    #endregion

    /// <summary>
    /// Switches the collider and the visual state together, so a disabled button both looks and
    /// acts unclickable.
    /// </summary>
    private void setBtnActive(GameObject go, bool isActive)
    {
        if (isActive)
        {
            go.GetComponent<BoxCollider>().enabled = true;
            go.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
        }
        else
        {
            go.GetComponent<BoxCollider>().enabled = false;
            go.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        }
    }

    public void ChangeDealerpressed()
    {
        // Opens the change-dealer dialog, then closes this popup if the dealer reports it open.
        dlgMgr.openChangeDealer();
        closeTipDealer();
    }
}
