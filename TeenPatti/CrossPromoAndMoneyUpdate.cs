using UnityEngine;

/// <summary>
/// The lobby's pop-up holder for the money update after a game ("money"), the cross promotions
/// ("promos") and the back-to-lobby advertisement ("Dynamic_ad"): shows the one asked for.
/// </summary>
public class CrossPromoAndMoneyUpdate : MonoBehaviour {

	public GameObject moneyUpdate;
	public GameObject promos;
	public GameObject dynamicAd;

	/// <summary>
	/// Shows only the child whose name matches type; any other string hides all three.
	/// </summary>
	public void ActivateObj(string type) {
		moneyUpdate.SetActive(type == "money");
		promos.SetActive(type == "promos");
		dynamicAd.SetActive(type == "Dynamic_ad");
	}

	/// <summary>
	/// The children are hidden too, so a later opening shows none until ActivateObj picks one.
	/// </summary>
	public void OnCloseButtonClick() {
		moneyUpdate.SetActive(false);
		promos.SetActive(false);
		dynamicAd.SetActive(false);
		gameObject.SetActive(false);
	}
}
