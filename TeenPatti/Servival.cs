/*
 * A survival mode: the innings runs until the allowed number of wickets has fallen, then the level
 * is won if the score reached the target and lost otherwise. It passes TARGET as its mode value to
 * the base class, and the constructor relabels the shared counters as Balls and Wicket.
 * checkRulesOnUpdate returns false once the outcome is decided.
 */
using UnityEngine;
using UnityEngine.UI;

public class Servival : GameModeParent
{
    public Servival(int target, int wicketAllowed)
        : base(GameModeEnum.TARGET)
    {

        this.wicketAllowed = wicketAllowed;
        this.RunsAllowed = target;
        GameManager.Instance.gamePlayUIScript.timeOrBallText.text = "Balls";
        GameManager.Instance.gamePlayUIScript.fourOrWicketText.text = "Wicket";
    }
    public override bool checkRulesOnUpdate()
    {
        if (GameManager.Instance.scoreInfo.wickets >= this.wicketAllowed)
        {
            // The score is judged only when the last wicket falls, so reaching the target early
            // does not end the level. Example: target 30 with 3 wickets; the third wicket falls at
            // 28 runs, so the level fails.
            if (GameManager.Instance.scoreInfo.score >= this.RunsAllowed)
            {
                OnLevelCompleted();
            }
            else
            {
                OnLevelFailed();
            }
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
    /// <summary>
    /// The score argument is ignored; this method only refreshes the ball counter.
    /// </summary>
    public override void updateScore(int score)
    {
        this.updateBalls();

    }
    public void updateBalls()
    {
        base.updateBalls();
        GameManager.Instance.ballsOrTimer.text = GameManager.Instance.scoreInfo.balls.ToString();
    }

    public override void resetLevel()
    {
    }

}
