/*
 * Shows the dealer floater by activating its object first and then starting its FloaterAnimation
 * component.
 */
using UnityEngine;

public class DealerPlayer : MonoBehaviour {
	
	public GameObject dealerFloater;
	
	public void startFloater(){
		dealerFloater.SetActive(true);
		dealerFloater.GetComponent<FloaterAnimation>().startFloater();
	}
}
