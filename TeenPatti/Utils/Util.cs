using System;
using TeenPatti.Helpers;
using TeenPatti.NetworkInterface;
using TeenPatti.Structs;
using TeenPatti.UiScripts;
using UnityEngine;

namespace TeenPatti.Utils
{
    //helpers shared by the screens: seat arithmetic, the table type, the loading dialog and small tools
    public static partial class Util
    {
        // the table has five places; place 1 is the front one, where the player who sits sees himself
        private const int NUM_OF_SEATS = 5;

        /// <summary>
        /// Indexed by place minus one: place 1 is element 0, and places outside 1..5 throw.
        /// </summary>
        private static readonly Vector3[] PLAYER_POSITIONS = {
            new Vector3(0f, 0f, -3f),
            new Vector3(4f, 0f, -1.5f),
            new Vector3(3f, 0f, 2f),
            new Vector3(-3f, 0f, 2f),
            new Vector3(-4f, 0f, -1.5f)
        };

        // how much of the hand cards the card shader clips at each place
        private static readonly float[] CARD_CLIPPING_VALUES = { 0f, 0.2f, 0.3f, 0.3f, 0.2f };

        // how much of the name and chips texts the shader clips left and right at each place
        private static readonly float[] NAME_CLIPPING_LEFT = { 0f, 0f, 0f, 0.2f, 0.2f };
        private static readonly float[] NAME_CLIPPING_RIGHT = { 0f, 0.2f, 0.2f, 0f, 0f };

        private static readonly Vector3 SIX_PATTI_INFO_POSITION = new Vector3(0f, -0.35f, 0f);

        private const float DEFAULT_CAMERA_FIELD_OF_VIEW = 60f;
        private const float OPEN_CAMERA_FIELD_OF_VIEW = 70f;

        private const string SCENE_LOADING_DIALOG = "SceneLoadingDialog";
        private static GameObject sceneLoadingDialog;

        #region seats

        // the place (1..5) at which the seat "index" is shown: the player's own seat comes to place 1
        public static int getRelativeIndex(int index)
        {
            int myIndex = TeenPattiViewController.getInstance().getMyIndex();
            // A player not seated (index 0 or below) sees the seats unchanged.
            if (myIndex <= 0)
            {
                return index;
            }
            // Sitting at seat 3, seat 3 shows at place 1 and seat 1 at place 4 (1 + 1 - 3 = -1,
            // wrapped to 4).
            return wrapSeat(index + 1 - myIndex);
        }

        // the seat shown at the place "relativeIndex"
        public static int getAbsoluteIndex(int relativeIndex)
        {
            int myIndex = TeenPattiViewController.getInstance().getMyIndex();
            if (myIndex <= 0)
            {
                return relativeIndex;
            }
            // This is the inverse of getRelativeIndex: place 4 while sitting at seat 3 gives 4 - 1
            // + 3 = 6, wrapped to seat 1.
            return wrapSeat(relativeIndex - 1 + myIndex);
        }

        /// <summary>
        /// One step is enough: with seat and place both in 1..5, the input lies in -3..9.
        /// </summary>
        private static int wrapSeat(int index)
        {
            if (index > NUM_OF_SEATS)
            {
                index -= NUM_OF_SEATS;
            }
            else if (index < 1)
            {
                index += NUM_OF_SEATS;
            }
            return index;
        }

        public static Vector3 getPlayerPositionAt(int position)
        {
            return PLAYER_POSITIONS[position - 1];
        }

        // puts the cards of seat "index" on the place "position"
        public static void resetCardPos(Transform playerCardParent, Transform playerCardPosParent, int index, int position)
        {
            // The card holders are named by seat, and their positions by place.
            playerCardParent.Find(Const.GO_PLAYER_CARDS + index).position = playerCardPosParent.Find(Const.GO_PLAYER_CARDS_POS + position).position;
        }

        // puts the chips stack of seat "index" on the place "position"
        public static void resetChipsPos(int index, int position)
        {
            GameObject.Find(Const.GO_CHIPS).transform.Find(Const.GO_PLAYER_CHIPS_STACK + index).position = GameObject.Find(Const.GO_CHIPS_POS + position).transform.position;
        }

