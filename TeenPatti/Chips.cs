using System.Collections;
using UnityEngine;

/// <summary>
/// One pile of a chips stack (FiveChipsStack has one per chip value): its children are the chips,
/// of which activatedChips are shown; startAnim drops them in one by one.
/// </summary>
public class Chips : MonoBehaviour
{
	public int activatedChips;
	public bool enableAnimation = true;

	private const float CHIP_DROP_TIME = 0.05f;

	public void initPlayerChips(int count)
	{
		activatedChips = count;
		showChips(count);
	}

	public void startAnim()
	{
		// Ends a drop still running, so two drops never step the same pile at once.
		StopAllCoroutines();
		// A coroutine cannot start on an inactive object, so the final count is shown directly
		// instead.
		if (enableAnimation && gameObject.activeInHierarchy) {
			StartCoroutine(dropChips());
		} else {
			showChips(activatedChips);
		}
	}

	IEnumerator dropChips()
	{
		showChips(0);
		// Capped at childCount: activatedChips 8 with 5 children shows 5 chips in 5 steps, 0.25
		// seconds.
		for (int i = 1; i <= activatedChips && i <= transform.childCount; i++) {
			yield return new WaitForSeconds(CHIP_DROP_TIME);
			showChips(i);
		}
	}

	private void showChips(int count)
	{
		for (int i = 0; i < transform.childCount; i++) {
			// The first count children are active and the rest are hidden.
			transform.GetChild(i).gameObject.SetActive(i < count);
		}
	}
}
