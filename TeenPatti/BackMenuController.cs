/*
 * Drives the in-game side menu. showBackMenu fills the table-limit labels and slides the panel 278
 * units along x. Each button handler sends its table request through the app delegate and then
 * calls closeBackMenu, which slides the panel back. Open state is kept in two places, isOpen and
 * the DialogManager's isBackMenuOpen: both must be false to open and both true to close. The
 * stand-up-next-round choice lives in TeenPattiViewController.m_standupNextRound, and the handlers
 * keep that flag, the request they send and the button sprites in step.
 */
using Analytics;
using TeenPatti.Game;
using TeenPatti.Helpers;
using TeenPatti.NetworkInterface;
using TeenPatti.UiScripts;
using TeenPatti.Utils;
using UnityEngine;

public class BackMenuController : MonoBehaviour
{
    public GameObject backToLobby;
    public GameObject standUp;
    public GameObject standUpNextRound;
    public GameObject switchTableBtn;
    public GameObject BG;
    public GameObject BG_6Card;
    public GameObject dummyClose;
    public UISprite updateAnchor;

    public GameObject backMenuBootAmount;
    public GameObject backMenuMaxChaal;
    public GameObject backMenuNumOfBlinds;
    public GameObject backMenuPotLimit;

    /// <summary>
    /// Becomes true only after the show tween has run its full duration, and false when the close
    /// tween finishes, so a close asked for during the show is ignored.
    /// </summary>
    private bool isOpen = false;
    /// <summary>
    /// Back button passed to showBackMenu; its sprite reads cross while the menu is open, and the
    /// close animation sets it back to backbtn.
    /// </summary>
    private GameObject backButton;

    /// <summary>
    /// Returns the local player at the current table, which can be null; the next-round handlers
    /// return early in that case.
    /// </summary>
    public TeenPattiPlayer getPlayer()
    {
        TeenPattiPlayer player = TeenPattiViewController.getInstance().gameUi.getTeenPattiTable().getMyPlayer();
        return player;
    }

    /// <summary>
    /// Turning off the collider stops the button from taking clicks, and the Disabled state changes
    /// its look at once; the object must carry both a BoxCollider and a UIButton.
    /// </summary>
    public void disableBtn(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        go.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
    }

    public void OnEnable()
    {
        if (Util.IsTournament() || Util.Is6PattiTournament())
        {
            disableBtn(standUp);
            disableBtn(standUpNextRound);
        }

        // The 6 Patti tournament layout uses its own background, hides the anchored widget and
        // skips AddSwitchTable, so the switch-table button is left as it is.
        if (Util.Is6PattiTournament())
        {
            BG_6Card.SetActive(true);
            BG.SetActive(false);
            updateAnchor.gameObject.SetActive(false);
        }
        else
        {
            AddSwitchTable();
        }
    }

    /// <summary>
    /// Shows whether a next-round stand-up is pending by swapping the normal and hover/pressed
    /// sprites, using the same pairs the click handlers set.
    /// </summary>
    public void UpdateStandUpNextRoundButton()
    {
        TeenPattiViewController ui = TeenPattiViewController.getInstance();
        if (!ui.m_standupNextRound)
        {
            standUpNextRound.GetComponent<UIButton>().normalSprite = "button-bg";
            standUpNextRound.GetComponent<UIButton>().hoverSprite = "button-selected";
            standUpNextRound.GetComponent<UIButton>().pressedSprite = "button-selected";
        }
        else
        {
            standUpNextRound.GetComponent<UIButton>().normalSprite = "button-selected";
            standUpNextRound.GetComponent<UIButton>().hoverSprite = "button-bg";
            standUpNextRound.GetComponent<UIButton>().pressedSprite = "button-bg";
        }
    }

