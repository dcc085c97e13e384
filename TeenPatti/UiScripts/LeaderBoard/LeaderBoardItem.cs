/*
 * A single row in the lobby leaderboard. It keeps references to its own labels, sprites and
 * buttons, and LeaderBoardScreen fills them through the setters. Clicking the row or its info
 * button asks MainApp for the friend's table info. The screen writes the reply back into TableId
 * and the join button, and onJoinBtnClick then switches tables using that TableId. While the list
 * scrolls, Update rechecks the row's visibility and switches its collider on or off, reporting
 * hidden rows to the list populator.
 */
using UnityEngine;
using System.Collections.Generic;
using TeenPatti.Data;
using TeenPatti.Structs;
using TeenPatti.NetworkInterface;
using TeenPatti.Utils;
using TeenPatti.Helpers;

namespace TeenPatti.UiScripts.LeaderBoard
{
    /// <summary>
    /// Represents the elements, which are stored in the lobby leader board (profiles, names etc.).
    /// </summary>
    public class LeaderBoardItem : MonoBehaviour
    {
		public GameObject UserName;
		public GameObject UserChips;
		public GameObject UserImage;
		public GameObject UserStatus;
		public GameObject UserLevel;
		
		public GameObject chatButton;
		public GameObject infoButton;
		
        public InfiniteListPopulatorLeaderBoard listPopulator;

        /// <summary>
        /// Paths relative to this row's transform. The setters that use them call transform.Find
        /// again on every call.
        /// </summary>
        public static readonly string GO_USER_NAME = "Item/Name";
        public static readonly string GO_USER_IMAGE = "Item/UserImage";
        public static readonly string GO_USER_CHIPS = "Item/Chips";
        public static readonly string GO_USER_PLAYING_STATUS = "Item/Playing_Status";
        public static readonly string GO_USER_ONLINE_STATUS = "Item/Status_Online";
        public static readonly string GO_USER_SHADOW = "Item/UserShadow";
        public static readonly string GO_CHIPS_ICON = "Item/ChipsIcon";
        public static readonly string GO_RANK_ICON = "Item/RankIcon";
        public static readonly string GO_LEVEL = "Item/Level";
        public static readonly string GO_BTN_JOIN = "Item/Btn_Join";
        public static readonly string GO_BTN_INFO = "Item/Btn_Info";
        public static readonly string GO_BTN_CHAT = "Item/Btn_Chat";

		/// <summary>
		/// The friend's jabber id string, used to look the friend up in FriendStore. A null value
		/// makes onChatBtnClick do nothing.
		/// </summary>
		public string Jid
		{
			get; set; 
		}

		/// <summary>
		/// Comes from PlayerTableInfo. When it is null or empty, onJoinBtnClick returns without
		/// doing anything.
		/// </summary>
		public string TableId
		{
			get; set;
		}

        /// <summary>
        /// itemNumber is passed to ItemIsInvisible, and itemDataIndex is passed to itemIsPressed.
        /// </summary>
        public int itemNumber;
        public int itemDataIndex;

        public LeaderBoardScreen screen
        {
            get; set;
        }
        /// <summary>
        /// LeaderBoardScreen.onListItemClick toggles this flag. It is true while the row shows its
        /// enlarged layout.
        /// </summary>
        public bool isExpanded
        {
            get; set;
        }

        public UIPanel panel;
        private BoxCollider thisCollider;
        /// <summary>
        /// Starts as true, so a check only acts once the row first leaves the panel.
        /// </summary>
        private bool isVisible = true;

        void OnEnable()
        {
            fixColorProfile();
        }

        /// <summary>
        /// Runs on every enable, so the row's Bg/Bg2 sprite always gets the leaderboard background
        /// colour back.
        /// </summary>
        private void fixColorProfile() {
            UISprite sprite = transform.Find("Bg/Bg2").GetComponent<UISprite>();
            ColorUtils.resetDefaultSpriteColor(sprite, ColorData.LEADERBOARD_ITEM_BG);
        }

		private void Start()
		{
            thisCollider = GetComponent<BoxCollider>();
        }

        void Update ()
        {
            // Visibility is only checked while the scroll view has vertical momentum in either
            // direction, which is any nonzero y.
            if (Mathf.Abs(listPopulator.draggablePanel.currentMomentum.y) > 0)
            {
                CheckVisibilty();
            }
        }

        public bool verifyVisibility() {
            return panel.IsVisible(UserName.GetComponent<UILabel>());
        }

