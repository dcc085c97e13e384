/*
 * Stores a target and a ball limit, but checkRulesOnUpdate always continues, so only the base ball
 * counter's winning screen stops play. Its completion and failure handlers set the info text and
 * GAME_OVER without showing the level-finish screen. It passes BOUNDARY_CHALLENGE to the base
 * constructor.
 */
using UnityEngine;

public class LastManStanding : GameModeParent {

     public LastManStanding(int target, int ballsAllowed)
        : base(GameModeEnum.BOUNDARY_CHALLENGE)
    {
        this.ballsAllowed = ballsAllowed;
        this.Target = target;
    }

    public override bool checkRulesOnUpdate()
    {
        return true;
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
        updateBalls();
    }


    public void updateBalls()
    {
        base.updateBalls();
    }

    public override void resetLevel()
    {
        
    }

}