    /// <summary>
    /// With the switch-table button shown, the anchored widget sits 75 below the next-round button
    /// and the background ends 610 below this object's top. Without it the values are 5 and 560, so
    /// the panel is 50 units shorter.
    /// </summary>
    public void AddSwitchTable()
    {
        if (TeenPattiViewController.getInstance().showMenuSwitchBtn)
        {
            switchTableBtn.SetActive(true);
            AppSettings.Instance.PreviousTimer = 209;
            updateAnchor.topAnchor.Set(standUpNextRound.transform, 0.0f, -75.0f);
            updateAnchor.bottomAnchor.Set(BG.transform, 0.0f, 13.0f);
            updateAnchor.UpdateAnchors();
            BG.GetComponent<UISprite>().bottomAnchor.Set(this.transform, 1.0f, -610.0f);
        }
        else
        {
            switchTableBtn.SetActive(false);
            updateAnchor.topAnchor.Set(standUpNextRound.transform, 0.0f, -5.0f);
            updateAnchor.bottomAnchor.Set(BG.transform, 0.0f, 13.0f);
            BG.GetComponent<UISprite>().bottomAnchor.Set(this.transform, 1.0f, -560.0f);
        }
    }

    /// <summary>
    /// Order matters: the switch request for the current table id goes out first, then the joker
    /// card is hidden and the menu closed, and the loading dialog is shown last.
    /// </summary>
    public void OnSwitchTableBtnCLick()
    {
        MainApp.m_mainApp.SwitchTable(TeenPattiViewController.getInstance().m_tableId);
        TeenPattiViewController.getInstance().hideVariationJokerCard();
        closeBackMenu();
        Util.ShowSceneLoadingDialog("Switching Table..");
    }

    public void OnBackToLobbyBtnClick()
    {
        AppSettings.Instance.PreviousTimer = 209;
        //请求离开当前table
        if (TeenPattiGame.getInstance() != null)
        {
            MainApp.m_mainApp.getAppDelegate().leaveTable(TeenPattiGame.getInstance().getTableId());
            AudioManager.INSTANCE.stopAllSounds();
        }

        // The menu closes and the analytics event is logged whether or not a game instance
        // existed; the event's Source is InGame__ followed by the table type.
        closeBackMenu();
        var flurryParameters = FlurryParameters.getMainPanelParams();
        string tableType = "InGame__" + TeenPattiViewController.getInstance().TableType;
        flurryParameters.Add("Source", tableType);
        FlurryHelper.LogEvent("BackToLobbyPressed", flurryParameters);
        MainApp.m_mainApp.getAppDelegate().hideTeenPattiTable(string.Empty);
        MainApp.m_mainApp.getAppDelegate().showOtherGamePromotionsDialog();
    }

    /// <summary>
    /// Toggles the next-round stand-up in the same way as OnStandupNextRoundBtnClick, but without
    /// the tournament check. The last argument is 1 to request and 0 to cancel, and the flag and
    /// sprites flip to match.
    /// </summary>
    public void OnNextRoundChekedBtnCLick()
    {
        TeenPattiPlayer player = getPlayer();
        if (player == null)
        {
            return;
        }

        if (!TeenPattiViewController.getInstance().m_standupNextRound)
        {
            MainApp.m_mainApp.getAppDelegate().standUpFromTable(TeenPattiViewController.getInstance().m_tableId, false, 1);
            TeenPattiViewController.getInstance().m_standupNextRound = true;
            standUpNextRound.GetComponent<UIButton>().normalSprite = "button-selected";
            standUpNextRound.GetComponent<UIButton>().hoverSprite = "button-bg";
            standUpNextRound.GetComponent<UIButton>().pressedSprite = "button-bg";
        }
        else
        {
            MainApp.m_mainApp.getAppDelegate().standUpFromTable(TeenPattiViewController.getInstance().m_tableId, false, 0);
            TeenPattiViewController.getInstance().m_standupNextRound = false;
            standUpNextRound.GetComponent<UIButton>().normalSprite = "button-bg";
            standUpNextRound.GetComponent<UIButton>().hoverSprite = "button-selected";
            standUpNextRound.GetComponent<UIButton>().pressedSprite = "button-selected";
        }
        closeBackMenu();
    }

