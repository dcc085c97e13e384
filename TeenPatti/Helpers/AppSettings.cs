/*
 * Persists app settings in Unity PlayerPrefs behind one shared instance. Each property pairs a key
 * name with a default and goes through GetValueOrDefault and AddOrUpdateValue, which pick the
 * PlayerPrefs call by the value's runtime type: int, float and string directly, bool as 1 or 0,
 * long as float. Keys ending in AppData.VERSION start again from their defaults whenever that
 * version string changes. Several keys embed the current user's jid, so those properties need
 * MainApp.m_mainApp.CurrentUser set first. The hash, URL and avatar helpers take caller-supplied
 * keys that share the same store as the fixed names.
 */
using System;
using TeenPatti.Data;
using TeenPatti.NetworkInterface;
using UnityEngine;

namespace TeenPatti.Helpers
{
    /// <summary>
    /// Sealed with a private constructor, so Instance is the only object of this type.
    /// </summary>
    public sealed class AppSettings
    {

         #region Constants
        /// <summary>
        /// These strings are the stored PlayerPrefs keys; changing one, spelling included, makes
        /// its property read the default and leaves the old value under the old key.
        /// </summary>
        private const string m_FBAccountIdKeyName = "FBAccountIdKey";
        private const string m_FBTokenKeyName = "FBAccessTokenKey";
        private const string m_FBDateKeyName = "FBExpirationDateKey";
        private const string m_toastKeyName = "ToastSetting";
        private const string m_facebookInviteStatus = "InviteStatus";
        private const string m_channelUriKeyName = "UriSetting";
        private const string m_chatEnableKeyName = "EnableChat";
        private const string m_enableSoundKeyName = "EnableSound";
        private const string m_enableVibrationKeyName = "EnableVibration";
        private const string m_backGroundMusicKeyName = "backGroundMusic";
              /// <summary>
              /// Built once when the type initialises; the version suffix gives each app version
              /// its own slot, so first-login time, the played-games count and the rate-dialog flag
              /// begin at their defaults after the version changes.
              /// </summary>
              private static readonly string m_firstLoggedInTimeKeyName = "FirstLoggedInTime" + AppData.VERSION;
        private static readonly string m_numberOfPlayedGamesKeyName = "NumberOfTimesLoggedIn" + AppData.VERSION;
        private static readonly string m_shownRateAndReviewDialogueKeyName = "AlreadyShownRateAndReviewDialogue" + AppData.VERSION;
        private const string m_gameRequestSoundKeyName = "gameRequestSound";
        private const string m_playerNotificationActivityKeyName = "playerNotificationActivity";
        private const string m_friendsNotificationActivityKeyName = "friendNotificationActivity";
        private const string m_gameSoundEnabledKeyName = "gameSoundEnabled";
        private const string m_timeOverSoundKeyName = "timeOverSound";
        private const string m_gameSoundVolumeKeyName = "gameSoundVolume";
        private const string m_playerTurnSoundEnabledKeyName = "playerTurnSoundEnabled";
        private const string m_gameEffectsSoundsEnabledKeyName = "gameEffectsSoundsEnabled";
        private const string m_dealerStoreHashKeyName = "dealerStoreHash";
        private static readonly string m_dealerIdKeyName = "DealerId";
        private const string m_deeplinkKeyName = "deeplink";
        private const string m_guestIdKeyName = "guest_id";
        private const string m_guestNameKeyName = "GuestNameKey";
        private const string m_guestImageKeyName = "GuestImageKey";
        private const string m_previousServerKeyName = "server";
        private const string m_previousPortKeyName = "port";
        /// <summary>
        /// These three are prefixes: the VIP and camera properties append the user's jid string to
        /// form a key per user.
        /// </summary>
        private static readonly string m_enableVipTableModeKeyName = "enableVipTableModeKey";
        private static readonly string m_shownVipFeatureDialogKeyName = "shownVipFeatureDialgKey";
        private static readonly string m_defaultCameraSetKeyName = "defaultCameraSetKey";
        private const string m_previousSelectedThemeKeyName = "selectedTheme";
        private const string m_firstTimeLaunchedKeyName = "launchedFirst";
        private const string m_giftsHashKeyName = "giftsHash";
        private const string m_previousTimer = "timer";
        /// <summary>
        /// GameCount and the do-not-show flag are versioned the same way, so the rating prompt
        /// logic restarts from zero on a new version.
        /// </summary>
        private static readonly string m_gameCountKeyName = "game_count" + AppData.VERSION;
        private static readonly string m_doNotShowAgainKeyName = "dont_show_again" + AppData.VERSION;
         #endregion
         #region Default Values

