/*
 * Fills a UITable with one promo item for each game the app delegate returns, every time the panel
 * is enabled. Closing the panel destroys those items, so reopening it does not stack a second set.
 */
using System.Collections.Generic;
using UnityEngine;
using libjingleCSharp.Source.engine;
using System.Collections;
using TeenPatti.NetworkInterface;

public class CrossAppPromoManager : MonoBehaviour
{
    private List<PromotionalGame> promoGames;
    public GameObject Table;
    public GameObject promoItemPrefab;

    public UILabel title;

    void OnEnable()
    {
        ColorUtils.resetTextColor(title, ColorData.CIRCULAR_BUTTON);

        setAllGames();
    }

    private void setAllGames()
    {
        promoGames = MainApp.m_mainApp.getAppDelegate().getGames();

        for (int i = 0; i < promoGames.Count; i++)
        {
            PromotionalGame promotionalGame = promoGames[i];
            // NGUITools.AddChild instantiates the prefab under Table. Each item then gets its link
            // and label, and an icon that is read from cache or downloaded.
            GameObject promoItemObj = NGUITools.AddChild(Table, promoItemPrefab);
            PromoItemBehaviour promoItem= promoItemObj.GetComponent<PromoItemBehaviour>();
            promoItem.setGameLink(promotionalGame.AppLink);
            promoItem.setGameName(promotionalGame.Name);
            promoItem.setGameIconTexture(promotionalGame.AppLink, promotionalGame.Name);
            promoItemObj.SetActive(true);
        }
        // Repositioning waits for the end of the frame so the table lays out all the children
        // added above.
        StartCoroutine(refreshPositions());
    }

    IEnumerator refreshPositions()
    {
        yield return new WaitForEndOfFrame();
        Table.GetComponent<UITable>().Reposition();
    }

    public void OnClosePressed()
    {
        //Destroy game objects
        for (int i = 0, len = Table.transform.childCount; i < len; i++)
        {
            // Destroy is deferred until the end of the frame, so the captured childCount and
            // GetChild(i) still line up during the loop.
            Destroy(Table.transform.GetChild(i).gameObject);
        }

        gameObject.SetActive(false);
    }

    void onDisable()
    {
    }
}
