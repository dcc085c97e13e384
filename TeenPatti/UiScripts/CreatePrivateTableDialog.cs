/*
 * Runs the dialog for creating a private table, whose slider moves through the app's level list
 * and shows that level's boot, blinds, pot limit and max bet. Opening the dialog subscribes to the
 * create result events, clears the variation flag and rebuilds the slider and button state.
 * Closing it unsubscribes them. The create button sends a table request built from the chosen
 * level, and only the error event hides the loading dialog it shows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TeenPatti.Utils;
using TeenPatti.Structs;
using TeenPatti.NetworkInterface;
using Analytics;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using TeenPatti.Helpers;

namespace TeenPatti.UiScripts
{
	public class CreatePrivateTableDialog : MonoBehaviour
	{

		private List<TeenPattiLevelStruct> levels;
		public GameObject lblTitle;
		public GameObject minBootText;
		public GameObject maxBootText;
		public GameObject bootAmount;
		public GameObject noOfBlinds;
		public GameObject potLimit;
		public GameObject maxBet;
		public GameObject bootBar;
		public GameObject myChipsVal;
		public GameObject createButton;
	    private int bootProgress;
		private MainApplication mainApplication;
        public bool isVariationTable = false;
        public GameObject goCheckBox;
	    private int maxLevelPlayable;

	    private readonly Color textColorBtnFaded = new Color(104f/ 255, 104f/ 255, 104f/ 255);

		
		void SetUp ()
		{
			levels = MainApp.m_mainApp.getAppDelegate ().getLevels ();

			mainApplication = GameObject.FindGameObjectWithTag (Const.TAG_GAME_CONTROLLER).GetComponent<MainApplication> ();
			myChipsVal.GetComponent<UILabel> ().text = MainApp.m_mainApp.getAppDelegate ().getChipsInFormat (MainApp.m_mainApp.CurrentUser.Money);

            // Counts the levels the user may join and has more chips than half the pot limit for.
            // For example, a pot limit of "1000" needs more than 500 chips.
            maxLevelPlayable = 0;
			
			foreach (var s in levels) 
			{
				long potLimit  = long.Parse(s.m_potlimit)/2;
				if(s.usercanjoin == "true" && MainApp.m_mainApp.CurrentUser.Money > potLimit)
				    ++maxLevelPlayable;
			}

		    bootBar.GetComponent<UISlider>().value = 0;
		    minBootText.GetComponent<UILabel>().text =
		        MainApp.m_mainApp.getAppDelegate().getChipsInFormat(long.Parse(levels[0].m_bootVal));
		    maxBootText.GetComponent<UILabel>().text =
		        MainApp.m_mainApp.getAppDelegate().getChipsInFormat(long.Parse(levels[levels.Count - 1].m_bootVal));

            // One slider step per level, so each slider position maps to exactly one level.
            bootBar.GetComponent<UISlider>().numberOfSteps = levels.Count;

            // With no affordable level the button starts disabled, its collider turned off and an
            // inactive sprite set, so it cannot be tapped at all.
            if (maxLevelPlayable == 0)
            {
                createButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
                createButton.GetComponent<BoxCollider>().enabled = false;
                createButton.GetComponent<UISprite>().spriteName = "get-chips-inactive";

            } else
            {
            	createButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
            	createButton.GetComponent<BoxCollider>().enabled = true;
            	createButton.GetComponent<UISprite>().spriteName = "CreateTableBtn";
            }	
		}

		void OnEnable()
		{
			bootBar.GetComponent<UISprite> ().autoResizeBoxCollider = false;
			bootBar.GetComponent<BoxCollider> ().size = new Vector3 (750,100,1);

			MainApp.m_mainApp.OnCreateTableSuccess += OnCreateTableSuccess;
			MainApp.m_mainApp.OnCreateTableError += OnCreateTableError;

            isVariationTable = false;

            // SetUp runs here, before Start, so levels and mainApplication are already set when
            // Start checks them.
            SetUp ();
		}

		void OnDisable ()
		{
			MainApp.m_mainApp.OnCreateTableSuccess -= OnCreateTableSuccess;
			MainApp.m_mainApp.OnCreateTableError -= OnCreateTableError;
		}
		/// <summary>
		/// Falls back to the main panel when there is no current user or no level to offer.
		/// </summary>
		void Start ()
		{
			if (MainApp.m_mainApp.CurrentUser == null || levels == null || levels.Count < 1)
			{
				mainApplication.showMainPanel();
			}
		}

		private void setTextOnLevel(GameObject go, string txt) {
			go.GetComponent<UILabel> ().text = txt;				
		}
		
		public void OnSeekBarChange ()
		{
			UISlider uiSlider = bootBar.GetComponent<UISlider> ();
			// Maps the 0..1 slider value to a level index. With 5 levels a value of 0.5 gives
			// index 2, and a value of 1 gives the last index, 4.
			bootProgress = (int) (uiSlider.value * (levels.Count-1));
			setTextOnLevel(bootAmount, MainApp.m_mainApp.getAppDelegate ().getChipsInFormat (long.Parse(levels[bootProgress].m_bootVal)));
			setTextOnLevel(noOfBlinds, levels[bootProgress].m_numBlinds.PadLeft(2, '0'));
			setTextOnLevel(potLimit, MainApp.m_mainApp.getAppDelegate().getChipsInFormat(long.Parse(levels[bootProgress].m_potlimit)));
			setTextOnLevel(maxBet, MainApp.m_mainApp.getAppDelegate().getChipsInFormat(long.Parse(levels[bootProgress].m_maxBet)));

            // The playable count is compared as an index bound, so only the first maxLevelPlayable
            // positions of the list enable the button.
            if (bootProgress >= maxLevelPlayable)
		    {
		        createButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
		        createButton.GetComponent<BoxCollider>().enabled = false;
                createButton.GetComponent<UISprite>().spriteName = "get-chips-inactive";

            }
            else
		    {
		        createButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
		        createButton.GetComponent<BoxCollider>().enabled = true;
                createButton.GetComponent<UISprite>().spriteName = "CreateTableBtn";
		    }

            // Re-applies the checkbox sprite so it matches the flag after the slider moves.
            setCheckBoxState(isVariationTable);
		}

		public void OnCreateTableBtnClick ()
		{
            AudioManager.INSTANCE.playBtnTapAudio();
			
			if (MainApp.m_mainApp.IsLoggedIn() ) {
				
				TableData tableData = new TableData();
				// bootProgress keeps its last value set by OnSeekBarChange, and is 0 if the slider
				// has not moved since the dialog was created.
				tableData.bootValue_ = levels[bootProgress].m_bootVal;
				tableData.maxPlayers_ = "5";
				tableData.playerMoney_ = MainApp.m_mainApp.CurrentUser.Money+string.Empty;
				tableData.noLimitTable_ = false;
				tableData.fast_ = false;
			    tableData.isVariationTable_ = isVariationTable;
				
				createTable(tableData);		
				// The loading dialog stays up until the error handler hides it or the table scene
				// takes over.
				Util.ShowSceneLoadingDialog("Joining Table..");
				
				Dictionary<string,string> args = FlurryParameters.getMainPanelParams();
				args.Add("Boot_value",tableData.bootValue_.ToString());

				FlurryHelper.LogEvent("Create_private_table_clicked",args);
				AppsFlyerEventLogger.AddGameModeEvent (AppsFlyerEventLogger.PRIV_TABLE_PLAYED);
				          				          				
			} else {
				// A user who is not logged in only gets the panel closed, and no request is sent.
				mainApplication.createPrivateTablePanel.SetActive(false);
			}
		}

		private void createTable (TableData tableData)
		{
			Dictionary<string,string> updatedKeywords=new Dictionary<string,string>();
			updatedKeywords.Add("User",MainApp.m_mainApp.CurrentUser.FriendName);
			MainApp.m_mainApp.CreateTeenPattiTable(tableData);			
		}

		public void OnBuyChipsPressed()
		{
            AudioManager.INSTANCE.playBtnTapAudio();
            // Closing first deactivates this object, which runs OnDisable and unsubscribes before
            // the store opens.
            OnCloseButtonPressed();
            MainApplication.mApp.showStore(null, true);
		}

		/*
		 * UI RELATED
		 * */
		public void OnCloseButtonPressed(){
            AudioManager.INSTANCE.playBtnTapAudio();
            this.gameObject.SetActive(false);
		}

		private void OnCreateTableSuccess(object sender, GenericEventArgs1<TableData> e)
		{
			
		}

		/// <summary>
		/// Hides the loading dialog shown by OnCreateTableBtnClick, so the user can try again.
		/// </summary>
		private void OnCreateTableError( object sender,GenericEventArgs2<string, bool> e){
            FlurryHelper.LogError("create_private_table_error", "Error in creating private table");
			Util.HideSceneLoadingDialog();
		}

        public void onVariationCheckClick()
        {
            isVariationTable = !isVariationTable;
            setCheckBoxState(isVariationTable);
        }

        private void setCheckBoxState(bool isChecked)
        {
            // The state is shown by swapping the button's normal sprite name, not by a separate
            // toggle component.
            goCheckBox.GetComponent<UIButton>().normalSprite = (isChecked) ? "Checked" : "Unchecked";
        }

    }
}
