/*
 * A striker mode: every score below the per-ball target costs one life, and the level fails when
 * no lives remain. updateScore takes off the life and refreshes the Life and Balls counters.
 * checkRulesOnUpdate returns false once the level has failed, so the caller can stop play.
 */
using UnityEngine;
using UnityEngine.UI;

public class Striker : GameModeParent
{
    /// <summary>
    /// Lives left. Starts at LifeAllowed and is counted down by updateScore.
    /// </summary>
    int extraLife;
    public Striker(int target,int LifeAllowed)
        : base(GameModeEnum.STRIKER)
    {
        this.Target = target;
        this.extraLife = LifeAllowed;
        GameManager.Instance.gamePlayUIScript.fourOrWicketText.text = "Life";
        GameManager.Instance.gamePlayUIScript.timeOrBallText.text = "Balls";
    }
    public override bool checkRulesOnUpdate()
    {
        // The test uses <= so a mode started with zero lives fails at its first check.
        if (extraLife <= 0)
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
        // Example: Target 4 with 2 lives. Scoring 2 leaves 1 life, a later 1 leaves 0, and the
        // next checkRulesOnUpdate fails the level. A score equal to the target keeps the life.
        if (score < this.Target)
        {
            this.extraLife--;
        }
        this.updateBalls();

    }
    public void updateBalls()
    {
        base.updateBalls();
        GameManager.Instance.foursOrWicket.text = string.Empty + this.extraLife;
        GameManager.Instance.ballsOrTimer.text = GameManager.Instance.scoreInfo.balls.ToString();
    }

    public override void resetLevel()
    {
    }

}