        /// <summary>
        /// A default is returned when its key is absent; for strings it is also returned when the
        /// stored value is empty, so a cleared value and an unset one read the same.
        /// </summary>
        private const string m_FBAccountIDDefault = "";
        private const string m_FBTokenDefault = "";
        private const string m_FBDateDefault = "";
        private const bool m_toastDefault = true;
        private const bool m_facebookInviteStatusDefault = false;
        private const bool m_chatEnabledDeafault = true;
        private const string m_channelUriDefault = "";
        private const bool m_enableSoundDefault = true;
        private const bool m_enableVibrationDefault = true;
        private const string m_firstLoggedInTimeDefault = "";
        private const int m_numberOfGamesPlayedDefault = 0;
        /// <summary>
        /// Default value for DealerID, not a key name.
        /// </summary>
        private const int m_dealerId = 0;
        private const float GameVolumeDefault = 1;
        private const bool m_gameRequestSoundDefault = true;
        private const bool m_shownRateAndReviewDialogueDefault = false;
        private const bool m_playerNotificationActivityDefault = true;
        private const bool m_friendNotificationActivityDefault = true;
        private const bool m_gameSoundEnabledDefault = true;
        private const bool m_timeOverSoundDefault = true;
        private const bool m_playerTurnSoundEnabledDefault = true;
        private const bool m_gameEffectsSoundsEnabledDefault = true;
        private const string m_dealerStoreHashDefault = "";
        private const string m_deeplinkDefault = "";
        private const string m_guestNameDefault = "";
        private const string m_guestImagePathDefault = "";

        private const string m_guestIdDefault = "";
        private const string m_previousServerDefault = "";
        private const int m_previousPortDefault = 0;
        /// <summary>
        /// Returned by PreviousTimer only while its key has never been written.
        /// </summary>
        private const int m_previousTimerDefault = 209;
        private const long m_gameCountDefault = 0;
        private const bool m_doNotShowAgainDefault = false;
        /// <summary>
        /// SelectedTheme reads this when its per-user key is missing or holds an empty string, so
        /// storing "" selects "Default".
        /// </summary>
        private const string m_previousSelectedThemeDefault = "Default";
        private const bool m_firstTimeLaunchedDefault = true;
        private const string m_giftsHashDefault = "";
        private const bool m_vipTableModeDefault = false;
        private const bool m_vipFeatureDialogShownDefault = false;
        
        /// <summary>
        /// Default for IsDefaultCameraSet; its key prefix is m_defaultCameraSetKeyName.
        /// </summary>
        private const bool  m_defaultCameraSet = true;

        private const bool m_backGroundSoundDefault = true;        
        #endregion
        #region SingleTon AppSettings
        /// <summary>
        /// Assigned once by the static constructor; the private setter keeps callers from replacing
        /// it.
        /// </summary>
        public static AppSettings Instance
        {
            get; private set;
        }
        /// <summary>
        /// The runtime runs this before any static member is first used, so Instance is set by the
        /// time it is read.
        /// </summary>
        static AppSettings()
        {
            Instance = new AppSettings();
        }

        private AppSettings()
        {
        }
        #endregion

        #region Data Related Methods

