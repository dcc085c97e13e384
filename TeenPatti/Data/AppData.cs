using DeviceHelperLibrary;
using UnityEngine;

namespace TeenPatti.Data
{
    //the version of the client and where its files are kept under the data path
    public static class AppData
    {
        public static string isFirstLogin;

        /// <summary>
        /// Asked of the device helper on every read; nothing is stored here.
        /// </summary>
        public static string VERSION
        {
            get { return DeviceHelper.GetApplicationVersion(); }
        }

        // folder of the players' avatars, one "<id>.jpg" each
        public static string AVATAR_DIRECTORY
        {
            get { return Application.persistentDataPath + "/PlayerAvatars"; }
        }

        // folder the avatars were kept in before; deleted at start
        public static string OLD_AVATAR_DIRECTORY
        {
            get { return Application.persistentDataPath + "/Avatars"; }
        }

        // the guest's own avatar, relative to the data path
        public const string PLAYER_AVATAR_IMAGE = "/player_avatar.jpg";

        // folder under the data path with the dealers' zips and their unpacked folders
        public const string DEALER_DOWNLOAD_FOLDER_NAME = "Dealers";

        // prefix of the theme previews, "<theme>.jpg" follows
        public static string THEME_PREVIEW_IMAGE
        {
            get { return Application.persistentDataPath + "/ThemePreview_"; }
        }

        public static string GIFTS_IMAGE
        {
            get { return Application.persistentDataPath + "/gifts.jpg"; }
        }

        /// <summary>
        /// One image holding every dealer's icon; DealerManager splits it into m_iconsPerRow
        /// columns.
        /// </summary>
        public static string DEALERS_IMAGE
        {
            get { return Application.persistentDataPath + "/dealers.jpg"; }
        }
    }
}