    /// <summary>
    /// Stands up at once; in tournaments only the timer value is set before the method returns.
    /// </summary>
    public void OnStandupBtnClick()
    {
        AppSettings.Instance.PreviousTimer = 209;
        if (Util.IsTournament() || Util.Is6PattiTournament())
        {
            return;
        }

        // A pending next-round stand-up is cancelled first with a 0 request, and the flag and
        // sprites are reset, so only the immediate stand-up below remains.
        if (TeenPattiViewController.getInstance().m_standupNextRound)
        {
            MainApp.m_mainApp.getAppDelegate().standUpFromTable(TeenPattiViewController.getInstance().m_tableId, false, 0);
            TeenPattiViewController.getInstance().m_standupNextRound = false;
            standUpNextRound.GetComponent<UIButton>().normalSprite = "button-bg";
            standUpNextRound.GetComponent<UIButton>().hoverSprite = "button-selected";
            standUpNextRound.GetComponent<UIButton>().pressedSprite = "button-selected";
        }
        // Passes true here, where the next-round requests pass false. After that the local hand is
        // dropped, the see button hidden and the tick sound stopped.
        MainApp.m_mainApp.getAppDelegate().standUpFromTable(TeenPattiViewController.getInstance().m_tableId, true, 0);
        TeenPattiViewController.getInstance().gameUi.dropMyHandCards();
        GameObject seeBtn = TeenPattiViewController.getInstance().prefabeMenuButtons.GetComponent<TurnMenuController>().seeBtn;
        seeBtn.SetActive(false);
        AudioManager.INSTANCE.stopTickAudio();
        closeBackMenu();
    }

    /// <summary>
    /// Same toggle as OnNextRoundChekedBtnCLick, but ignored in tournaments, where OnEnable also
    /// disables this button.
    /// </summary>
    public void OnStandupNextRoundBtnClick()
    {
        if (Util.IsTournament() || Util.Is6PattiTournament())
        {
            return;
        }

        TeenPattiPlayer player = getPlayer();
        if (player == null)
        {
            return;
        }

        if (!TeenPattiViewController.getInstance().m_standupNextRound)
        {
            MainApp.m_mainApp.getAppDelegate().standUpFromTable(TeenPattiViewController.getInstance().m_tableId, false, 1);
            TeenPattiViewController.getInstance().m_standupNextRound = true;
            standUpNextRound.GetComponent<UIButton>().normalSprite = "button-selected";
            standUpNextRound.GetComponent<UIButton>().hoverSprite = "button-bg";
            standUpNextRound.GetComponent<UIButton>().pressedSprite = "button-bg";
        }
        else
        {
            MainApp.m_mainApp.getAppDelegate().standUpFromTable(TeenPattiViewController.getInstance().m_tableId, false, 0);
            TeenPattiViewController.getInstance().m_standupNextRound = false;
            standUpNextRound.GetComponent<UIButton>().normalSprite = "button-bg";
            standUpNextRound.GetComponent<UIButton>().hoverSprite = "button-selected";
            standUpNextRound.GetComponent<UIButton>().pressedSprite = "button-selected";
        }
        closeBackMenu();
    }

    public void closeBackMenu()
    {
        DialogManager dialogMgr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
        // This static flag is cleared on every call, even when the menu is not open and nothing
        // else happens.
        DialogManager.wasThemeDialogClosedForcefully = false;
        // Needs both open flags; isOpen is still false while the show animation runs, so the
        // request is dropped then.
        if (!isOpen || !dialogMgr.isBackMenuOpen)
        {
            return;
        }
        // Stopping by name works because both animations are started by name.
        StopCoroutine("animateBackMenuShow");
        StartCoroutine("animateBackMenuClose");
    }

    /// <summary>
    /// Reuses the TweenPosition added by the show animation, resetting its factor and retargeting
    /// it from 278 back to 0 so it plays from the start. If that tween is still playing, the close
    /// is abandoned.
    /// </summary>
    private System.Collections.IEnumerator animateBackMenuClose()
    {
        DialogManager dialogMgr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
        TweenPosition tp = gameObject.GetComponent<TweenPosition>();

        if (tp.enabled)
        {
            yield break;
        }

        tp.tweenFactor = 0;
        tp.from = new Vector3(278, 0, 0);
        tp.to = Vector3.zero;

        tp.PlayForward();
        // The completion callback clears the open flags and destroys this tween, so the next show
        // starts with a fresh component.
        EventDelegate del = new EventDelegate(this, "onBackMenuTweenCompleted");
        tp.onFinished.Add(del);
        backButton.GetComponent<UIButton>().normalSprite = "backbtn";

        yield break;
    }

