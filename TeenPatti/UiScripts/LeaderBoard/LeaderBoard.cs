/*
 * Switches a leaderboard dialog between two tabs: a friends panel, whose grid items slide in and
 * out on their own TweenPositions, and a global leaderboard message that slides in from the left.
 * isFriendPanelOpen records the tab on show and makes each tab button ignore clicks when its tab
 * is already shown. A switch disables both tab buttons' colliders, restyles and flips them, and
 * starts coroutines that run the animations on 0.3 second waits and then re-enable only the other
 * tab's button. onLeaderBoardOpen slides the whole dialog in from 400 units left of the position
 * it had when first opened.
 */
using UnityEngine;
using System.Collections;
using TeenPatti.Utils;

namespace TeenPatti.UiScripts.LeaderBoard
{
    public class LeaderBoard : MonoBehaviour
    {
        public GameObject friendListGrid;
		/// <summary>
		/// Starts true and is set true again on each open, so the friends tab is assumed to be
		/// showing after an open.
		/// </summary>
		private bool isFriendPanelOpen = true;
		/// <summary>
		/// Null until the first open; it then keeps that first position, so later opens do not
		/// start from wherever a tween left the object.
		/// </summary>
		private Vector3? openPosition;

        /// <summary>
        /// Sprite names swapped into UIButton.normalSprite for the normal and pressed tab looks.
        /// </summary>
        private string BTN_FRIENDS ="friends_btn";
		private string BTN_FRIENDS_PRESSED ="friends_btn_pressed";

        public void OnClosedBtnClick()
        {
        }

		public void onLeaderBoardClose()
		{
			StartCoroutine(closeLeaderBoard());
		}

		private IEnumerator closeLeaderBoard()
		{
			TweenPosition posAnim = GetComponent<TweenPosition>();
			// Plays the open tween backwards, sliding the dialog back toward its start position.
			posAnim.PlayReverse();
			yield return new WaitForSeconds(0.5f);

		}

		public void onLeaderBoardOpen()
        {
            isFriendPanelOpen = true;
            gameObject.SetActive(true);
            TweenPosition tweenAmim = GetComponent<TweenPosition>();
            if (!openPosition.HasValue)
            {
                openPosition = transform.localPosition;
            }
            tweenAmim.to = openPosition.Value;
            // With an open position of (100, 20, 0), the tween runs from (-300, 20, 0) to (100,
            // 20, 0).
            tweenAmim.from = new Vector3(openPosition.Value.x-400, openPosition.Value.y, openPosition.Value.z);
            tweenAmim.PlayForward();
        }

        private void setEmptySpaceCollider(Transform transDialogs)
        {
            // Stretches the child named EmptySpaceCollider over transDialogs at full height, from
            // 400 units right of the target's left edge to its right edge.
            UISprite sprite = transform.Find("EmptySpaceCollider").GetComponent<UISprite>();

            sprite.topAnchor.target = transDialogs;
            sprite.topAnchor.Set(1, 0);

            sprite.bottomAnchor.target = transDialogs;
            sprite.bottomAnchor.Set(0, 0);

            sprite.leftAnchor.target = transDialogs;
            sprite.leftAnchor.Set(0, 400);

            sprite.rightAnchor.target = transDialogs;
            sprite.rightAnchor.Set(1, 0);

            // OnUpdate keeps the anchors following the target every frame; ResetAnchors and
            // UpdateAnchors apply the new targets at once.
            sprite.updateAnchors = UIRect.AnchorUpdate.OnUpdate;

            sprite.ResetAnchors();
            sprite.UpdateAnchors();
        }

        private void setPressedState(GameObject go)
        {
            UIButton button = go.GetComponent<UIButton>();
            button.normalSprite = BTN_FRIENDS_PRESSED;

            // Pressed tabs get the pressed sprite and black label text; setNormalState restores
            // the normal sprite and white text.
            go.transform.Find("Label").GetComponent<UILabel>().color =Color.black;
        }

        private void setNormalState(GameObject go)
        {
            UIButton button = go.GetComponent<UIButton>();
            button.normalSprite = BTN_FRIENDS;

            go.transform.Find("Label").GetComponent<UILabel>().color = Color.white;
        }

        public void onFriendBtnClick(GameObject frndBtn, GameObject learboardBtn)
        {
            if (isFriendPanelOpen)
            {
                return;
            }

            // Both colliders are off during the switch so no tab can be clicked mid-animation; the
            // coroutine turns only the leaderboard one back on.
            frndBtn.GetComponent<BoxCollider>().enabled = false;
            learboardBtn.GetComponent<BoxCollider>().enabled = false;
            setPressedState(frndBtn);
            setNormalState(learboardBtn);
            StartCoroutine(animateFriendsPanelIn(frndBtn, learboardBtn));
            // The friends tab shows both buttons flipped horizontally; onLeaderBoardBtnClick sets
            // them back to no flip.
            frndBtn.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Horizontally;
            learboardBtn.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Horizontally;
            
            // Set right away, not after the animation, so another friends click during it already
            // returns early.
            isFriendPanelOpen = true;
        }

