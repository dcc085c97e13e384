using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Select card.
/// </summary>
public class SelectCard : MonoBehaviour {
	
	/// <summary>
	/// The is card selected.
	/// </summary>
	public bool isCardSelected = false;
	
	// Use this for initialization
	void Start () {
    }
	
	/// <summary>
	/// Raises the card click event.
	/// </summary>
	public void onCardClick()
	{
		// Each click toggles selection. Selecting raises the card 15 units and deselecting lowers
		// it by the same amount, keeping the two moves balanced.
		isCardSelected = !isCardSelected;
		if (isCardSelected) {
			selectTween ();
		} else {
			discardTween ();
		}
	}
	
	/// <summary>
	/// Selects the tween.
	/// </summary>
	void selectTween()
	{
		Vector3 position = gameObject.transform.localPosition;
		gameObject.transform.localPosition = new Vector3 (position.x,position.y+15,position.z);

		// Face value is the sprite index minus 12, so index 20 gives "8". It is stored as a string
		// in the parent SixCardList's selectedCards.
		int cardFaceValue = gameObject.GetComponent<SpriteSheetScript> ().index - 12;

		gameObject.GetComponentInParent<SixCardList> ().selectedCards.Add (cardFaceValue.ToString());
	}
	
	/// <summary>
	/// Discards the tween.
	/// </summary>
	void discardTween()
	{        
		Vector3 position = gameObject.transform.localPosition;
		gameObject.transform.localPosition = new Vector3 (position.x,position.y-15,position.z);

		int cardFaceValue = gameObject.GetComponent<SpriteSheetScript> ().index - 12;

		// Remove uses the same string as the Add in selectTween, so the index must not change
		// while the card is selected.
		gameObject.GetComponentInParent<SixCardList> ().selectedCards.Remove(cardFaceValue.ToString());
	}
}