        /// <summary>
        /// Writes value with the PlayerPrefs setter matching its runtime type. A long is stored as
        /// a float, which holds whole numbers exactly only up to 16,777,216. A null value or any
        /// unlisted type matches no branch and writes nothing, leaving the previous entry.
        /// Exceptions are swallowed and the result is true in every case, so callers cannot tell
        /// from it whether the write happened.
        /// </summary>
        private bool AddOrUpdateValue(string Key, System.Object value)
        {
            bool valueChanged = true;
            try
            {
                // Locks on this instance, so writes here are serialised with the reads in
                // GetValueOrDefault.
                lock (this)
                {
                    // Each boxed value matches exactly one test: a boxed int is not a long, so int
                    // properties stay on SetInt and never take the float path; a bool becomes 1 or
                    // 0 through Convert.ToInt32.
                    if (value is int)
                        PlayerPrefs.SetInt(Key, (int)value);
                    else if (value is float)
                        PlayerPrefs.SetFloat(Key, (float)value);
                    else if (value is string)
                        PlayerPrefs.SetString(Key, (string)value);
                    else if (value is bool)
                        PlayerPrefs.SetInt(Key, Convert.ToInt32(value));
                    else if (value is long)
                        PlayerPrefs.SetFloat(Key, (float)(long)value);
                }
            }
            catch (Exception) { }

            return valueChanged;
        }

        /// <summary>
        /// Reads Key with the getter chosen by the runtime type of defaultValue, so the type a
        /// property reads must match the type it writes. A default of a type not listed is returned
        /// without reading.
        /// </summary>
        private valueType GetValueOrDefault<valueType>(string Key, valueType defaultValue)
        {
            valueType value;
            lock (this)
            {
                if (defaultValue is int)
                {
                    object retValue = (object)PlayerPrefs.GetInt(Key);
                    // GetInt yields 0 for a missing key, so HasKey decides: with PreviousTimer
                    // never written the result is 209, not 0.
                    value = PlayerPrefs.HasKey(Key) ? (valueType)retValue : defaultValue;
                }
                else if (defaultValue is float)
                {
                    // HasKey chooses the default first, so the -1 fallback never reaches the
                    // caller; an unset GameVolume reads 1.
                    object retValue = (object)PlayerPrefs.GetFloat(Key, -1);
                    value = PlayerPrefs.HasKey(Key) ? (valueType)retValue : defaultValue;
                }
                else if (defaultValue is string)
                {
                    object retValue = (object)PlayerPrefs.GetString(Key, string.Empty);
                    // An empty stored string also gives the default: after SelectedTheme is set to
                    // "", it reads back as "Default".
                    value = PlayerPrefs.HasKey(Key) && !string.IsNullOrEmpty((string)retValue) ? (valueType)retValue : defaultValue;
                }
                else if (defaultValue is bool)
                {
                    // Any nonzero stored int reads as true, matching the 1 or 0 that
                    // AddOrUpdateValue writes for a bool.
                    object retValue = PlayerPrefs.HasKey(Key) ? (object)Convert.ToBoolean(PlayerPrefs.GetInt(Key)) : (object)defaultValue;
                    value = (valueType)retValue;
                }
                else if (defaultValue is long)
                {
                    // The stored float is cast to long, dropping any fraction; a GameCount written
                    // as 15 comes back as 15.
                    object retValue = (object)(long)PlayerPrefs.GetFloat(Key, 0);
                    value = PlayerPrefs.HasKey(Key) ? (valueType)retValue : defaultValue;
                }
                else
                {
                    value = defaultValue;
                } 
            }

            return value;
        }

        private void Save()
        {
        }
        #endregion

        public bool IsBackGroundMusicEnabled
        {
            get
            {
                return GetValueOrDefault(m_backGroundMusicKeyName, m_backGroundSoundDefault);
            }

            set
            {
                AddOrUpdateValue(m_backGroundMusicKeyName, value);
                Save();
            }

        }

        public string FacebookAccountId
        {
            get
            {
                return GetValueOrDefault(m_FBAccountIdKeyName, m_FBAccountIDDefault);
            }

            set
            {
                AddOrUpdateValue(m_FBAccountIdKeyName, value);
                Save();
            }
        }

        public string PushToken
        {
            get
            {
                // Stored under the "UriSetting" key with an empty default, so an unset token reads
                // as an empty string.
                return GetValueOrDefault(m_channelUriKeyName, m_channelUriDefault);
            }

            set
            {
                AddOrUpdateValue(m_channelUriKeyName, value);
                Save();
            }
        }

