using System.Collections;
using UnityEngine;

/// <summary>
/// A whole chips stack (FiveChipsStack): hides all its piles, or carries a bet to the pot and
/// leaves the pot showing its new stack.
/// </summary>
public class ChipAnimController : MonoBehaviour
{
	public void HideAllChips(GameObject stack)
	{
		for (int i = 0; i < stack.transform.childCount; i++) {
			Chips chips = stack.transform.GetChild(i).GetComponent<Chips>();
			if (chips != null) {
				// Children without a Chips component are skipped; every pile that has one is
				// emptied.
				chips.initPlayerChips(0);
			}
		}
	}

	public void translateAnim(float time, GameObject potChips, int[] potStack)
	{
		for (int i = 0; i < transform.childCount; i++) {
			Chips chips = transform.GetChild(i).GetComponent<Chips>();
			// Each pile shows its full activatedChips count at once before the stack travels to
			// the pot.
			chips.initPlayerChips(chips.activatedChips);
		}
		StartCoroutine(reachPot(time, potChips, potStack));
	}

	IEnumerator reachPot(float time, GameObject potChips, int[] potStack)
	{
		// The pot is updated only after the travel time, so its new stack appears when the bet
		// arrives.
		yield return new WaitForSeconds(time);
		for (int i = 0; i < transform.childCount; i++) {
			TweenPosition tween = transform.GetChild(i).GetComponent<TweenPosition>();
			if (tween != null) {
				Destroy(tween);
			}
		}
		// Only piles present in both potStack and the pot are set; extra pot piles keep their
		// count.
		for (int i = 0; i < potStack.Length && i < potChips.transform.childCount; i++) {
			potChips.transform.GetChild(i).GetComponent<Chips>().initPlayerChips(potStack[i]);
		}
		// Hidden last, since deactivating the object ends this coroutine.
		gameObject.SetActive(false);
	}
}
