/*
 * A mode that keeps play going while both the balls bowled and the wickets lost stay under their
 * limits, and passes CHALLENGE as its mode value. checkRulesOnUpdate does not call either finish
 * handler itself; it only returns false once a limit is reached. The finish handlers write to the
 * batsman's info text and switch the game status to GAME_OVER.
 */
using UnityEngine;

public class Testing : GameModeParent
{
    public Testing(int target, int ballsAllowed, int wicketsAllowed)
        : base(GameModeEnum.CHALLENGE)
    {
        this.ballsAllowed = ballsAllowed;
        this.RunsAllowed = target;
        this.wicketAllowed = wicketsAllowed;
        GameManager.Instance.gamePlayUIScript.timeOrBallText.text = "Balls";
    }
    public override bool checkRulesOnUpdate()
    {
        // Both limits are strict. With 6 balls allowed, play continues while 5 balls are counted
        // and stops when the count reaches 6. Wickets work the same way.
        if (this.ballsAllowed > GameManager.Instance.scoreInfo.balls && this.wicketAllowed > GameManager.Instance.scoreInfo.wickets)
        {
            return true;
        }
        return false;
    }
    public override void OnLevelCompleted()
    {
        GameManager.Instance.batsmanBehaviorScript.infoText.text = "LEVEL COMPLETED";
        GameManager.Instance.changeGameStatus(GameStatusEnum.GAME_OVER);
    }
    public override void OnLevelFailed()
    {
        GameManager.Instance.batsmanBehaviorScript.infoText.text = "LEVEL FAILED";
        GameManager.Instance.changeGameStatus(GameStatusEnum.GAME_OVER);
    }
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
