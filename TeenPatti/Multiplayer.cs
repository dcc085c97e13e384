/*
 * Game mode for MULTIPLAYER that stores ball and run limits but never ends the level itself:
 * checkRulesOnUpdate always continues and updateScore ignores each shot, so only GameManager's
 * running total changes.
 */
using UnityEngine;

public class Multiplayer : GameModeParent {


    public Multiplayer(int target, int ballsAllowed)
        : base(GameModeEnum.MULTIPLAYER)
    {
        this.ballsAllowed = ballsAllowed;
        this.RunsAllowed = target;
    }

    public override bool checkRulesOnUpdate()
    {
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
    }

    public void updateBalls()
    {
    }

    public override void resetLevel()
    {
        
    }



}
