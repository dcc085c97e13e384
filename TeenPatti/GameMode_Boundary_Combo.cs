/*
 * Counts only boundaries that form a run of consecutive ones: the first boundary of a run is held
 * back and added once a second follows, and any ball under 4 drops it. The level passes when that
 * count reaches Target before ballsAllowed balls are used.
 */
using UnityEngine;

public class Boundary_Combos : GameModeParent {

    private bool isPreviousFourOrSix = false;
    private int consecutiveHitCount = 0;

    public Boundary_Combos(int target, int ballsAllowed)
        : base(GameModeEnum.BOUNDARY_COMBOS)
    {
        this.ballsAllowed = ballsAllowed;
        this.Target = target;
        consecutiveHitCount = 0;
        GameManager.Instance.gamePlayUIScript.timeOrBallText.text = "Balls";
        GameManager.Instance.gamePlayUIScript.fourOrWicketText.text = "Fours";
    }

    public override bool checkRulesOnUpdate()
    {
        if (GameManager.Instance.scoreInfo.fours >= Target)
        {
            OnLevelCompleted();
            return false;
        }
        else if (GameManager.Instance.scoreInfo.balls >= ballsAllowed)
        {
            OnLevelFailed();
            return false;
        }
        return true;
    }
    public override void OnLevelCompleted()
    {
        GameManager.Instance.gamePlayUIScript.showLevelFinish("LEVEL COMPLETED" , true);
    }
    public override void OnLevelFailed()
    {
        GameManager.Instance.gamePlayUIScript.showLevelFinish("LEVEL FAILED" , false);
    }
    /// <summary>
    /// For balls 4, 6, 4, 1, 4: the first 4 holds 1, the 6 adds 2 (total 2), the next 4 adds 1
    /// (total 3), the 1 clears the run, and the last 4 is held, so the total stays 3.
    /// </summary>
    public override void updateScore(int score)
    {
        updateBalls();
        if (score >= 4)
        {
            if (isPreviousFourOrSix)
            {
                GameManager.Instance.scoreInfo.fours = GameManager.Instance.scoreInfo.fours + consecutiveHitCount + 1;
                consecutiveHitCount = 0;
                GameManager.Instance.foursOrWicket.text = GameManager.Instance.scoreInfo.fours.ToString();
            }
            else
            {
                consecutiveHitCount = 1;
            }
            isPreviousFourOrSix = true;
        }
        else
        {
            consecutiveHitCount = 0;
            isPreviousFourOrSix = false;
        }
    }

    
    public void updateBalls()
    {
        base.updateBalls();
        GameManager.Instance.ballsOrTimer.text = GameManager.Instance.scoreInfo.balls.ToString();
    }

    /// <summary>
    /// Clears the run state so a replay does not continue a streak from the previous game.
    /// </summary>
    public override void resetLevel()
    {
        consecutiveHitCount = 0;
        isPreviousFourOrSix = false;
    }
}