        public bool PushNotificationOn
        {
            get
            {
                // Stored under the "ToastSetting" key and on by default.
                return GetValueOrDefault(m_toastKeyName, m_toastDefault);
            }
            set
            {
                AddOrUpdateValue(m_toastKeyName, value);
                Save();
            }
        }

        public bool isChatON
        {
            get
            {
                return GetValueOrDefault(m_chatEnableKeyName, m_chatEnabledDeafault);
            }
            set
            {
                AddOrUpdateValue(m_chatEnableKeyName, value);
                Save();
            }

        }

        public string FacebookAccessToken
        {
            get
            {
                return GetValueOrDefault(m_FBTokenKeyName, m_FBTokenDefault);
            }
            set
            {
                AddOrUpdateValue(m_FBTokenKeyName, value);
                Save();
            }
        }

        public bool FacebookInviteStatus
        {
            get
            {
                return GetValueOrDefault(m_facebookInviteStatus, m_facebookInviteStatusDefault);
            }
            set
            {
                AddOrUpdateValue(m_facebookInviteStatus, value);
                Save();
            }
        }

        public string FacebookTokenExpirationTime
        {
            get
            {
                // Kept as an unparsed string with an empty default.
                return GetValueOrDefault(m_FBDateKeyName, m_FBDateDefault);
            }
            set
            {
                AddOrUpdateValue(m_FBDateKeyName, value);
                Save();
            }
        }


        public bool EnableSound
        {
            get
            {
                return GetValueOrDefault(m_enableSoundKeyName, m_enableSoundDefault);
            }
            set
            {
                AddOrUpdateValue(m_enableSoundKeyName, value);
                Save();
            }
        }

        public float GameVolume
        {
            get
            {
                // Default 1; any float written is returned as is, with no range check here.
                return GetValueOrDefault(m_gameSoundVolumeKeyName, GameVolumeDefault);
            }
            set
            {
                AddOrUpdateValue(m_gameSoundVolumeKeyName, value);
                Save();
            }
        }

        public bool IsPlayerTurnVibrateEnabled
        {
            get
            {
                // Uses the "EnableVibration" key and is on by default.
                return GetValueOrDefault(m_enableVibrationKeyName, m_enableVibrationDefault);
            }
            set
            {
                AddOrUpdateValue(m_enableVibrationKeyName, value);
                Save();
            }
        }

        public int NumberOfGamesPlayed
        {
            get
            {
                // Stored as an int under the versioned played-games key, so it reads 0 again after
                // AppData.VERSION changes.
                return GetValueOrDefault(m_numberOfPlayedGamesKeyName, m_numberOfGamesPlayedDefault);
            }
            set
            {
                AddOrUpdateValue(m_numberOfPlayedGamesKeyName, value);
                Save();
            }
        }

        public int DealerID
        {
            get
            {
                // Key is not versioned; reads 0 until a dealer id is written.
                return GetValueOrDefault(m_dealerIdKeyName, m_dealerId);
            }
            set
            {
                AddOrUpdateValue(m_dealerIdKeyName, value);
                Save();
            }
        }

        public string FirstLoggedInTime
        {
            get
            {
                return GetValueOrDefault(m_firstLoggedInTimeKeyName, m_firstLoggedInTimeDefault);
            }
            set
            {
                AddOrUpdateValue(m_firstLoggedInTimeKeyName, value);
                Save();
            }
        }

        public bool AlreadyShownRateAndReview
        {
            get
            {
                // Versioned, so it reads false again after the version changes.
                return GetValueOrDefault(m_shownRateAndReviewDialogueKeyName, m_shownRateAndReviewDialogueDefault);
            }
            set
            {
                AddOrUpdateValue(m_shownRateAndReviewDialogueKeyName, value);
                Save();
            }
        }

