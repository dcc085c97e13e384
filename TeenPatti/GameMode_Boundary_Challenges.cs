/*
 * The level passes when boundaries reach Target within ballsAllowed balls; any ball scoring 4 or
 * more, sixes included, counts as a four. The constructor relabels both counters through
 * GameManager.Instance, which must already be set.
 */
using UnityEngine;

public class Boundary_Challenges : GameModeParent {


    public Boundary_Challenges(int target, int ballsAllowed)
        : base(GameModeEnum.BOUNDARY_CHALLENGE)
    {
        this.ballsAllowed = ballsAllowed;
        this.Target = target;
        GameManager.Instance.gamePlayUIScript.timeOrBallText.text = "Balls";
        GameManager.Instance.gamePlayUIScript.fourOrWicketText.text = "Fours";
    }

    /// <summary>
    /// Target is checked before the ball limit, so reaching 8 fours on the 15th ball still
    /// completes the level.
    /// </summary>
    public override bool checkRulesOnUpdate()
    {
        if (GameManager.Instance.scoreInfo.fours >= Target)
        {
            OnLevelCompleted();
            return false;
        }
        else if (GameManager.Instance.scoreInfo.balls >= ballsAllowed && GameManager.Instance.scoreInfo.fours < Target)
        {
            OnLevelFailed();
            return false;
        }
        return true;
    }

    public override void OnLevelCompleted()
    {
        GameManager.Instance.gamePlayUIScript.showLevelFinish("LEVEL COMPLETED", true);
    }
    public override void OnLevelFailed()
    {
        GameManager.Instance.gamePlayUIScript.showLevelFinish("LEVEL FAILED", false);
    }
    public override void updateScore(int score)
    {
        updateBalls();
        if (score >= 4)
        {
            GameManager.Instance.scoreInfo.fours ++;
            GameManager.Instance.foursOrWicket.text = GameManager.Instance.scoreInfo.fours.ToString();
        }
    }

    /// <summary>
    /// Hides the non-virtual base method; calls from this class resolve here and also refresh the
    /// balls label.
    /// </summary>
    public void updateBalls()
    {
        base.updateBalls();
        GameManager.Instance.ballsOrTimer.text = GameManager.Instance.scoreInfo.balls.ToString();
    }

    public override void resetLevel()
    {
        
    }
}
