/*
 * Popup for choosing a game variation, run by the player whose id is in dealerID. On enable it
 * plays the intro tween and checks whether the local user is that player. If so, it fills the
 * table with SelectvariationItem children built from MainApp's variation list; if not, it shows
 * that player's avatar and name and listens for avatar changes. A countdown coroutine drives a
 * radial timer and closes the popup when it runs out. dealerID and timeOut must be set before the
 * object is activated. OnDisable undoes the subscription, destroys the spawned items and tells
 * DialogManager to hide the menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TeenPatti.Data;
using TeenPatti.Game;
using TeenPatti.Helpers;
using TeenPatti.NetworkInterface;
using TeenPatti.Structs;
using TeenPatti.Utils;
using UnityEngine;

namespace TeenPatti.UiScripts
{

    public class SelectVariation : MonoBehaviour
    {
        public string dealerID = string.Empty;
        public GameObject BG;
        public GameObject variationHolderTable;
        public GameObject variationItem;
        public GameObject title;
        public UITexture userImage;
        public UILabel timerValue;
        public UISprite radialTimer;
        public GameObject closeButton;
        public GameObject mainPlayerTimer;
        public UILabel mainPlayertimerValue;
        public UISprite mainPlayerRadialTimer;
        public UILabel userName;
        public GameObject otherPlayerDialogue;
        /// <summary>
        /// Read in playTimer as timeOut / 100 to set how often the countdown skips an extra tick; a
        /// negative value means no countdown runs.
        /// </summary>
        public long timeOut;
        public TweenPosition animator;
        /// <summary>
        /// True only when the local player is seated and dealerID is the current user. It picks
        /// which timer widgets the countdown drives and whether OnDisable unsubscribes.
        /// </summary>
        private bool isMe = false;
        private TeenPattiPlayer player;

        void OnEnable()
        {
            radialTimer.fillAmount = 1;
            StartCoroutine(playInitAnim());

            TeenPatti3DTable table = TeenPattiViewController.getInstance().
                                            gameUi.getTeenPattiTable();

            TeenPattiPlayer me = table.getMyPlayer();
           
            // A user who has no seat at the table is never treated as the chooser, even if the id
            // matches.
            if (me != null)
                isMe = MainApp.m_mainApp.isCurrentUser(dealerID);
            else
                isMe = false;

            if (isMe)
            {
                title.SetActive(true);
                otherPlayerDialogue.SetActive(false);
                mainPlayerTimer.SetActive(true);
                initVariations();
				AudioManager.INSTANCE.vibratePhone();
                // The chooser cannot dismiss the menu by tapping the background or a close button,
                // so it must pick an item or wait for the timer.
                BG.GetComponent<UIButton>().enabled = false;
                closeButton.SetActive(false);
            }
            else
            {
                player = table.getPlayerForPlayerId(dealerID);
                if (player != null)
                {
                    // The handler is removed in OnDisable under the same !isMe && player != null
                    // condition. The two must stay paired, or handlers pile up each time the popup
                    // reopens.
                    player.contact.PropertyChanged += UpdateUserImage;
                    setUserImage(player.contact.AvatarImage);
                    setUserName(player.contact.FriendName);
                }

                otherPlayerDialogue.SetActive(true);
                title.SetActive(false);
                mainPlayerTimer.SetActive(false);
                BG.GetComponent<UIButton>().enabled = true;
                closeButton.SetActive(true);
            }

            // The countdown runs only when there is a chooser to show it for; if dealerID is not
            // found at the table, the popup stays open until it is closed by hand.
            if (timeOut >= 0 && (player != null || isMe))
            {
                // The coroutine is started by its string name because StopCoroutine(string) only
                // stops coroutines started that way. This ensures a restart never leaves two
                // countdowns running.
                StopCoroutine("playTimer");
                StartCoroutine("playTimer");
            }
        }

        void OnDisable()
        {
            if (!isMe && player != null)
                player.contact.PropertyChanged -= UpdateUserImage;
            
            // childCount is read once. Destroy only takes effect after the frame, so GetChild(k)
            // indices stay valid through the loop.
            for (int i = variationHolderTable.transform.childCount, k = 0; k < i; k++)
                Destroy(variationHolderTable.transform.GetChild(k).gameObject);

            GameObject dialog = GameObject.Find(Const.GO_DIALOGS);
            if (dialog != null)
            {
                DialogManager manager = dialog.GetComponent<DialogManager>();
                manager.hideVariationSelectionMenu();
            }
        }

        private void UpdateUserImage(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other property changes are ignored. The sender is cast to Friend, so the event must
            // come from a Friend.
            if (e.PropertyName.Equals("AvatarImage"))
            {
                Friend friend = (Friend)sender;
                setUserImage(friend.AvatarImage);
            }
        }

        /// <summary>
        /// The restart resumes from AppSettings.Instance.PreviousTimer, not from a full bar.
        /// </summary>
        public void PlayTimer()
        {
            if (timeOut >= 0)
            {
                StopCoroutine("playTimer");
                StartCoroutine("playTimer");
            }
        }

        IEnumerator playTimer()
        {
            UISprite timer = radialTimer;
            UILabel Count = timerValue;
            if (isMe)
            {
                timer = mainPlayerRadialTimer;
                Count = mainPlayertimerValue;
            }
            // For example, timeOut 20900 gives newTime 209, diffTime 30 and mod 209/30 = 6, so
            // every tick where i is divisible by 6 costs two steps. If newTime is below 30, mod
            // would be 0, and it is raised to 1, so every tick costs two steps.
            int newTime = (int)timeOut / 100;
            int diffTime = 209 - newTime + 30;
            int mod = diffTime != 0 ? 209 / diffTime : 209;
            if (mod == 0)
                mod = 1;
            // A full ring is 209 ticks of 0.1 s each, so the label shows i / 10 as whole seconds.
            int i = AppSettings.Instance.PreviousTimer;
            while (i >= 0)
            {
                timer.fillAmount = i / 209.0f;
                Count.text = (i / 10).ToString();
                // The tick is saved every step so that a later run through PlayTimer or a
                // reopening picks up where this one stopped.
                AppSettings.Instance.PreviousTimer = i;

                // If i lands exactly on 100, mod grows by one and the extra skips become slightly
                // rarer for the rest of the count.
                if (i == 100)
                    mod++;
                
                if (i % mod == 0)
                    i--;

                yield return new WaitForSeconds(0.1f);
                i--;
            }
            yield return null;
            // When the count passes zero, the popup closes itself as if the close button were
            // pressed.
            onClosePressed();
        }

        private void setUserImage(byte[] bitmap)
        {
            // LoadImage decodes the image bytes and resizes this 4×4 texture to fit. Each call
            // makes a new texture and material for the circular avatar shader.
            Texture2D value = new Texture2D(4, 4, TextureFormat.ARGB32, false);
            value.LoadImage(bitmap);
            userImage.material = new Material(Shader.Find("UserProfile/Circular"));
            userImage.material.mainTexture = value;
        }

        public void setUserName(String name)
        {
            userName.text = name;
        }

        public void onClosePressed()
        {
            // This does nothing when the popup is already inactive. Otherwise it disables the item
            // colliders so that no second choice can be made during the exit animation.
            if (gameObject.activeInHierarchy)
            {
                for (int i = variationHolderTable.transform.childCount, j = 0; j < i; j++)
                {
                    BoxCollider collider = variationHolderTable.transform.GetChild(j).GetComponent<BoxCollider>();
                    collider.enabled = false;
                }
                StartCoroutine(playExitAnim());
            }
        }

        IEnumerator playInitAnim()
        {
            // The panel stays almost invisible until the position tween has started, so the popup
            // is not seen at its resting place for a frame.
            gameObject.GetComponent<UIPanel>().alpha = 0.01f;
            yield return new WaitForEndOfFrame();
            animator.PlayForward();
            yield return new WaitForEndOfFrame();
            gameObject.GetComponent<UIPanel>().alpha = 1;
        }

        IEnumerator playExitAnim()
        {
            // After 0.5 s the tween reverses, and it gets 0.4 s to play. SetActive(false) then
            // runs OnDisable's cleanup.
            yield return new WaitForSeconds(0.5f);
            animator.PlayReverse();
            yield return new WaitForSeconds(0.4f);
            gameObject.GetComponent<UIPanel>().alpha = 0.01f;
            gameObject.SetActive(false);
        }

        public void initVariations()
        {
            List<Variation> list = MainApp.m_mainApp.Variations;
            // With no list, the table stays empty.
            if (null == list)
            {
                return;
            }

            int index = 0;
            foreach (Variation item in list)
            {
                addNewVariationInList(item, index++);
            }

            // The table is laid out once, after all items have been added.
            variationHolderTable.GetComponent<UITable>().Reposition();
        }

        private void addNewVariationInList(Variation item, int index)
        {
            // AddChild instantiates the prefab under the table. The back-reference lets the item
            // close this popup once it is pressed.
            GameObject newItem = NGUITools.AddChild(variationHolderTable, variationItem);
            SelectvariationItem newItemComp = newItem.GetComponent<SelectvariationItem>();

            newItemComp.setTitle(item.m_variationName);
            newItemComp.variationMenu = this;
            
            // Activating the item runs its OnEnable, which resets its sprite and collider.
            newItem.SetActive(true);
        }

        public bool IsVariationsSelectionOpenForMe()
        {
            return isMe;
        }
    }
}
