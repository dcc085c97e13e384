/*
 * Sets up the lobby scene. Awake starts the analytics session and updates launch markers in
 * PlayerPrefs. Start makes sure a tagged game controller exists, caps the frame rate, hands the
 * scene's panels and dialogs to its MainApplication and starts it. It then picks which panel to
 * show from a value stored in PlayerPrefs, shows any pending alert stored there, and finally hides
 * the scene loading dialog.
 */
using UnityEngine;
using TeenPatti.Data;
using TeenPatti.NetworkInterface;
using TeenPatti.UiScripts;
using Analytics;
using TeenPatti.Utils;
using System.IO;
using Constants = TeenPatti.Utils.Const;
using TeenPatti.Helpers;

namespace TeenPatti.UiScripts.GameScreens
{
    /// <summary>
    /// This class will initialize the game controller object for the lifetime of the application.
    /// </summary>
    public class GameInitializer : MonoBehaviour
    {
        public GameObject gameControllerPrefeb;
        public GameObject mainPanel;
        public GameObject loginPanel;
        public GameObject settingsPanel;
        public GameObject casinoPanel;
        public GameObject soundSettingsPanel;
        public GameObject createPrivateTablePanel;
        public GameObject dialogMsg;
        public GameObject dialogRejoin;
        public GameObject storePanel;
        public GameObject mainPanelDynamicUI;        
        public GameObject goWebView;
        public GameObject loadingPanel;
        public GameObject dialogJoinTournament;
        public GameObject dialogJoin6PattiTournament;
        public GameObject dialogVariationTable;
        public GameObject alertDialogue;
        public GameObject leaderboardPanel;
        public GameObject chatPanel;
        public GameObject transparentBG;
        public GameObject dialogVipFeature;
        public GameObject betting;
        public GameObject CrossPromoAndMoneyUpdate;
        public GameObject dailyBonusPanel;
        public GameObject BlockTouchWP8;
        public GameObject friendList;
        
        private void Awake()
        {
            // Starting the session in Awake means it is open before any Start in the scene runs.
            FlurryHelper.StartSession("YOUR_FLURRY_API_KEY_ANDROID", "YOUR_FLURRY_API_KEY_WINDOWSPHONE", "YOUR_FLURRY_API_KEY_IOS");
            
            // The first_login_key entry is written only when absent, so isFirstLogin is set to
            // "true" only while that key is missing from PlayerPrefs.
            if (!PlayerPrefs.HasKey("first_login_key"))
            {
                PlayerPrefs.SetString("first_login_key", "true");
                AppData.isFirstLogin = "true";
            }
            // Counts launches. A missing key starts the count at 1; otherwise it increments, so 4
            // becomes 5.
            if (PlayerPrefs.HasKey("num_launches"))
            {
                PlayerPrefs.SetInt("num_launches", PlayerPrefs.GetInt("num_launches") + 1);
            }
            else
            {
                PlayerPrefs.SetInt("num_launches", 1);
            }
        }

