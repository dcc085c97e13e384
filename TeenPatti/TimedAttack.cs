/*
 * A time-attack mode: the level is won when the score reaches RunsAllowed within TimeAllowed, and
 * lost when the time passes TimeAllowed while the score is still short. checkRulesOnUpdate returns
 * false after either outcome. The constructor relabels the shared counter as Time.
 */
using UnityEngine;

public class TimeAttack : GameModeParent
{
    public TimeAttack(int target, int time)
        : base(GameModeEnum.TIME_ATTACK)
    {
        this.TimeAllowed = time;
        this.RunsAllowed = target;
        GameManager.Instance.gamePlayUIScript.timeOrBallText.text = "Time";
    }
    public override bool checkRulesOnUpdate()
    {
        // A time exactly equal to TimeAllowed still counts as in time. Example: target 20 within
        // 60, reached at time 60, completes the level.
        if (GameManager.Instance.scoreInfo.score >= this.RunsAllowed && GameManager.Instance.scoreInfo.time <= this.TimeAllowed)
        {
            this.OnLevelCompleted();
            return false;
        }
        else if (GameManager.Instance.scoreInfo.score < this.RunsAllowed && GameManager.Instance.scoreInfo.time > this.TimeAllowed)
        {
            this.OnLevelFailed();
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
        this.updateBalls();
    }
    /// <summary>
    /// Only the base update runs; this mode writes no counter text of its own.
    /// </summary>
    public void updateBalls()
    {
        base.updateBalls();
    }
    public override void resetLevel()
    {
    }
}
