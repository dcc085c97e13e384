/*
 * Drives the lobby screen: it shows the current player's profile, counters for invitations and
 * unread chat, the invite-code and rating dialogs, and the grid of lobby buttons whose order and
 * promotional entries come from the server. OnEnable subscribes to the shared MainApp events and
 * builds the screen, and OnDisable unsubscribes and destroys the promotional buttons created at
 * run time, so the two must stay paired. UpdateOrder is the core layout step: it sorts the button
 * list by index, places the fixed table buttons, creates gift buttons, records their claim URLs in
 * urlDic, and then queues a delayed table reposition. Click handlers read urlDic through the index
 * prefix of a button's name to choose between an in-app deep link and a web view. Most table-join
 * handlers start a request on MainApp and show a loading dialog, and the error handlers here hide
 * it again.
 */
using System;
using UnityEngine;
using System.Collections;
using TeenPatti.NetworkInterface;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using TeenPatti.Data;
using TeenPatti.Game;
using System.IO;
using System.Security;
using TeenPatti.Utils;
using TeenPatti.Helpers;
using TeenPatti.Structs;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.XMPP;
using Analytics;
using DeviceHelperLibrary;

namespace TeenPatti.UiScripts
{
    public class MainActivity : MonoBehaviour
    {
		/// <summary>
		/// Last button order received through HandleOnButtonOrderReceived; it is stored after the
		/// layout has already been rebuilt from the same list.
		/// </summary>
		public List<TeenPattiButtonsOrderStruct> btnOrder;

        private MainApplication mainApplication;
        private Jid jidForRejoin;

        public GameObject DynamicUI;

        public GameObject userName;
        public GameObject userLevel;
        public GameObject userChips;
        public GameObject userAvatar;
        public GameObject userLevelProgress;
        public GameObject goDialogMoneyUpdate;
        public GameObject mainMenu_BG;
        public GameObject goGameInvitationDialog;
        public GameObject goGameInviteBtn;
        public GameObject goGameInviteCounterBG;
        public GameObject goInvitationCounterLabel;
        public GameObject chatPanel;
        public GameObject transparentBG;
        public GameObject unreadMessageDialog;
        public GameObject unreadMessageButton;
        public GameObject unreadMessageCountLabel;
        public GameObject unreadMessageCounterBG;

        public GameObject settingsbutton;
        public GameObject ratingBtn;
        public GameObject leaderBoardButton;

        public GameObject goVipTableBtn;

        public GameObject friendList;

        private bool isChipsStore;

        /// <summary>
        /// Column count the lobby UITable had before any gift buttons were added; -1 means it has
        /// not been read yet, and UpdateOrder captures it on its first run.
        /// </summary>
        private int buttonCount;
        private int baseTableColumns = -1;

        public GameObject betting;
        public GameObject bettingIcon;
        public UITable table;

        /// <summary>
        /// Claim URLs of gift buttons, keyed by the button index that also prefixes each button's
        /// GameObject name; click handlers read the index back from that name to look up the URL.
        /// </summary>
        public Dictionary<int, string> urlDic;

        private UnityEngine.Object UserProfilePrefab;
        private GameObject UserProfileGO;
        public bool isUserProfileOpen = false;
        public GameObject ratingDialogue;
		public GameObject buyChipsDialogue;
		public GameObject buyChipsMessage;
        public GameObject buyDiamondDialogue;
		public UILabel buyDiamondMessage;
        public GameObject publicTable;
        public GameObject privateTable;
        public GameObject variationTable;
        public GameObject tournamentTable;
        /// <summary>
        /// Holds only the most recently created gift button; earlier ones are reached through
        /// DynamicBtns or by name.
        /// </summary>
        private GameObject promotionTable;
        public GameObject giftPromotion;
        public GameObject newGiftPromotion;
        public GameObject defaultBtn;
        public GameObject CongratsDialog;
        public GameObject RedeemDialog;
        public GameObject CouponCodeDialog;
        private bool isVipFeatureEnable;

        private bool isdDownloading;
        private bool isDownloadCompleted;
        private bool isDownloadCanceled;
        private bool isDownloadError;
        /// <summary>
        /// Mirrors the last OnApplicationPause status, and is reset to false on enable, so the
        /// variation and tournament handlers ignore taps while the app is paused.
        /// </summary>
        public bool AppPauseStatus;

        public GameObject crickPokerBtn; 
        public GameObject timeLeft;
        public GameObject freeGame;
        public GameObject cricketLoadingPanel;
        /// <summary>
        /// Promotional buttons created by UpdateOrder; OnDisable destroys every entry so the next
        /// enable can rebuild them without duplicates.
        /// </summary>
        public List<GameObject> DynamicBtns;

        /// <summary>
        /// Builds the lobby each time it is shown. Events are subscribed before anything else so
        /// updates that arrive during setup are not missed, and urlDic must exist before
        /// UpdateOrder because the gift cases write into it.
        /// </summary>
        void OnEnable()
        {
			SetBetIcon();
            subscribeEvents();

            Analytics.FlurryHelper.LogEvent("On_Lobby", FlurryParameters.getMainPanelParams());

            // Cached here because several handlers, including the rating prompt started below,
            // reach panels and dialogs through this component.
            mainApplication = GameObject.FindGameObjectWithTag(Const.TAG_GAME_CONTROLLER).GetComponent<MainApplication>();
            // Called directly with null arguments to fill the profile widgets once; later
            // refreshes come through the CurrentUser PropertyChanged subscription.
            updateCurrentUser(null, null);

            // The invite-code button is only enabled here when invite data exists; its label shows
            // the incentive amount inside NGUI colour markup.
            if (MainApp.m_mainApp.msg_url != null && MainApp.m_mainApp.msg_url.invite_code != null)
            {
                DynamicUI.gameObject.transform.FindChild("Btn_inviteCode").gameObject.SetActive(true);
                DynamicUI.gameObject.transform.FindChild("Btn_inviteCode").transform.FindChild("UPPER_TEXT").gameObject.GetComponent<UILabel>().text = "GET UPTO [E8F505FF]" + NumberFormatter.FormatNumber(MainApp.m_mainApp.msg_url.invite_incentive) + "[-] CHIPS FOR FREE";

            }

            // checking for the game invitation count
            int gameInviteCount = MainApp.m_mainApp.getGamesList().Count;
            // Only shows the invitation button when there are invitations; it is not hidden here
            // when the count is zero.
            if (gameInviteCount > 0)
            {
                goInvitationCounterLabel.GetComponent<UILabel>().text = gameInviteCount.ToString();
                goGameInviteBtn.SetActive(true);
            }

            // showing the unread message button while opening lobby
            showUnreadMessageButton();

            // seting the settings button state
            settingsbutton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
            // Re-enables the collider alongside the normal state so the settings button accepts
            // taps again after it was disabled elsewhere.
            settingsbutton.GetComponent<BoxCollider>().enabled = true;

            StartCoroutine("showPrompt");

            fixColorProfile();

            // dynamic buttons
            if (urlDic == null)
            {
                urlDic = new Dictionary<int, string>();
            }
            // A fresh list each enable, because OnDisable has destroyed the objects the previous
            // list referred to.
            DynamicBtns = new List<GameObject>();
            UpdateOrder(MainApp.m_mainApp.ButtonOrder);
            // False means no VIP animation on the table buttons when entering the lobby; only the
            // VIP toggle click animates.
            SetVipTable(false);
            AppPauseStatus = false;
        }

        /// <summary>
        /// Undoes OnEnable: unsubscribing here stops MainApp from calling into this component while
        /// it is inactive, and destroying the dynamic buttons keeps UpdateOrder from stacking
        /// copies on the next enable.
        /// </summary>
        void OnDisable()
        {
            unsubscribeEvents();
            StopCoroutine("showPrompt");
			 foreach (GameObject g in DynamicBtns)
				{
					Destroy(g);
				}
        }
		
		 /// <summary>
		 /// Polls the download manager: a count of zero means every downloadable button asset has
		 /// finished, so the layout is rebuilt with the stored order to pick up the new images.
		 /// Setting the count to -1 afterwards makes this fire once instead of every frame.
		 /// </summary>
		 void Update()
		{
			
			if (ButtonDownloadManager.Instance.DownloadableBtnCnt == 0)
				{
						UpdateOrder(MainApp.m_mainApp.ButtonOrder);
                        ButtonDownloadManager.Instance.DownloadableBtnCnt = -1;
				}
		}

