using UnityEngine;

/// <summary>
/// The side-show status above a seat ("REQUESTED" / "WAITING"): slides in and out with its TweenPosition.
/// </summary>
public class sideshowPlayerController : MonoBehaviour {

	public TextMesh text;
	public GameObject waitingAnim;

	public void animateEntry() {
		TweenPosition tween = GetComponent<TweenPosition>();
		// Rewinds first, so each entry slides in from the start even after hideStatus played it
		// backwards.
		tween.ResetToBeginning();
		tween.PlayForward();
	}

	public void setText(string status) {
		text.text = status;
	}

	public void hideStatus() {
		waitingAnim.SetActive(false);
		GetComponent<TweenPosition>().PlayReverse();
	}
}
