/*
 * A variation row with an expandable description panel held in tweener. OnEnable points the row's
 * UIPlayTween at that panel and anchors the panel under the row. Clicking toggles expandedState,
 * swaps the icon and plays the panel's scale and colour tweens forward or back. reEnableTweener
 * collapses any other expanded sibling and locks sibling buttons for half a second so that
 * animations don't overlap. The panel is destroyed with the row's disabling.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

namespace TeenPatti.UiScripts
{
    public class variationItemUI : MonoBehaviour
    {
        public UILabel title;
        public GameObject BG;
        public UISprite questionMark;
        public bool expandedState = false;
        public int index;
        public GameObject tweener;

        void OnEnable()
        {
            // Without a tweener the anchors are left alone. OnClick and setDescription still need
            // one.
            if (tweener != null)
            {
                BG.GetComponent<UIPlayTween>().tweenTarget = tweener;
                UISprite BGDesc = tweener.transform.FindChild("DecriptionBG").GetComponent<UISprite>();
                BGDesc.topAnchor.target = BG.transform;
                // NGUI anchors take (relative, absolute) pairs, so the panel's top sits 15 units
                // below the row's bottom edge and its bottom sits 130 below, which makes it 115
                // units tall.
                BGDesc.topAnchor.Set(0, -15);
                BGDesc.bottomAnchor.target = BG.transform;
                BGDesc.bottomAnchor.Set(0, -130);

                UISprite arrow = tweener.transform.FindChild("DecriptionArrow").GetComponent<UISprite>();
                arrow.leftAnchor.target = BG.transform;
                arrow.rightAnchor.target = BG.transform;
                // On even rows the arrow spans 20 to 63 units from the row's left edge; on odd
                // rows it spans 63 to 20 units in from the right edge.
                if (index % 2 == 0)
                {
                    arrow.leftAnchor.Set(0, 20);
                    arrow.rightAnchor.Set(0, 63);
                }
                else
                {
                    arrow.leftAnchor.Set(1, -63);
                    arrow.rightAnchor.Set(1, -20);
                }
            }
        }

        void OnDisable()
        {
            // A destroyed tweener compares equal to null, so if this row is enabled again,
            // OnEnable skips its anchor setup.
            Destroy(tweener);
        }

        public void setTitle(string text)
        {
            title.text = text;
        }

        public void setDescription(string desc)
        {
            tweener.transform.FindChild("DescriptionText").GetComponent<UILabel>().text = desc;
        }

        public void makeButtonUnclikable()
        {
            BG.GetComponent<BoxCollider>().enabled = false;
            BG.GetComponent<UISprite>().spriteName = "BootAmountHolder";
            title.color = Color.grey;
        }

        /// <summary>
        /// This toggles the state and icon like OnClick but plays no tweens; it still collapses
        /// other siblings and locks their buttons.
        /// </summary>
        public void onAnimationOver()
        {
            StartCoroutine(reEnableTweener());
            expandedState = !expandedState;
            if (expandedState)
            {
                questionMark.spriteName = "arrow";
            }
            else
            {
                questionMark.spriteName = "Question-mark";
            }
        }

        public void OnClick()
        {
            StartCoroutine(reEnableTweener());
            expandedState = !expandedState;
            if (expandedState)
            {
                questionMark.spriteName = "arrow";
                tweener.GetComponent<TweenScale>().PlayForward();
                tweener.GetComponent<TweenColor>().PlayForward();
            }
            else
            {
                questionMark.spriteName = "Question-mark";
                tweener.GetComponent<TweenScale>().PlayReverse();
                tweener.GetComponent<TweenColor>().PlayReverse();
            }

        }

        /// <summary>
        /// The loop covers every child of the parent except the last one. Each of those children
        /// must carry variationItemUI and a BG with a UIButton.
        /// </summary>
        IEnumerator reEnableTweener()
        {
            int siblingsCount = transform.parent.childCount;

            for (int i = 0; i < siblingsCount - 1; i++)
            {
                variationItemUI sibling = transform.parent.GetChild(i).GetComponent<variationItemUI>();
                sibling.BG.GetComponent<UIButton>().enabled = false;
                // The row itself is skipped here; the caller toggles its own state afterwards.
                if (sibling.expandedState && sibling != this)
                {
                    sibling.tweener.GetComponent<TweenScale>().PlayReverse();
                    sibling.tweener.GetComponent<TweenColor>().PlayReverse();
                    sibling.expandedState = false;
                    sibling.questionMark.spriteName = "Question-mark";
                }
            }

            // The sibling buttons stay disabled for 0.5 s while the collapse tweens play, then
            // they are all turned back on, whatever their earlier state.
            yield return new WaitForSeconds(0.5f);
            for (int i = 0; i < siblingsCount - 1; i++)
            {
                variationItemUI sibling = transform.parent.GetChild(i).GetComponent<variationItemUI>();
                sibling.BG.GetComponent<UIButton>().enabled = true;
            }
        }
    }
}