        /// <summary>
        /// Restores the circular-button colour profile on the three round lobby buttons each time
        /// the lobby is enabled.
        /// </summary>
        private void fixColorProfile()
        {
            ColorUtils.resetDefaultButtonColor(ratingBtn, ColorData.CIRCULAR_BUTTON);
            ColorUtils.resetDefaultButtonColor(settingsbutton, ColorData.CIRCULAR_BUTTON);
            ColorUtils.resetDefaultButtonColor(leaderBoardButton, ColorData.CIRCULAR_BUTTON);
        }

        /// <summary>
        /// Started by name in OnEnable so OnDisable can stop it by the same name. After three
        /// seconds it shows the rating dialog when the launch count is a multiple of 15, for
        /// example on the 15th or 30th launch, and not while the betting screen is visible. A
        /// missing launch count reads as 0, which also counts as a multiple.
        /// </summary>
        private IEnumerator showPrompt()
        {
            yield return new WaitForSeconds(3);

            if ((PlayerPrefs.GetInt("num_launches") % 15) == 0 && !betting.activeInHierarchy)
            {
                // show the prompt
                Rate();
            }
        }

        /// <summary>
        /// Waits three frames so newly added or reordered children are in place before UITable lays
        /// them out, then one more frame before resetting the parent scroll view to the new content
        /// size. The last two lines pin the gift button and the public table button to fixed local
        /// y values after the layout pass.
        /// </summary>
        private IEnumerator reposition()
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            table.Reposition();
            yield return new WaitForEndOfFrame();
            table.transform.parent.GetComponent<UIScrollView>().ResetPosition();
            if (promotionTable != null)
                promotionTable.transform.localPosition = new Vector3(promotionTable.transform.localPosition.x, -36, promotionTable.transform.localPosition.z);
            publicTable.transform.localPosition = new Vector3(publicTable.transform.localPosition.x, -42, publicTable.transform.localPosition.z);
         }

        /// <summary>
        /// Every handler added here has a matching removal in unsubscribeEvents; removing with a
        /// new delegate instance works because delegates compare equal by target and method. The
        /// premium join events share the public and variation handlers.
        /// </summary>
        private void subscribeEvents()
        {

            if (MainApp.m_mainApp != null)
            {
                ButtonDownloadManager.Instance.OnDownloadButtonCompleted += new EventHandler<GenericEventArgs2<OpenReadCompletedEventArgs, CustomReadCompletedEventArgs>>(OnDownloadButtonCompleted);
 
                MainApp.m_mainApp.getAppDelegate().OnShowGameTable += new EventHandler(OnShowGameTable);
                MainApp.m_mainApp.OnJoinPublicTableSuccess += new EventHandler(OnJoinPublicTableSuccess);
                MainApp.m_mainApp.OnJoinPublicTableError += new EventHandler<GenericEventArgs2<String, bool>>(OnJoinPublicTableError);
                MainApp.m_mainApp.CurrentUser.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(updateCurrentUser);
                MainApp.m_mainApp.getAppDelegate().OnPlayerMoneyUpdateNotification += new EventHandler<GenericEventArgs4<String, String, bool, String>>(ShowPlayerMoneyUpdateNotification);

                MainApp.m_mainApp.OnInvitationListRetrieveSuccess += new EventHandler(OnInvitationListRetrieveSuccess);
                MainApp.m_mainApp.OnInvitationListRetrieveError += new EventHandler(OnInvitationListRetrieveError);

                MainApp.m_mainApp.onChatDataBaseUpdated += new EventHandler<GenericEventArgs1<GameMessageStruct>>(OnChatMessageReceived);
                MainApp.m_mainApp.getAppDelegate().OnInvitationChanged += new EventHandler(OnInvitationChanged);

                MainApp.m_mainApp.OnJoinVariationTableInfoError += new EventHandler<GenericEventArgs2<string, bool>>(OnJoinVariationTableInfoError);
                MainApp.m_mainApp.OnButtonOrderReceived += new EventHandler<GenericEventArgs1<List<TeenPattiButtonsOrderStruct>>>(HandleOnButtonOrderReceived);

                MainApp.m_mainApp.OnJoinPublicPremiumTableSuccess += new EventHandler(OnJoinPublicTableSuccess);
                MainApp.m_mainApp.OnJoinPublicPremiumTableError += new EventHandler<GenericEventArgs2<String, bool>>(OnJoinPublicTableError);

                MainApp.m_mainApp.OnJoinPremiumVariationTableInfoError += new EventHandler<GenericEventArgs2<string, bool>>(OnJoinVariationTableInfoError);

            }
        }


        public void inviteFriends()
        {
            friendList.SetActive(true);
        }
        /// <summary>
        /// Does nothing while the casino panel is open. If the server has no consumed message the
        /// dialog offers redeeming and shows the incentive title; otherwise the redeem button is
        /// hidden and the consumed message replaces the title.
        /// </summary>
        public void invitePressed()
        {
            if (mainApplication.casinoPanel.activeInHierarchy)
                return; 
            if (string.IsNullOrEmpty(MainApp.m_mainApp.msg_url.consumed_msg))
            {
                CouponCodeDialog.SetActive(true);
                CouponCodeDialog.transform.FindChild("InviteCode").transform.FindChild("Label").GetComponent<UILabel>().text = MainApp.m_mainApp.msg_url.invite_code;
                CouponCodeDialog.transform.FindChild("Title1").GetComponent<UILabel>().text = "FOR EVERY NEW FRIENDS GET " + NumberFormatter.FormatNumber(MainApp.m_mainApp.msg_url.invite_incentive) + " CHIPS";
            }
            else
            {
                CouponCodeDialog.SetActive(true);
                CouponCodeDialog.transform.FindChild("btn_redeemcode").gameObject.SetActive(false);
                CouponCodeDialog.transform.FindChild("InviteCode").transform.FindChild("Label").GetComponent<UILabel>().text = MainApp.m_mainApp.msg_url.invite_code;
                CouponCodeDialog.transform.FindChild("Title1").GetComponent<UILabel>().text = MainApp.m_mainApp.msg_url.consumed_msg;

            }

        }

        /// <summary>
        /// Clears the shown invite code before hiding, so a later open never shows a stale code
        /// before it is refilled.
        /// </summary>
        public void onCouponCodeDialogCloseClicked()
        {
            CouponCodeDialog.transform.FindChild("InviteCode").transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
            CouponCodeDialog.SetActive(false);
        }

        public void onRedeemDialogCloseClicked()
        {
            RedeemDialog.SetActive(false);
        }

        /// <summary>
        /// Reads the typed coupon from the label under the object named "EnterCode", sends it to
        /// MainApp, then resets the label to a single space; the result comes back through
        /// showCongratulationPanel.
        /// </summary>
        public void onRedeemContinueClicked()
        {
            string couponCode = GameObject.Find("EnterCode").gameObject.GetComponentInChildren<UILabel>().text;
            RedeemCouponStruct redeemData = new RedeemCouponStruct();
            redeemData.couponCode = couponCode;
            MainApp.m_mainApp.applyInviteCode(redeemData);
            GameObject.Find("EnterCode").gameObject.GetComponentInChildren<UILabel>().text = " ";
        }

        /// <summary>
        /// Switches from the invite-code dialog to the redeem dialog, closing the first so only one
        /// is visible.
        /// </summary>
        public void inviteThroughCode()
        {
            onCouponCodeDialogCloseClicked();
            RedeemDialog.SetActive(true);
            RedeemDialog.transform.FindChild("Title1").GetComponent<UILabel>().text = "YOU AND YOUR FRIEND WILL GET " + NumberFormatter.FormatNumber(MainApp.m_mainApp.msg_url.invite_incentive) + " CHIPS";
        }

