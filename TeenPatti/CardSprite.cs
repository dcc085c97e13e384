/*
 * Picks which frame of a card object's sprite sheet to show. Cards that are face down, or whose
 * suit or value is unset, unknown or an error, show frame 1, and the default reset also shows
 * frame 1.
 */
using UnityEngine;
using CardsFramework;
using TeenPatti.UiScripts;

public class CardSprite
{
	
	public CardSprite ()
	{
	
	}

	public static void resetCard(GameObject gameObject, CardsFramework.Card card, int relativeIndex)
	{	
		int frame = 1;

		CardValue value = card.getCardValue ();
		CardSuit suit = card.getCardSuit ();

		if (suit == 0 || value == CardValue.Unknown || value == 0 || value == CardValue.Error || card.isTurnedBack())
		{
			frame = 1;
		}
		else
		{
			// Face cards are offset past the first frames of the sheet, so a base value of 5
			// selects index 17.
			frame = card.getBaseValue()+ 12;			
		}

		gameObject.GetComponent<SpriteSheetScript> ().index = frame;
	}

	private static Texture getCardTexture(CardValue value, CardSuit suit)
	{
		string texturePath = suit.ToString () + "_" + value.ToString ();

		Texture cardTexture = Resources.Load<Texture>(texturePath);
		return cardTexture;
	}



	
	private static Texture getDefaultTexture()
	{
		return TeenPattiViewController.CARD_TEXTURE;
	}
	
	public static void resetCardToDefault(GameObject gameObject, int relativeIndex)
	{		
		int frame = 1;
		
	
		SpriteSheetScript spriteSheet = gameObject.GetComponent<SpriteSheetScript> ();

		spriteSheet.index = frame;
	}

}
