/*
 * Averages frames per second over windows of at least one second and shows the result, with the
 * quality level, in fpsLabel; the value is also kept in the static fps field. checkQualitySetting
 * lowers the quality level on the second and each later consecutive call below 50 fps.
 */
using UnityEngine;
using UnityEngine.UI;

public class showFPSLabel : MonoBehaviour {

	public Text fpsLabel;
	private double lastInterval;
	private float frames = 0;
	public static float fps;
	private float updateInterval = 1.0f;
	public int currentRound;
	private int roundsToChangeQuality = 2;

	// Use this for initialization
	void Start () {
		currentRound = 0;
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
		this.gameObject.SetActive(false);
	}

	// Update is called once per frame
	public void Update () {
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		if (timeNow > lastInterval + updateInterval)
		{
			// For example, 75 frames over 1.25 s gives 60.
			fps = frames / (timeNow - (float)lastInterval);
			fpsLabel.text = " fps : " + fps + " quality " + QualitySettings.GetQualityLevel();
			frames = 0;
			lastInterval = timeNow;
		}
	}

	public void checkQualitySetting(){
		if (fps < 50) {
			currentRound = currentRound + 1;
			if (currentRound >= roundsToChangeQuality) {
				QualitySettings.DecreaseLevel();
			}
		} else {
			currentRound = 0;
		}
	}

}
