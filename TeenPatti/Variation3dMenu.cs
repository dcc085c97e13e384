using UnityEngine;
using CardsFramework;

/// <summary>
/// The variation shown on the table (loaded from Resources "VariationTableMenu"): its name and,
/// when the variation has one, the joker card, which slides up and later back down.
/// </summary>
public class Variation3dMenu : MonoBehaviour
{
	public TextMesh variationName;
	public GameObject jokerCard;

	public void showVariationMenu(string name, string wildcard)
	{
		gameObject.SetActive(true);
		variationName.text = name;

		// A null or empty wildcard means no joker: the card is hidden and no tween plays.
		if (string.IsNullOrEmpty(wildcard)) {
			jokerCard.SetActive(false);
			return;
		}
		jokerCard.SetActive(true);
		CardSprite.resetCard(jokerCard, new Card(wildcard), 0);
		TweenPosition tween = jokerCard.GetComponent<TweenPosition>();
		// Rewinding first makes every showing slide up from the start, even if the last one was
		// cut short.
		tween.ResetToBeginning();
		tween.PlayForward();
	}

	public void animateJokerCardDown()
	{
		if (jokerCard.activeSelf) {
			jokerCard.GetComponent<TweenPosition>().PlayReverse();
		}
	}
}
