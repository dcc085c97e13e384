/*
 * Runs the sound settings panel. Each sound option is a flag in AppSettings with an on/off status
 * sprite, and a master switch dims the grid of options and turns off their colliders. The volume
 * slider is loaded from AppSettings.GameVolume on enable when a settings button is assigned, and
 * saved back on every disable. playOpenAnim shifts the panel's left and right anchors 350 to the
 * right and tweens it in. playCloseAnim tweens it 350 to the right, hides and deactivates it, then
 * resets the anchors to 0. When a TeenPattiViewController instance exists, OnClosePressed hands
 * closing to DialogManager instead.
 */
using UnityEngine;
using TeenPatti.Helpers;
using System.Collections;

namespace TeenPatti.UiScripts.GameScreens
{
    /// <summary>
    /// Sound settings.
    /// </summary>
    public class SoundSettings : MonoBehaviour {

		public GameObject GridSoundSettings;
		public GameObject soundLevel;
		/// <summary>
		/// Recaptured at the start of each open or close animation rather than kept between them.
		/// </summary>
		private Vector3 origPos;
		public GameObject settingsButton;
		public GameObject BG;
		public GameObject disableAllButton;


		// Use this for initialization
		void Start () {
			UpdateGameRequestSoundStatus();	
			UpdatePlayerTurnSoundStatus();
			UpdateEffectsSoundStatus();
			UpdateVibrateOnTurnStatus();
			UpdateTimeOverNotificationStatus();
			// Runs after the individual status sprites are painted and sets the grid's alpha and
			// child colliders from the master flag.
			UpdateDisbaleAllStatus ();
		}

		private void fixColorProfile(){
			ColorUtils.resetDefaultButtonColor (disableAllButton, ColorData.SETTINGS_ITEMBG_COLOR);
			ColorUtils.resetDefaultSpriteColor (BG, ColorData.SETTINGS_BG_COLOR);
			for (int i = 0, len = GridSoundSettings.transform.childCount; i < len; i++) {
				ColorUtils.resetDefaultButtonColor (GridSoundSettings.transform.GetChild (i).gameObject, ColorData.SETTINGS_ITEMBG_COLOR);
			}
			updateColorOfSlider ();
		}
		private void OnEnable(){
			// With auto-resize off, the fixed 350 x 70 collider set next is not resized to match
			// the sprite.
			soundLevel.GetComponent<UISprite> ().autoResizeBoxCollider = false;
			soundLevel.GetComponent<BoxCollider> ().size = new Vector3 (350, 70, 1);
			// settingsButton is optional. When it is null, the button state and the volume load
			// are skipped, but the colors and alpha still apply.
			if (settingsButton != null) {
				settingsButton.GetComponent<UIButton> ().SetState (UIButtonColor.State.Disabled, true);
				settingsButton.GetComponent<BoxCollider> ().enabled = false;
				settingsButton.GetComponent<UISprite> ().spriteName = "CloseButton";
				// The volume is loaded only when a settings button is assigned, while OnDisable
				// always writes the slider value back.
				soundLevel.GetComponent<UISlider>().value = AppSettings.Instance.GameVolume;
			}
			fixColorProfile ();
			gameObject.GetComponent<UIPanel> ().alpha = 1;

		}
		private void OnDisable(){
			if (settingsButton != null) {
				settingsButton.GetComponent<UIButton> ().SetState (UIButtonColor.State.Normal, true);
				settingsButton.GetComponent<BoxCollider> ().enabled = true;
				settingsButton.GetComponent<UISprite> ().spriteName = "settingsbtn";
			}
			// The volume is saved on every disable, including the deactivation at the end of
			// playCloseAnim.
			AppSettings.Instance.GameVolume = soundLevel.GetComponent<UISlider>().value;
		}

		public void OnClosePressed() {
			// When the view controller exists, the DialogManager on the "Dialogs" object does the
			// hiding; otherwise the panel slides itself out.
			if (TeenPattiViewController.getInstance () != null) {
				DialogManager dm = GameObject.Find ("Dialogs").GetComponent<DialogManager> ();
				dm.hideSoundSettingPanel ();
			}else {
				StartCoroutine(playCloseAnim ());
			}
		}

		public void PlayCloseAnim(){
			StartCoroutine(playCloseAnim ());
		}

		IEnumerator playCloseAnim(){
			if (TeenPattiViewController.getInstance () != null) {
				// Reverses the TweenPosition that playOpenAnim left on the object, waits one
				// frame, then continues into the slide-out below as well.
				gameObject.GetComponent<TweenPosition> ().PlayReverse ();
				yield return null;
			}
			origPos = gameObject.transform.localPosition;
			TweenPosition tp = gameObject.AddComponent<TweenPosition> ();
			tp.from = origPos;
			// For example, origPos x = 0 tweens to x = 350 over 0.25 s. Alpha then drops to 0 and
			// the position returns to 0 before deactivation.
			tp.to = new Vector3 (origPos.x + 350, origPos.y, origPos.z);
			tp.duration = 0.25f;
			tp.animationCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
			tp.PlayForward ();
			yield return new WaitForSeconds (tp.duration);
			Destroy (tp);
			gameObject.GetComponent<UIPanel> ().alpha = 0;
			gameObject.transform.localPosition = origPos;
			// One frame passes before deactivation. Afterwards the position is zeroed and both
			// anchor offsets go back to 0, undoing the 350 set by playOpenAnim.
			yield return new WaitForEndOfFrame ();
			gameObject.SetActive (false);
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.GetComponent<UIPanel> ().leftAnchor.absolute = 0;
			gameObject.GetComponent<UIPanel> ().rightAnchor.absolute = 0;
			gameObject.GetComponent<UIPanel> ().UpdateAnchors ();
		}
		public void PlayeOpenAnim(){
			StartCoroutine(playOpenAnim ());
		}

