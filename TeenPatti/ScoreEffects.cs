using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreEffects : MonoBehaviour {

	/// <summary>
	/// The score.
	/// </summary>
	public GameObject score;

	/// <summary>
	/// Scores the display.
	/// </summary>
	public void ScoreDisplay()
	{
		StartCoroutine (scoreEffects ());
	}

	/// <summary>
	/// Scores the effects.
	/// </summary>
	public IEnumerator scoreEffects() {
		// Hides the score object two seconds after ScoreDisplay starts this coroutine; nothing
		// here makes it visible.
		yield return new WaitForSeconds(2.0f);
		score.SetActive (false);
	}
}