        public bool IsGameRequestSoundEnabled
        {
            get
            {
                return GetValueOrDefault(m_gameRequestSoundKeyName, m_gameRequestSoundDefault);
            }
            set
            {
                AddOrUpdateValue(m_gameRequestSoundKeyName, value);
                Save();
            }
        }
        public bool IsPlayerNotificationActivityEnabled
        {
            get
            {
                return GetValueOrDefault(m_playerNotificationActivityKeyName, m_playerNotificationActivityDefault);
            }
            set
            {
                AddOrUpdateValue(m_playerNotificationActivityKeyName, value);
                Save();
            }
        }
        public bool IsFriendsNotificationActivityEnabled
        {
            get
            {
                return GetValueOrDefault(m_friendsNotificationActivityKeyName, m_friendNotificationActivityDefault);
            }
            set
            {
                AddOrUpdateValue(m_friendsNotificationActivityKeyName, value);
                Save();
            }
        }
        public bool IsGameSoundEnabled
        {
            get
            {
                return GetValueOrDefault(m_gameSoundEnabledKeyName, m_gameSoundEnabledDefault);
            }
            set
            {
                AddOrUpdateValue(m_gameSoundEnabledKeyName, value);
                Save();
            }
        }
        public bool IsTimeOverSoundEnabled
        {
            get
            {
                return GetValueOrDefault(m_timeOverSoundKeyName, m_timeOverSoundDefault);
            }
            set
            {
                AddOrUpdateValue(m_timeOverSoundKeyName, value);
                Save();
            }
        }

        public bool IsPlayerTurnSoundSoundEnabled
        {
            get
            {
                return GetValueOrDefault(m_playerTurnSoundEnabledKeyName, m_playerTurnSoundEnabledDefault);
            }
            set
            {
                AddOrUpdateValue(m_playerTurnSoundEnabledKeyName, value);
                Save();
            }
        }
        public bool IsGameEffectSoundsEnabled
        {
            get
            {
                return GetValueOrDefault(m_gameEffectsSoundsEnabledKeyName, m_gameEffectsSoundsEnabledDefault);
            }
            set
            {
                AddOrUpdateValue(m_gameEffectsSoundsEnabledKeyName, value);
                Save();
            }
        }
        public string DealerStoreHash
        {
            get
            {
                return GetValueOrDefault(m_dealerStoreHashKeyName, m_dealerStoreHashDefault);
            }
            set
            {
                AddOrUpdateValue(m_dealerStoreHashKeyName, value);
                Save();
            }
        }

        public string DeepLink
        {
            get
            {
                // An empty stored link reads back as the empty default, so writing "" has the same
                // effect as never setting it.
                return GetValueOrDefault(m_deeplinkKeyName, m_deeplinkDefault);
            }
            set
            {
                AddOrUpdateValue(m_deeplinkKeyName, value);
                Save();
            }
        }

        internal void SetDownloadedDealerHash(string key, string value)
        {
            // The key is used exactly as given, in the same store as the fixed names above, so it
            // must not match one of them. GetDealerImageUrl and GetBuddyHash also use raw keys, so
            // one key passed to two of these helpers reads and writes a single shared value.
            AddOrUpdateValue(key, value);
            Save();
        }

        internal string GetDownloadedDealerHash(string key)
        {
            return GetValueOrDefault(key, string.Empty);
        }

        internal void SetDownloadedThemeHash(string key, string value)
        {
            AddOrUpdateValue(key, value);
            Save();
        }

        internal string GetDownloadedThemeHash(string key)
        {
            return GetValueOrDefault(key, string.Empty);
        }

        internal string GetDownloadedThemePreviewHash(string key)
        {
            // The suffix keeps the preview hash apart from the theme hash: key "x" stores the
            // theme hash under "x" and its preview under "x_preview".
            return GetValueOrDefault(key + "_preview", string.Empty);
        }

        internal void SetDownloadedThemePreviewHash(string key, string value)
        {
            AddOrUpdateValue(key + "_preview", value);
            Save();
        }

        internal string GetPromotionImageHash(string key)
        {
            // The prefix gives promotions their own keys: promotion "spring" is stored under
            // "PromotionName_spring".
            return GetValueOrDefault("PromotionName_" + key, string.Empty);
        }

        internal void SetPromotionImageHash(string key, string value)
        {
            AddOrUpdateValue("PromotionName_" + key, value);
            Save();
        }

        internal string GetDealerImageUrl(string key)
        {
            // Same raw-key slot as GetDownloadedDealerHash, so passing one key to both returns the
            // same value.
            return GetValueOrDefault(key, string.Empty);
        }