		IEnumerator playOpenAnim(){
			// Alpha is nearly zero while the anchors are moved, and returns to 1 two frames later.
			gameObject.GetComponent<UIPanel> ().alpha = 0.01f;
			yield return new WaitForEndOfFrame ();
			// The same offset on both anchors moves the whole panel 350 to the right without
			// changing its width.
			gameObject.GetComponent<UIPanel> ().leftAnchor.absolute = 350;
			gameObject.GetComponent<UIPanel> ().rightAnchor.absolute = 350;
			gameObject.GetComponent<UIPanel> ().UpdateAnchors ();
			yield return new WaitForEndOfFrame ();
			gameObject.GetComponent<UIPanel> ().alpha = 1;
			origPos = gameObject.transform.localPosition;
			// The tween is created only on the first opening. Later openings reuse it with the
			// from and to set then, and the origPos captured here is not applied to an existing
			// tween.
			if(gameObject.GetComponent<TweenPosition>() == null){
				TweenPosition tp = gameObject.AddComponent<TweenPosition> ();
				tp.from = new Vector3 (origPos.x + 350, origPos.y, origPos.z);
				tp.to = origPos;
				tp.duration = 0.25f;
				tp.animationCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
			}
			// This tween is not destroyed afterwards; playCloseAnim's reverse branch calls
			// PlayReverse on the TweenPosition it finds on the object.
			gameObject.GetComponent<TweenPosition>().PlayForward ();
		}

		#region Sound Settings
		public void DisableAllSounds() {
			// IsGameSoundEnabled true means sounds are on, so the "disable all" sprite shows
			// "off". The sprite describes the disable switch, which is the inverse of the flag.
			AppSettings.Instance.IsGameSoundEnabled = !AppSettings.Instance.IsGameSoundEnabled;
			UpdateDisbaleAllStatus ();
		}
		public void UpdateDisbaleAllStatus(){
			
			if (AppSettings.Instance.IsGameSoundEnabled)
			{
				GameObject.Find ("DisableAllStatus").GetComponent<UISprite> ().spriteName = "off";
				ColorUtils.resetDefaultSpriteColor (GameObject.Find ("DisableAllStatus"), ColorData.SETTINGS_OFF_BG_COLOR);
				toggleSoundSettings(true);
			}
			else
			{
				GameObject.Find ("DisableAllStatus").GetComponent<UISprite> ().spriteName = "on";
				ColorUtils.resetDefaultSpriteColor (GameObject.Find ("DisableAllStatus"), ColorData.SETTINGS_ON_BG_COLOR);
				toggleSoundSettings(false);
			}
		}
		private void toggleSoundSettings(bool val){
			if (val) {
				// Alpha 0.2 dims the grid when all sounds are disabled; 1 restores it.
				GridSoundSettings.GetComponent<UISprite> ().alpha = 1f;
			} else {
				GridSoundSettings.GetComponent<UISprite> ().alpha = .2f;
			}
			for (int i = 0, len = GridSoundSettings.transform.childCount; i < len; i++) {
				// Every direct child of the grid must carry a BoxCollider. With all sounds
				// disabled, each child's collider is turned off, so individual toggles cannot be
				// clicked.
				GridSoundSettings.transform.GetChild (i).GetComponent<BoxCollider> ().enabled = val;
			}
		}
		public void UpdateGameRequestSound() {
			// Each individual option follows this pattern: flip the AppSettings flag, then repaint
			// its status sprite.
			AppSettings.Instance.IsGameRequestSoundEnabled = !AppSettings.Instance.IsGameRequestSoundEnabled;
			UpdateGameRequestSoundStatus();
		}
		
		/// <summary>
		/// Public repaint methods, called from Start and after each toggle. GameObject.Find locates
		/// their sprites by name and finds only active objects.
		/// </summary>
		public void UpdateGameRequestSoundStatus()
		{
			if (AppSettings.Instance.IsGameRequestSoundEnabled)
			{
				GameObject.Find ("GameRequestSoundStatus").GetComponent<UISprite>().spriteName = "on";
				ColorUtils.resetDefaultSpriteColor(GameObject.Find ("GameRequestSoundStatus"), ColorData.SETTINGS_ON_BG_COLOR);
			}
			else
			{
				GameObject.Find ("GameRequestSoundStatus").GetComponent<UISprite>().spriteName = "off";
				ColorUtils.resetDefaultSpriteColor(GameObject.Find ("GameRequestSoundStatus"), ColorData.SETTINGS_OFF_BG_COLOR);
			}
		}
		
