/*
 * Runs the guest sign-in panel: the player types a display name, picks a preset avatar or a camera
 * or gallery photo, and submits to start a guest login. Every image choice ends by overwriting one
 * avatar file under the persistent data path, so submit uploads whichever choice came last. Start
 * restores the saved name, loads any saved picture and starts an intro that reveals the avatars in
 * pairs while two dotted lines fill. Image picker callbacks write the file and queue a
 * LOAD_PROFILE event; Update later drains that queue and reloads the picture there rather than in
 * the callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TeenPatti.UiScripts;
using TeenPatti.NetworkInterface;
using TeenPatti.Data;

using ImagePickerLibrary;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

using System.IO;

namespace TeenPatti.UiScripts
{
    /// <summary>
    /// Immutable pair of event type and payload, created by RunOnMainThread and read back by
    /// Update.
    /// </summary>
    internal class ProcessEvent
    {
        internal Event_Type Type { get; private set; }

        internal object Value { get; private set; }

        internal ProcessEvent(Event_Type type, object value)
        {
            this.Type = type;
            this.Value = value;
        }
    }

    public class GuestLogin : MonoBehaviour
    {
        // References
        UIInput uiInput;
        /// <summary>
        /// Status line: shows the empty-name message, is cleared on a valid keyboard submit and
        /// shows the name on a valid login submit.
        /// </summary>
        UILabel uiLable;

        WebCamTexture _webcamTexture;
        /// <summary>
        /// Texture that saveImage encodes; avatar selection, the submit fallback and the
        /// picked-image coroutine each set it before calling saveImage.
        /// </summary>
        Texture2D _scale_tex;

        MelvizoImagePicker _ImagePicker;

        /// <summary>
        /// Preset avatar currently shown as selected; set to null after a picked photo replaces it.
        /// </summary>
        GameObject _previouslySelctedAvatar;
        /// <summary>
        /// The intro coroutine indexes entries 0 to 9, so at least ten avatars must be assigned.
        /// </summary>
        public GameObject[] avatars;
        public GameObject loginButton, profileSelectedAvatar;
        public GameObject nameLabel, cancelButton;
        public GameObject webCamlayer;

        UISprite leftDottedLine;
        UISprite rightDottedLine;

        /// <summary>
        /// Cached in Start; loadProfilePicture and the picker callbacks build the avatar file path
        /// from it, while saveImage and OnSubmit read Application.persistentDataPath directly.
        /// </summary>
        string persistentDataPath = null;

        // Constants
        int _WEBCAM_WIDTH = 96;
        /// <summary>
        /// Upper bound in pixels for picked images; larger ones are scaled to 96x96 before saving.
        /// </summary>
        int _WEBCAM_HEIGHT = 96;

        /// <summary>
        /// Holds the profile tween's own curve while startAvatarTweenEffect swaps in an ease curve
        /// for the shrink phase.
        /// </summary>
        AnimationCurve temp;

        /// <summary>
        /// Shared by RunOnMainThread and Update; every access locks on the queue object itself.
        /// </summary>
        private Queue<ProcessEvent> eventQueue_;

        /// <summary>
        /// PlayerPrefs key under which the trimmed name is stored.
        /// </summary>
        private string PlayerName = "Player Name";

        void OnEnable()
        {
            ColorUtils.resetDefaultButtonColor(cancelButton, ColorData.CIRCULAR_BUTTON);
        }

        /// <summary>
        /// The queue is built here rather than in Start so it already exists if a callback enqueues
        /// early.
        /// </summary>
        public GuestLogin()
        {
            eventQueue_ = new Queue<ProcessEvent>();
        }

        // Use this for initialization
        void Start()
        {
            gameObject.name = "GuestLoginPanel";
            uiInput = GameObject.Find("Input").GetComponent<UIInput>();
            uiLable = GameObject.Find("Status").GetComponent<UILabel>();

            _ImagePicker = new MelvizoImagePicker();
            leftDottedLine = GameObject.Find("LeftDottedLine").GetComponent<UISprite>();
            rightDottedLine = GameObject.Find("RightDottedLine").GetComponent<UISprite>();

            // Restores the saved name into both the label and the input field so they start in
            // step.
            if (PlayerPrefs.HasKey(PlayerName))
            {
                nameLabel.GetComponent<UILabel>().text = PlayerPrefs.GetString(PlayerName);
                uiInput.value = PlayerPrefs.GetString(PlayerName);
            }

            persistentDataPath = Application.persistentDataPath;

            loadProfilePicture();
            StartCoroutine("OnTweenFinished");
        }

        private void Update()
        {
            ProcessEvent eventData = null;
            // Only the dequeue happens inside the lock; the texture loading below runs after it is
            // released, so callers of RunOnMainThread are not held up by it. At most one event is
            // handled per frame.
            lock (eventQueue_)
            {
                if (eventQueue_.Count > 0)
                {
                    eventData = eventQueue_.Dequeue();
                }
            }


            if (eventData == null)
            {
                return;
            }

            Event_Type requestType = eventData.Type;
            object requestData = eventData.Value;

            switch (requestType)
            {
                case Event_Type.LOAD_PROFILE:
                    {
                        // The new picture no longer matches a preset, so the preset highlight is
                        // undone after loading it.
                        loadProfilePicture();
                        resetPreviousAvatar();
                    }
                    break;
            }
        }

        private void RunOnMainThread(Event_Type type, object value)
        {
            ProcessEvent obj = new ProcessEvent(type, value);
            lock (eventQueue_)
            {
                eventQueue_.Enqueue(obj);
            }
        }

        /// <summary>
        /// Does nothing if no avatar file exists. The 4x4 texture is a placeholder that LoadImage
        /// resizes to the decoded image's dimensions.
        /// </summary>
        private void loadProfilePicture()
        {
            if (File.Exists(persistentDataPath + AppData.PLAYER_AVATAR_IMAGE))
            {
                byte[] imageData = FileHelper.ReadAllBytes(persistentDataPath + AppData.PLAYER_AVATAR_IMAGE);
                Texture2D consoleImg = new Texture2D(4, 4, TextureFormat.ARGB32, false);
                consoleImg.LoadImage(imageData);

                if (profileSelectedAvatar == null)
                    return;
                profileSelectedAvatar.GetComponent<Renderer>().material.mainTexture = consoleImg;
            }
        }

        public void OnCancel()
        {
    		PreLoadedAudioManager.INSTANCE.playUiBtnTapAudio();
            MainApplication.mApp.showLoginPanel();
        }

        /// <summary>
        /// Stores the trimmed name even when it is empty. On empty input it shows the error and
        /// clears the field; otherwise the label shows the untrimmed input, so "  Ace " is saved as
        /// "Ace" but displayed with its spaces.
        /// </summary>
        public void OnKeyBoardSubmit()
        {
    		PreLoadedAudioManager.INSTANCE.playUiBtnTapAudio();
            string displayName = uiInput.value;
            PlayerPrefs.SetString(PlayerName, displayName.Trim());
            if (displayName.Trim().Equals(string.Empty))
            {
                nameLabel.GetComponent<UILabel>().text = string.Empty;
                uiLable.text = "Name can't be Empty";
                uiInput.defaultText = string.Empty;
                uiInput.value = string.Empty;
            }
            else
            {
                uiLable.text = string.Empty;
                nameLabel.GetComponent<UILabel>().text = displayName;
            }
        }

        /// <summary>
        /// Same name check as OnKeyBoardSubmit, then starts the guest login with the name and the
        /// avatar file path.
        /// </summary>
        public void OnSubmit()
        {
    		PreLoadedAudioManager.INSTANCE.playMainBtnTapAudio();
            if (uiInput != null)
            {
                string displayName = uiInput.value;
                PlayerPrefs.SetString(PlayerName, displayName.Trim());
                if (displayName.Trim().Equals(string.Empty))
                {
                    nameLabel.GetComponent<UILabel>().text = string.Empty;
                    uiLable.text = "Name can't be Empty";
                    uiInput.defaultText = string.Empty;
                    uiInput.value = string.Empty;
                }
                else if (displayName != null)
                {
                    uiLable.text = uiInput.value;

                    string imageUploadPath = Application.persistentDataPath + AppData.PLAYER_AVATAR_IMAGE;
                    // With no image chosen yet, the currently shown profile texture is written out
                    // so that a file exists at the path handed to the login call.
                    if (!File.Exists(imageUploadPath))
                    {
                        _scale_tex = (Texture2D)(profileSelectedAvatar.GetComponent<Renderer>().material.mainTexture);
                        saveImage();
                    }

                    // Login is started first, then the analytics event is logged and the loading
                    // panel shown.
                    MainApp.m_mainApp.doLoginAsGuest(uiInput.value, imageUploadPath);
                    MainApplication mApplication = GameObject.FindGameObjectWithTag(Utils.Const.TAG_GAME_CONTROLLER).GetComponent<MainApplication>();
                    Analytics.FlurryHelper.LogEvent("Guest_Login_Clicked", FlurryParameters.getLoginFlurryParams());
                    mApplication.showLoadingPanel();
                }
            }
        }

        /// <summary>
        /// Undoes a selection highlight: sets _EffectAmount back to 1 (selection sets 0), swaps the
        /// strokes, greys the shadow and shrinks by 10 units from the current target, e.g. a target
        /// of (110,110,1) becomes a tween from 110 to 100.
        /// </summary>
        private void resetPreviousAvatar()
        {
            if (_previouslySelctedAvatar != null)
            {
                _previouslySelctedAvatar.GetComponent<Renderer>().material.SetFloat("_EffectAmount", 1);
                _previouslySelctedAvatar.transform.Find("DottedStroke").GetComponent<UISprite>().enabled = false;
                _previouslySelctedAvatar.transform.Find("PinkStroke").GetComponent<UISprite>().enabled = true;
                _previouslySelctedAvatar.transform.Find("Shadow").GetComponent<UISprite>().color = new Color(140, 140, 140, 255);
                var ts = _previouslySelctedAvatar.GetComponent<TweenScale>();
                ts.from = ts.to;
                ts.to = new Vector3(ts.to.x - 10, ts.to.y - 10, ts.to.z);
                ts.enabled = true;
                ts.ResetToBeginning();
            }
        }

        /// <summary>
        /// Ignores a click on the selected avatar and any click while the previous avatar's scale
        /// tween is still enabled, so each grow of 10 units is matched by one shrink in
        /// resetPreviousAvatar.
        /// </summary>
        public void OnAvatarSelected(GameObject go)
        {
            PreLoadedAudioManager.INSTANCE.playBtnTapAudio();
            if (go == _previouslySelctedAvatar)
                return;

            if (_previouslySelctedAvatar != null && _previouslySelctedAvatar.GetComponent<TweenScale>().enabled == true)
            {
                return;
            }

            resetPreviousAvatar();

            go.transform.Find("DottedStroke").GetComponent<UISprite>().enabled = true;
            go.transform.Find("PinkStroke").GetComponent<UISprite>().enabled = false;
            go.transform.Find("Shadow").GetComponent<UISprite>().color = new Color(0, 0, 0, 255);
            var ts = go.GetComponent<TweenScale>();
            ts.from = ts.to;
            ts.to = new Vector3(ts.to.x + 10, ts.to.y + 10, ts.to.z);
            ts.enabled = true;
            ts.ResetToBeginning();

            // The chosen avatar's texture is saved as the profile image at once, so submit needs
            // no extra step for presets.
            _scale_tex = (Texture2D)(go.GetComponent<Renderer>().material.mainTexture);
            go.GetComponent<Renderer>().material.SetFloat("_EffectAmount", 0);
            saveImage();

            StartCoroutine(startAvatarTweenEffect(go));

            _previouslySelctedAvatar = go;
        }

        /// <summary>
        /// Two-phase swap of the large profile avatar: shrink to zero over 0.12 s on an ease curve,
        /// then take the chosen avatar's material and grow back to the old scale over 0.35 s with
        /// the original curve restored.
        /// </summary>
        private IEnumerator startAvatarTweenEffect(GameObject go)
        {
            var ts = profileSelectedAvatar.GetComponent<TweenScale>();
            ts.from = ts.to;
            ts.to = Vector3.zero;
            ts.duration = 0.12f;
            temp = ts.animationCurve;
            ts.animationCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
            ts.enabled = true;
            ts.ResetToBeginning();
            ts.delay = 0;
            yield return new WaitForSeconds(ts.duration);

            ts.duration = 0.35f;
            ts.animationCurve = temp;
            profileSelectedAvatar.GetComponent<Renderer>().material = go.GetComponent<Renderer>().material;
            ts.to = ts.from;
            ts.from = Vector3.zero;
            ts.enabled = true;
            ts.ResetToBeginning();
        }

        public void OpenCamera()
        {
            // The camera picker is only opened from the permission callback, and only if
            // permission is granted.
            AskForAndroidPermission(MelvizoAndroidPermission.MelvizoAndroidPermissionEnum.CAMERA);
        }

        public void OnPermissionsuccessOnCamera()
        {
            PreLoadedAudioManager.INSTANCE.playUiBtnTapAudio();
            _ImagePicker.DeleteImagePicker();
            // The name given here is the same one Start assigns to this object.
            _ImagePicker.CreateImagePicker("GuestLoginPanel");
            _ImagePicker.SetMediaType(MelvizoImagePicker.ImagePickerMediaType.MediaTypeImage);
            _ImagePicker.SetPickerType(MelvizoImagePicker.ImagePickerType.ImagePickerTypeCameraFront);
            _ImagePicker.ShowImagePicker(Application.persistentDataPath, string.Empty);
        }

        /// <summary>
        /// Writes the captured bytes as they arrive, without the 96x96 downscale, and leaves
        /// loading the texture to Update via the queue.
        /// </summary>
        public void OnCameraCaptureCompleted(object sender, GenericEventArgs1<byte[]> imageStream)
        {
            byte[] originalBytes = imageStream.data_;
            FileHelper.WriteAllBytes(persistentDataPath + AppData.PLAYER_AVATAR_IMAGE, originalBytes);
            RunOnMainThread(Event_Type.LOAD_PROFILE, null);
        }

        public void OnCameraCaptureError(object sender, GenericEventArgs1<string> error)
        {
        }

        /// <summary>
        /// "WebCam" does not contain "Cancelled", so the coroutine always takes its loading branch.
        /// </summary>
        public void takePicture()
        {
            StartCoroutine(ImagePickerDidFinishPicking("WebCam"));
        }

        /// <summary>
        /// A message containing "Cancelled" does nothing. Otherwise the picker's image is read
        /// through a file URL into a 1x1 texture that loading resizes, shown on the profile avatar,
        /// scaled down if either side exceeds 96 (e.g. 640x480 becomes 96x96), and saved.
        /// </summary>
        public IEnumerator ImagePickerDidFinishPicking(string msg)
        {
            if (msg.Contains("Cancelled"))
            {
                yield return null;
            }
            else
            {
                string path = _ImagePicker.GetImagePath();
                WWW www = new WWW("file://" + path);

                yield return www;

                _scale_tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                www.LoadImageIntoTexture(_scale_tex);
                www.Dispose();
                www = null;

                Resources.UnloadUnusedAssets();

                profileSelectedAvatar.GetComponent<Renderer>().material.mainTexture = _scale_tex;
                resetPreviousAvatar();
                // Clearing the reference lets any preset be selected again, including the one just
                // un-highlighted.
                _previouslySelctedAvatar = null;

                if (_scale_tex.width > _WEBCAM_WIDTH || _scale_tex.height > _WEBCAM_HEIGHT)
                    TextureScaleHelper.Bilinear(_scale_tex, _WEBCAM_WIDTH, _WEBCAM_HEIGHT);

                saveImage();
            }
        }

        /// <summary>
        /// Encodes _scale_tex as JPEG and overwrites the single avatar file.
        /// </summary>
        private void saveImage()
        {
            byte[] imageData = _scale_tex.EncodeToJPG();
            FileHelper.WriteAllBytes(Application.persistentDataPath + AppData.PLAYER_AVATAR_IMAGE, imageData);
        }

        /// <summary>
        /// Same setup as the camera path, but opens the photo library and asks for no permission
        /// first.
        /// </summary>
        public void OpenGallery()
        {
            PreLoadedAudioManager.INSTANCE.playUiBtnTapAudio();
            _ImagePicker.DeleteImagePicker();
            _ImagePicker.CreateImagePicker("GuestLoginPanel");
            _ImagePicker.SetMediaType(MelvizoImagePicker.ImagePickerMediaType.MediaTypeImage);
            _ImagePicker.SetPickerType(MelvizoImagePicker.ImagePickerType.ImagePickerTypeCameraRoll);
            _ImagePicker.ShowImagePicker(Application.persistentDataPath, string.Empty);
        }

        /// <summary>
        /// Same handling as a camera capture: write the raw bytes, then reload on the next Update.
        /// </summary>
        public void OnChoosePhotoCompleted(object sender, GenericEventArgs1<byte[]> imageStream)
        {
            byte[] originalBytes = imageStream.data_;
            FileHelper.WriteAllBytes(persistentDataPath + AppData.PLAYER_AVATAR_IMAGE, originalBytes);
            RunOnMainThread(Event_Type.LOAD_PROFILE, null);
        }

        public void OnChoosePhotoError(object sender, GenericEventArgs1<string> error)
        {
        }

        public void InputIconTweenFinished()
        {
            nameLabel.SetActive(true);
        }

        /// <summary>
        /// Intro sequence: after 0.2 s it starts the continuous fill, then in five steps enables
        /// avatars 0 and 9, 1 and 8, up to 4 and 5, 0.2 s apart. The first four steps also snap
        /// both lines to 0.25, 0.5, 0.75 and 1.0. Finally it shows the cancel button and stops the
        /// fill.
        /// </summary>
        private IEnumerator OnTweenFinished()
        {   
            yield return new WaitForSeconds(0.2f);
            StartCoroutine("fillDottedLine");
            for (int i = 0; i < 5; i++)
            {
                avatars[i].SetActive(true);
                avatars[9 - i].SetActive(true);
                yield return new WaitForSeconds(0.2f);
                if (i < 4)
                {
                    leftDottedLine.fillAmount = (float)(i + 1) / 4f;
                    rightDottedLine.fillAmount = (float)(i + 1) / 4f;
                }
            }
            cancelButton.SetActive(true);
            StopCoroutine("fillDottedLine");
        }

        /// <summary>
        /// Adds deltaTime/0.8 per step, about a full line in 0.8 s at a steady frame rate, then
        /// restarts itself by name; it only ends through the StopCoroutine call in OnTweenFinished.
        /// </summary>
        private IEnumerator fillDottedLine()
        {
            leftDottedLine.fillAmount += Time.deltaTime / 0.8f;
            rightDottedLine.fillAmount += Time.deltaTime / 0.8f;
            yield return new WaitForSeconds(Time.deltaTime);
            StartCoroutine("fillDottedLine");
        }

        private void OnApplicationPause(bool status)
        {
            // On resume (status false), marks the panel dirty at the end of the frame so it is
            // rebuilt.
            if (!status)
            {
                StartCoroutine(repaintScene());
            }
        }

        IEnumerator repaintScene()
        {
            yield return new WaitForEndOfFrame();
            this.GetComponent<UIPanel>().SetDirty();
        }

        /// <summary>
        /// Subscribes before requesting so the answer cannot be missed; the handler removes itself
        /// on its first call, granted or not.
        /// </summary>
        private void AskForAndroidPermission(MelvizoAndroidPermission.MelvizoAndroidPermissionEnum permission)
        {
            MonoSingleton<MelvizoAndroidPermission>.Instance.PermissionRequestCallback += PermissionRequestCallbackCamera;

            MonoSingleton<MelvizoAndroidPermission>.Instance.GrantPermission(permission);
        }

        void PermissionRequestCallbackCamera(bool isGranted)
        {
            if (isGranted)
            {
                OnPermissionsuccessOnCamera();
            }
            MonoSingleton<MelvizoAndroidPermission>.Instance.PermissionRequestCallback -= PermissionRequestCallbackCamera;
        }
    }
}
