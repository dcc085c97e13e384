/*
 * Base for level rules. A subclass sets its limits in its constructor. After each ball,
 * GameManager calls updateScore with that ball's runs and then checkRulesOnUpdate, where false
 * means the level has ended; resetLevel runs on every game reset. LevelCode is the GameModeEnum
 * value passed to the constructor and decides which mode loads next. updateBalls is the shared
 * ball counter and writes straight into GameManager.Instance.
 */
using UnityEngine;
using System;

/// <summary>
/// helps in setting the rules for level
/// </summary>
public abstract class GameModeParent {

    public int ballsAllowed { get; protected set; }
    public GameModeEnum gameMode { get; private set; }

    public int RunsAllowed { get; protected set; }
    public int wicketAllowed { get; protected set; }
    public float TimeAllowed { get; protected set; }

    
	public int Target {get; protected set;}
	public int LevelCode {get; private set;}

    public bool IsNextLevelPresent()
    {
        return LevelCode <= Enum.GetNames(typeof(GameModeEnum)).Length-1;
    }

    #region ABSTRACT FUNCTIONS

    public abstract bool checkRulesOnUpdate();
	public abstract void OnLevelCompleted();
	public abstract void OnLevelFailed();
    public abstract void updateScore(int score);
    public abstract void resetLevel();

    #endregion

    public GameModeParent(GameModeEnum gameMode)
    {
        this.gameMode = gameMode;
		LevelCode = (int)gameMode;
    }

   

    /// <summary>
    /// Counts nothing unless ScreenManager has cricketInfo. With ballsAllowed 15, calls at balls 0
    /// to 13 advance the ball and the over label, while the call at 14 moves to 15 and opens the
    /// winning screen. With balls at 8 the label reads "Over : 1.2".
    /// </summary>
    public void updateBalls()
    {
        if (ScreenManager.Instance != null && ScreenManager.Instance.cricketInfo != null)
        {
            if (GameManager.Instance.scoreInfo.balls < ballsAllowed-1 && GameManager.Instance.noOfHits < GameManager.Instance.pokerPanelScript.card.Count && GameManager.Instance.scoreInfo.wickets < wicketAllowed)
            {
                GameManager.Instance.scoreInfo.balls++;
                GameManager.Instance.pokerPanelScript.powerMeter.GetComponent<PowerMeterBar>().setPointer();
                GameManager.Instance.scoreInfo.over = GameManager.Instance.scoreInfo.balls/6;
                GameManager.Instance.pokerPanelScript.playerOver.text = "Over : " + GameManager.Instance.scoreInfo.over + "." + GameManager.Instance.scoreInfo.balls % 6 +" / "+ GameManager.Instance.scoreInfo.wickets + " (" + ScreenManager.Instance.cricketInfo.overs + ")";
            }
            else
            {
                GameManager.Instance.scoreInfo.balls++;
                ScreenManager.Instance.SetGameScreen(ScreenModeEnum.WINNINGSCREEN);
            }
        }
    }
}
