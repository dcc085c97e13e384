/*
 * Handles the proceed button on one diamond-to-chips conversion row, whose DiamondValue and
 * ChipsValue hold the amounts as numeric strings. The diamond balance comes from the in-game
 * player when a TeenPattiViewController and a player exist, and from MainApp's current user
 * otherwise. A balance of at least DiamondValue opens convertNowPanel filled with this row's
 * amounts. A smaller balance shows a buy-diamonds dialog and closes the store.
 */
using UnityEngine;
using TeenPatti.NetworkInterface;
using TeenPatti.Helpers;
using TeenPatti.Utils;
using TeenPatti.Game;
using TeenPatti.UiScripts;
public class ConversionSKUDetail : MonoBehaviour 
{
	public string DiamondValue;
	public string ChipsValue;
	public GameObject convertNowPanel;
	public UILabel Diamond;
	public UILabel Chips;
	StoreUI store;
	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	
	#region button click methods
	/// <summary>
	/// Does nothing when MainApp.m_mainApp is null. For example, a balance of 120 with DiamondValue
	/// "100" opens the convert panel, while a balance of 80 shows the buy dialog quoting 80.
	/// Convert.ToInt64 throws FormatException if DiamondValue is not numeric.
	/// </summary>
	public void onProceedButtonClick()
	{
		if(MainApp.m_mainApp!=null)
		{
			if(TeenPattiViewController.getInstance()!=null)
			{
				TeenPattiViewController teenPattiViewController = TeenPattiViewController.getInstance();
				TeenPattiGameUi gameUi = teenPattiViewController.gameUi;
				TeenPattiPlayer myPlayer = gameUi.getTeenPattiTable().getMyPlayer();
				if(myPlayer!=null)
				{
					if(myPlayer.getTotalDiamonds() >= System.Convert.ToInt64(DiamondValue)){
						openConvertNowPanel ();
					}else{
						openBuyDiamondDialog(myPlayer.getTotalDiamonds());
					}
				}else{
					openCurrentUserPanel();
				}
			}else{
				openCurrentUserPanel();
			}
		}
	}
	
	private void openCurrentUserPanel()
	{
		if(MainApp.m_mainApp.CurrentUser.Diamond >= System.Convert.ToInt64(DiamondValue))
		{
			openConvertNowPanel();
		}else{
			openBuyDiamondDialog(MainApp.m_mainApp.CurrentUser.Diamond);
		}
	}
	private void openConvertNowPanel()
	{
		convertNowPanel.SetActive(true);
		// ConvertNow.value is an int, so DiamondValue must fit in Int32 here even though the
		// balance check used Int64.
		convertNowPanel.GetComponent<ConvertNow>().value = System.Convert.ToInt32(DiamondValue);
		convertNowPanel.GetComponent<ConvertNow>().diamondText.text = string.Format("{0}", DiamondValue.FormatNumberWithoutCurrency()) + " DIAMONDS";
		convertNowPanel.GetComponent<ConvertNow>().chipsText.text = string.Format("{0}", ChipsValue.FormatNumber()) + " CHIPS";
		
	}
	
	/// <summary>
	/// The message quotes Diamond.text, the formatted label, rather than DiamondValue. The dialog
	/// comes from the scene's dialog manager during a game and from MainActivity otherwise; in both
	/// cases the store UI is closed afterwards.
	/// </summary>
	private void openBuyDiamondDialog(long diamond)
	{
		string str = "You have a total of " + string.Format("{0}",(diamond).FormatNumberWithoutCurrency()) + " diamonds." 
			+ "You need to purchase more diamonds to convert " + Diamond.text + " diamond to chips.";
		if(TeenPattiViewController.getInstance()!=null)
		{
			BuyDiamondsDialogue buyDialogue = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>().buyDiamondDialogue.GetComponent<BuyDiamondsDialogue>() ;
			buyDialogue.showDialogue(str);
		}else{
			GameObject mainPanel = MainApplication.mApp.mainPanel;
			MainActivity mainAct = mainPanel.GetComponent<MainActivity>();
			mainAct.ActivateBuyDiamondDialog(str);
		}
		store = MainApplication.mApp.storePanel.GetComponent<OpenIABTest>().storeHolder.GetComponent<StoreUI>();
		store.onCloseButtonClicked ();
		
	}
	#endregion

}
