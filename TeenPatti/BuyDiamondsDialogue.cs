using UnityEngine;
using TeenPatti.Utils;
using TeenPatti.UiScripts;

/// <summary>
/// At the table: "you need more diamonds", with a button that opens the diamond store.
/// </summary>
public class BuyDiamondsDialogue : MonoBehaviour
{
	public UILabel message;

	public void showDialogue(string msg)
	{
		message.text = msg;
		gameObject.SetActive(true);
	}

	public void onBuyDiamondClicked()
	{
		gameObject.SetActive(false);
		// The store panel is taken from the scene's DialogManager and handed to the app before
		// showStore, which opens it.
		DialogManager dialogMgr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
		dialogMgr.isStoreOpen = true;
		MainApplication.mApp.storePanel = dialogMgr.storePanel;
		// The second argument picks the store: false here for diamonds, true in the chips dialog.
		MainApplication.mApp.showStore(null, false);
	}

	public void onCloseButtonClick()
	{
		gameObject.SetActive(false);
	}
}
