/*
 * Drives several on-screen notices. Top messages are queued and shown one at a time, each sliding
 * in and back out. The upper panel shows either a timed message or a per-second countdown, and the
 * lower panel shows a timed message. A bottom panel slides up and down, with a flag that stops it
 * from being raised twice. msgQue is created in Start, so top notifications rely on Start having
 * run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TeenPatti.Utils;
using TeenPatti.Helpers;
using TeenPatti.UiScripts;

public class NotificationManager : MonoBehaviour {

	
	public GameObject upperNotification;
	
	public GameObject lowerNotification;

	public GameObject topNotification;

	public GameObject bottomNotification;
	
	public GameObject bottomNotificationlabel;

	
	public string msgLbl = "Msg";
	
	private bool isBottomNotificationVisible = false;

	private Queue<string> msgQue;
	
	// Use this for initialization
	void Start () {
		msgQue = new Queue<string>();
	}
	
	
	
	// Update is called once per frame
	void Update () {
	
	}

	public void showTopNotification(string msg)
	{
		bool isNotificationEnabled = AppSettings.Instance.IsPlayerNotificationActivityEnabled;

		// Blank or whitespace-only messages are dropped, and so is every message while the player
		// notification setting is off.
		if(msg == null || msg.Trim().Equals(string.Empty) || !isNotificationEnabled)
			return;
		msgQue.Enqueue(msg);
		// A count of one means no top notice is showing, so a new chain starts. Otherwise the
		// running notifyTop reaches this message when it dequeues.
		if(msgQue.Count == 1)
			StartCoroutine(notifyTop(msgQue.Peek())) ;
	}

	public void showDelayedUpperNotification(long time , string msg)
	{
		StartCoroutine(delayedUpperNotification(time));
	}


	public void showBottomNotification(string msg)
	{
		if(string.IsNullOrEmpty(msg))
			return;
		bottomNotificationlabel.GetComponent<UILabel>().text = msg;
		DialogManager dialogMgr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
		// The label text is set before this check, so while the panel is up or a blocking dialog
		// is open the text still changes but no new slide starts.
		if(isBottomNotificationVisible || dialogMgr.isLeaderBoardActive||dialogMgr.isInviteFriendDialogActive)
			return ;
		isBottomNotificationVisible = true;
		StartCoroutine(animateBottomNotificationUp());		
	}


	IEnumerator animateBottomNotificationUp()
	{
		TweenPosition tweenPosAnim = bottomNotification.GetComponent<TweenPosition>();
		if(tweenPosAnim == null)
			tweenPosAnim = bottomNotification.AddComponent<TweenPosition>();
		tweenPosAnim.from = bottomNotification.transform.localPosition;
		// The panel tweens 60 units up from wherever it is now, over 0.4 seconds with ease-in-out.
		tweenPosAnim.to = new Vector3(bottomNotification.transform.localPosition.x,bottomNotification.transform.localPosition.y+60,bottomNotification.transform.localPosition.z);
		tweenPosAnim.animationCurve =AnimationCurve.EaseInOut(0,0,1,1);
		tweenPosAnim.duration = 0.4f;
		tweenPosAnim.PlayForward();
		yield return null;
	}


	public void hideBottomNotification()
	{
		if(!isBottomNotificationVisible )
			return ;
		StartCoroutine(animateBottomNotificationDown());
	}
	

	IEnumerator animateBottomNotificationDown()
	{
		TweenPosition tweenPosAnim = bottomNotification.GetComponent<TweenPosition>();
		if(tweenPosAnim == null)
			yield return null;
		// Reversing the same tween returns the panel to the position it had when
		// animateBottomNotificationUp captured it.
		tweenPosAnim.PlayReverse();
		yield return null;
		// The flag clears one frame after the reverse starts, not when the slide ends.
		isBottomNotificationVisible = false;
	}


	public IEnumerator delayedUpperNotification(long time)
	{
		// The target and current times are treated as milliseconds, since their difference is
		// divided by 1000 to get seconds. For example, 5500 ms ahead gives 5, and the loop shows
		// 5, 4, 3, 2, 1, 0, one per second, before hiding the panel.
		long tempTime = (time - TimeParser.getCurrentTime()) / 1000;
		// A target that has already passed, or is less than a second away, shows nothing.
		if(tempTime > 0)
		{
			upperNotification.SetActive(true);
			while(tempTime >= 0)
			{
				string message = string.Format("New round will start in {0} seconds.", tempTime);
				upperNotification.transform.Find(msgLbl).GetComponent<UILabel>().text = message; 
				yield return new WaitForSeconds(1);
				tempTime -= 1;
			}
			upperNotification.SetActive(false);
		}
	}
	
	public void showMiddleNotification(string msg)
	{
		if(msg == null || msg.Trim().Equals(string.Empty))
			return;
		// Unity can stop a coroutine by name only if it was started by name, so both calls use the
		// string form. A new message replaces the current one and restarts its three-second timer.
		StopCoroutine("notifyMiddle");
		StartCoroutine("notifyMiddle", msg);
	}
	
	public void showErrorNotification(string msg)
	{
		showMiddleNotification(msg);
	}
	
	public void showlowerNotification(string msg)
	{
		StartCoroutine(notifyLower(msg));
	}

	
	/// <summary>
	/// Shares upperNotification with the countdown, so the two can overwrite each other's text.
	/// </summary>
	private IEnumerator notifyMiddle(string msg){
		upperNotification.SetActive(true);
		upperNotification.transform.Find(msgLbl).GetComponent<UILabel>().text = msg;
		yield return new WaitForSeconds(Const.THREE_SECOND);
		upperNotification.SetActive(false);
	}
	
	private IEnumerator notifyLower(string msg){
		lowerNotification.SetActive(true);
		lowerNotification.transform.Find(msgLbl).GetComponent<UILabel>().text = msg;
		yield return new WaitForSeconds(Const.THREE_SECOND);
		lowerNotification.SetActive(false);
	}

	/// <summary>
	/// Plays the alert sound, slides the banner 60 units down over 0.5 s, holds it for ONE_SECOND,
	/// then slides it back and removes the tween it added. Only after that does it dequeue and
	/// start the next queued message.
	/// </summary>
	private IEnumerator notifyTop(string msg){

		AudioManager.INSTANCE.playNotificationAudio ();

		topNotification.transform.Find(msgLbl).GetComponent<UILabel>().text = msg;
		Vector3 start = topNotification.transform.localPosition;
		Vector3 end = new Vector3(topNotification.transform.localPosition.x, topNotification.transform.localPosition.y - 60, topNotification.transform.localPosition.z);
		TweenPosition tp = topNotification.AddComponent<TweenPosition>();
		tp.from = start;
		tp.to = end;
		tp.duration = 0.5f;
		tp.animationCurve = AnimationCurve.EaseInOut(0,0,1,1);
		tp.PlayForward();
		yield return new WaitForSeconds(tp.duration);
		yield return new WaitForSeconds(Const.ONE_SECOND);
		// Resetting before swapping from and to makes the return slide start from the lowered
		// position.
		tp.ResetToBeginning();
		tp.from = end;
		tp.to = start;
		tp.PlayForward();
		yield return new WaitForSeconds(tp.duration);
		Destroy(tp);
		yield return new WaitForEndOfFrame();
		// The message leaves the queue only after it has been fully shown, so Count stays at least
		// one while a banner is up. showTopNotification relies on this.
		msgQue.Dequeue();
		if(msgQue.Count > 0)
			StartCoroutine(notifyTop(msgQue.Peek()));
	}

}
