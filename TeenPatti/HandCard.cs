/*
 * Shows and hides the three card objects of one hand, and puts card faces on them only after two
 * things have both happened: the hand's in-animation has finished (OnCardSeeInAnimComplete) and
 * the card data is marked ready through IsCardTextureCome. Whichever of the two arrives second
 * does the work. applyCardsTexture fills the cards from CardInfo, both flags are cleared for the
 * next round, and the hand plays its "Card_See_Anim_Out" clip. While the data is still missing, a
 * waiting animation is shown, and OnCardTextureCome hides it again.
 */
using UnityEngine;
using TeenPatti.UiScripts;
using TeenPatti.Utils;

public class HandCard : MonoBehaviour
{
    public GameObject card1;
    public GameObject card2;
    public GameObject card3;
    public GameObject waitingAnim;
    public GameObject CardSeenText;
    public bool IsCardSeen { set; get; }
    public bool IsCardTextureCome { set; get; }

    /// <summary>
    /// Card data for card1, card2 and card3 in that order; applyCardsTexture reads indices 0 to 2,
    /// so the array must hold at least three entries by then.
    /// </summary>
    public CardsFramework.Card[] CardInfo { set; get; }
    /// <summary>
    /// Set by OnCardSeeInAnimComplete and cleared each time faces are applied; OnCardTextureCome
    /// does nothing while it is false.
    /// </summary>
    private bool isHandCardDownAnimComplete = false;

    void Start()
    {

    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0)) // Left Click Event
        {
            RaycastHit hit = new RaycastHit();
            //Cast Ray from main camera to the click position
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform.gameObject.Equals(gameObject))
                {
                }
            }
        }
    }

    /// <summary>
    /// Activates the hand and all three cards in one call, playing each card's Animation if it has
    /// one; showCard instead reveals a single card per call.
    /// </summary>
    public void showAllCards()
    {
        gameObject.SetActive(true);
        card1.SetActive(true);
        Animation anim1 = card1.GetComponent<Animation>();
        if (anim1 != null)
        {
            anim1.Play();
        }
        card2.SetActive(true);
        anim1 = card2.GetComponent<Animation>();
        if (anim1 != null)
        {
            anim1.Play();
        }
        card3.SetActive(true);
        anim1 = card3.GetComponent<Animation>();
        if (anim1 != null)
        {
            anim1.Play();
        }
    }

    /// <summary>
    /// Activates the first inactive card (card 1, then card 2, then card 3) and plays its animation
    /// </summary>
    public void showCard()
    {
        if (!card1.activeSelf)
        {
            card1.SetActive(true);
            Animation anim1 = card1.GetComponent<Animation>();
            if (anim1 != null)
            {
                anim1.Play();
            }
        }
        else if (!card2.activeSelf)
        {
            card2.SetActive(true);
            Animation anim1 = card2.GetComponent<Animation>();
            if (anim1 != null)
            {
                anim1.Play();
            }
        }
        else if (!card3.activeSelf)
        {
            // Once card3 is active as well, later calls fall through every branch and change
            // nothing.
            card3.SetActive(true);
            Animation anim1 = card3.GetComponent<Animation>();
            if (anim1 != null)
            {
                anim1.Play();
            }
        }
    }

    /// <summary>
    /// Hide All Cards in Hand
    /// </summary>
    public void hideAllCards()
    {
        card1.SetActive(false);
        card2.SetActive(false);
        card3.SetActive(false);
    }

    public void hideAllOldCard()
    {
        // Deactivates only the first child of each card, so the card objects themselves stay
        // active.
        card1.transform.GetChild(0).gameObject.SetActive(false);
        card2.transform.GetChild(0).gameObject.SetActive(false);
        card3.transform.GetChild(0).gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Reached from OnCardSeeInAnimComplete after the animation flag is set; if the data is not
    /// ready yet it only starts the waiting animation, and OnCardTextureCome finishes the job
    /// later.
    /// </summary>
    public void setTextureOnCards()
    {
        if (!IsCardTextureCome)
        {
            startWaitingAnimation();
            return;
        }
        // Both flags are cleared so the next round must raise them again before faces are applied
        // once more.
        IsCardTextureCome = false;
        isHandCardDownAnimComplete = false;
        applyCardsTexture();

        Animation anim = GetComponent<Animation>();
        if (anim != null)
        {
            anim.Play("Card_See_Anim_Out");
        }
    }

    public void OnCardTextureCome()
    {
        // If the data arrives before the in-animation ends, this returns; that path then depends
        // on IsCardTextureCome already being true when setTextureOnCards runs at the end of the
        // animation.
        if (!isHandCardDownAnimComplete)
        {
            return;
        }
        stopWaitingAnimation();
        IsCardTextureCome = false;
        isHandCardDownAnimComplete = false;
        applyCardsTexture();
        
        Animation anim = GetComponent<Animation>();
        if (anim != null)
        {
            anim.Play("Card_See_Anim_Out");
        }
    }

    public void OnCardSeeInAnimComplete()
    {
        isHandCardDownAnimComplete = true;
        setTextureOnCards();
    }

    public void applyCardsTexture()
    {
        // The same relative index, derived from the local player's index, is passed for all three
        // cards.
        int myIndex = TeenPattiViewController.getInstance().getMyIndex();
        CardSprite.resetCard(card1, CardInfo[0], Util.getRelativeIndex(myIndex));
        CardSprite.resetCard(card2, CardInfo[1], Util.getRelativeIndex(myIndex));
        CardSprite.resetCard(card3, CardInfo[2], Util.getRelativeIndex(myIndex));
    }

    /// <summary>
    /// Start Waiting Animation
    /// </summary>
    public void startWaitingAnimation()
    {
        waitingAnim.SetActive(true);
    }

    /// <summary>
    /// Stop Waiting Animation
    /// </summary>
    public void stopWaitingAnimation()
    {
        waitingAnim.SetActive(false);
    }

    /// <summary>
    /// True only when the hand and all three cards are active and no card's SpriteSheetScript index
    /// equals 1.
    /// </summary>
    public bool isAllCardDisplaying()
    {
       return gameObject.activeSelf &&
            card1.activeSelf && card1.GetComponent<SpriteSheetScript>().index != 1 &&
            card2.activeSelf && card2.GetComponent<SpriteSheetScript>().index !=1 &&
            card3.activeSelf && card3.GetComponent<SpriteSheetScript>().index != 1;
    }

    public void setCardSeen()
    {
        CardSeenText.SetActive(true);
    }

    public void removeCardSeen()
    {
        CardSeenText.SetActive(false);
    }

}