        // Use this for initialization
        void Start()
        {
            // A controller is created only when none is found by tag, so an existing one is
            // reused. The lookup below relies on the created object carrying that tag.
            if (GameObject.FindGameObjectWithTag(Const.TAG_GAME_CONTROLLER) == null)
            {
                GameObject gameController = Instantiate(gameControllerPrefeb) as GameObject;
                gameController.name = "GameController";
            }

            QualitySettings.vSyncCount = 0; 									// set the vsyncCount to 0 so that using  targetFrameRate is legal
            Application.targetFrameRate = 30; // set target frame rate to 30 fps
            
            // All references are assigned before onStart so that MainApplication has them during
            // its start-up.
            MainApplication mainApp = GameObject.FindGameObjectWithTag(Const.TAG_GAME_CONTROLLER).GetComponent<MainApplication>();
            mainApp.mainPanel = mainPanel;
            mainApp.loginPanel = loginPanel;
            mainApp.createPrivateTablePanel = createPrivateTablePanel;
            mainApp.dialogMsg = dialogMsg;
            mainApp.dialogRejoin = dialogRejoin;
            mainApp.settingsPanel = settingsPanel;
            mainApp.casinoPanel = casinoPanel;
            mainApp.soundSettingsPanel = soundSettingsPanel;
            mainApp.storePanel = storePanel;
            mainApp.mainPanelDynamicUI = mainPanelDynamicUI;           
            mainApp.goWebview = goWebView;
            mainApp.loadingPanel = loadingPanel;
            mainApp.dialogJoinTournament = dialogJoinTournament;
            mainApp.dialogJoin6PattiTournament = dialogJoin6PattiTournament;
            mainApp.dialogVariationTable = dialogVariationTable;
            mainApp.alertDialogue = alertDialogue;
            mainApp.leaderboardPanel = leaderboardPanel;
            mainApp.transparentBG = transparentBG;
            mainApp.chatPanel = chatPanel;
            mainApp.dialogVipFeature = dialogVipFeature;
            mainApp.CrossPromoAndMoneyUpdate = CrossPromoAndMoneyUpdate;
            mainApp.dailyBonusPanel = dailyBonusPanel;
            mainApp.BlockTouchWP8 = BlockTouchWP8;
            mainApp.betting = betting;
            mainApp.onStart();

            // Deletes the old avatar folder, and everything inside it, when it exists.
            if (Directory.Exists(AppData.OLD_AVATAR_DIRECTORY))
            {
                Directory.Delete(AppData.OLD_AVATAR_DIRECTORY, true);
            }

            // check and load appropriate panel
            int panelType = PlayerPrefs.GetInt(Constants.LOAD_PANEL);
            // GetInt returns 0 when the key is missing. A value matching none of these branches
            // leaves the panels as the scene set them.
            if (Constants.PANEL_GUEST == panelType)
            {
                // nothing to do now
            }
            else if (Constants.PANEL_LOGIN == panelType)
            {
                mainPanel.SetActive(false);
                loginPanel.SetActive(true);
            }
            else if (Constants.PANEL_MAIN == panelType)
            {
                // Panels are switched and promos shown only when a main panel reference is set.
                if (mainPanel != null)
                {
                    mainPanel.SetActive(true);
                    loginPanel.SetActive(false);
                    //! Remove the PlayerPref key after using it once. Its for multiple launches , dont remove this.
                    PlayerPrefs.SetInt(Constants.LOAD_PANEL, Constants.PANEL_NONE);
                    mainApp.showPromos();
                }
            }
            else if (panelType == Constants.PANEL_LOADING)
            {
                // MainApplication shows its loading panel.
                mainApp.showLoadingPanel();
            }

            // At most one alert is shown per start, and the other-device sign-in message takes
            // precedence over the stored KILL_TABLE_MSG text. Each key is deleted once shown, so
            // its alert appears only once.
            if (PlayerPrefs.HasKey(Constants.PANEL_DIFFERENT_SIGNIN_KEY))
            {
                alertDialogue.GetComponent<AlertDialog>().showDialogue("THE SESSION HAS BEEN ENDED SINCE YOU HAVE LOGGED IN FROM ANOTHER DEVICE USING THIS ACCOUNT");
                PlayerPrefs.DeleteKey(Constants.PANEL_DIFFERENT_SIGNIN_KEY);
            }
            else if(PlayerPrefs.HasKey(Constants.KILL_TABLE_MSG))
            {
                alertDialogue.GetComponent<AlertDialog>().showDialogue(PlayerPrefs.GetString(Constants.KILL_TABLE_MSG));
                PlayerPrefs.DeleteKey(Constants.KILL_TABLE_MSG);
            }
            // Hides the scene loading dialog, which other screens show while a table is being
            // joined.
            Util.HideSceneLoadingDialog();
        }
    }

}