        internal void SetDealerImageUrl(string key, string url)
        {
            AddOrUpdateValue(key, url);
            Save();
        }

        internal void clearFbLoginCredentials()
        {
            // Each write stores an empty string, which reads back as the empty default;
            // AddOrUpdateValue swallows its own exceptions, so all three writes are attempted.
            FacebookAccountId = string.Empty;
            FacebookAccessToken = string.Empty;
            FacebookTokenExpirationTime = string.Empty;
        }

        public void clearGuestLoginCredentials()
        {
            // Only the guest id is cleared; GuestName and GuestImagePath keep their stored values.
            GuestId = string.Empty;
        }


        public string GuestId
        {
            get
            {
                return GetValueOrDefault(m_guestIdKeyName, m_guestIdDefault);
            }
            set
            {
                AddOrUpdateValue(m_guestIdKeyName, value);
                Save();
            }
        }

        internal string GuestName
        {
            get
            {
                return GetValueOrDefault(m_guestNameKeyName, m_guestNameDefault);
            }
            set
            {
                AddOrUpdateValue(m_guestNameKeyName, value);
                Save();
            }
        }

        internal string GuestImagePath
        {
            get
            {
                return GetValueOrDefault(m_guestImageKeyName, m_guestImagePathDefault);
            }
            set
            {
                AddOrUpdateValue(m_guestImageKeyName, value);
                Save();
            }

        }

        internal string PreviousServer
        {
            get
            {
                // Server and port are separate keys; an unset server reads empty and an unset port
                // reads 0.
                return GetValueOrDefault(m_previousServerKeyName, m_previousServerDefault);
            }
            set
            {
                AddOrUpdateValue(m_previousServerKeyName, value);
                Save();
            }

        }

        internal int PreviousPort
        {
            get
            {
                return GetValueOrDefault(m_previousPortKeyName, m_previousPortDefault);
            }
            set
            {
                AddOrUpdateValue(m_previousPortKeyName, value);
                Save();
            }
        }

        internal int PreviousTimer
        {
            get
            {
                return GetValueOrDefault(m_previousTimer, m_previousTimerDefault);
            }
            set
            {
                AddOrUpdateValue(m_previousTimer, value);
                Save();
            }
        }

        internal long GameCount
        {
            get
            {
                // Stored as a float; see AddOrUpdateValue for the range that is kept exact.
                return GetValueOrDefault(m_gameCountKeyName, m_gameCountDefault);
            }
            set
            {
                AddOrUpdateValue(m_gameCountKeyName, value);
                Save();
            }
        }

        internal bool DoNotShowAgainRateAndReview
        {
            get
            {
                // Read by AppRater.onAppLaunched; once true, no prompt is considered until the
                // version changes.
                return GetValueOrDefault(m_doNotShowAgainKeyName, m_doNotShowAgainDefault);
            }
            set
            {
                AddOrUpdateValue(m_doNotShowAgainKeyName, value);
                Save();
            }
        }

        /// <summary>
        /// Prefix of a per-user key; the current user's jid Node is appended.
        /// </summary>
        private const string m_userFirstLogin = "firstLogin";
        private const bool m_userFirstLoginDefault = true;

        public bool FirstLogin
        {
            get
            {
                // With no app, user or jid the getter returns false, not the true default, so
                // callers see no first login until a user is known.
                if (MainApp.m_mainApp != null && MainApp.m_mainApp.CurrentUser != null && MainApp.m_mainApp.CurrentUser.FriendJid != null)
                    return GetValueOrDefault(m_userFirstLogin + MainApp.m_mainApp.CurrentUser.FriendJid.Node, m_userFirstLoginDefault);
                else
                    return false;
            }
            set
            {
                // Writes nothing when there is no current user or jid.
                if (MainApp.m_mainApp.CurrentUser != null && MainApp.m_mainApp.CurrentUser.FriendJid != null)
                {
                    AddOrUpdateValue(m_userFirstLogin + MainApp.m_mainApp.CurrentUser.FriendJid.Node, value);
                    Save();
                }
            }
        }
        
        

