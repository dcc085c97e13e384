/*
 * Shows cards in an NGUI grid that can be sorted and trimmed. The string overload appends cards,
 * while the Card overload replaces all children. SortCard orders by name only while bSorted is
 * set. OnSortButtonClick sets it, and the reposition callback restacks widget depths in grid order
 * and clears it, so each press sorts once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CardsFramework;

public class SixCardList : MonoBehaviour {

	public GameObject cardPrefab;
	public GameObject sortButton;
	public List <string> selectedCards;
	public bool bSorted;


	// Use this for initialization
	void Start () {
	
		transform.GetComponent<UIGrid>().onCustomSort += (b,c)=>{return SortCard(b,c);};
		transform.GetComponent<UIGrid>().sorting=UIGrid.Sorting.Custom;
		transform.GetComponent<UIGrid>().onReposition += ()=>{HandleOnReposition();};

	}
	void HandleOnReposition()
	{
		List<Transform> list=transform.GetComponent<UIGrid>().GetChildList();
		int order=0;
		foreach (Transform tempTra in list) {
			
			tempTra.GetComponent<UIWidget>().depth=order;
			order++;
			
		}

		bSorted=false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void setSixCardIndex(List <string> cards){

		for (int i=0; i<cards.Count; i++) {

			GameObject go= (GameObject)Instantiate(cardPrefab);
			Card card=new Card(cards[i]);
			CardSprite.resetCard(go,card,Convert.ToInt32(cards[i]));
			go.name=card.GetCardName();
			go.transform.SetParent(transform);
			go.transform.localScale=new Vector3(1f,1f,1f);
			go.SetActive(true);
			resetGrid();

		}	
		
		if (!sortButton.activeSelf) {
			sortButton.SetActive(true);
		}
		

	}

	public void setSixCardIndex(List <Card> cards){
		
		NGUITools.DestroyChildren (transform);
		
		for (int i=0; i<cards.Count; i++) {
			GameObject go= (GameObject)Instantiate(cardPrefab);
			CardSprite.resetCard(go,cards[i],cards[i].getBaseValue());
			go.name=cards[i].GetCardName();
			go.transform.SetParent(transform);
			go.transform.localScale=new Vector3(1f,1f,1f);
			go.SetActive(true);
			resetGrid();
			
		}
		
		if (!sortButton.activeSelf) {
			sortButton.SetActive(true);
		}
		
		
	}
	
	public void OnSortButtonClick() {

		bSorted=true;
		resetGrid();
	}
	
	public void deLeteSelectedCard(List <string> selectedCardList)
	{
		int count=transform.childCount;
		List <int> index=new List<int>();
		
		for (int i=0; i<count; i++) {

			foreach (string inx in selectedCardList) {
				Transform tra=transform.GetChild(i);
				
				if(tra.GetComponent<SpriteSheetScript>().index==(Convert.ToInt32(inx)+12))
				{
					index.Add(i);
				}
				
			}
			
		}
		
		// DestroyImmediate removes each child at once and shifts later ones down, so each stored
		// index is reduced by the number already removed. With indices 1 and 3, child 1 goes first
		// and old child 3 is then at 2.
		int deleteCount=0;
		foreach (int inx in index) {

			int tmpInx=inx-deleteCount;
			Transform tra=transform.GetChild(tmpInx);
			DestroyImmediate(tra.gameObject);
			
			deleteCount++;
		}
		

		selectedCardList.Clear ();
		resetGrid ();
		
	}
	
	private void resetGrid()
	{
		
		// Every add, sort and delete passes through here, so selection is cleared both on each
		// card and in selectedCards.
		for (int i=0; i<transform.childCount; i++) {
			Transform tra=transform.GetChild(i);
			tra.GetComponent<SelectCard>().isCardSelected=false;
		}
		
		
		// Cells narrow as the hand grows: 65 for up to 9 cards, 53 for 10 to 12, and 40 beyond
		// that.
		if (transform.childCount <= 9) {
			transform.GetComponent<UIGrid>().cellWidth=65f;
		}
		else if(transform.childCount <= 12)
		{
			transform.GetComponent<UIGrid>().cellWidth=53f;
		}
		else
		{
			transform.GetComponent<UIGrid>().cellWidth=40f;
		}

		transform.GetComponent<UIGrid> ().enabled = true;
		selectedCards.Clear ();
	}
	
	public int SortCard(Transform a, Transform b)
	{

		if (bSorted) {
			return  string.Compare(a.name, b.name);
		}
		return 0;


		
	}


	public void deleteAllSixcards()
	{
		sortButton.SetActive(false);

		for(int i=0;i<transform.childCount;i++)
		{

			Transform tra=transform.GetChild(i);
			// Destroy is deferred to the end of the frame, so childCount and the indices stay the
			// same through the loop and every child is removed.
			Destroy(tra.gameObject);
		}
	}
	
}
