/*
 * Holds five pools of card objects, one per shot type, and picks one card at random from each.
 * Each getRandom call stores its pick in the matching property. activateSelectedCards then hides
 * every card in all pools and shows only the five stored picks. All five getters must therefore
 * have run first, or a null pick throws.
 */
using UnityEngine;

public class CardSelector : MonoBehaviour
{
    public GameObject[] straightDriveCardArray;
    public GameObject[] pullShotCardArray;
    public GameObject[] squarecutCardArray;
    public GameObject[] legDriveCardArray;
    public GameObject[] coverDriveCardArray;

    public GameObject straightDriveCardSelected { get; private set; }
    public GameObject coverDriveCardSelected { get; private set; }
    public GameObject legDriveCardSelected { get; private set; }
    public GameObject pullDriveCardSelected { get; private set; }
    public GameObject squareCutCardSelected { get; private set; }
    public bool isStartCalled { get; private set; }

    private void Start()
    {
        isStartCalled = true;
    }

    public GameObject getRandomStraightDriveCardObj()
    {
        straightDriveCardSelected = getRandomFromArray(straightDriveCardArray);
        return straightDriveCardSelected;
    }

    public GameObject getRandomCoverDriveCardObj()
    {
        coverDriveCardSelected = getRandomFromArray(coverDriveCardArray);
        return coverDriveCardSelected;
    }

    public GameObject getRandomPullShotCardObj()
    {
        pullDriveCardSelected = getRandomFromArray(pullShotCardArray);
        return pullDriveCardSelected;
    }

    public GameObject getRandomLegDriveCardObj()
    {
        legDriveCardSelected = getRandomFromArray(legDriveCardArray);
        return legDriveCardSelected;
    }

    public GameObject getRandomSquareCutCardObj()
    {
        squareCutCardSelected = getRandomFromArray(squarecutCardArray);
        return squareCutCardSelected;
    }

    private GameObject getRandomFromArray(GameObject[] objArray)
    {
        // Integer Random.Range excludes its upper bound, so indices 0 to Length-1 are equally
        // likely. An empty array still yields index 0, which throws IndexOutOfRangeException.
        return objArray[Random.Range(0, objArray.Length)];
    }

    public void selectRandomCard()
    {
    }

    private void deactivateCards(GameObject[] cards)
    {
        foreach (GameObject card in cards)
            card.SetActive(false);
    }

    private void deactivateAllCards()
    {
        deactivateCards(straightDriveCardArray);
        deactivateCards(coverDriveCardArray);
        deactivateCards(squarecutCardArray);
        deactivateCards(legDriveCardArray);
        deactivateCards(pullShotCardArray);
    }

    public void activateSelectedCards()
    {
        // Hiding must come first: the picks belong to the pools, so the reverse order would hide
        // them again.
        deactivateAllCards();
        straightDriveCardSelected.SetActive(true);
        coverDriveCardSelected.SetActive(true);
        legDriveCardSelected.SetActive(true);
        squareCutCardSelected.SetActive(true);
        pullDriveCardSelected.SetActive(true);
    }
}
