/*
 * The level passes when total runs in scoreInfo.score reach RunsAllowed, with no failure
 * condition. The mode is built with the BOUNDARY_CHALLENGE code, so its LevelCode matches
 * Boundary_Challenges.
 */
using UnityEngine;

public class Challenges : GameModeParent {


    public  Challenges(int target)
        : base(GameModeEnum.BOUNDARY_CHALLENGE)
    {
        this.RunsAllowed = target;
        GameManager.Instance.gamePlayUIScript.timeOrBallText.text = "Balls";
    }

    /// <summary>
    /// This runs after updateMyScore adds the ball's runs, so a total of 48 plus a 4 gives 52 and
    /// completes a 50-run target on that ball.
    /// </summary>
    public override bool checkRulesOnUpdate()
    {
        if (GameManager.Instance.scoreInfo.score >= RunsAllowed)
        {
            OnLevelCompleted();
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
        GameManager.Instance.gamePlayUIScript.showLevelFinish("LEVEL FAILED", false);
    }
    public override void updateScore(int score)
    {
        updateBalls();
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
