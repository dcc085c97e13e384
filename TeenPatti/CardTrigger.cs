/*
 * Flips a card when the ball enters this trigger. It plays a rotation tween, advances the child's
 * card sprite, registers itself as GameManager's cardTriggerScript and counts the hit toward the
 * poker panel. Enabling the object rewinds the tween.
 */
using UnityEngine;
using System.Collections;

public class CardTrigger : MonoBehaviour
{
    private TweenRotation tweenRotation;
    public GameObject CardToShow;

    private void Start()
    {
        tweenRotation = GetComponent<TweenRotation>();
        CardToShow = transform.GetChild(0).gameObject;
        SpriteSheetScript spriteSheet = CardToShow.GetComponent<SpriteSheetScript>();
        // Integer Random.Range gives an index from 13 to 52 inclusive.
        int cardIndex = Random.Range(13, 53);
        spriteSheet.setCardTexture(cardIndex);
    }

    private void OnEnable()
    {
        // On the first enable this runs before Start, so tweenRotation is still null and reset
        // does nothing.
        reset();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!other.gameObject.CompareTag(CricketHelper.tag_ball))
            return;

        tweenRotation.enabled = true;
        tweenRotation.PlayForward();
        GameManager.Instance.cardTriggerScript = this;
        CardToShow.GetComponent<SpriteSheetScript>().SelectNextCard();
        PokerPanel pokerPanel = GameManager.Instance.pokerPanelScript;
        // With n cards the check passes for noOfHits 0 through n, so the count can reach n + 1.
        if (GameManager.Instance.noOfHits <= pokerPanel.card.Count)
        {
            GameManager.Instance.noOfHits++;
            pokerPanel.setcardMat();
        }
    }

    public void onTweenRotationFinished()
    {
    }

    /// <summary>
    /// Must be run through StartCoroutine; it waits the given seconds, then plays the flip back.
    /// </summary>
    public IEnumerator reverseTweenRotation(float time)
    {
        yield return new WaitForSeconds(time);
        tweenRotation.PlayReverse();
    }

    public void reset()
    {
        if (tweenRotation != null)
        {
            tweenRotation.tweenFactor = 0f;
            tweenRotation.PlayReverse();
        }
    }
}
