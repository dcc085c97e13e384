/*
 * Plays a floater: startFloater resets the timer and plays the attached Animation, then each
 * Update fades the background and text in and back out over totalTime seconds. When the time is
 * up, the object deactivates itself.
 */
using UnityEngine;

public class FloaterAnimation : MonoBehaviour
{
	
	public Transform text;
	public Transform bg;
	float totalTimePassed;
	bool startFloaterAnim;
	float totalTime=1f;
	Color blackColor = new Color (0, 0, 0, 1f);
	Color whiteColor = new Color (1, 1, 1, 1f);

	public void setText (string input)
	{
		text.GetComponent<TextMesh> ().text = input;
	}

	public void setAnimSpeed(float speed)
	{
		GetComponent<Animation>()["dealerFloaterAnim"].speed=speed;
	}

	void Update(){

		if (startFloaterAnim) {
		
			if (totalTimePassed < totalTime) {
				totalTimePassed += Time.deltaTime;
				// The alpha rises and falls in a triangle. With totalTime 1 it is 0 at 0s, 1 at
				// 0.5s and back to 0 at 1s.
				float tempAlpha=(1f-Mathf.Abs(0.5f -(totalTimePassed/totalTime))*2f);
				blackColor.a = tempAlpha;
				bg.GetComponent<Renderer> ().material.SetColor ("_ObjectColor", blackColor);
				whiteColor.a = tempAlpha;
				text.GetComponent<TextMesh> ().color = whiteColor;

			
			} else {
				gameObject.SetActive (false);
				startFloaterAnim = false;
			}

		}
		
	}

	public void startFloater()
	{
		totalTimePassed = 0;
		startFloaterAnim = true;
		GetComponent<Animation>().Play();
	}
	
}
