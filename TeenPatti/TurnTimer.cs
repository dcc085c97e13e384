/*
 * Animates a turn countdown. Each frame time rises from 0 toward 1 over timeGap seconds and drives
 * the timer material's _Progress. The timer colour, and the first two colours of the wave
 * particles, shift from blue through green and yellow to red. In the last band the timer-ending
 * sound plays once, and only for the local player. resetTimer starts a new turn and passes timeGap
 * on to the thumb's RotatingAroundCube.
 */
using TeenPatti.UiScripts;
using TeenPatti.Utils;
using UnityEngine;

public class TurnTimer : MonoBehaviour {
	
	
	float time;
	public bool isMe;
	public bool isTickAudioPlaying;
	public GameObject thumb;
	public GameObject timer;
	public GameObject wave;
	
	private float timeGap=30;
	
	private DialogManager dlgMgr;
	
	private ParticleAnimator waveParticleAnimator;
	
	private Color[] colorArr;
	// Use this for initialization
	void Start () {
		this.timer.GetComponent<Renderer>().material.SetColor("_Color", new Color(0, 0.658f, 1, 1));
		
		this.dlgMgr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
		waveParticleAnimator = wave.GetComponent<ParticleAnimator>();
		// Entries 0 and 1 of this array are overwritten every frame, and the array is assigned
		// back to the animator.
		colorArr = waveParticleAnimator.colorAnimation;
	}
	
	// Update is called once per frame
	void Update () {
		// time is no longer advanced once it reaches 1, so the timer stays at its end state until
		// resetTimer.
		if (time < 1) {
			time += Time.deltaTime / timeGap;
		}

		if (timeGap > 0) {
			// i is the progress as an angle in radians, 0 to 2π; multiplying by about 57.3 turns
			// it into degrees for the 0..360 colour bands. Example: time 0.5 gives π, about 180
			// degrees, which is in the green-to-yellow band with red at 0.8.
			float i = (2 * time) * 3.1415927f;
			timer.GetComponent<Renderer>().material.SetFloat("_Progress", i);
			i *= 57.32484f;
			if (i < 100) {
				Color col=new Color(0, i / 100, 1 - i / 100, 1);
				timer.GetComponent<Renderer>().material.SetColor("_Color", col);
				colorArr[0]=col;
				colorArr[1]=col;
				waveParticleAnimator.colorAnimation=colorArr;
				
			}
			else if (i < 200) {
				Color col=new Color ((i - 100) / 100, 1, 0, 1);
				timer.GetComponent<Renderer>().material.SetColor("_Color", col);
				colorArr[0]=col;
				colorArr[1]=col;
				waveParticleAnimator.colorAnimation=colorArr;
			}
			else if (i < 300) {
				Color col=new Color (1, 1 - (i - 200) / 100, 0, 1);
				timer.GetComponent<Renderer>().material.SetColor("_Color", col);
				colorArr[0]=col;
				colorArr[1]=col;
				waveParticleAnimator.colorAnimation=colorArr;
			}
			else if (i < 360) {
				Color col=new Color (1, 0, 0, 1);
				timer.GetComponent<Renderer>().material.SetColor("_Color", col);
				colorArr[0]=col;
				colorArr[1]=col;
				waveParticleAnimator.colorAnimation=colorArr;
				// isTickAudioPlaying makes the ending sound start only once per turn; resetTimer
				// clears it.
				if (!isTickAudioPlaying) {
					isTickAudioPlaying = true;
					playEndTimer ();
				}
			}
		}
	}
	public void scaleWavePfx() {
		wave.GetComponent<ParticleEmitter>().maxSize=0.4f;
		wave.GetComponent<ParticleEmitter>().minSize=0.4f;
	}
	public void resetScaleWavePfx() {
		wave.GetComponent<ParticleEmitter>().maxSize=0.28f;
		wave.GetComponent<ParticleEmitter>().minSize=0.28f;
	}
	private void playEndTimer ()
	{
		if(isMe)
		 AudioManager.INSTANCE.playTimerEndingAudio();
	}
	/// <summary>
	/// Restarts the fill from zero with a new duration and gives the thumb's RotatingAroundCube the
	/// same duration.
	/// </summary>
	public void resetTimer(float timeGap) {
		time=0;
		isTickAudioPlaying=false;
		this.timeGap=timeGap;
		thumb.GetComponent<RotatingAroundCube>().resetGapTime(timeGap);
	}
	public float getGapTime() {
		return timeGap;
	}
}