        private IEnumerator animateFriendsPanelIn(GameObject frndBtn, GameObject leaderboardBtn)
        {
            GameObject goMsg = transform.Find("GlobalLeaderBoardMsg").gameObject;

            // Anchors are refreshed, then the message's tween plays backwards to slide it out.
            goMsg.GetComponent<UIWidget>().UpdateAnchors();
            TweenPosition tweenAmim = goMsg.GetComponent<TweenPosition>();
            tweenAmim.PlayReverse();

            // The 0.3 second wait lets the message leave before the friend items slide in.
            yield return new WaitForSeconds(0.3f);

            int childCount = friendListGrid.transform.childCount;

            for (int i = 0; i < childCount; i++)
            {
                var item = friendListGrid.transform.GetChild(i);
                TweenPosition tp = item.gameObject.GetComponent<TweenPosition>();
                tp.PlayForward();
            }

            yield return new WaitForSeconds(0.3f);
            // Scrolling comes back only after the items have had 0.3 seconds to arrive.
            friendListGrid.transform.parent.GetComponent<UIScrollView>().enabled = true;

            goMsg.SetActive(false);
            frndBtn.GetComponent<BoxCollider>().enabled = false;
            leaderboardBtn.GetComponent<BoxCollider>().enabled = true;
        }

        public void onLeaderBoardBtnClick(GameObject leaderBoardButton, GameObject friendsButton)
        {
            if (!isFriendPanelOpen)
            {
                return;
            }

            // Both colliders are disabled for the switch; StartClosingItemAnim re-enables just the
            // friends button.
            friendsButton.GetComponent<BoxCollider>().enabled = false;
            leaderBoardButton.GetComponent<BoxCollider>().enabled = false;
            setPressedState(leaderBoardButton);
            setNormalState(friendsButton);
            friendsButton.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;
            leaderBoardButton.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;


            isFriendPanelOpen = false;
            // Both coroutines start in the same frame: the items slide out at once, while the
            // message waits 0.3 seconds before appearing.
            StartCoroutine(StartClosingItemAnim(leaderBoardButton, friendsButton));
            StartCoroutine(openGlobalLeaderBoard());
        }

        public IEnumerator StartClosingItemAnim(GameObject leaderBoardButton, GameObject friendsButton)
        {

            int childCount = friendListGrid.transform.childCount;

            for (int i = 0; i < childCount; i++)
            {
                var item = friendListGrid.transform.GetChild(i);
                TweenPosition tp = item.gameObject.GetComponent<TweenPosition>();
                tp.PlayReverse();
            }

            // The friends button is re-enabled in the same frame the items start sliding out, and
            // the leaderboard button stays disabled.
            friendsButton.GetComponent<BoxCollider>().enabled = true;
            leaderBoardButton.GetComponent<BoxCollider>().enabled = false;

            yield return null;
        }

        private IEnumerator openGlobalLeaderBoard()
        {

            yield return new WaitForSeconds(0.3f);
            // Scrolling is turned off while the global message covers the list.
            friendListGrid.transform.parent.GetComponent<UIScrollView>().enabled = false;

            GameObject goMsg = transform.Find("GlobalLeaderBoardMsg").gameObject;
            goMsg.SetActive(true);

            UIWidget msgWidget = goMsg.GetComponent<UIWidget>();
            // The message is stretched across its anchor target horizontally and hidden with alpha
            // 0 while its layout settles.
            msgWidget.leftAnchor.Set(0f, 0f);
            msgWidget.rightAnchor.Set(1f, 0f);
            msgWidget.alpha = 0;
            // A frame passes on each side of UpdateAnchors so that the localPosition read below is
            // the anchored resting place.
            yield return new WaitForEndOfFrame();
            msgWidget.UpdateAnchors();
            yield return new WaitForEndOfFrame();

            TweenPosition tweenAmim = goMsg.GetComponent<TweenPosition>();
            // ResetToBeginning clears progress left over from the reverse play in
            // animateFriendsPanelIn, then the tween runs from 400 units left back to the resting
            // place over 0.4 seconds.
            tweenAmim.ResetToBeginning();
            tweenAmim.from = new Vector3(goMsg.transform.localPosition.x - 400, goMsg.transform.localPosition.y, goMsg.transform.localPosition.z);
            tweenAmim.to = goMsg.transform.localPosition;
            tweenAmim.duration = 0.4f;
            tweenAmim.PlayForward();

            yield return new WaitForSeconds(0f);
            // The message becomes visible only after a zero-second wait, with its slide already
            // under way.
            msgWidget.alpha = 1f;
        }
    }
}
