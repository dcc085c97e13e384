/*
 * Shows a leaderboard on an NGUI scroll panel. When the screen is enabled it subscribes to two
 * MainApp events, shows a waiting animation and requests the leaderboard. The success event starts
 * a coroutine that sorts the friends, builds one chained, anchored row per entry, stores each row
 * in listItems by jid, and then slides the rows in. Table-info events update rows already stored.
 * When the screen is disabled it unsubscribes, clears the dictionary and destroys the rows.
 * Clicking a row expands it and collapses the row expanded before it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using TeenPatti.Data;
using System;
using TeenPatti.NetworkInterface;
using libjingleCSharp.Source.XMPP;
using TeenPatti.Structs;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

namespace TeenPatti.UiScripts.LeaderBoard {
		
	public class LeaderBoardScreen : MonoBehaviour
	{
		public GameObject prefabeListItem;
		public GameObject leaderBoardGrid;
		public GameObject header;
		public GameObject waitingAnim;
		
		/// <summary>
		/// Height of a collapsed row. Each row's bottom anchor sits this far below its top, and
		/// onListItemClick restores this value when it collapses a row.
		/// </summary>
		private readonly int ITEM_HEIGHT = 100;
		
		/// <summary>
		/// Rows keyed by the friend's jid string. Add throws if the same jid arrives twice in one
		/// list, and OnDisable empties the dictionary so each enable starts fresh.
		/// </summary>
		private Dictionary<string, LeaderBoardItem> listItems = new Dictionary<string, LeaderBoardItem>();

		/// <summary>
		/// The last row passed to onListItemClick. It stays set after that row collapses, and its
		/// isExpanded flag tells the two states apart.
		/// </summary>
		public GameObject lastClicked
		{
			get; private set;
		}

		public Dictionary<string, LeaderBoardItem> getItemsList() {
			return listItems;
		}

		public void Start() {
		}
		
		/// <summary>
		/// Both handlers are subscribed before the request is sent, so even a reply raised during
		/// getLeaderBoard reaches this screen.
		/// </summary>
		public void OnEnable() {
			MainApp.m_mainApp.OnLeaderBoardSuccess += OnLeaderBoardSuccess;
			MainApp.m_mainApp.OnLeaderBoardPlayerInfoRetrieved += OnLeaderBoardPlayerInfoRetrieved;

			startWaitingAnim();

			MainApp.m_mainApp.getLeaderBoard();
		}
		
		public void OnDisable ()
		{
			MainApp.m_mainApp.OnLeaderBoardSuccess -= OnLeaderBoardSuccess;
			MainApp.m_mainApp.OnLeaderBoardPlayerInfoRetrieved -= OnLeaderBoardPlayerInfoRetrieved;

			// Unity's Destroy is deferred to the end of the frame, so childCount stays the same
			// during this index loop and no child is skipped.
			listItems.Clear();

				for (int i = 0, imax = leaderBoardGrid.transform.childCount; i < imax; ++i) {
					Destroy(leaderBoardGrid.transform.GetChild(i).gameObject);
				}
		}

		/// <summary>
		/// Updates a row only if one already exists for m_player. An update that arrives before the
		/// list is built, or for a player not on the list, is dropped.
		/// </summary>
		void OnLeaderBoardPlayerInfoRetrieved(object sender, GenericEventArgs1<PlayerTableInfo> e) {

			LeaderBoardItem item = null;
			
			PlayerTableInfo playerTableInfo = e.data_;
			
			listItems.TryGetValue(playerTableInfo.m_player, out item);
			
			if (item != null)
			{
				item.setUserPlayingStatus( playerTableInfo.m_message );
				item.setActiveUserPlayingStatus(true);
				item.setActiveJoinBtn(playerTableInfo.m_join);
				item.TableId = playerTableInfo.m_tableId;
			}
		}
		
		/// <summary>
		/// Coroutine that waits one frame before creating each row, so a long list is built over
		/// many frames rather than in one.
		/// </summary>
		private IEnumerator addElemetsToLeaderBoard (object sender, GenericEventArgs1<List<TeenPatti.Data.Friend>> e) {
			stopWaitingAnim();

			List<TeenPatti.Data.Friend>  list = e.data_;
			// Sorting uses Friend's own comparison. The order it gives sets the ranks, since the
			// first three rows get rank icons.
			list.Sort ();
			
			int index = 0;
			GameObject lastItem = null;
			foreach (TeenPatti.Data.Friend itemInfo in list)
			{
				yield return new WaitForEndOfFrame();
				GameObject listItem = NGUITools.AddChild(leaderBoardGrid, prefabeListItem);
				listItem.GetComponent<UIDragScrollView>().scrollView = gameObject.GetComponent<UIScrollView>();
				listItem.name = "listItem" + index;

				UIWidget uisprite = listItem.GetComponent<UIWidget>( );

				// The first row hangs from the grid's top edge: its top is at 0 and its bottom at
				// -100 from the top, and it spans 400 units from the grid's left. Each later row
				// anchors its top and bottom to the previous row's bottom, so rows stack, and a
				// row that grows pushes every row below it down.
				if (index == 0) {
					uisprite.topAnchor.target = leaderBoardGrid.transform;
					uisprite.topAnchor.Set (1.0f, 0);
					uisprite.bottomAnchor.target = leaderBoardGrid.transform;
					uisprite.bottomAnchor.Set (1, -ITEM_HEIGHT);
					
					uisprite.leftAnchor.target = leaderBoardGrid.transform;
					uisprite.leftAnchor.Set (0.0f, 0);
					uisprite.rightAnchor.target = leaderBoardGrid.transform;
					uisprite.rightAnchor.Set (0.0f, 400);
				} else {
					uisprite.topAnchor.target = lastItem.transform;
					uisprite.topAnchor.Set (0, 0);
					uisprite.bottomAnchor.target = lastItem.transform;
					uisprite.bottomAnchor.Set (0, -ITEM_HEIGHT);
					
					uisprite.leftAnchor.target = leaderBoardGrid.transform;
					uisprite.leftAnchor.Set (0f, 0);
					uisprite.rightAnchor.target = leaderBoardGrid.transform;
					uisprite.rightAnchor.Set (0f, 400);
				}

				// Anchors are recalculated only when the row is enabled, so they are reset and
				// updated once here to place the row straight away.
				uisprite.updateAnchors = UIRect.AnchorUpdate.OnEnable;
				uisprite.ResetAnchors();
				uisprite.UpdateAnchors();

				LeaderBoardItem leaderBoardItem = listItem.GetComponent<LeaderBoardItem>();

				TeenPatti.Data.Friend friend = itemInfo;

				// With table info, the join button appears only when m_join is set. Without it,
				// the join button and status are hidden. For the current user, the info and chat
				// buttons are also hidden and the online mark follows the login state.
				if (itemInfo.PlayerTableInfo != null)
				{
					leaderBoardItem.setUserPlayingStatus( itemInfo.PlayerTableInfo.m_message );
					leaderBoardItem.setActiveUserPlayingStatus(true);
					
					if (itemInfo.PlayerTableInfo.m_join)
					{
						leaderBoardItem.setActiveJoinBtn(true);
						leaderBoardItem.TableId = itemInfo.PlayerTableInfo.m_tableId;
					}
				} else {
					if (MainApp.m_mainApp.isCurrentUser(itemInfo.FriendJid.Str())) {
						leaderBoardItem.setActiveInfoBtn(false);
						leaderBoardItem.setActiveChatBtn(false);
						leaderBoardItem.setUserOnline(MainApp.m_mainApp.IsLoggedIn());
					}
					
					leaderBoardItem.setActiveUserPlayingStatus(false);
					leaderBoardItem.setActiveJoinBtn(false);
				}
				
				// Every row except the current user's row without table info takes its chat button
				// and online mark from IsOnline. That excluded row keeps the state set above.
				if (friend != null && !(itemInfo.PlayerTableInfo == null && MainApp.m_mainApp.isCurrentUser(itemInfo.FriendJid.Str())))
				{

					if ( friend.IsOnline ) {
						leaderBoardItem.setActiveChatBtn(true);
						leaderBoardItem.setUserOnline(true);
					} else {
						leaderBoardItem.setActiveChatBtn(false);
						leaderBoardItem.setUserOnline(false);
					}
				}

				// Replaces any TableId set above, leaving it empty when there is no table info.
				leaderBoardItem.TableId = itemInfo.PlayerTableInfo != null ? itemInfo.PlayerTableInfo.m_tableId : string.Empty;
				leaderBoardItem.setUserName(itemInfo.FriendName);
				leaderBoardItem.setUserChips(itemInfo.Money);
				leaderBoardItem.setUserLevel(itemInfo.Level);
				leaderBoardItem.Jid = itemInfo.FriendJid.Str();
				leaderBoardItem.screen = this;
				leaderBoardItem.setUserImage(itemInfo.AvatarImage);

				// Indexes 0, 1 and 2 get rank icons 1, 2 and 3.
				if ( index < 3 ) {
					leaderBoardItem.setActiveRankIcon(true, index + 1);
				}

				listItems.Add (itemInfo.FriendJid.Str(), leaderBoardItem);
				// Later property changes of this entry go to OnPropertyChanged.
				itemInfo.PropertyChanged += OnPropertyChanged;

				lastItem = listItem;
				++index;
			}

			// Once all rows exist, the scroll bars are refreshed and the view is moved back to the
			// start of the list.
			UIScrollView scrollView = gameObject.GetComponent<UIScrollView>();
			scrollView.UpdateScrollbars(true);
			scrollView.ResetPosition();

			yield return new WaitForEndOfFrame ();

			// A frame later, the first child of this object re-anchors against the finished list.
			transform.GetChild(0).GetComponent<UIWidget>().updateAnchors = UIRect.AnchorUpdate.OnEnable;
			transform.GetChild(0).GetComponent<UIWidget>().UpdateAnchors();

			yield return new WaitForEndOfFrame ();

			StartCoroutine ( StartComingItemAnim() );
		}

		public void OnLeaderBoardSuccess(object sender, GenericEventArgs1<List<TeenPatti.Data.Friend>> e) {
			StartCoroutine(addElemetsToLeaderBoard (sender, e));
		}
		
		/// <summary>
		/// After 0.3 seconds, starts enabling the colliders alongside this loop. Each row then
		/// slides in from 400 units left of its laid-out position, 0.1 seconds apart.
		/// </summary>
		private IEnumerator StartComingItemAnim () {
			
			yield return new WaitForSeconds (0.3f);

			StartCoroutine ( this.enableBoxColliderOnEachItem() );

			foreach(string key in listItems.Keys) {

				Transform item = listItems[key].transform;
				
				item.gameObject.SetActive(true);

				listItems[key].startChipsIconAnim();

				TweenPosition tweenPosition = item.GetComponent<TweenPosition>();
				tweenPosition.from = new Vector3(item.localPosition.x - 400, item.localPosition.y, item.localPosition.z);
				tweenPosition.to = item.transform.localPosition;
				tweenPosition.enabled = true;

				listItems[key].startChipsIconAnim();
				
				yield return new WaitForSeconds (0.1f);
			}

			yield return new WaitForSeconds (0f);
		}

		/// <summary>
		/// Plays each row's slide tween in reverse, 0.07 seconds apart. A caller can run this
		/// before hiding the screen.
		/// </summary>
		public IEnumerator StartClosingItemAnim() {

			foreach(string key in listItems.Keys) {
				
				Transform item = listItems[key].transform;
				
				item.gameObject.SetActive(true);

				TweenPosition tweenPosition = item.GetComponent<TweenPosition>();
				tweenPosition.PlayReverse();
				
				yield return new WaitForSeconds (0.07f);
			}
			
			yield return new WaitForSeconds (0f);
			
		}

		/// <summary>
		/// Turns on each row's BoxCollider 0.7 seconds after the slide-in starts.
		/// </summary>
		IEnumerator enableBoxColliderOnEachItem () {
			yield return new WaitForSeconds (0.7f);
			foreach(string key in listItems.Keys) {
				listItems[key].GetComponent<BoxCollider>().enabled = true;
			}
		}
		
		private void onFriendInfoPressed()
		{
		}
		#region OnPlayerInfoPressed
		protected void OpenPlayerInfoForPlayer(LeaderboardItemInfo info)
		{
		}
		#endregion OnPlayerInfoPressed

		private void onJoinFriendTable()
		{
		}

		public void getSortedList(LeaderboardItemInfoList list)
		{
		}
		
		#region as_a_client


		private void onFriendChatPressed()
		{
		}
		
		/// <summary>
		/// Reacts only to "JidStr" on rows still in the dictionary, reading the online state fresh
		/// from FriendStore.
		/// </summary>
		public void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			LeaderboardItemInfo itemInfo = (LeaderboardItemInfo) sender;
			string sPropertyName = e.PropertyName;
			
			if (!this.listItems.ContainsKey(itemInfo.JidStr)) return;
			
			LeaderBoardItem item = this.listItems[itemInfo.JidStr];
			
			switch (sPropertyName) {
				
				case "JidStr":
				
					Friend friend = MainApp.m_mainApp.FriendStore.GetFriendByJabberId(itemInfo.JidStr);

					if ( friend.IsOnline ) {
						item.setActiveChatBtn(true);
						item.setUserOnline(true);
					} else {
						item.setActiveChatBtn(false);
						item.setUserOnline(false);
					}

					break;
			}
		}
		#endregion as_a_client
		
		/// <summary>
		/// Hiding the parent disables this component too, so OnDisable runs and the rows are
		/// cleared.
		/// </summary>
		public void closeLeaderBoard() {
			transform.parent.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Works as an accordion. Clicking row A with nothing open sets its bottom to -210 and
		/// records it. Clicking A again sets it back to -100, resets its background colour and
		/// returns. Clicking B instead collapses A and then expands B.
		/// </summary>
		public void onListItemClick(GameObject go) {
			if(lastClicked != null ) {
				lastClicked.GetComponent<UIWidget>().bottomAnchor.absolute = -ITEM_HEIGHT;
				
				LeaderBoardItem lastClikedItem = lastClicked.GetComponent<LeaderBoardItem>();
				lastClikedItem.setActiveUserPlayingStatusBg(false);

				lastClikedItem.UpdateAnchor();

				if(lastClicked.Equals(go) && lastClikedItem.isExpanded) {
					lastClikedItem.isExpanded = false;
					lastClikedItem.setActiveJoinBtn(false);
					lastClikedItem.setActiveUserPlayingStatus(false);

					UISprite sprite = lastClikedItem.transform.Find("Bg/Bg1").GetComponent<UISprite>();
					
					sprite.color = new Color(0.007843138f, 0.14117648f, 0.2784314f, 0.95f);
					
					// Rows are chained, so all of them are re-anchored to pull the rows below the
					// collapsed one back up.
					foreach(string key in listItems.Keys) {
						listItems[key].gameObject.GetComponent<UIWidget>().UpdateAnchors();
					}

					return;
				} else {
					lastClikedItem.isExpanded = false;
				}
			}

			LeaderBoardItem goItem = go.GetComponent<LeaderBoardItem>();
			goItem.setActiveUserPlayingStatusBg(true);
			
			goItem.updateBgOnPressed();

			goItem.isExpanded = true;
			go.GetComponent<UIWidget>().bottomAnchor.absolute = -210;

			// Re-anchors every row so the rows below the expanded one move down by the extra
			// height.
			foreach(string key in listItems.Keys) {
				listItems[key].gameObject.GetComponent<UIWidget>().UpdateAnchors();
			}

			goItem.UpdateAnchor();

			lastClicked = go;
		}
		
		public void startWaitingAnim() {
			// Centres the waiting animation horizontally on the panel's clip region.
			waitingAnim.transform.localPosition = new Vector3(gameObject.GetComponent<UIPanel>().finalClipRegion.x, 0, 0);
			waitingAnim.SetActive(true);
		}
		
		public void stopWaitingAnim() {
			
			waitingAnim.SetActive(false);
		}
	}
}
