/*
 * Shows a six-card tournament summary panel. On every enable, OnEnable copies the view
 * controller's rank-to-amount map and discarded card list into its own fields. It then rebuilds
 * the discarded card row, the rank/amount grid and the two labels from those copies. Both builders
 * destroy the old children before instantiating prefabs, so reopening the panel does not stack
 * duplicates.
 */
using UnityEngine;
using System.Collections.Generic;
using TeenPatti.UiScripts;
using CardsFramework;
using TeenPatti.Helpers;

public class SixCardTournamentPanel : MonoBehaviour
{

	public GameObject cardPrefab;

	public GameObject rankAmountPrefab;

	public GameObject discardedCardParent;

	public GameObject grid;

	public UILabel noOfPlayer;

	public UILabel discardedCardText;


	public  Dictionary <int, long>RankAmount_;

	public List <string> discardedCard_;

    void OnEnable()
    {
        // If no controller instance exists, nothing is refreshed and the panel keeps whatever it
        // showed last.
        TeenPattiViewController teenPattiViewController = TeenPattiViewController.getInstance();

        if (teenPattiViewController != null)
        {
            // New copies are made on each enable, so later changes to the controller's collections
            // do not change the display until the panel is enabled again.
            RankAmount_ = new Dictionary<int, long>();
            if (teenPattiViewController.RankAmount.Keys.Count > 0)
            {
				
                foreach (KeyValuePair<int, long> pair in teenPattiViewController.RankAmount)
                {
                    RankAmount_.Add(pair.Key, pair.Value);
                }
            }


            discardedCard_ = new List<string>();


            if (teenPattiViewController.discardedCard.Count > 0)
            {
                discardedCard_.Clear();
                foreach (string str in teenPattiViewController.discardedCard)
                {
                    discardedCard_.Add(str);
                }
            }

            setDiscardedCard(discardedCard_);

            SetRankAmounts(RankAmount_);
            setTexts(teenPattiViewController.discardedCardText,teenPattiViewController.totalPlayer);


        }

    }

    public void SetRankAmounts(Dictionary <int, long> rankAmt)
    {
        // The old rows are destroyed only inside this check, so an empty map leaves the previous
        // rows in place.
        if (rankAmt.Keys.Count > 0)
        {
            if (grid.transform.childCount > 0)
            {
                NGUITools.DestroyChildren(grid.transform);
            }
            foreach (KeyValuePair<int, long> pair in rankAmt)
            {
             
                GameObject rankAmt1 =(GameObject) Object.Instantiate(rankAmountPrefab);
                // For example, the pair (1, 5000) shows "1 RANK" next to NumberFormatter's
                // formatting of 5000.
                rankAmt1.GetComponent<RankAmountInfo>().Rank.text = pair.Key + " RANK";
                rankAmt1.GetComponent<RankAmountInfo>().Amount.text = NumberFormatter.FormatNumber(pair.Value).ToString();
                rankAmt1.transform.SetParent(grid.transform);
                rankAmt1.transform.localScale = Vector3.one;
                rankAmt1.SetActive(true);
                grid.GetComponent<UIGrid>().enabled = true;
                // Anchors each row's left and right edges to the grid transform.
                rankAmt1.GetComponent<UISprite>().rightAnchor.target = grid.transform;
                rankAmt1.GetComponent<UISprite>().leftAnchor.target= grid.transform;
            }
        }

    }

    public void setDiscardedCard(List <string> cards)
    {
        if (discardedCardParent.transform.childCount > 0)
        {
            NGUITools.DestroyChildren(discardedCardParent.transform);
        }
        for (int i = 0; i < cards.Count; i++)
        {
            GameObject card =(GameObject) Object.Instantiate(cardPrefab);
            // Each string must be numeric. Convert.ToInt32 throws FormatException otherwise, and
            // the same string also builds the Card.
            Card mycard = new Card(cards[i]);
            CardSprite.resetCard(card, mycard, System.Convert.ToInt32(cards[i]));
            card.transform.SetParent(discardedCardParent.transform);
			card.transform.localScale = new Vector3 (1, 1, 1);
			// Each card is one depth above the parent widget so it draws on top of it.
			card.transform.GetComponent<UIWidget>().depth = discardedCardParent.transform.GetComponent<UIWidget>().depth +1;
            card.SetActive(true);
            discardedCardParent.GetComponent<UIGrid>().enabled = true;
        }

    }

    public void setTexts(string str, string totalPlayer)
    {
        discardedCardText.text = str;
        noOfPlayer.text = totalPlayer;
    }

    public void closePanel()
    {
        // Deactivating the panel means the next activation runs OnEnable again and rebuilds from
        // the controller's current data.
        gameObject.SetActive(false);
    }

}
