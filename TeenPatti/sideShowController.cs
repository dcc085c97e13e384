using System.Collections;
using UnityEngine;

/// <summary>
/// The SHOW / SIDE SHOW banner in the middle of the table: grows in, shows its text and shrinks away.
/// </summary>
public class sideShowController : MonoBehaviour {

	public GameObject centerSprite;
	public UILabel centerText;

	public void playEntryAnim() {
		TweenScale tween = centerSprite.GetComponent<TweenScale>();
		tween.from = Vector3.zero;
		tween.to = Vector3.one;
		// Reset so that the banner grows from zero again each time it is shown.
		tween.ResetToBeginning();
		tween.PlayForward();
	}

	public void setCenterText(string text) {
		centerText.text = text;
	}

	public void disableEverythingElse() {
		TweenScale tween = centerSprite.GetComponent<TweenScale>();
		tween.PlayReverse();
		// Hiding waits for the tween's duration so the shrink can finish first.
		StartCoroutine(hideAfter(tween.duration));
	}

	IEnumerator hideAfter(float seconds) {
		yield return new WaitForSeconds(seconds);
		// Scale is zeroed so nothing shows at full size when the object is next activated.
		centerSprite.transform.localScale = Vector3.zero;
		gameObject.SetActive(false);
	}
}
