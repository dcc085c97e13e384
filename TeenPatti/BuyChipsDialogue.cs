using UnityEngine;
using TeenPatti.Utils;
using TeenPatti.UiScripts;

/// <summary>
/// At the table: "you don't have sufficient chips", with a button that opens the chips store.
/// </summary>
public class BuyChipsDialogue : MonoBehaviour
{
	public UILabel message;

	public void showDialogue(string msg)
	{
		message.text = msg;
		gameObject.SetActive(true);
	}

	public void onBuyChipsClicked()
	{
		gameObject.SetActive(false);
		// The store panel is taken from the scene's DialogManager and handed to the app before
		// showStore, which opens it.
		DialogManager dialogMgr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
		dialogMgr.isStoreOpen = true;
		MainApplication.mApp.storePanel = dialogMgr.storePanel;
		// The second argument picks the store: true here for chips, false in the diamonds dialog.
		MainApplication.mApp.showStore(null, true);
	}

	public void onCloseButtonClick()
	{
		gameObject.SetActive(false);
	}
}
