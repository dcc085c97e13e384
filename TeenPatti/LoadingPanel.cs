/*
 * Loading overlay that shows status text over a spinning-chips graphic while the XMPP session
 * comes up, then sends the player to a table scene or the main panel. OnEnable picks the first
 * message from network availability and the current jabber state, then subscribes to events on the
 * network singleton and its app delegate. OnDisable unsubscribes them. A table jid returned by the
 * active-table lookup is stored in jidForRejoin and rejoined at once. A null jid shows the main
 * panel and replays any stored deep link. Button handlers cover public and private tables,
 * settings, the store and the rejoin dialog.
 */
using UnityEngine;
using System;
using libjingleCSharp.Source.XMPP;
using TeenPatti;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using TeenPatti.Utils;

public class LoadingPanel : MonoBehaviour
{
   
    /// <summary>
    /// Object whose UILabel shows the status text; setInfo and HideInfo toggle it together with
    /// goTextBg.
    /// </summary>
    public GameObject goTextInfo;
    public GameObject goTextBg;
    /// <summary>
    /// Only enableAll and disableAll toggle the chips objects, so setInfo and HideInfo leave the
    /// spinner as it is.
    /// </summary>
    public GameObject goChipsBg;
    public GameObject goRotatingChips;
    
    /// <summary>
    /// Set in Start from the object tagged as game controller; panel changes, dialogs and the scene
    /// switch all go through it.
    /// </summary>
    MainApplication mainApplication;

    /// <summary>
    /// Table jid from the last active-table lookup that returned one, reused by the rejoin buttons;
    /// null until such a lookup arrives.
    /// </summary>
    Jid jidForRejoin;

    /// <summary>
    /// Shows the label and its background before writing, so a call after HideInfo makes the
    /// message visible again.
    /// </summary>
    public void setInfo(string info)
    {
        goTextInfo.SetActive(true);
        goTextBg.SetActive(true);
        goTextInfo.GetComponent<UILabel>().text = info;
    }

    void HideInfo()
    {
        goTextInfo.SetActive(false);
        goTextBg.SetActive(false);
    }

    void enableAll()
    {
        goTextInfo.SetActive(true);
        goTextBg.SetActive(true);
        goChipsBg.SetActive(true);
        goRotatingChips.SetActive(true);
    }

    void disableAll()
    {

        goTextInfo.SetActive(false);
        goTextBg.SetActive(false);
        goChipsBg.SetActive(false);
        goRotatingChips.SetActive(false);
    }


    void Start()
    {
        // Needs an object with the game-controller tag in the scene, since GetComponent is called
        // straight on the find result.
        mainApplication = GameObject.FindGameObjectWithTag(Const.TAG_GAME_CONTROLLER).GetComponent<MainApplication>();

        // Creates the audio manager once: the name check finds an instance kept from an earlier
        // scene by DontDestroyOnLoad, and the rename matters because Instantiate names clones with
        // a "(Clone)" suffix.
        if (GameObject.Find("AudioManager") == null)
        {
            UnityEngine.Object AudioPrefab = Resources.Load("AudioManager");
            GameObject AudioObject = GameObject.Instantiate(AudioPrefab) as GameObject;
            AudioObject.name = "AudioManager";
            DontDestroyOnLoad(AudioObject);
        }
    }