        /// <summary>
        /// Calls a share method on the current Android activity through JNI with the message and
        /// URL from the server invite data; a returned "error" string leads to the install alert,
        /// and the invite dialog is closed in every case.
        /// </summary>
        public void inviteThroughWhatsapp()
        {

            string result = string.Empty;
            bool isAppInstalled = true;
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            result = currentActivity.Call<string>("shareOnWatsApp", MainApp.m_mainApp.msg_url.watsapp_sharing_msg, MainApp.m_mainApp.msg_url.watsapp_sharing_url);

            if (result.Equals("error") || !isAppInstalled)
            {
                mainApplication.alertDialogue.GetComponent<AlertDialog>().showDialogue("PLEASE INSTALL WHATSAPP IN YOUR DEVICE");
            }

            onCouponCodeDialogCloseClicked();
        }

        /// <summary>
        /// Guest sessions cannot send Facebook invites and only get an alert; logged-in users have
        /// the invite dialog closed first, then the Facebook App Invite dialog opened with the
        /// server sharing URL.
        /// </summary>
        public void inviteThroughFacebook()
        {
            string inviteURL = MainApp.m_mainApp.msg_url.fb_sharing_url;

            if (MainApp.m_mainApp.isGuestLoggedIn())
            {
                // Show message that you need to login with fb to play
                mainApplication.alertDialogue.GetComponent<AlertDialog>().showDialogue("PLEASE LOGIN FROM FACEBOOK");

            }
            else
            {
                onCouponCodeDialogCloseClicked();
                // Show the invite dialog
                Facebook.Unity.FB.Mobile.AppInvite(
                new Uri(MainApp.m_mainApp.msg_url.fb_sharing_url),
                 null,
                appInviteCallback
                );
            }
        }

        private void appInviteCallback(Facebook.Unity.IResult response)
        {
        }


        public void inviteThroughOther()
        {
            onCouponCodeDialogCloseClicked();
        }
        public void onCongratsCloseClicked()
        {
            CongratsDialog.SetActive(false);
        }

        public void onCongratsContinueClicked()
        {
            onCongratsCloseClicked();
        }


        /// <summary>
        /// Shows the result of a redeemed coupon and closes the redeem dialog. The server message
        /// is expected to hold a "%chips" placeholder that becomes the formatted incentive count
        /// followed by " chips"; if it is absent chipsMsg stays null and the label is set to null.
        /// </summary>
        public void showCongratulationPanel(RedeemCouponInfoStruct msgstruct)
        {
            CongratsDialog.SetActive(true);
            onRedeemDialogCloseClicked();
            if (CongratsDialog.gameObject.transform.Find("Congrats") != null)
            {
                string chipsMsg = null;
                if (msgstruct.m_message.Contains("%chips"))
                {
                    chipsMsg = msgstruct.m_message.Replace("%chips", NumberFormatter.FormatNumber(msgstruct.m_incentiveChips) + " chips");
                }

                CongratsDialog.gameObject.transform.Find("Congrats").gameObject.transform.Find("message").gameObject.GetComponent<UILabel>().text = chipsMsg;
            }
        }