        void OnClick()
        {

			// The populator is found two parents up. The expand sprite and the confirmation dialog
			// take this row's y and z but keep their own x.
			InfiniteListPopulatorLeaderBoard populator = transform.parent.parent.GetComponent<InfiniteListPopulatorLeaderBoard>();
			populator.expandSprite.transform.position = new Vector3(populator.expandSprite.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
			populator.confirmationDialogue.transform.position = new Vector3(populator.confirmationDialogue.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);


			TeenPatti.Data.Friend friend = MainApp.m_mainApp.FriendStore.GetFriendByJabberId (Jid);





			// There are three outcomes. An online friend triggers a table info request, whose
			// reply reaches LeaderBoardScreen.OnLeaderBoardPlayerInfoRetrieved. A known offline
			// friend gets the expand sprite with an offline message. A jid missing from
			// FriendStore hides the expand sprite.
			if ( friend != null ) {
				if ( friend.IsOnline && MainApp.m_mainApp != null ) {
					MainApp.m_mainApp.getLeaderboardFriendTableInfo (Jid);
				} else {
					populator.enableExpandSprite("User is Offline", false);
				}
			} else {
				populator.disableExpandSprite();
			}



        }

		void OnDrag(Vector2 delta)
		{
		}

        void OnPress(bool isDown)
        {
            // Both the press and the release are forwarded, together with this row's data index.
            listPopulator.itemIsPressed(itemDataIndex, isDown);
        }

		private void CheckVisibilty ()
		{
			// Visibility is tested on the status sprite, and only a change of state does anything.
			// The collider follows visibility, so a row outside the panel takes no input. Becoming
			// invisible also starts the populator's coroutine for itemNumber.
			bool visible =  panel.IsVisible (UserStatus.GetComponent<UISprite>());

			if (visible != isVisible) {
				isVisible = visible;
				
				thisCollider.enabled = isVisible;

				if (!isVisible ) {
					StartCoroutine(listPopulator.ItemIsInvisible(itemNumber));
				}
			}
		}

		public void setUserName(string name) {
			UserName.GetComponent<UILabel>().text = name;
		}
		
		public void setUserChips(string chips) {
			UserChips.GetComponent<UILabel>().text = NumberFormatter.FormatNumber (chips);
		}
		
		public void setUserLevel(string level) {
			// For example, "12" is shown as "lv. 12".
			UserLevel.GetComponent<UILabel>().text = "lv. " + level;
		}
		
		public void setUserPlayingStatus(string status) {
			transform.Find (GO_USER_PLAYING_STATUS).GetComponent<UILabel>().text = status;
		}

		public void setActiveUserPlayingStatus(bool active) {
			transform.Find(GO_USER_PLAYING_STATUS).gameObject.SetActive(active);
		}

		public void setUserImage(byte[] data)
		{
			// LoadImage resizes this 4x4 texture to the decoded image. Each call creates a new
			// material with the circular shader.
			Texture2D tex = new Texture2D(4, 4, TextureFormat.ARGB32, false);
			tex.LoadImage(data);
			
			UserImage.GetComponent<UITexture>().material = new Material(Shader.Find("Chat/Circular (SoftClip)"));
			UserImage.GetComponent<UITexture>().material.mainTexture = tex;
		}

		public void setActiveJoinBtn(bool active) {
			transform.Find (GO_BTN_JOIN).gameObject.SetActive (active);
		}

		public void setActiveInfoBtn(bool active) {
			infoButton.SetActive(active);
		}

		public void setActiveChatBtn(bool active) {
			chatButton.SetActive(active);
		}

		public void setActiveRankIcon(bool active, int rank) {
			transform.Find (GO_RANK_ICON).gameObject.SetActive (active);
			// The rank text is written even when active is false. For example, rank 1 is shown as
			// "1".
			transform.Find (GO_RANK_ICON + "/Rank").GetComponent<UILabel>().text = rank + string.Empty;
		}

		public void setActiveUserPlayingStatusBg(bool active) {
			transform.Find ("Bg/BgStatus").gameObject.SetActive (active);
		}

		public void startChipsIconAnim () {

		}

		/// <summary>
		/// Online is shown in green and offline in red. The chat button follows the same state, so
		/// this call overrides any earlier setActiveChatBtn.
		/// </summary>
		public void setUserOnline(bool isOnline)
		{


			if (isOnline) {
				UserStatus.GetComponent<UISprite>().color = new Color(0.572f, 0.823f, 0.227f, 1.0f);				
			} else {
				UserStatus.GetComponent<UISprite>().color = new Color(0.91f, 0.0f, 0.0f, 1.0f);				
			}			

			setActiveChatBtn (isOnline);
		}

		public void onInfoBtnClick () {

			// Hides the join button and status label on every row first, so only this row's answer
			// is visible afterwards.
			Dictionary<string, LeaderBoardItem> itemsList = screen.getItemsList ();
			
			foreach (string key in itemsList.Keys) {
				LeaderBoardItem itm = itemsList[key];
				itm.setActiveJoinBtn(false);
				itm.setActiveUserPlayingStatus(false);
			}

			TeenPatti.Data.Friend friend = MainApp.m_mainApp.FriendStore.GetFriendByJabberId (Jid);

			if ( friend != null && friend.IsOnline && MainApp.m_mainApp != null ) {
				MainApp.m_mainApp.getLeaderboardFriendTableInfo (Jid);
			} else {
				setUserPlayingStatus("User is offline");
				setActiveUserPlayingStatus(true);
			}
		}

		public void onJoinBtnClick () {

			// Does nothing until a table info reply or the list build has stored a table id.
			if (string.IsNullOrEmpty (TableId)) {
				return;
			}

			// In order: shows the menu's leaderboard button again, gives the app delegate the
			// target table's Jid, closes the leaderboard, then leaves the table that TeenPattiGame
			// reports as current.
			GameObject.Find(Const.GO_MENU_BUTTONS).transform.Find("LeaderBtn_Btn").gameObject.SetActive(true);
			MainApp.m_mainApp.getAppDelegate().setToJoinTableId(new libjingleCSharp.Source.XMPP.Jid(TableId));
			screen.closeLeaderBoard();
			MainApp.m_mainApp.getAppDelegate().leaveTable(TeenPatti.Game.TeenPattiGame.getInstance().getTableId());

		}

		public void onChatBtnClick () {


			if(Jid == null) {
				return;
			}
					

			// friend can be null when the jid is not in FriendStore, and it is passed on
			// unchanged.
			TeenPatti.Data.Friend friend = MainApp.m_mainApp.FriendStore.GetFriendByJabberId (Jid);

			

			listPopulator.disableExpandSprite();

			// When a TeenPattiViewController instance exists, chat opens through DialogManager.
			// Otherwise it goes through the tagged game controller's MainActivity.
			if(TeenPattiViewController.getInstance() != null ) {
				DialogManager dm = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
				dm.closeInviteFriendsDialog();
				dm.openChatWithFriendsFromLeaderboard(friend);
			} else {
				MainApplication gameCtrl = GameObject.FindGameObjectWithTag( Const.TAG_GAME_CONTROLLER ).GetComponent<MainApplication>();
				MainActivity act = gameCtrl.mainPanel.GetComponent<MainActivity>();
				gameCtrl.closeLeaderboard();
				act.openChatWithfriend(friend);
			}
		}

		/// <summary>
		/// Refreshes the anchors of the row root and the direct children of Bg and Item. This is
		/// needed after the screen changes this row's bottom anchor.
		/// </summary>
		public void UpdateAnchor() {
			gameObject.GetComponent<UIWidget>().UpdateAnchors();
			UpdateAnchorOfChild("Bg");
			UpdateAnchorOfChild("Item");
		}
		
		/// <summary>
		/// Only direct children are visited, not deeper descendants. A child with none of the three
		/// components is skipped.
		/// </summary>
		private void UpdateAnchorOfChild(string path) {
			int numChild = transform.Find(path).childCount;
			for (int k = 0; k < numChild; k++) {
				Transform childTran = transform.Find(path).GetChild(k);
				UIWidget childWidget = childTran.GetComponent<UIWidget>();
				if(childWidget != null) {
					childWidget.UpdateAnchors();
				} else {
					UISprite childSprite = childTran.GetComponent<UISprite>();
					if(childSprite != null) {
						childSprite.UpdateAnchors();
					} else {
						UILabel lb =  childTran.GetComponent<UILabel>();
						if(lb != null) {
							lb.UpdateAnchors();
						}
					}
				}
			}
		}

		/// <summary>
		/// Darkens Bg/Bg1 and hands this row's previous colour to screen.lastClicked. The screen
		/// calls this before it updates lastClicked, so lastClicked still refers to the previously
		/// clicked row at this point.
		/// </summary>
		public void updateBgOnPressed() {
			UISprite sprite = transform.Find("Bg/Bg1").GetComponent<UISprite>();
			
			Color tempColor = sprite.color;
			
			sprite.color = new Color(0.015686275f, 0.09019608f, 0.14901961f, 1.0f);
			
			if(screen.lastClicked != null) {
				screen.lastClicked.transform.Find("Bg/Bg1").GetComponent<UISprite>().color = tempColor;
			}
		}
    }
}