		public void UpdatePlayerTurnSound()
		{
			AppSettings.Instance.IsPlayerTurnSoundSoundEnabled = !AppSettings.Instance.IsPlayerTurnSoundSoundEnabled;
			UpdatePlayerTurnSoundStatus();
			
		}
		
		public void UpdatePlayerTurnSoundStatus()
		{
			if (AppSettings.Instance.IsPlayerTurnSoundSoundEnabled)
			{
				GameObject.Find ("PlayerTurnSoundStatus").GetComponent<UISprite>().spriteName = "on";
				ColorUtils.resetDefaultSpriteColor(GameObject.Find ("PlayerTurnSoundStatus"), ColorData.SETTINGS_ON_BG_COLOR);
				
			}
			else
			{
				GameObject.Find ("PlayerTurnSoundStatus").GetComponent<UISprite>().spriteName = "off";
				ColorUtils.resetDefaultSpriteColor(GameObject.Find ("PlayerTurnSoundStatus"), ColorData.SETTINGS_OFF_BG_COLOR);
				
			}
		}
		
		public void UpdateEffectsSound()
		{
			AppSettings.Instance.IsGameEffectSoundsEnabled = !AppSettings.Instance.IsGameEffectSoundsEnabled;
			UpdateEffectsSoundStatus();
			
		}
		
		public void UpdateEffectsSoundStatus()
		{
			if (AppSettings.Instance.IsGameEffectSoundsEnabled)
			{
				GameObject.Find ("EffectStatus").GetComponent<UISprite>().spriteName = "on";
				ColorUtils.resetDefaultSpriteColor(GameObject.Find ("EffectStatus"), ColorData.SETTINGS_ON_BG_COLOR);
			}
			else
			{
				GameObject.Find ("EffectStatus").GetComponent<UISprite>().spriteName = "off";
				ColorUtils.resetDefaultSpriteColor(GameObject.Find ("EffectStatus"), ColorData.SETTINGS_OFF_BG_COLOR);
			}
			
		}
		
		public void UpdateVibrateOnTurn()
		{
			AppSettings.Instance.IsPlayerTurnVibrateEnabled = !AppSettings.Instance.IsPlayerTurnVibrateEnabled;
			UpdateVibrateOnTurnStatus();
			
		}
		
		public void UpdateVibrateOnTurnStatus()
		{
			if (AppSettings.Instance.IsPlayerTurnVibrateEnabled)
			{
				GameObject.Find ("VibrateOnTurnStatus").GetComponent<UISprite>().spriteName = "on";
				ColorUtils.resetDefaultSpriteColor(GameObject.Find ("VibrateOnTurnStatus"), ColorData.SETTINGS_ON_BG_COLOR);
			}
			else
			{
				GameObject.Find ("VibrateOnTurnStatus").GetComponent<UISprite>().spriteName = "off";
				ColorUtils.resetDefaultSpriteColor(GameObject.Find ("VibrateOnTurnStatus"), ColorData.SETTINGS_OFF_BG_COLOR);
			}
		}
		
		public void UpdateTimeOverNotification()
		{
			AppSettings.Instance.IsTimeOverSoundEnabled = !AppSettings.Instance.IsTimeOverSoundEnabled;
			UpdateTimeOverNotificationStatus();
		}
		
		public void UpdateTimeOverNotificationStatus()
		{
			if (AppSettings.Instance.IsTimeOverSoundEnabled)
			{
				GameObject.Find ("TimeOverNotificationStatus").GetComponent<UISprite>().spriteName = "on";
				ColorUtils.resetDefaultSpriteColor(GameObject.Find ("TimeOverNotificationStatus"), ColorData.SETTINGS_ON_BG_COLOR);
			}
			else
			{
				GameObject.Find ("TimeOverNotificationStatus").GetComponent<UISprite>().spriteName = "off";
				ColorUtils.resetDefaultSpriteColor(GameObject.Find ("TimeOverNotificationStatus"), ColorData.SETTINGS_OFF_BG_COLOR);
			}
		}
		private void updateColorOfSlider(){
			// The slider's parts come from the SettingsSoundSlider component on the soundLevel
			// object, and each part is recolored from the settings palette.
			SettingsSoundSlider slider = soundLevel.GetComponent<SettingsSoundSlider> ();
			ColorUtils.resetDefaultSpriteColor (slider.goSliderBg, ColorData.SETTINGS_SLIDER_BG_COLOR);
			ColorUtils.resetDefaultSpriteColor (slider.goSliderHeader, ColorData.SETTINGS_SLIDER_COLOR);
			ColorUtils.resetDefaultSpriteColor (slider.goSliderTop, ColorData.SETTINGS_SLIDER_COLOR);
			ColorUtils.resetDefaultSpriteColor (slider.goText, ColorData.SETTINGS_SLIDER_TXT_COLOR);
			ColorUtils.resetDefaultSpriteColor (slider.goVolBg, ColorData.SETTINGS_SLIDER_COLOR);
		}
		#endregion
    }
}
