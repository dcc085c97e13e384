using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Meter of the balls bowled out of the balls of the game
/// </summary>
public class PowerMeterBar : MonoBehaviour
{
	public Slider pointer;

	public void reset ()
	{
		pointer.value = 0;
	}

	public void setPointer ()
	{
		// Cast before dividing, so 9 of 36 balls gives 0.25, not integer 0.
		pointer.value = (float)GameManager.Instance.scoreInfo.balls / ScreenManager.Instance.cricketInfo.totalBalls;
	}
}