        /// <summary>
        /// Mirror of subscribeEvents; any event added there has to be removed here or MainApp keeps
        /// calling into a disabled lobby.
        /// </summary>
        private void unsubscribeEvents()
        {
            if (MainApp.m_mainApp != null)
            {
                ButtonDownloadManager.Instance.OnDownloadButtonCompleted -= new EventHandler<GenericEventArgs2<OpenReadCompletedEventArgs, CustomReadCompletedEventArgs>>(OnDownloadButtonCompleted);

                MainApp.m_mainApp.getAppDelegate().OnShowGameTable -= new EventHandler(OnShowGameTable);
                MainApp.m_mainApp.OnJoinPublicTableSuccess -= new EventHandler(OnJoinPublicTableSuccess);
                MainApp.m_mainApp.OnJoinPublicTableError -= new EventHandler<GenericEventArgs2<String, bool>>(OnJoinPublicTableError);
                MainApp.m_mainApp.CurrentUser.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(updateCurrentUser);
                MainApp.m_mainApp.getAppDelegate().OnPlayerMoneyUpdateNotification -= new EventHandler<GenericEventArgs4<String, String, bool, String>>(ShowPlayerMoneyUpdateNotification);

                MainApp.m_mainApp.OnInvitationListRetrieveSuccess -= new EventHandler(OnInvitationListRetrieveSuccess);
                MainApp.m_mainApp.OnInvitationListRetrieveError -= new EventHandler(OnInvitationListRetrieveError);

                MainApp.m_mainApp.onChatDataBaseUpdated -= new EventHandler<GenericEventArgs1<GameMessageStruct>>(OnChatMessageReceived);
                MainApp.m_mainApp.getAppDelegate().OnInvitationChanged -= new EventHandler(OnInvitationChanged);

                MainApp.m_mainApp.OnJoinVariationTableInfoError -= new EventHandler<GenericEventArgs2<string, bool>>(OnJoinVariationTableInfoError);
                MainApp.m_mainApp.OnButtonOrderReceived -= new EventHandler<GenericEventArgs1<List<TeenPattiButtonsOrderStruct>>>(HandleOnButtonOrderReceived);
                MainApp.m_mainApp.OnJoinPublicPremiumTableSuccess -= new EventHandler(OnJoinPublicTableSuccess);
                MainApp.m_mainApp.OnJoinPublicPremiumTableError -= new EventHandler<GenericEventArgs2<String, bool>>(OnJoinPublicTableError);

                MainApp.m_mainApp.OnJoinPremiumVariationTableInfoError -= new EventHandler<GenericEventArgs2<string, bool>>(OnJoinVariationTableInfoError);
            }
        }
        /// <summary>
        /// Lays the buttons out from the new list first, then stores it in btnOrder.
        /// </summary>
        private void HandleOnButtonOrderReceived(object sender, GenericEventArgs1<List<TeenPattiButtonsOrderStruct>> e)
        {
            
            UpdateOrder(e.data_ );
            btnOrder = e.data_;
        }
        /// <summary>
        /// Rebuilds the lobby button grid from a server list; a null list leaves the grid
        /// untouched. Fixed buttons (public, private, tournament, variation) are renamed and moved,
        /// gift buttons are created fresh, and any fixed button whose type is absent from the list
        /// is hidden afterwards.
        /// </summary>
        private void UpdateOrder(List<TeenPattiButtonsOrderStruct> buttonOrder)
        {
            if (buttonOrder != null)
            {
                UITable uiTable = table.gameObject.GetComponent<UITable>();
                // Restoring the saved column count stops gift columns from accumulating across
                // calls: with a base of 3 and two gift entries the table ends at 5 columns, not 5
                // then 7.
                if (baseTableColumns < 0)
                    baseTableColumns = uiTable.columns;
                else
                    uiTable.columns = baseTableColumns;
                bool isPublicButton = false;
                bool isPrivateButton = false;
                bool isTournyButton = false;
                bool isVariationBtn = false;
                bool isPromotionBtn = false;

                // Sorted by buttonIndex so sibling indices are assigned in ascending order;
                // buttonIndex is 1-based, which is why each case uses buttonIndex - 1 as the
                // sibling position.
                var orderedBtns = from TeenPattiButtonsOrderStruct TPButtonOrder in buttonOrder
                                  orderby TPButtonOrder.buttonIndex

                                  select TPButtonOrder;

                foreach (var button in orderedBtns)
                {
                    switch (button.buttonType)
                    {
                        case TeenPattiButtonsOrderStruct.ButtonType.PUBLIC:
                            isPublicButton = true;
                            // The index prefix in the name is what click handlers read back to
                            // find the button's URL.
                            publicTable.name = button.buttonIndex + "_publicTable";
                            publicTable.transform.SetSiblingIndex(button.buttonIndex - 1);
                            break;
                        case TeenPattiButtonsOrderStruct.ButtonType.PRIVATE:
                            isPrivateButton = true;
                            privateTable.name = button.buttonIndex + "_privateTable";
                            privateTable.transform.SetSiblingIndex(button.buttonIndex - 1);
                            
                            break;
                        case TeenPattiButtonsOrderStruct.ButtonType.TOURNY:
                            isTournyButton = true;
                            tournamentTable.name = button.buttonIndex + "_tourneyTable";
                            tournamentTable.transform.SetSiblingIndex(button.buttonIndex - 1);
                            break;
                        case TeenPattiButtonsOrderStruct.ButtonType.VARIATION:
                            isVariationBtn = true;
                           if(button.buttonIndex!=2)
                             StartCoroutine(UpdateVipEnableBtn());
                            variationTable.name = button.buttonIndex + "_variationTable";
                            variationTable.transform.SetSiblingIndex(button.buttonIndex - 1);

                            break;
                        case TeenPattiButtonsOrderStruct.ButtonType.GIFTS:
                            // Each gift button widens the table by one column.
                            table.gameObject.GetComponent<UITable>().columns = table.gameObject.GetComponent<UITable>().columns + 1;
                            // Removes a gift button left from an earlier call with the same index
                            // before a new one is created.
                            GameObject alreadyPresentPromoGift = GameObject.Find(button.buttonIndex + "_PromotionTable");
                            if (alreadyPresentPromoGift != null)
                                Destroy(alreadyPresentPromoGift);
                            string gConstUrl = button.claimUrl;
                            int index = button.buttonIndex;
                            // The stored URL has its placeholders already filled, and replacing an
                            // existing key keeps one URL per index.
                            string gUrl = GetModifiedURL(gConstUrl);
                            if (urlDic.ContainsKey(index))
                            {
                                urlDic.Remove(index);
                            }
                            urlDic.Add(index, gUrl);
                            // Records the image hash for this promotion under its name in
                            // PlayerPrefs.
                            PlayerPrefs.SetString(button.promotionName, button.imgHash);
                            string gPath = Application.persistentDataPath + "/" + button.zipName + "/flair.png";
                            string gstillpath = Application.persistentDataPath + "/" + button.zipName + "/stilimage.png";
                            // The animated gift prefab is used only when both downloaded images
                            // exist in the promotion's folder; otherwise a plain default button
                            // carrying the server's default text takes the slot.
                            if (button.zipName != null && File.Exists(gPath) && File.Exists(gstillpath))
                            {
                                 promotionTable = NGUITools.AddChild(table.gameObject, giftPromotion);
                               
                            }
                            else
                            {
                                promotionTable = NGUITools.AddChild(table.gameObject, defaultBtn);
                                promotionTable.GetComponentInChildren<UILabel>().text = button.defaultText;
                                
                            }

                            promotionTable.SetActive(true);
                            isPromotionBtn = true;
                            promotionTable.name = button.buttonIndex + "_PromotionTable";
                            promotionTable.transform.SetSiblingIndex(button.buttonIndex - 1);

                            // Removing before adding keeps DynamicBtns free of duplicates so
                            // OnDisable destroys each object once.
                            if (DynamicBtns.Contains(promotionTable))
                                DynamicBtns.Remove(promotionTable);

                            DynamicBtns.Add(promotionTable);

                            // Each texture is applied only if its file exists, so missing images
                            // leave the prefab's own art in place.
                            PromoGift gPromoGift = promotionTable.transform.GetComponent<PromoGift>();
                            string gpath = Application.persistentDataPath + "/" + button.zipName + "/flair.png";
                            loadandApplytexture(gPromoGift.centerCircle, gpath);
                            gpath = Application.persistentDataPath + "/" + button.zipName + "/stilimage.png";
                            loadandApplytexture(gPromoGift.stillImage, gpath);
                            gpath = Application.persistentDataPath + "/" + button.zipName + "/centertext-.png";
                            loadandApplytexture(gPromoGift.centerText, gpath);
                            gpath = Application.persistentDataPath + "/" + button.zipName + "/back.png";
                            loadandApplytexture(gPromoGift.back, gpath);
                            break;

                        case TeenPattiButtonsOrderStruct.ButtonType.NEWGIFTS:
                            // Same flow as the GIFTS case but with the newer prefab, which needs
                            // the still image and centre-circle image and has no flair or
                            // centre-text layer.
                            table.gameObject.GetComponent<UITable>().columns = table.gameObject.GetComponent<UITable>().columns + 1;
                            GameObject alreadyPresentNewGift = GameObject.Find(button.buttonIndex + "_PromotionTable");
                            if (alreadyPresentNewGift != null)
                                Destroy(alreadyPresentNewGift);
                            
                            string gConstURL = button.claimUrl;
                            int indexValue = button.buttonIndex;                            
                            string gURL = GetModifiedURL(gConstURL);
                            if (urlDic.ContainsKey(indexValue))
                            {
                                urlDic.Remove(indexValue);
                            }
                            urlDic.Add(indexValue, gURL);
                            PlayerPrefs.SetString(button.promotionName, button.imgHash);
                            string gFilePath = Application.persistentDataPath + "/" + button.zipName + "/stilimage.png";
                            string gCenterCirclePath = Application.persistentDataPath + "/" + button.zipName + "/centercircle.png";
                            if ((button.zipName != null) && File.Exists(gFilePath) && File.Exists(gCenterCirclePath))
                            {
                                promotionTable = NGUITools.AddChild(table.gameObject, newGiftPromotion);
                            }
                            else
                            {
                                promotionTable = NGUITools.AddChild(table.gameObject, defaultBtn);
                                promotionTable.GetComponentInChildren<UILabel>().text = button.defaultText;
                            }

                            promotionTable.SetActive(true);
                            isPromotionBtn = true;
                            promotionTable.name = button.buttonIndex + "_PromotionTable";
                            promotionTable.transform.SetSiblingIndex(button.buttonIndex - 1);

                            if (DynamicBtns.Contains(promotionTable))
                                DynamicBtns.Remove(promotionTable);

                            DynamicBtns.Add(promotionTable);
                            
                            PromoGift gNewPromoGift = promotionTable.transform.GetComponent<PromoGift>();
                            string gNewpath = Application.persistentDataPath + "/" + button.zipName + "/stilimage.png";
                            loadandApplytexture(gNewPromoGift.stillImage, gNewpath);
                            gNewpath = Application.persistentDataPath + "/" + button.zipName + "/centercircle.png";
                            loadandApplytexture(gNewPromoGift.centerCircle, gNewpath);
                            gNewpath = Application.persistentDataPath + "/" + button.zipName + "/back.png";
                            loadandApplytexture(gNewPromoGift.back, gNewpath);
                            
                            break;
                        case TeenPattiButtonsOrderStruct.ButtonType.PROMOTION:

                            break;
                        case TeenPattiButtonsOrderStruct.ButtonType.SPECIAL_TOURNY:

                            break;
                        case TeenPattiButtonsOrderStruct.ButtonType.WINNER:
                            break;

                    }
                }
                if (!isPublicButton)
                {
                    publicTable.SetActive(false);
                }
                if (!isPrivateButton)
                {
                    privateTable.SetActive(false);
                }
                if (!isVariationBtn)
                {
                    variationTable.SetActive(false);
                }
                if (!isTournyButton)
                {
                    tournamentTable.SetActive(false);
                }
                // promotionTable may still point at a button from an earlier call, so it is hidden
                // when the new list has no gift entries.
                if (!isPromotionBtn && promotionTable!=null)
                {
                    promotionTable.SetActive(false);
                }
              
                // Layout is deferred to the coroutine because newly added children are not
                // positioned until later frames.
                StartCoroutine(reposition());
            }
        } 



        /// <summary>
        /// Skips the load when the file is missing, so callers can pass paths for optional images.
        /// </summary>
        private void loadandApplytexture(GameObject gameobject, string path)
		{
			if (File.Exists(path))
			{
                    StartCoroutine(loadAndApplytexture(gameobject, path));
			}
		}

        /// <summary>
        /// Fills URL placeholders: $DEVID$ with the device id, $FBTOKEN$ with the stored Facebook
        /// access token, and $USERID$ with the node part of the player's JID. For example
        /// "…?d=$DEVID$" becomes "…?d=" followed by the device id; $USERID$ stays in place when
        /// there is no current user.
        /// </summary>
        private string GetModifiedURL(string url)
        {
            if (url.Contains("$DEVID$"))
                url = url.Replace("$DEVID$", DeviceHelper.GetDeviceId());
            if (url.Contains("$FBTOKEN$"))
            {
                url = url.Replace("$FBTOKEN$", AppSettings.Instance.FacebookAccessToken);
            }
            if (url.Contains("$USERID$"))
            {
                CurrentUser currentUser = MainApp.m_mainApp.CurrentUser;
                if (currentUser != null)
                {
                    url = url.Replace("$USERID$", currentUser.FriendJid.Node);
                }
            }
            return url;
        }