        // puts the dealer icon of seat "index" on the place "position"
        public static void resetDealerIconPos(Transform dealerIconParent, Transform dealerIconPosParent, int index, int position)
        {
            dealerIconParent.Find(Const.GO_DEALER_ICON + index).position = dealerIconPosParent.Find(Const.GO_DEALER_ICON_POS + position).position;
        }

        public static float getCardClippingValue(int position)
        {
            return CARD_CLIPPING_VALUES[position - 1];
        }

        public static void getPlayerChipsNameClippingValue(int position, out float left, out float right)
        {
            left = NAME_CLIPPING_LEFT[position - 1];
            right = NAME_CLIPPING_RIGHT[position - 1];
        }

        public static Vector3 getInfoPos()
        {
            return SIX_PATTI_INFO_POSITION;
        }

        #endregion

        #region table type

        public static bool IsTournament()
        {
            // With no table controller, as in the lobby, these checks answer false.
            TeenPattiViewController controller = TeenPattiViewController.getInstance();
            return controller != null && controller.isTournament();
        }

        public static bool Is6PattiTournament()
        {
            TeenPattiViewController controller = TeenPattiViewController.getInstance();
            return controller != null && controller.is6PattiTournament();
        }

        public static bool IsVipTable()
        {
            TeenPattiViewController controller = TeenPattiViewController.getInstance();
            return controller != null && controller.isVipTable();
        }

        public static bool IsVipModeEnable()
        {
            return MainApp.m_mainApp.vipFeatureState == VipFeatureState.ENABLED;
        }

        #endregion

        #region loading dialog

        // the dialog stays over the level load that joins a table; the table hides it
        public static void ShowSceneLoadingDialog(string msg)
        {
            // The dialog is created once and kept across level loads; later calls only change its
            // text.
            if (sceneLoadingDialog == null)
            {
                GameObject prefab = Resources.Load<GameObject>(SCENE_LOADING_DIALOG);
                if (prefab == null)
                {
                    // Without the prefab, the message is only logged.
                    Debug.Log(msg);
                    return;
                }
                sceneLoadingDialog = UnityEngine.Object.Instantiate(prefab);
                UnityEngine.Object.DontDestroyOnLoad(sceneLoadingDialog);
            }
            sceneLoadingDialog.GetComponentInChildren<UILabel>().text = msg;
            sceneLoadingDialog.SetActive(true);
        }

        public static void HideSceneLoadingDialog()
        {
            if (sceneLoadingDialog != null)
            {
                sceneLoadingDialog.SetActive(false);
            }
        }

        #endregion

        public static bool IsNetworkAvailable()
        {
            return NetworkReceiverLibrary.NetworkReceiverHelper.IsNetworkAvailable;
        }

        public static void Log(string format, params object[] args)
        {
            Debug.Log(string.Format(format, args));
        }

        public static T GetComponentByTag<T>(string tag)
        {
            return GameObject.FindGameObjectWithTag(tag).GetComponent<T>();
        }

        public static void ExtractZipFile(string archiveFilenameIn, string password, string outFolder)
        {
            ThemeDowloadManager.ExtractZipFile(archiveFilenameIn, password, outFolder);
        }

        // the on-screen keyboard belongs to the selected input: taking the selection away closes it
        public static void HideKeyboard()
        {
            UICamera.selectedObject = null;
        }

        // the table camera: the default view, or the open (wider) one the player can switch to
        public static void SetCamera()
        {
            Camera.main.fieldOfView = AppSettings.Instance.IsDefaultCameraSet ? DEFAULT_CAMERA_FIELD_OF_VIEW : OPEN_CAMERA_FIELD_OF_VIEW;
        }

        public static string decodeUrl(string url)
        {
            // Decodes percent escapes (%20 becomes a space); a plus sign stays as it is.
            return Uri.UnescapeDataString(url);
        }
    }
}
