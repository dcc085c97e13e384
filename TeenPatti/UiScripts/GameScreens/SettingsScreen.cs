/*
 * Runs a settings panel that slides in from the right when enabled and slides out when closed.
 * While it is shown, the external settings button is set disabled with its collider off and a
 * close sprite. PlayInitAnim records the resting position, shifts the panel right by the
 * background width and tweens it back. PlayExitAnim tweens it out the same distance and
 * deactivates it, and OnDisable hides the panel and restores the stored position. Each toggle
 * flips a setting and repaints a status sprite found by name. Each link button points a shared web
 * view at a page and shows it.
 */
using System.Collections;
using System.Collections.Generic;
using DeviceHelperLibrary;
using TeenPatti.Helpers;
using UnityEngine;

namespace TeenPatti.UiScripts.GameScreens
{
    /// <summary>
    /// Settings screen.
    /// </summary>
    public class SettingsScreen : MonoBehaviour {

		public GameObject BG;
		public GameObject logoutButton;
		public GameObject accountInfo;
		public GameObject accountID;
		public GameObject goWebview;
		public GameObject settingsButton;
		public GameObject goVersionLabel;
		public GameObject buttonHolder;
		/// <summary>
		/// Captured in PlayInitAnim and written back in OnDisable, so every slide-in starts from
		/// the resting spot. It is Vector3.zero until PlayInitAnim first runs.
		/// </summary>
		private Vector3 origPos = Vector3.zero;

		private void OnEnable(){

			// PlayExitAnim and DoLogout set this button back to Normal and re-enable its collider;
			// nothing here restores its sprite name.
			settingsButton.GetComponent<UIButton> ().SetState (UIButtonColor.State.Disabled, true);
			settingsButton.GetComponent<BoxCollider> ().enabled = false;
			settingsButton.GetComponent<UISprite> ().spriteName = "CloseButton";

			StartCoroutine("PlayInitAnim");
			fixColorProfile ();
			UpdateTableChatActiveStatus ();
			goVersionLabel.GetComponent<UILabel> ().text = "Version: " + DeviceHelper.GetApplicationVersion ();
		}
		private void OnDisable(){
			// Alpha 0 keeps the panel invisible when it is next enabled, until PlayInitAnim has
			// moved it off to the right and sets alpha back to 1.
			gameObject.GetComponent<UIPanel> ().alpha = 0;
			gameObject.transform.localPosition = origPos;
		}
		private void fixColorProfile(){
			ColorUtils.resetDefaultSpriteColor (BG, ColorData.SETTINGS_BG_COLOR);
			// Only direct children of buttonHolder are recolored, each as a button.
			for (int i = 0, len = buttonHolder.transform.childCount; i < len; i++) {
				ColorUtils.resetDefaultButtonColor (buttonHolder.transform.GetChild (i).gameObject, ColorData.SETTINGS_ITEMBG_COLOR);
			}
		}

		// Use this for initialization
		void Start () {
			UpdatePushNotification ();
			UpdateActivityNotificationMessage ();
			UpdateTableChatActiveStatus ();
		}
	
		#region Settings
		/// <summary>
		/// Two frames pass before the account label, collider centre and resting position are set.
		/// </summary>
		IEnumerator PlayInitAnim(){
			yield return new WaitForEndOfFrame ();
			yield return new WaitForEndOfFrame ();
		
			accountID.GetComponent<UILabel>().text = "ACCOUNT ID\n" + NetworkInterface.MainApp.m_mainApp.MyId.Node;
			// The collider centre sits 100 units below the logout button's local y. For example, a
			// button at y = -400 gives a centre y of -500.
			accountInfo.GetComponent<BoxCollider> ().center = new Vector3 (0,logoutButton.transform.localPosition.y-100,0); 
			origPos = gameObject.transform.localPosition;
			// For example, resting x = 0 with a background 600 wide starts the panel at x = 600,
			// and the tween then brings it back to 0 over 0.25 s.
			gameObject.transform.localPosition = new Vector3 (gameObject.transform.localPosition.x + BG.GetComponent<UISprite>().localSize.x, gameObject.transform.localPosition.y, 0);
			gameObject.GetComponent<UIPanel> ().alpha = 1;

			TweenPosition tp = gameObject.AddComponent<TweenPosition> ();
			tp.from = gameObject.transform.localPosition;
			tp.to = origPos;
			tp.duration = 0.25f;
			tp.animationCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
			tp.PlayForward();
			yield return new WaitForSeconds (tp.duration);
			// The temporary tween is destroyed after its duration, so PlayExitAnim's null check
			// finds no TweenPosition and can proceed.
			Destroy (tp);
		}

