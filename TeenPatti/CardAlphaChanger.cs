/*
 * Fades this object's material colour from opaque black to transparent. The normal mode fades over
 * the whole 0.75 seconds, while the late mode waits for 80 percent of that time (0.6 s) and then
 * fades over the last 0.15 s. Enabling the object stops any fade and makes it opaque again.
 */
using UnityEngine;

public class CardAlphaChanger : MonoBehaviour {
	
	private float totalTimePassed = 0.0f;
	private float totalTime = 0.75f;
	
	private bool startAnim = false;
	private bool startLateAnim = false;

	private 	float totalLateTimePassed=0;
	// Use this for initialization
	void Start () {
	}

	public void OnEnable(){
		// Clears both modes so a re-enabled card starts out opaque and still, until a start method
		// is called.
		stopAlphaAinim();
		gameObject.GetComponent<Renderer>().material.SetColor("_ObjectColor", new Color(0,0,0,1));
	}
	
	// Update is called once per frame
	void Update () {
		if(startAnim){
			// After the full duration the last alpha set stays in place and no further colour
			// writes happen.
			if(totalTimePassed>totalTime){
				return;
			}
			totalTimePassed+=Time.deltaTime;
			
			gameObject.GetComponent<Renderer>().material.SetColor("_ObjectColor", new Color(0,0,0,1-totalTimePassed/totalTime));
		}else if(startLateAnim){
			if(totalTimePassed>totalTime){
				return;
			}
			totalTimePassed+=Time.deltaTime;
			// Below 0.8 of totalTime (0.6 s) nothing is drawn, so the card stays at whatever alpha
			// it had.
			if(totalTimePassed/totalTime<0.8f){
				return;
			}

			totalLateTimePassed+=Time.deltaTime;
			// totalTime * 0.2 is 0.15 s, so after 0.075 s of late time the alpha is 1 - 0.075 /
			// 0.15 = 0.5.
			gameObject.GetComponent<Renderer>().material.SetColor("_ObjectColor", new Color(0,0,0,1-totalLateTimePassed/(totalTime*0.2f)));
		}
	}
	
	public void startAlphaAinim(){
		totalTimePassed = 0;
		startAnim = true;
	}
	
	public void stopAlphaAinim(){
		startAnim = false;
		startLateAnim = false;
	}

	public void startLateAlphaAnim(){
		totalTimePassed = 0;
		startLateAnim = true;
		totalLateTimePassed = 0;
	}
}
