using UnityEngine;

/// <summary>
/// The thumb of the turn timer: goes once round the timer in the time the turn lasts.
/// </summary>
public class RotatingAroundCube : MonoBehaviour {

	private float gapTime = 30;
	private float time;

	public void resetGapTime(float gapTime) {
		this.gapTime = gapTime;
		time = 0;
		transform.localEulerAngles = Vector3.zero;
	}

	void Update () {
		if (gapTime <= 0 || time >= gapTime) {
			return;
		}
		time += Time.deltaTime;
		// Turns clockwise and stops at one full turn: 15 s of 30 gives -180 degrees.
		transform.localEulerAngles = new Vector3(0, 0, -360f * Mathf.Min(time / gapTime, 1f));
	}
}
