/*
 * Controls the three table cards of one seat. Every show call first resets all three card
 * transforms to the local origin, a fixed rotation and unit scale, then activates card parents.
 * showAllCards shows all three at once, showCard shows the next hidden one, and hideAllCards
 * deactivates the parents.
 */
using UnityEngine;
using TeenPatti.UiScripts;

public class TableCardController : MonoBehaviour
{

	public GameObject card1Parent;
	public GameObject card2Parent;
	public GameObject card3Parent;

	public GameObject card1;
	public GameObject card2;
	public GameObject card3;

	Vector3 cardPos;

	Vector3 cardRotation;

    public int Index { get; set; }
	// Use this for initialization
	void Start ()
	{
	}

	public void showAllCards()
	{
		gameObject.SetActive (true);
		ReInit (card1);
		ReInit (card2);
		ReInit (card3);
		card1Parent.SetActive (true);
		card2Parent.SetActive (true);
		card3Parent.SetActive (true);
	
	}

	public void showCard()
	{
		ReInit (card1);
		ReInit (card2);
		ReInit (card3);
		// Shows at most one card per call, in the order 1, 2, 3. Once all three are active,
		// further calls only reset the transforms.
		if (!card1Parent.activeSelf) {
			card1Parent.SetActive (true);
		}
		else 
		if (!card2Parent.activeSelf) {
			card2Parent.SetActive (true);
		}
		else
		if (!card3Parent.activeSelf) {
			card3Parent.SetActive (true);
		}



	}

	public void hideAllCards()
	{
		card1Parent.SetActive (false);
		card2Parent.SetActive (false);
		card3Parent.SetActive (false);
	}

	void ReInit(GameObject card)
	{
		card.transform.localPosition=Vector3.zero;
		Quaternion QuatTemp = new Quaternion ();
		
		
		QuatTemp = card.transform.localRotation;
		// Setting eulerAngles replaces the whole rotation, so the value read from localRotation
		// has no effect on the result.
		QuatTemp.eulerAngles=new Vector3(-90.0f,180.0f,0.0f); // The zero for z is to reset the image back to a default set rotation angle.
		card.transform.localRotation = QuatTemp;
		card.transform.localScale = new Vector3 (1, 1, 1);

	}

    public void showAllHandCard()
    {
        // Index picks which 3D player on the table is asked to show its hand cards, so it must be
        // set to a valid seat before this call.
        TeenPattiViewController.getInstance().gameUi.getTeenPattiTable().get3DPlayerAtIndex(Index).showAllHandCard();
    }
}
