using UnityEngine;

public class TableCards : MonoBehaviour {

	public GameObject card1;

	public GameObject card2;
	
	public GameObject card3;

    public TableCardController cardCtrl;

    // Use this for initialization
    void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Only the card objects are hidden here. Their parents stay active, so showCard will not
	/// reveal them again.
	/// </summary>
	public void onCardAnimComplete()
	{
		card1.SetActive (false);
		card2.SetActive (false);
		card3.SetActive (false);
	}

    public void showAllHandCard()
    {
        cardCtrl.showAllHandCard();
    }



}