    /// <summary>
    /// Runs when the close tween ends: both open flags become false, dummyClose is hidden and the
    /// TweenPosition is destroyed so animateBackMenuShow can add a new one.
    /// </summary>
    public void onBackMenuTweenCompleted()
    {
        DialogManager dialogMgr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
        TweenPosition tp = gameObject.GetComponent<TweenPosition>();

        isOpen = false;
        dialogMgr.isBackMenuOpen = false;
        dummyClose.SetActive(false);
        Object.Destroy(tp);
    }

    /// <summary>
    /// The DialogManager flag is set at once, so repeated taps during the animation are ignored;
    /// the limit labels are filled before the slide starts.
    /// </summary>
    public void showBackMenu(GameObject backBtn)
    {
        DialogManager dialogMgr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();

        if (isOpen || dialogMgr.isBackMenuOpen)
        {
            return;
        }
        dialogMgr.isBackMenuOpen = true;
        this.backButton = backBtn;
        dummyClose.SetActive(true);
        backBtn.GetComponent<UIButton>().normalSprite = "cross";
        gameObject.SetActive(true);
        setAmts();
        StopCoroutine("animateBackMenuClose");
        StartCoroutine("animateBackMenuShow");
    }

    /// <summary>
    /// Adds a new TweenPosition that eases the panel from 0 to 278 on x over 0.4 seconds and makes
    /// the panel fully opaque. Only after the tween's duration does it set isOpen, which is what
    /// allows closing.
    /// </summary>
    private System.Collections.IEnumerator animateBackMenuShow()
    {
        yield return new WaitForEndOfFrame();

        TweenPosition tp = gameObject.AddComponent<TweenPosition>();
        tp.from = Vector3.zero;
        tp.to = new Vector3(278, 0, 0);
        tp.duration = 0.4f;
        tp.animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        tp.PlayForward();
        gameObject.GetComponent<UIPanel>().alpha = 1;

        yield return new WaitForSeconds(tp.duration);

        isOpen = true;
    }

    /// <summary>
    /// The boot value is always shown as a number. On a no-limit table the other three labels read
    /// NO LIMIT. On a VIP table, max chaal and pot limit read No Limit while blinds show the
    /// number. Otherwise all three are formatted numbers.
    /// </summary>
    private void setAmts()
    {
        TeenPattiViewController ui = TeenPattiViewController.getInstance();
        TeenPattiGame game = TeenPattiGame.getInstance();

        // Values are cast to long before formatting, which drops any fraction.
        backMenuBootAmount.GetComponent<UILabel>().text = NumberFormatter.FormatNumber((long)game.bootValue);

        if (!ui.m_noLimitTable)
        {
            if (Util.IsVipTable())
            {
                backMenuMaxChaal.GetComponent<UILabel>().text = "No Limit";
                backMenuNumOfBlinds.GetComponent<UILabel>().text = game.maxBlinds.ToString();
                backMenuPotLimit.GetComponent<UILabel>().text = "No Limit";
            }
            else
            {
                backMenuMaxChaal.GetComponent<UILabel>().text = NumberFormatter.FormatNumber((long)game.maxChaal);
                backMenuNumOfBlinds.GetComponent<UILabel>().text = game.maxBlinds.ToString();
                backMenuPotLimit.GetComponent<UILabel>().text = NumberFormatter.FormatNumber((long)game.potLimit);
            }
        }
        else
        {
            backMenuMaxChaal.GetComponent<UILabel>().text = "NO LIMIT";
            backMenuNumOfBlinds.GetComponent<UILabel>().text = "NO LIMIT";
            backMenuPotLimit.GetComponent<UILabel>().text = "NO LIMIT";
        }
    }
}