		public void onClosePressed() {
			StartCoroutine(PlayExitAnim ());
		}

		IEnumerator PlayExitAnim(){
			// While any TweenPosition is present (a slide still running), a close request does
			// nothing after one frame, and the settings button stays disabled.
			if (gameObject.GetComponent<TweenPosition> () != null) {
				yield return null;
			} else {
				settingsButton.GetComponent<UIButton> ().SetState (UIButtonColor.State.Normal, true);
				settingsButton.GetComponent<BoxCollider> ().enabled = true;

				TweenPosition tp = gameObject.AddComponent<TweenPosition> ();
				tp.from = gameObject.transform.localPosition;
				// Mirrors the slide-in: it moves right by the background width from the current
				// position.
				tp.to = new Vector3 (gameObject.transform.localPosition.x + BG.GetComponent<UISprite>().localSize.x, gameObject.transform.localPosition.y, 0);
				tp.duration = 0.25f;
				tp.animationCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
				tp.PlayForward();
				yield return new WaitForSeconds (tp.duration);
				Destroy (tp);

				// Deactivating triggers OnDisable, which zeroes alpha and puts the panel back at
				// origPos.
				gameObject.SetActive (false);
			}
		}

		public void DoLogout() {
			settingsButton.GetComponent<UIButton> ().SetState (UIButtonColor.State.Normal, true);
			settingsButton.GetComponent<BoxCollider> ().enabled = true;
			// A guest session clears the guest credentials; any other session goes through the
			// Facebook logout. Both paths end with DoLogout(true) and the login panel.
			if (NetworkInterface.MainApp.m_mainApp.isGuestLoggedIn ()) {
				Helpers.AppSettings.Instance.clearGuestLoginCredentials ();
				NetworkInterface.MainApp.m_mainApp.DoLogout (true);
				MainApplication.mApp.showLoginPanel ();
			} else {
				logoutFromFB ();
			}
		}
		
		void logoutFromFB(){
			Facebook.Unity.FB.LogOut ();
			AppSettings.Instance.FacebookInviteStatus = false;
			AppSettings.Instance.clearFbLoginCredentials ();
			NetworkInterface.MainApp.m_mainApp.DoLogout (true);
			MainApplication.mApp.showLoginPanel ();
		}

		public void GameTutorial() {
			WebViewManager wvManager = goWebview.GetComponent<WebViewManager> ();
			wvManager.Url = "http://game.example/learn/index.html";
			wvManager.openView (false);
			wvManager.setTitle ("How To Play");
			goWebview.SetActive (true);
		}

		public void SoundOptions(){
			// The slide-out coroutine only starts here, so the sound panel is requested while the
			// settings panel is still moving out.
			StartCoroutine(PlayExitAnim ());
			MainApplication.mApp.showSoundSettigsPanel ();
		}

		public void OnLearnVaiationsClicked() {
			// onClosePressed only starts the exit coroutine, so the variation dialog opens while
			// the slide-out is still running.
			onClosePressed ();
			MainApplication mapp = GameObject.FindGameObjectWithTag (Utils.Const.TAG_GAME_CONTROLLER).GetComponent<MainApplication> ();
			mapp.showVariationDialog (true);
		}