    void Update()
    {

        // On Android the back key arrives as Escape, so back quits the app from this panel.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();

        }
    }

    void OnEnable()
    {
        // With no network the jabber state is not queried; only the reconnecting text is shown.
        if (!TeenPatti.Utils.Util.IsNetworkAvailable())
        {
            setInfo("Reconnecting");
           
        }
        else
        {

            // The singleton may not exist yet; then no text is set and subscribeEvents returns
            // without attaching anything.
            if (TeenPatti.NetworkInterface.MainApp.m_mainApp!=null)
            {
                // Mirrors OnJabberStateChange for a state reached before the panel was enabled,
                // except that STATE_OPEN only sets text here and does not call GetActiveTables.
                switch (TeenPatti.NetworkInterface.MainApp.m_mainApp.GetJabberState())
                {
                        
                    case XmppState.STATE_NONE:
                    case XmppState.STATE_CLOSED:
                        setInfo("Connecting");

                        break;
                    case XmppState.STATE_OPEN:
                        setInfo("Searching Previous Table");
                        break;

                    case XmppState.STATE_OPENING:
                        setInfo("Logging in");
                        break; 
                    case XmppState.STATE_START:
                        setInfo("Connecting");
                        break;

                }

            }

        }

        // Subscribing on each enable pairs with unsubscribing on each disable, so show/hide cycles
        // do not stack duplicate handlers.
        subscribeEvents();
    }

    void OnDisable()
    {
        unsubscribeEvents();
    }

    void subscribeEvents()
    {
        if (TeenPatti.NetworkInterface.MainApp.m_mainApp == null)
        {
            return;
        }
  
        // OnShowGameTable belongs to the app delegate, not the singleton, so unsubscribeEvents
        // must unhook it there too.
        TeenPatti.NetworkInterface.MainApp.m_mainApp.getAppDelegate().OnShowGameTable += OnShowGameTable;
        TeenPatti.NetworkInterface.MainApp.m_mainApp.OnJabberStateChange += OnJabberStateChange;
        TeenPatti.NetworkInterface.MainApp.m_mainApp.OnRejoinTableSuccess += OnRejoinTableSuccess;
        TeenPatti.NetworkInterface.MainApp.m_mainApp.OnRejoinTableError += OnRejoinTableError;
        TeenPatti.NetworkInterface.MainApp.m_mainApp.OnActiveTableRetrieveSuccess += OnActiveTableRetrieveSuccess;
        TeenPatti.NetworkInterface.MainApp.m_mainApp.OnActiveTableRetrieveError += OnActiveTableRetrieveError;
        TeenPatti.NetworkInterface.MainApp.m_mainApp.OnInMaintainanceMode += OnInMaintainanceMode;
    }

    void unsubscribeEvents()
    {
        if (TeenPatti.NetworkInterface.MainApp.m_mainApp == null)
        {
            return;
        }
        TeenPatti.NetworkInterface.MainApp.m_mainApp.OnJabberStateChange -= OnJabberStateChange;
        TeenPatti.NetworkInterface.MainApp.m_mainApp.OnRejoinTableSuccess -= OnRejoinTableSuccess;
        TeenPatti.NetworkInterface.MainApp.m_mainApp.OnRejoinTableError -= OnRejoinTableError;
        TeenPatti.NetworkInterface.MainApp.m_mainApp.OnActiveTableRetrieveSuccess -= OnActiveTableRetrieveSuccess;
        TeenPatti.NetworkInterface.MainApp.m_mainApp.OnActiveTableRetrieveError -= OnActiveTableRetrieveError;
        TeenPatti.NetworkInterface.MainApp.m_mainApp.OnInMaintainanceMode -= OnInMaintainanceMode;
        TeenPatti.NetworkInterface.MainApp.m_mainApp.getAppDelegate().OnShowGameTable -= OnShowGameTable;
    }


    void OnInMaintainanceMode(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// The game controller is marked DontDestroyOnLoad before LoadLevel(1) so it survives the
    /// switch to scene index 1, and hideLoadingPanel then runs on that kept controller.
    /// </summary>
    void OnShowGameTable(object sender, EventArgs e)
    {
        HideDialog();
        Util.ShowSceneLoadingDialog("Joining Table..");
        DontDestroyOnLoad(GameObject.FindGameObjectWithTag(Const.TAG_GAME_CONTROLLER));
        Resources.UnloadUnusedAssets();
        Application.LoadLevel(1);
        mainApplication.hideLoadingPanel();

    }

    /// <summary>
    /// STATE_OPEN means the session is up, so it moves to the previous-table search; the other
    /// listed states only change the text, and unlisted states leave it unchanged.
    /// </summary>
    void OnJabberStateChange(object sender,GenericEventArgs1< XmppState> e)
    {
        switch (e.data_)
        {
            case XmppState.STATE_NONE:
            case XmppState.STATE_CLOSED:
                setInfo("Connecting");
                break;
            case XmppState.STATE_START:
                setInfo("Connecting");
                break;
            case XmppState.STATE_OPENING:
                setInfo("Logging in");
                break;
            case XmppState.STATE_OPEN:
                GetActiveTables();

                break;
        }   
       
    }

    /// <summary>
    /// A non-null jid means a table is still held: it is kept for the rejoin buttons, rejoined at
    /// once with true, and the deep link is cleared so it is not acted on later. A null jid shows
    /// the main panel and passes any non-empty deep link to DeepLinkAction.
    /// </summary>
    void OnActiveTableRetrieveSuccess(object sender, GenericEventArgs1<Jid> e)
    {
        HideInfo();
       Jid activeTableJid=e.data_;
       
            if (activeTableJid != null)
            {
                 jidForRejoin = activeTableJid;
                TeenPatti.NetworkInterface.MainApp.m_mainApp.RejoinTable(jidForRejoin, true);
                setInfo("Rejoining Table");
                Debug.LogError("Before Setting Null to Deeplink"+TeenPatti.Helpers.AppSettings.Instance.DeepLink);
                TeenPatti.Helpers.AppSettings.Instance.DeepLink = string.Empty;
                Debug.LogError("After Setting Null to Deeplink"+TeenPatti.Helpers.AppSettings.Instance.DeepLink);

            }
            else
            {
                mainApplication.showMainPanel();
                Debug.LogError("DeepAction is being Called for" + TeenPatti.Helpers.AppSettings.Instance.DeepLink);
                if (!string.IsNullOrEmpty(TeenPatti.Helpers.AppSettings.Instance.DeepLink)) {
                    bool isSuccess =false;
                        isSuccess= TeenPatti.NetworkInterface.MainApp.m_mainApp.DeepLinkAction(TeenPatti.Helpers.AppSettings.Instance.DeepLink);
                 
                        }
            }   
    }

    /// <summary>
    /// Only hides the text; no panel change follows, so the loading panel stays up.
    /// </summary>
    void OnActiveTableRetrieveError(object sender, GenericEventArgs1<string> e)
    {
        HideInfo();
    }

    void OnRejoinTableSuccess(object sender, GenericEventArgs2<Jid, bool> e)
    {

    }
    /// <summary>
    /// A failed rejoin falls back to the main panel, as when no active table is found.
    /// </summary>
    void OnRejoinTableError(object sender, GenericEventArgs1<string> e)
    {
        HideInfo();
        mainApplication.showMainPanel();
    }
    



    /// <summary>
    /// Sets the searching text; lookup results are handled by OnActiveTableRetrieveSuccess and
    /// OnActiveTableRetrieveError.
    /// </summary>
    protected void GetActiveTables()
    {
        setInfo("Searching previous tables");
        
    }



    /// <summary>
    /// When logged in, an empty table id goes to joinPublicTable.
    /// </summary>
    public void OnClickJoinPublicTable()
    {
        if (IsOffline())
        {
            showOfflineError();
            return;
        }

        joinPublicTable(string.Empty);
    }


    /// <summary>
    /// Sends the join request, then shows the joining text over the panel.
    /// </summary>
    public void joinPublicTable(string tableId)
    {
        TeenPatti.NetworkInterface.MainApp.m_mainApp.joinTable(tableId, null);
 
        setInfo("Joining table");
    }




    /// <summary>
    /// Counts any state other than logged in as offline, whatever the network state.
    /// </summary>
    protected bool IsOffline()
    {
        return !TeenPatti.NetworkInterface.MainApp.m_mainApp.IsLoggedIn();
    }

    protected void showOfflineError()
    {
    }

    //*****DIALOG
    void ShowDialog(string message)
    {
        mainApplication.showMsgDialog(message);
    }

    void HideDialog()
    {
        mainApplication.hideMsgDialog();
    }

    void ShowRejoinTableDialog(Jid tableId)
    {
	disableAll();
        mainApplication.showRejoinTableDialog();
    }

    /// <summary>
    /// Re-enables the overlay hidden by disableAll, rejoins jidForRejoin with true and closes the
    /// dialog.
    /// </summary>
    public void OnRejoinYesBtnClick()
    {   enableAll();
        setInfo("Rejoining table");
        TeenPatti.NetworkInterface.MainApp.m_mainApp.RejoinTable(jidForRejoin,true);
        mainApplication.hideRejoinTableDialog();

    }

    /// <summary>
    /// Sends false for the same jid, then closes the dialog and returns to the main panel.
    /// </summary>
    public void OnRejoinNoBtnClick()
    {
	enableAll();
        TeenPatti.NetworkInterface.MainApp.m_mainApp.RejoinTable(jidForRejoin, false);
        mainApplication.hideRejoinTableDialog();
        mainApplication.showMainPanel();
    }

    /// <summary>
    /// Private tables need a logged-in, non-guest user and a non-empty level list from the app
    /// delegate; with no levels the click does nothing.
    /// </summary>
    public void OnPrivateTableBtnClick()
    {
        if (IsOffline())
        {
            showOfflineError();
        }
        else if (TeenPatti.NetworkInterface.MainApp.m_mainApp.isGuestLoggedIn())
        {
            showErrorCreationTableOnGuest();
        }
        else
        {
            if (TeenPatti.NetworkInterface.MainApp.m_mainApp.getAppDelegate().getLevels() != null &&  TeenPatti.NetworkInterface.MainApp.m_mainApp.getAppDelegate().getLevels().Count > 0)
            {
                mainApplication.showCreatePvtTable();
            }
        }

    }

    public void Rate()
    {

    }

    public void GetChips()
    {

    }

    public void LeaderBoard()
    {

    }


    /// <summary>
    /// Goes through the static MainApplication.mApp, not the instance found in Start.
    /// </summary>
    public void onClickSettingsBtn()
    {
	 MainApplication.mApp.showSettigsPanel();
    }


    public void onStoreButtonClicked(){
		MainApplication.mApp.showStore(null,true);
	}


    void showErrorCreationTableOnGuest()
    {

    }
}