           public IEnumerator loadAndApplytexture(GameObject go, string link)
        {
            WWW img = new WWW("file://" + link);
            yield return img;
            if (img.error == null)
            {
                Texture2D tex = new Texture2D(4, 4, TextureFormat.ARGB32, false);
                tex.LoadImage(img.bytes);
                if (go != null)
                {
                    if (go.activeInHierarchy)
                     go.transform.GetComponent<UITexture>().mainTexture = tex;
                }
            }

            img.Dispose();
            img = null;
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Records the outcome of a button asset download from the two event argument parts: either
        /// part cancelling sets the cancelled flag, and any error sets the error flag, otherwise
        /// the completed flag.
        /// </summary>
        private void OnDownloadButtonCompleted(object sender, GenericEventArgs2<OpenReadCompletedEventArgs, CustomReadCompletedEventArgs> e)
        {
            isdDownloading = false;
            if (e.data1_.Cancelled || e.data2_.Cancelled) 
            {
                isDownloadCanceled = true;
            }
            if (e.data1_.Error != null || e.data2_.Error)
            {
                isDownloadError = true;
            }
            else
            {
                isDownloadCompleted = true;
            }
        }
        /// <summary>
        /// Called when a game table is ready: the game controller object is marked to survive the
        /// scene change, memory is freed, and scene 1 is loaded.
        /// </summary>
        private void OnShowGameTable(System.Object sender, EventArgs e)
        {
            HideDialog();

            GameObject go = GameObject.FindGameObjectWithTag(Const.TAG_GAME_CONTROLLER);
            DontDestroyOnLoad(go);

            Resources.UnloadUnusedAssets();
            Application.LoadLevel(1);
        }

        void OnJoinPublicTableSuccess(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Also handles the premium table error event. The loading dialog shown by the join is
        /// hidden first; a money error opens the buy-chips dialog with the server message and logs
        /// the popup, any other error shows a plain alert.
        /// </summary>
        private void OnJoinPublicTableError(object sender, GenericEventArgs2<String, Boolean> e)
        {
            Util.HideSceneLoadingDialog();
            String error = e.data1_;
            Boolean isMoneyError = e.data2_;

            if (isMoneyError)
            {
                Dictionary<string, string> map;
                map = FlurryParameters.getMainPanelParams();
                map.Add("Source", "Lobby");
                map.Add("reason", "Dont have money to join public table");
                FlurryHelper.LogEvent("Buy_Chips_PopUp", map);
				buyChipsMessage.GetComponent<UILabel>().text = error;
                buyChipsDialogue.SetActive(true);
            }
            else
            {
                mainApplication.alertDialogue.GetComponent<AlertDialog>().showDialogue(error);
            }
        }

        /// <summary>
        /// Shared by the normal and premium variation error events. It closes the variation dialog,
        /// then branches on money error like the public table handler; the error log at the end
        /// runs in both branches.
        /// </summary>
        void OnJoinVariationTableInfoError(object sender, GenericEventArgs2<String, Boolean> e)
        {
            Util.HideSceneLoadingDialog();
            String error = e.data1_;
            Boolean isMoneyError = e.data2_;

            mainApplication.dialogVariationTable.SetActive(false);

            if (isMoneyError)
            {
                Dictionary<string, string> map;
                map = FlurryParameters.getMainPanelParams();
				map.Add("Source", "Lobby");
                map.Add("reason", "Dont have money to join variation table");
                FlurryHelper.LogEvent("Buy_Chips_PopUp", map);
				buyChipsMessage.GetComponent<UILabel>().text = error;
                buyChipsDialogue.SetActive(true);

            }
            else
            {
                mainApplication.alertDialogue.GetComponent<AlertDialog>().showDialogue(error);
            }
            FlurryHelper.LogError("Join_variation_table_error", "Join variation table error since user has insufficient chips");
        }

        public void onBuyChipsClicked()
        {
            OnCloseBuyChipsDialoguePressed();
            onStoreButtonClicked("chips");
        }

        /// <summary>
        /// Logs the popup close with the public-table reason in every case before hiding the
        /// dialog.
        /// </summary>
        public void OnCloseBuyChipsDialoguePressed()
        {
			Dictionary<string, string> map;
                map = FlurryParameters.getMainPanelParams();
				map.Add("Source", "Lobby");
                map.Add("reason", "Dont have money to join public table");
                FlurryHelper.LogEvent("Buy_Chips_PopUp_Closed", map);

            buyChipsDialogue.SetActive(false);
        }

        /// <summary>
        /// Increments the counter by parsing its current label, so the label must hold an integer;
        /// showUnreadMessageButton sets it to "0" or the real count, and int.Parse throws on any
        /// other text. An open unread dialog gets the new message added and its grid repositioned.
        /// </summary>
        void OnChatMessageReceived(object sender, GenericEventArgs1<GameMessageStruct> e)
        {
            unreadMessageCountLabel.GetComponent<UILabel>().text = (int.Parse(unreadMessageCountLabel.GetComponent<UILabel>().text) + 1).ToString();
            unreadMessageButton.SetActive(true);

            if (unreadMessageDialog.activeInHierarchy)
            {
                unreadMessageDialog.GetComponent<UnreadChatMsgDialog>().addNewMessage(e.data_);
                unreadMessageDialog.GetComponent<UnreadChatMsgDialog>().repositionGrid();
            }
        }

        /// <summary>
        /// Resets the counter from MainApp's unread list, hiding the button when the list is empty;
        /// this also resynchronises the label after chats are marked read.
        /// </summary>
        public void showUnreadMessageButton()
        {
            List<GameMessageStruct> unReadMessageArray = MainApp.m_mainApp.getUnreadMessage();
            if (unReadMessageArray.Count > 0)
            {
                unreadMessageButton.SetActive(true);
                unreadMessageCountLabel.GetComponent<UILabel>().text = unReadMessageArray.Count.ToString();
            }
            else
            {
                unreadMessageCountLabel.GetComponent<UILabel>().text = "0";
                unreadMessageButton.SetActive(false);
            }
        }

        /// <summary>
        /// Opening the dialog disables the button and its collider, and restyles the counter
        /// background and label.
        /// </summary>
        public void OnUnreadMsgBtnClick()
        {
            AudioManager.INSTANCE.playUiMenuBtnTapAudio();
            unreadMessageDialog.GetComponent<UnreadChatMsgDialog>().initMsgDialog();
            unreadMessageDialog.SetActive(true);
            unreadMessageButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
            unreadMessageButton.GetComponent<BoxCollider>().enabled = false;

            unreadMessageCounterBG.GetComponent<UISprite>().color = new Color((120.0f / 255f), (14.0f / 255), (32.0f / 255), 1);
            unreadMessageCounterBG.GetComponent<UISprite>().spriteName = "Number-Holder";

            unreadMessageCountLabel.GetComponent<UILabel>().color = Color.white;
        }
        /// <summary>
        /// Flips the stored VIP preference, then redraws the VIP state with animation.
        /// </summary>
        public void OnVipTableBtnClick()
        {
            AppSettings.Instance.IsVipTableModeEnabled = !AppSettings.Instance.IsVipTableModeEnabled;

            SetVipTable(true);
        }

        /// <summary>
        /// INVALID and DISABLED both hide the VIP button and reset both play buttons to their
        /// normal look. In every other state the introduction dialog is shown once, the button is
        /// visible, and its sprite and the table buttons follow Util.IsVipModeEnable.
        /// </summary>
        private void SetVipTable(bool isPlayAnim)
        {
            VipFeatureState vipFeatureState = MainApp.m_mainApp.vipFeatureState;
            if(vipFeatureState == VipFeatureState.INVALID)
            {
                goVipTableBtn.SetActive(false);
                goVipTableBtn.GetComponent<UIButton>().normalSprite = "vip-mode-off";
                publicTable.GetComponent<PlayNowAnim>().ResetToDefault();
                variationTable.GetComponent<PlayNowAnim>().ResetToDefault();
            }
            else if(vipFeatureState == VipFeatureState.DISABLED)
            {
                goVipTableBtn.SetActive(false);
                goVipTableBtn.GetComponent<UIButton>().normalSprite = "vip-mode-off";
                publicTable.GetComponent<PlayNowAnim>().ResetToDefault();
                variationTable.GetComponent<PlayNowAnim>().ResetToDefault();
            }
            else
            {
                // show message in dialog box
                if (!AppSettings.Instance.IsVipFeatureDialogShown)
                {
                    mainApplication.showVipFeatureDialog();
                }

                goVipTableBtn.SetActive(true);
                if (Util.IsVipModeEnable())
                {
                    goVipTableBtn.GetComponent<UIButton>().normalSprite = "vip-mode-on";
                    publicTable.GetComponent<PlayNowAnim>().SetUpForVipTable(isPlayAnim);
                    variationTable.GetComponent<PlayNowAnim>().SetUpForVipTable(isPlayAnim);
                }
                else
                {
                    goVipTableBtn.GetComponent<UIButton>().normalSprite = "vip-mode-off";
                    publicTable.GetComponent<PlayNowAnim>().ResetToDefault();
                    variationTable.GetComponent<PlayNowAnim>().ResetToDefault();
                }
            }
        }
		
		 /// <summary>
		 /// When the betting icon is not meant for the lobby this returns before the reset, leaving
		 /// both icon variants as they were. Otherwise exactly one is shown: the notification
		 /// variant for a positive notification count, the plain one for zero or less.
		 /// </summary>
		 public void SetBetIcon()
        {
            if (!MainApp.m_mainApp.BettingInfo.m_showIconOnLobby)
            {
                return;
            }
            resetBetIcon();
            if (MainApp.m_mainApp.BettingInfo.m_noNotification <= 0)
            {
                gameObject.transform.Find("BettingIcon").gameObject.transform.Find("BettinIconWithoutNotification").gameObject.SetActive(true);
            }
            else
            {
                gameObject.transform.Find("BettingIcon").gameObject.transform.Find("BettinIconWithNotification").gameObject.SetActive(true);
            }
        }
        public void resetBetIcon()
        {
            this.gameObject.transform.Find("BettingIcon").gameObject.transform.Find("BettinIconWithoutNotification").gameObject.SetActive(false);
            this.gameObject.transform.Find("BettingIcon").gameObject.transform.Find("BettinIconWithNotification").gameObject.SetActive(false);
        }
		
		public void onBetIconWithNotificationClick()
        {
            betting.SetActive(true);
            betting.GetComponent<BettingController>().enableBetScreenWithNotification();
        }

        public void onBetIconWithoutNotificationClick()
        {
            betting.SetActive(true);
            betting.GetComponent<BettingController>().enableBetScreenWithoutNotification();
        }

        private IEnumerator UpdateVipEnableBtn()
        {
            yield return new WaitForSeconds(0.2f);
        }
            protected void GetActiveTables()
            {
                ShowDialog("Searching previous tables");
            }

            /// <summary>
            /// Does nothing while the casino panel is open; a logged-out player gets
            /// showOfflineError instead of a join request.
            /// </summary>
            public void OnClickJoinPublicTable()
            {
                if (mainApplication.casinoPanel.activeInHierarchy)
                    return;
                AudioManager.INSTANCE.playMainMenuBtnTapAudio();

                if (IsOffline())
                {
                    showOfflineError();
                }
                else
                {
                    FlurryHelper.LogEvent("Join_public_table_clicked", FlurryParameters.getMainPanelParams());
                    joinPublicTable(string.Empty);
                }
            }

            /// <summary>
            /// With VIP mode on, the premium join is used and tableId is not passed on; otherwise
            /// the normal join uses it, with an empty string from the lobby button. The loading
            /// dialog stays up until a table is shown or an error handler hides it.
            /// </summary>
            public void joinPublicTable(string tableId)
            {
                if (Util.IsVipModeEnable())
                {
                        // join premium table
                        MainApp.m_mainApp.joinPremiumTable(null);
                        AppsFlyerEventLogger.AddGameModeEvent(AppsFlyerEventLogger.VIP_TABLE_PLAYED);
                    }
                    else
                    {
                        MainApp.m_mainApp.joinTable(tableId, null);
                        AppsFlyerEventLogger.AddGameModeEvent(AppsFlyerEventLogger.PUB_TABLE_PLAYED);
                    }
                    Util.ShowSceneLoadingDialog("Joining Table..");

            }

            /// <summary>
            /// Offline here means not logged in to MainApp, not a network check.
            /// </summary>
            protected bool IsOffline()
            {
                return !MainApp.m_mainApp.IsLoggedIn();
            }

            protected void showOfflineError()
            {
            }
            private void ShowDialog(String message)
            {
                mainApplication.showMsgDialog(message);
            }

            private void HideDialog()
            {
                mainApplication.hideMsgDialog();
            }

            /// <summary>
            /// Checks in order: casino panel open, logged out, guest session, then level data
            /// present; the create dialog opens only when level data exists with at least one
            /// entry, and no message is shown otherwise.
            /// </summary>
            public void OnPrivateTableBtnClick()
            {
                AudioManager.INSTANCE.playMainMenuBtnTapAudio();
                if (mainApplication.casinoPanel.activeInHierarchy)
                    return;
                if (IsOffline())
                {
                    showOfflineError();
                }
                else if (MainApp.m_mainApp.isGuestLoggedIn())
                {
                    showErrorCreationTableOnGuest();
                }
                else if ((MainApp.m_mainApp.getAppDelegate().getLevels() != null) && (MainApp.m_mainApp.getAppDelegate().getLevels().Count > 0))
                {
                    mainApplication.showCreatePvtTable();
                }

            }

            /// <summary>
            /// A direct join happens only after the player has set the learn-variation preference
            /// to 1; until then the variation dialog is shown instead. VIP mode picks the premium
            /// variation join.
            /// </summary>
            public void OnVariationsClicked()
            {
                if (mainApplication.casinoPanel.activeInHierarchy)
                    return;
                if (!AppPauseStatus)
                {
                    AudioManager.INSTANCE.playMainMenuBtnTapAudio();
                    if (IsOffline())
                    {
                        showOfflineError();
                    }
                    else if (PlayerPrefs.HasKey(Const.SHOW_LEARN_VARIATION) && PlayerPrefs.GetInt(Const.SHOW_LEARN_VARIATION) == 1)
                    {
                        if (Util.IsVipModeEnable())
                        {
                            // join premium table
                            MainApp.m_mainApp.JoinPremiumVariationTable();
                            AppsFlyerEventLogger.AddGameModeEvent(AppsFlyerEventLogger.VIP_VAR_TABLE_PLAYED);
                        }
                        else
                        {
                            // join normal table
                            MainApp.m_mainApp.JoinVariationTable();
                            AppsFlyerEventLogger.AddGameModeEvent(AppsFlyerEventLogger.VAR_TABLE_PLAYED);
                        }
                        Util.ShowSceneLoadingDialog("Joining Table..");
                    }
                    else
                    {
                        mainApplication.showVariationDialog(false);
                    }
                }
            }
            /// <summary>
            /// The urlDic key is taken from the first character of the clicked object's name, so it
            /// matches names such as "3_PromotionTable" with single-digit indices. A URL with a
            /// query part is first tried as an in-app deep link; if there is none or MainApp
            /// rejects it, the full URL opens in the web view.
            /// </summary>
            public void OnPromoGiftClicked(GameObject clickedObj)
            {
                if (mainApplication.casinoPanel.activeInHierarchy)
                    return;
                AudioManager.INSTANCE.playMainMenuBtnTapAudio();
                if (IsOffline())
                {
                    showOfflineError();
                }
                else
                {
                    string index = clickedObj.name.Substring(0, 1);
                    int nIndex = Convert.ToInt32(index);
                    string gUrl;
                    bool deepLinkSuccess = false;
                    urlDic.TryGetValue(nIndex, out gUrl);

                    string deepLinkUrl=string.Empty; 

                    if (!String.IsNullOrEmpty(gUrl))
                    {
                        deepLinkUrl = GetDeepLinkURL(gUrl);
                    }
                    if (!String.IsNullOrEmpty(deepLinkUrl))
                    {
                        deepLinkSuccess = MainApp.m_mainApp.DeepLinkAction(deepLinkUrl);
                    }
                    if (!deepLinkSuccess)
                    {

                        WebViewManager webviewManager = MainApplication.mApp.goWebview.GetComponent<WebViewManager>();

                        webviewManager.Url = gUrl;
                        webviewManager.openView(true);
                        webviewManager.setTitle(string.Empty);


                        MainApplication.mApp.goWebview.SetActive(true);


                    }

                }
            }
            public string GetDeepLinkURL(string url)
            {
                if(url.Contains("?"))
                {
                    string deepLinkUrl = url.Split('?')[1];
                    if (deepLinkUrl != null)
                        return deepLinkUrl;
                    else
                    {
                        return String.Empty;
                    }
                }
                else
                {
                    return String.Empty;
                }
            }
            public void OnWorldCupClicked()
            {
                AudioManager.INSTANCE.playMainMenuBtnTapAudio();
            }


            /// <summary>
            /// Ignores taps while the casino panel is open or the app is paused.
            /// </summary>
            public void OnTournamentsClicked1()
            {
                if (mainApplication.casinoPanel.activeInHierarchy)
                    return;
                if (!AppPauseStatus)
                {
                    AudioManager.INSTANCE.playMainMenuBtnTapAudio();
                    mainApplication.showJoinTournamentDialog();
                }
            }

            /// <summary>
            /// Reads the index from the first character of the clicked object's name like
            /// OnPromoGiftClicked, but goes straight to the deep link with no web view fallback.
            /// </summary>
            public void On6PattiTournamentsClicked(GameObject clickedObj)
            {
                if (mainApplication.casinoPanel.activeInHierarchy)
                    return;
                if (!AppPauseStatus)
                {
                   
                    AudioManager.INSTANCE.playMainMenuBtnTapAudio();

                    string gURL;
                    string index = clickedObj.name.Substring(0, 1);
                    int nIndex = Convert.ToInt32(index);
                    urlDic.TryGetValue(nIndex, out gURL);

                    MainApp.m_mainApp.DeepLinkAction(GetDeepLinkURL(gURL));


                }
            }
                
                /// <summary>
                /// Used by the launch prompt and by the rating button; the tap sound plays even
                /// when the casino panel blocks the dialog.
                /// </summary>
                public void Rate()
                {
                    AudioManager.INSTANCE.playUiMenuBtnTapAudio();
                    if (mainApplication.casinoPanel.activeInHierarchy)
                        return;
                    ratingDialogue.SetActive(true);
                }

                public void OnCloseRatingDialogue()
                {
                    ratingDialogue.SetActive(false);
                }

                public void onRateNowPressed()
                {
                    Application.OpenURL("market://details?id=com.melvizo.teenpattilive");
                    OnCloseRatingDialogue();
                }

                public void GetChips()
                {
                }

                public void onLeaderBoardButtonPressed()
                {
                    if (mainApplication.casinoPanel.activeInHierarchy)
                        return;
                    Dictionary<string, string> map;
                    map = FlurryParameters.getMainPanelParams();
                    map.Add("Source", "Lobby");
                    FlurryHelper.LogEvent("LeaderBoardClicked", map);
                    AudioManager.INSTANCE.playUiMenuBtnTapAudio();
                    mainApplication.showLeaderboard();
                }

                public void closeLeaderBoard()
                {
                    mainApplication.closeLeaderboard();
                }


                public void onClickSettingsBtn()
                {
                    AudioManager.INSTANCE.playUiMenuBtnTapAudio();
                    if (mainApplication.casinoPanel.activeInHierarchy)
                        return;
                    MainApplication.mApp.showSettigsPanel();
                }

           

           

                /// <summary>
                /// Requests all admin groups for this app version and package, then shows a loading
                /// dialog until the reply is handled elsewhere.
                /// </summary>
                public void onClickCasinoBtn()
                {
                    string appVersion = DeviceHelper.GetApplicationVersion();
                    string packageName = "teenpattiliveandroid";
                    string infoType = "all_groups";
                    MainApp.m_mainApp.getAdminGroupInfo(appVersion, packageName, infoType, string.Empty);
                    Util.ShowSceneLoadingDialog("Please wait..Retriving.");
                }

            

                /// <summary>
                /// Only "diamond" opens the diamond store; any other string opens the chips store.
                /// </summary>
                public void onStoreButtonClicked(string str)
                {
                    if (mainApplication.casinoPanel.activeInHierarchy)
                        return;
                    if (str == "diamond")
                    {
                        isChipsStore = false;
                    }
                    else
                    {
                        isChipsStore = true;
                    }
                    Dictionary<string, string> map;
                    map = FlurryParameters.getMainPanelParams();
                    map.Add("Source", "Lobby");
                    FlurryHelper.LogEvent("On_StoreButton_Clicked", map);
                    AudioManager.INSTANCE.playUiMenuBtnTapAudio();
                    MainApplication.mApp.showStore(null, isChipsStore);
                }

                public void onGiftButtonClicked()
                {
                    AudioManager.INSTANCE.playUiMenuBtnTapAudio();
                    mainApplication.alertDialogue.GetComponent<AlertDialog>().showDialogue("Feature Coming Soon..");
                }

                private void showErrorCreationTableOnGuest()
                {
                    mainApplication.alertDialogue.GetComponent<AlertDialog>().showDialogue("Login with Facebook to create a Private Table");
                }

            /// <summary>
            /// Used both as the CurrentUser PropertyChanged handler and as a direct call with null
            /// arguments. With no user, the name label shows the Jabber connection state and money
            /// and level show zero; an empty avatar falls back to the default male image.
            /// </summary>
            public void updateCurrentUser(System.Object sender, EventArgs e)
            {
                byte[] avatar = null;
                string name = null;
                string money = null;
                string level = null;
                CurrentUser lCurrentUser = MainApp.m_mainApp.CurrentUser;

                if (lCurrentUser != null)
                {
                    if ((lCurrentUser.AvatarImage != null) && (lCurrentUser.AvatarImage.Length > 0))
                    {
                        avatar = lCurrentUser.AvatarImage;
                    }
                    else
                    {
                        avatar = Friend.DEFAULT_IMAGE_MALE;
                    }
                    name = lCurrentUser.FriendName;
                    money = String.Format("{0}", NumberFormatter.FormatNumber(lCurrentUser.Money));
                    level = lCurrentUser.Level.ToString();


                }
                else
                {
                    avatar = Friend.DEFAULT_IMAGE_MALE;
                    name = MainApp.m_mainApp.GetJabberState().ToString();
                    money = String.Format("{0}", NumberFormatter.FormatNumber(0));
                    level = String.Format("{0}", NumberFormatter.FormatNumber(0));
                }

                UITexture avatarTexture = userAvatar.GetComponent<UITexture>();
                Texture2D texture = new Texture2D(4, 4, TextureFormat.ARGB32, false);
                texture.LoadImage(avatar);

                // Creates a new material with the circular-mask shader on every update so the
                // avatar is drawn as a circle.
                avatarTexture.material = new Material(Shader.Find("UserProfile/Circular"));
                avatarTexture.material.mainTexture = texture;

                userName.GetComponent<UILabel>().text = name;
                userChips.GetComponent<UILabel>().text = money;
                userLevel.GetComponent<UILabel>().text = "Lvl: " + level;

                UISlider progressSlider = userLevelProgress.GetComponent<UISlider>();
                // Progress is money over next-level money, for example 2,500 of 10,000 gives 0.25;
                // with no user or a zero target it shows a fixed 0.8.
                if (lCurrentUser != null && lCurrentUser.NextLevelMoney != 0)
                {
                    progressSlider.value = (float)lCurrentUser.Money / lCurrentUser.NextLevelMoney;
                }
                else
                {
                    progressSlider.value = 0.8f;
                }
            }

            /// <summary>
            /// Shows the money update, lets MainApplication show its follow-up screens, and
            /// refreshes VIP state without animation since the balance change may affect it.
            /// </summary>
            public void ShowPlayerMoneyUpdateNotification(System.Object sender, GenericEventArgs4<String, String, bool, String> e)
            {
                goDialogMoneyUpdate.GetComponent<PlayerMoneyNotificaton>().showInfo(e.data1_, e.data2_, e.data4_);
                mainApplication.CrossPromoAndMoneyUpdateScreen("money");
                mainApplication.ShowDynamicAdOnBackToLobby();
                SetVipTable(false);
            }

            /// <summary>
            /// The prefab is loaded once and kept; a new profile is created only when none is open,
            /// parented to this lobby with zero position and unit scale, and filled from the
            /// current user. It returns early while the casino panel is open.
            /// </summary>
            public void LoadUserProfile()
            {
                if (mainApplication.casinoPanel.activeInHierarchy)
                    return;
                AudioManager.INSTANCE.playSeatTapAudio();
                if (UserProfilePrefab == null)
                {
                    UserProfilePrefab = Resources.Load("UserProfile");
                }

                if (UserProfileGO == null)
                {
                    UserProfileGO = UnityEngine.Object.Instantiate(UserProfilePrefab) as GameObject;
                    UserProfileGO.transform.parent = gameObject.transform;
                    UserProfileGO.transform.localPosition = Vector3.zero;
                    UserProfileGO.transform.localScale = new Vector3(1, 1, 1);
                    UserProfile uPro = UserProfileGO.GetComponent<UserProfile>();
                    uPro.isMe = true;

                    CurrentUser cUser = MainApp.m_mainApp.CurrentUser;
                    uPro.ChangeUserName(cUser.FriendName);
                   

                    uPro.ChangeUserChips(cUser.Money.ToString(), false);
                    uPro.ChangeUserDiamond(cUser.Diamond.ToString(), true);
                    uPro.LoadUserProfilePic(cUser.AvatarImage);

                    uPro.ChangeUserLevel(cUser.Level.ToString());

                    UserProfileGO.SetActive(true);
                    isUserProfileOpen = true;
                }
            }

            /// <summary>
            /// Destroys the profile object and clears the reference so LoadUserProfile can create a
            /// new one, then releases unused assets and forces a collection.
            /// </summary>
            public void closeUserProfile()
            {
                isUserProfileOpen = false;
                UnityEngine.Object.Destroy(UserProfileGO);
                UserProfileGO = null;

                Resources.UnloadUnusedAssets();
                System.GC.Collect();
            }

            /// <summary>
            /// Like the check in OnEnable, this only shows the button when invitations exist;
            /// hiding at zero is left to OnInvitationChanged.
            /// </summary>
            private void OnInvitationListRetrieveSuccess(System.Object sender, EventArgs e)
            {
                int gameInviteCount = MainApp.m_mainApp.getGamesList().Count;
                if (gameInviteCount > 0)
                {
                    goInvitationCounterLabel.GetComponent<UILabel>().text = gameInviteCount.ToString();
                    goGameInviteBtn.SetActive(true);
                }
            }

            private void OnInvitationListRetrieveError(System.Object sender, EventArgs e)
            {
            }

            /// <summary>
            /// Opening the invitation dialog disables the button and its collider and restyles the
            /// counter, matching the unread message button.
            /// </summary>
            public void OnGameInvitationBtnClick()
            {
                goGameInvitationDialog.SetActive(true);
                goGameInviteBtn.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
                goGameInviteBtn.GetComponent<BoxCollider>().enabled = false;

                goGameInviteCounterBG.GetComponent<UISprite>().color = new Color((120.0f / 255f), (14.0f / 255), (32.0f / 255), 1);
                goGameInviteCounterBG.GetComponent<UISprite>().spriteName = "Number-Holder";

                goInvitationCounterLabel.GetComponent<UILabel>().color = Color.white;
            }

            /// <summary>
            /// Gives the chat dialog the shared transparent background before the delayed open.
            /// </summary>
            public void openChatWithfriend(Friend frnd)
            {
                chatPanel.GetComponent<ChatDialog>().TransparentBG = transparentBG;

                StartCoroutine(openChatWindow(frnd));
            }

            /// <summary>
            /// After a 0.3 second delay old chat rows are cleared, the panel is shown, and the
            /// friend's messages are marked read before the unread counter is recomputed, so the
            /// counter drops by those messages.
            /// </summary>
            IEnumerator openChatWindow(Friend frnd)
            {
                yield return new WaitForSeconds(0.3f);

                clearChatData();

                if (animateChatDialog())
                {
                    MainApp.m_mainApp.markMessagesFromFriendAsRead(frnd.FriendJid.BareJid.Str());
                    showUnreadMessageButton();
                    chatPanel.GetComponent<ChatDialog>().isPlayerSitting = true;
                    chatPanel.GetComponent<ChatDialog>().initChatView(frnd);
                }
            }

            /// <summary>
            /// If the panel is already visible its tween is replayed from the previous end point to
            /// the centre; otherwise activating the panel starts it. Always returns true.
            /// </summary>
            public bool animateChatDialog()
            {
                if (chatPanel.activeInHierarchy)
                {
                    chatPanel.GetComponent<TweenPosition>().from = chatPanel.GetComponent<TweenPosition>().to;
                    chatPanel.GetComponent<TweenPosition>().to = Vector3.zero;
                    chatPanel.GetComponent<TweenPosition>().ResetToBeginning();
                    chatPanel.GetComponent<TweenPosition>().PlayForward();
                }
                else
                {
                    chatPanel.SetActive(true);
                }

                StartCoroutine(chatPanel.GetComponent<ChatDialog>().animateTranparentBG());

                return true;

            }

            /// <summary>
            /// Destroys every row under the chat holder so the next conversation starts empty.
            /// </summary>
            private void clearChatData()
            {
                if (chatPanel.GetComponent<ChatDialog>().chatHolder.transform.childCount == 0)
                {
                    return;
                }
                foreach (Transform child in chatPanel.GetComponent<ChatDialog>().chatHolder.transform)
                {
                    Destroy(child.gameObject);
                }
            }

            /// <summary>
            /// Keeps the invitation button in sync both ways: visible with the count when
            /// invitations exist, hidden with "0" otherwise.
            /// </summary>
            public void OnInvitationChanged(object obj, EventArgs e)
            {
                int gameInviteCount = MainApp.m_mainApp.getGamesList().Count;
                if (gameInviteCount > 0)
                {
                    goInvitationCounterLabel.GetComponent<UILabel>().text = gameInviteCount.ToString();
                    goGameInviteBtn.SetActive(true);
                }
                else
                {
                    goInvitationCounterLabel.GetComponent<UILabel>().text = "0";
                    goGameInviteBtn.SetActive(false);
                }
            }

           
            /// <summary>
            /// On resume (status false) the panel is marked dirty on the next frame so NGUI redraws
            /// it, and MainApp is asked for a pending deep link; if one is stored, the main panel
            /// is shown before the link is acted on.
            /// </summary>
            private void OnApplicationPause(bool status)
            {
                AppPauseStatus = status;
                if (!status)
                {
                    // coming back to app
                    StartCoroutine(repaintScene());
                    MainApp.m_mainApp.getDeepLinkURL();
                    if (!string.IsNullOrEmpty(AppSettings.Instance.DeepLink))
                    {
                        bool Success = false;
                        mainApplication.showMainPanel();
                        Success = MainApp.m_mainApp.DeepLinkAction(AppSettings.Instance.DeepLink);
                    }
                }
            }

            private IEnumerator repaintScene()
            {
                yield return new WaitForEndOfFrame();
                GetComponent<UIPanel>().SetDirty();
            }

            /// <summary>
            /// Logs a single key and value under the lobby HUD click event.
            /// </summary>
            private void setNewFlurryEventsForMainMenu(string key, string value)
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add(key, value);
                FlurryHelper.LogEvent("HUD_Click_MenuScreen", dic);
            }

            public void onBuyDiamondClicked()
            {
                OnCloseBuyDiamondDialoguePressed();
                onStoreButtonClicked("diamond");
            }
            public void OnCloseBuyDiamondDialoguePressed()
            {
                buyDiamondDialogue.SetActive(false);
            }

            /// <summary>
            /// Sets the message before showing the dialog so it never appears with old text.
            /// </summary>
            public void ActivateBuyDiamondDialog(String msg)
            {
                buyDiamondMessage.text = msg;
                buyDiamondDialogue.SetActive(true);
            }

        }
}
