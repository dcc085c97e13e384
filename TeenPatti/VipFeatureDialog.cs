using UnityEngine;
using TeenPatti.Helpers;

/// <summary>
/// Tells the player once that VIP tables are now open to them.
/// </summary>
public class VipFeatureDialog : MonoBehaviour {

	/// <summary>
	/// Closing here is what sets the shown flag; hiding the object any other way leaves it unset.
	/// </summary>
	public void Close() {
		AppSettings.Instance.IsVipFeatureDialogShown = true;
		gameObject.SetActive(false);
	}
}
