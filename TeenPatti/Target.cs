/*
 * A target mode: the level is won once the score reaches RunsAllowed, and lost when the balls
 * bowled reach ballsAllowed first. checkRulesOnUpdate returns false after either outcome so the
 * caller stops play. updateScore only refreshes the ball counter.
 */
using UnityEngine;

public class Target : GameModeParent
{
    public Target(int target, int ballsAllowed)
        : base(GameModeEnum.TARGET)
    {
        this.ballsAllowed = ballsAllowed;
        this.RunsAllowed = target;
        GameManager.Instance.gamePlayUIScript.timeOrBallText.text = "Balls";
    }
    public override bool checkRulesOnUpdate()
    {
        // The score is tested first, so reaching the target on the last allowed ball still wins.
        // Example: target 12 in 6 balls, 12 runs reached on ball 6, level completed.
        if (GameManager.Instance.scoreInfo.score >= this.RunsAllowed)
        {
            OnLevelCompleted();
            return false;
        }
        else if (GameManager.Instance.scoreInfo.balls >= this.ballsAllowed)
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
    /// <summary>
    /// The score argument is ignored; the rules read the score from scoreInfo.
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