        public string SelectedTheme
        {
            get
            {
                // Reading requires MainApp.m_mainApp, its CurrentUser and FriendJid to be set; the
                // key uses Node, so each user keeps a separate theme that defaults to "Default".
                return GetValueOrDefault(m_previousSelectedThemeKeyName + MainApp.m_mainApp.CurrentUser.FriendJid.Node, m_previousSelectedThemeDefault);
            }
            set
            {
                AddOrUpdateValue(m_previousSelectedThemeKeyName + MainApp.m_mainApp.CurrentUser.FriendJid.Node, value);
                Save();
            }
        }


        public bool IsFirstTimeLaunched
        {
            get
            {
                // Device-wide flag, true until something writes false.
                return GetValueOrDefault(m_firstTimeLaunchedKeyName, m_firstTimeLaunchedDefault);
            }
            set
            {
                AddOrUpdateValue(m_firstTimeLaunchedKeyName, value);
                Save();
            }
        }

        public string GiftsHash
        {
            get
            {
                // Device-wide rather than per user, with an empty default.
                return GetValueOrDefault(m_giftsHashKeyName, m_giftsHashDefault);
            }
            set
            {
                AddOrUpdateValue(m_giftsHashKeyName, value);
                Save();
            }
        }

        public void SetBuddyHash(string buddyId, string hash)
        {
            // buddyId is used as the raw key; see SetDownloadedDealerHash on the shared key space.
            AddOrUpdateValue(buddyId, hash);
            Save();
        }

        public string GetBuddyHash(string buddyId)
        {
            return GetValueOrDefault(buddyId, string.Empty);
        }

        /// <summary>
        /// Stores an expiry two days from now as an OLE Automation date under fbId + "_Timer". OA
        /// dates of the current era lie between 32,768 and 65,536 days, where a float's spacing is
        /// 1/256 day, so the stored time is rounded to about 5.6 minutes.
        /// </summary>
        public void SetAvatarTime(string fbId)
        {
            /// save time in oadate
            float oaTime = (float)System.DateTime.Now.AddDays(2).ToOADate();
            AddOrUpdateValue(fbId + "_Timer", oaTime);
            Save();
        }

        public float GetAvatarTime(string fbId)
        {
            // Returns 0 for an fbId never passed to SetAvatarTime.
            return GetValueOrDefault(fbId + "_Timer", 0.0f);
        }

        public bool IsVipTableModeEnabled
        {
            get
            {
                // Uses FriendJid.ToString() where FirstLogin and SelectedTheme use Node, so these
                // keys differ in format from theirs; a current user with a jid is required.
                string userJId = TeenPatti.NetworkInterface.MainApp.m_mainApp.CurrentUser.FriendJid.ToString();
                return GetValueOrDefault(m_enableVipTableModeKeyName + userJId, m_vipTableModeDefault);
            }
            set
            {
                string userJId = TeenPatti.NetworkInterface.MainApp.m_mainApp.CurrentUser.FriendJid.ToString();
                AddOrUpdateValue(m_enableVipTableModeKeyName + userJId, value);
                Save();
            }
        }

        public bool IsVipFeatureDialogShown
        {
            get
            {
                string userJId = MainApp.m_mainApp.CurrentUser.FriendJid.ToString();
                // Per-user flag, false until written for that jid.
                return GetValueOrDefault(m_shownVipFeatureDialogKeyName + userJId, m_vipFeatureDialogShownDefault);
            }
            set
            {
                string userJId = MainApp.m_mainApp.CurrentUser.FriendJid.ToString();
                AddOrUpdateValue(m_shownVipFeatureDialogKeyName + userJId, value);
                Save();
            }
        }

        public bool IsDefaultCameraSet
        {
            get
            {
                string userJId = MainApp.m_mainApp.CurrentUser.FriendJid.ToString();
                // Per-user flag that reads true until written for that jid.
                return GetValueOrDefault(m_defaultCameraSetKeyName + userJId, m_defaultCameraSet);
            }
            set
            {
                string userJId = MainApp.m_mainApp.CurrentUser.FriendJid.ToString();
                AddOrUpdateValue(m_defaultCameraSetKeyName + userJId, value);
                Save();
            }
        }
    }

}