		public void TableChatActive(){
			AppSettings.Instance.isChatON = !AppSettings.Instance.isChatON;
			UpdateTableChatActiveStatus ();
		}
		public void UpdateTableChatActiveStatus(){
			if (AppSettings.Instance.isChatON == true) {
				// GameObject.Find returns only active objects, so this repaint relies on the
				// status sprite being active when it is called from OnEnable, Start or a toggle.
				GameObject.Find ("ChatStatus").GetComponent<UISprite> ().spriteName = "on";
				ColorUtils.resetDefaultSpriteColor (GameObject.Find ("ChatStatus"), ColorData.SETTINGS_ON_BG_COLOR);
			} else {
				GameObject.Find ("ChatStatus").GetComponent<UISprite> ().spriteName = "off";
				ColorUtils.resetDefaultSpriteColor (GameObject.Find ("ChatStatus"), ColorData.SETTINGS_OFF_BG_COLOR);
			}
		}
		public void PushNotification(){
			// Unlike the other toggles, the new value goes through the main app.
			// UpdatePushNotification then reads AppSettings straight away, so the sprite shows the
			// flag as it stands when that call returns.
			NetworkInterface.MainApp.m_mainApp.ChangePushNotificationSetting (!AppSettings.Instance.PushNotificationOn);
			UpdatePushNotification ();
		}
		private void UpdatePushNotification(){
			if (AppSettings.Instance.PushNotificationOn) {
				GameObject.Find ("NotificationStatus").GetComponent<UISprite> ().spriteName = "on";
				ColorUtils.resetDefaultSpriteColor (GameObject.Find ("NotificationStatus"), ColorData.SETTINGS_ON_BG_COLOR);
			} else {
				GameObject.Find ("NotificationStatus").GetComponent<UISprite> ().spriteName = "off";
				ColorUtils.resetDefaultSpriteColor (GameObject.Find ("NotificationStatus"), ColorData.SETTINGS_OFF_BG_COLOR);
			}
		}

		public void ActivityNotificationMessage(){
			AppSettings.Instance.IsPlayerNotificationActivityEnabled = !AppSettings.Instance.IsPlayerNotificationActivityEnabled;
			UpdateActivityNotificationMessage ();
		}

		private void UpdateActivityNotificationMessage(){
			if (AppSettings.Instance.IsPlayerNotificationActivityEnabled) {
				GameObject.Find ("ActivityStatus").GetComponent<UISprite> ().spriteName = "on";
				ColorUtils.resetDefaultSpriteColor (GameObject.Find ("ActivityStatus"), ColorData.SETTINGS_ON_BG_COLOR);
			} else {
				GameObject.Find ("ActivityStatus").GetComponent<UISprite> ().spriteName = "off";
				ColorUtils.resetDefaultSpriteColor (GameObject.Find ("ActivityStatus"), ColorData.SETTINGS_OFF_BG_COLOR);
			}
		}
		public void AboutGame(){
			WebViewManager wvManager = goWebview.GetComponent<WebViewManager> ();
			// Each link method follows the same order: set the URL, openView(false), set the
			// title, then activate the web view object.
			wvManager.Url = "http://game.example/";
			wvManager.openView (false);
			wvManager.setTitle ("About Game");
			goWebview.SetActive (true);
		}
		public void HelpAndSupport(){
			WebViewManager wvManager = goWebview.GetComponent<WebViewManager> ();
			wvManager.Url = "http://www.game.example/support/index.html";
			wvManager.openView (false);
			wvManager.setTitle ("Help And Support");
			goWebview.SetActive (true);
		}
		public void TermAndPolicies(){
			WebViewManager wvManager = goWebview.GetComponent<WebViewManager> ();
			wvManager.Url = "http://game.example/legalprivacy/";
			wvManager.openView (false);
			wvManager.setTitle ("Term And Policies");
			goWebview.SetActive (true);
		}
		#endregion
	}
}
