/*
 * Login screen offering Facebook and guest sign-in. On enable it resets the login guard, starts
 * the intro animation, reads the previous server and port with fallbacks, and wires both buttons
 * to onClick. On disable it unwires them and hides the art so the intro can replay. The Facebook
 * path checks the network, opens the Facebook login if no session exists, stores the token and
 * user id, then hands off to MainApplication.checkLogin. The guest path waits for the storage
 * permission, then either opens the guest dialog or stores a device-based guest id and shows the
 * guest panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using TeenPatti.NetworkInterface;
using TeenPatti;
using TeenPatti.Utils;
using TeenPatti.Helpers;
using DeviceHelperLibrary;

/// <summary>
///  User before connecting to any server must login, so get the user authenticated
/// Support for Login via FB for third party user.
/// Support for Non registered user Guest Login. 
/// </summary>


public class LoginActivity : MonoBehaviour
{	public GameObject facebookButton;
    public GameObject guestButton;
	public GameObject goGuestLoginDialog;
	public GameObject goTitle;

	/// <summary>
	/// Guard against starting a second login: true on enable and after a failed or cancelled
	/// Facebook attempt, cleared when a Facebook or guest login starts.
	/// </summary>
	bool enableLoginButtons;

	/// <summary>
	/// Filled in OnEnable from the previous session's settings, with fallbacks when none are
	/// stored.
	/// </summary>
	string server;
	string port;

    void Start()
    {
	//Permission Request for Android M Device 
        AskForAndroidPermission ();

    }

    void OnEnable()
    {
		enableLoginButtons = true;
        StartCoroutine(playInitAnim());

		server = AppSettings.Instance.PreviousServer;

		// Read as a string first, then replaced with 5222, the standard XMPP client port, when the
		// stored value is below 1 (e.g. 0).
		port = AppSettings.Instance.PreviousPort.ToString();

		if(string.IsNullOrEmpty(server)){
			server = "game.server.example" ;
		}

		if(AppSettings.Instance.PreviousPort < 1){
			port = "5222";
		}

		// Added on each enable and removed in OnDisable, so each click reaches onClick once.
		UIEventListener.Get(facebookButton).onClick += onClick;
		UIEventListener.Get(guestButton).onClick += onClick;

    }


    /// <summary>
    //  Ask for android permission required by the app.
    /// </summary>
    void AskForAndroidPermission()
    {
        // The callback is attached before GrantPermission so an immediate reply is still caught;
        // PermissionRequestCallback detaches itself after the first reply.
        MonoSingleton<MelvizoAndroidPermission>.Instance.PermissionRequestCallback += PermissionRequestCallback;
        MonoSingleton<MelvizoAndroidPermission>.Instance.GrantPermission(MelvizoAndroidPermission.MelvizoAndroidPermissionEnum.ACCESS_FINE_LOCATION);
    }

    /// <summary>
    /// Callback of permission request
    /// </summary>
    /// <param name="isGranted">If set to <c>true</c> is granted.</param>
    void PermissionRequestCallback(bool isGranted)
    {
        if (isGranted)
        {
        }
        MonoSingleton<MelvizoAndroidPermission>.Instance.PermissionRequestCallback -= PermissionRequestCallback;
    }

	//Functipon to Play Intro animation while the app is being initialized
	IEnumerator playInitAnim(){
		
        //this function is used to scale the logo according to the screen resolution
        float scaleRatio = 720f / gameObject.GetComponent<UIPanel>().height;
        // Fits the title into a 720-unit-tall reference while keeping a 1024:549 ratio: a
        // 2560x1440 panel gives scaleRatio 0.5, widthPanel 1280 and height 549*1280/1024 = 686.25,
        // cast to 686.
        float widthPanel = gameObject.GetComponent<UIPanel>().width * scaleRatio;
        float widthImg = 1024f;
        UISprite goTitleScript = goTitle.GetComponent<UISprite>();
        goTitleScript.width = (int)widthPanel;
        float totalHight = 549 * (widthPanel / widthImg);
        goTitleScript.height = (int)totalHight;
        yield return new WaitForSeconds(0.001f);
		goTitleScript.alpha = 255;
		yield return new WaitForSeconds (0.2f);
		// The waits stagger the intro: the title moves and scales 0.2 s after appearing, the
		// Facebook button follows 0.6 s later and the guest button 0.1 s after that.
		TweenPosition titleTweenPos = goTitle.GetComponent<TweenPosition>();
		titleTweenPos.ResetToBeginning();
		titleTweenPos.PlayForward();
		TweenScale titleTweenScale = goTitle.GetComponent<TweenScale>();
		titleTweenScale.from = new Vector3(1,1,1);
        // Shrinks the title so its height ends near 400 units: with totalHight 686.25 the factor
        // is about 0.583.
        float scaleFactor = 400f / totalHight;
        titleTweenScale.to = new Vector3(scaleFactor, scaleFactor, scaleFactor);
		titleTweenScale.PlayForward();
		yield return new WaitForSeconds(0.6f);
		TweenPosition fbTweenPos = facebookButton.GetComponent<TweenPosition>();
		fbTweenPos.ResetToBeginning();
		fbTweenPos.PlayForward();
		TweenAlpha fbTweenAlpha = facebookButton.GetComponent<TweenAlpha>();
		fbTweenAlpha.ResetToBeginning();
		fbTweenAlpha.PlayForward();
		yield return new WaitForSeconds(0.1f);
		TweenPosition guestTweenPos = guestButton.GetComponent<TweenPosition>();
		guestTweenPos.ResetToBeginning();
		guestTweenPos.PlayForward();
		TweenAlpha guestTweenAlpha = guestButton.GetComponent<TweenAlpha>();
		guestTweenAlpha.ResetToBeginning();
		guestTweenAlpha.PlayForward();
	}

	/// <summary>
	/// Hides the buttons and title and recentres it, so the next OnEnable replays the intro from a
	/// hidden state.
	/// </summary>
	void OnDisable()
	{
		UIEventListener.Get(facebookButton).onClick -= onClick;
		UIEventListener.Get(guestButton).onClick -= onClick;


		guestButton.GetComponent<UISprite> ().alpha = 0;

		facebookButton.GetComponent<UISprite> ().alpha = 0;

		goTitle.GetComponent<UISprite> ().alpha = 0;
		goTitle.transform.localPosition = Vector3.zero;
	}

	void SetServer(){

	}

	public void ShowNetworkNotAvailableDialog() {
		MainApplication.mApp.alertDialogue.GetComponent<AlertDialog>().showDialogue("No internet connections are available.");
	}


	/// <summary>
	/// Routes by object name; only objects named exactly FBButton or GuestButton do anything.
	/// </summary>
	void onClick(GameObject go){

		string btnName = go.name;

		if(btnName.Equals("FBButton")){
			LoginViaFBClicked();
		}else if(btnName.Equals("GuestButton")){
			LoginAsGuestClicked();
	}
    }

    /// <summary>
    /// Guest login proceeds only after the storage permission is granted.
    /// </summary>
    public void LoginAsGuestClicked()
    {
        AskForAndroidPermission(MelvizoAndroidPermission.MelvizoAndroidPermissionEnum.WRITE_EXTERNAL_STORAGE);
      
    }


    public void OnPermissionsuccessOnGuest()
    {

        // With no stored guest id the dialog opens and its OK button finishes the login; otherwise
        // the id is rebuilt from the device id, as guest_<deviceId>_android, and the guest panel
        // opens directly.
        if (string.IsNullOrEmpty(AppSettings.Instance.GuestId))
        {
			goGuestLoginDialog.SetActive(true);
	}else{
            enableLoginButtons = false;
            string guestId = string.Format("guest_{0}_android", DeviceHelper.GetDeviceId());
            AppSettings.Instance.GuestId = guestId;

            MainApplication mApp = GameObject.FindGameObjectWithTag(Const.TAG_GAME_CONTROLLER).GetComponent<MainApplication>();
            mApp.showGuestPanel();
        }
        SetServer();
    }

    /// <summary>
    /// Same pattern as the startup request, but the reply goes to
    /// PermissionRequestCallbackGuestLogin.
    /// </summary>
    void AskForAndroidPermission(MelvizoAndroidPermission.MelvizoAndroidPermissionEnum permission)
    {
        MonoSingleton<MelvizoAndroidPermission>.Instance.PermissionRequestCallback += PermissionRequestCallbackGuestLogin;
        MonoSingleton<MelvizoAndroidPermission>.Instance.GrantPermission(permission);
    }

    /// <summary>
    /// Callback of permission request
    /// </summary>
    /// <param name="isGranted">If set to <c>true</c> is granted.</param>
    void PermissionRequestCallbackGuestLogin(bool isGranted)
    {
        if (isGranted)
        {
            OnPermissionsuccessOnGuest();
        }
        // Detaches after any reply, granted or not, so a later permission reply does not start
        // guest login again.
        MonoSingleton<MelvizoAndroidPermission>.Instance.PermissionRequestCallback -= PermissionRequestCallbackGuestLogin;
    }


    public void LoginViaFBClicked() {

        PreLoadedAudioManager.INSTANCE.playMainBtnTapAudio();

        // The network check comes before the guard, so with no network the flag stays as it was.
        if (!Util.IsNetworkAvailable())
        {
            ShowNetworkNotAvailableDialog();
            return;
        }

		if(enableLoginButtons){
			// Cleared before OnInitComplete, but CallFBLogin sets it back to true when the
			// Facebook dialog is needed.
			enableLoginButtons = false;
			OnInitComplete();
            Analytics.FlurryHelper.LogEvent("Facebook_Login_Clicked", FlurryParameters.getLoginFlurryParams());

        }
		SetServer();
    }

	public void OnGuestCloseBtnClick(){	goGuestLoginDialog.SetActive(false); }

	/// <summary>
	/// Builds the id as OnPermissionsuccessOnGuest does; the dialog closes whether or not the guard
	/// allowed a new login.
	/// </summary>
	public void OnGuestOkBtnClick(){
		if(enableLoginButtons){
			enableLoginButtons = false;

			string guestId = string.Format("guest_{0}_android", DeviceHelper.GetDeviceId());

			AppSettings.Instance.GuestId = guestId;

			MainApplication mApp = GameObject.FindGameObjectWithTag(Const.TAG_GAME_CONTROLLER).GetComponent<MainApplication>();
			mApp.showGuestPanel();
		}
		SetServer();
		goGuestLoginDialog.SetActive(false);
    }


    /// <summary>
    /// on completion we will get isLogin state
    /// </summary>
    void OnInitComplete()
    {
        // An existing Facebook session skips the dialog and goes straight to processLogin.
        if (!FB.IsLoggedIn)
        {
            CallFBLogin();
        }else{
            processLogin();
        }
    }

    /// <summary>
    /// Time scale 0 freezes time-based updates while the game is hidden; 1 restores normal speed.
    /// </summary>
    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
			// pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
			// start the game back up - we're getting focus again
            Time.timeScale = 1;
        }
    }


    void CallFBLogin(){
		enableLoginButtons = true;
        List<string> permission = new List<string>();
        permission.Add("public_profile");
        permission.Add("email");
        permission.Add("user_friends");

        // All three read permissions are requested at once; LoginCallback receives the outcome.
        FB.LogInWithReadPermissions(permission, LoginCallback);

    }


    void LoginCallback(ILoginResult result)
    {
	// An error and a closed dialog with no session both only re-enable the buttons; only a
	// logged-in result stores the token and user id and continues.
	if(result.Error != null){
		enableLoginButtons = true;
	} 
	else if (!FB.IsLoggedIn)
	{
		enableLoginButtons = true;
 	}
	else
	{	
		AppSettings.Instance.FacebookAccessToken = result.AccessToken.TokenString;
		AppSettings.Instance.FacebookAccountId = result.AccessToken.UserId;
		processLogin();
	}
    }

    private void processLogin() {
        // Marks the login as Facebook on the network singleton before checkLogin runs on the game
        // controller.
        MainApp.m_mainApp.SetLoggingInAsFacebook();
        MainApplication mApp = GameObject.FindGameObjectWithTag(Const.TAG_GAME_CONTROLLER).GetComponent<MainApplication>();
        mApp.checkLogin();
    }



    /// <summary>
    /// Runs on resume (status false); after the frame ends the panel is marked dirty so NGUI
    /// redraws it.
    /// </summary>
    void OnApplicationPause(bool status)
    {
        if (status == false)
        {
            StartCoroutine(repaintScene());
        }
    }

    IEnumerator repaintScene()
    {
        yield return new WaitForEndOfFrame();
        GetComponent<UIPanel>().SetDirty();
    }
}
