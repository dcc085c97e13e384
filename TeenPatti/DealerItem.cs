/*
 * Drives one dealer card: a cell of a shared sprite sheet as its picture, its price and name
 * labels, the buy action, and a download overlay with a circular bar. Callers switch the overlay
 * with OnDownloadingStart and OnDownloadingEnd and feed it byte counts. RepositonToCenter scrolls
 * the enclosing list so this card is centred.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TeenPatti.UiScripts;
using TeenPatti.Helpers;
using UnityEngine;


public class DealerItem : MonoBehaviour
{
    public GameObject texture;
    public GameObject priceLabel;
    public GameObject dealerName;
    public int index; // 1-base
    public DealerManager mgr; // reference to manager

    private long bytesReceived;
    private long totalSize;

    /*The references to different UI Elements*/
    public UILabel lblTotalSize;
    public UILabel lblReceivedSize;
    public UILabel lblPercentageProgress;
    public UISprite circularFillBar;

    public GameObject goBg;
    public GameObject goTotalSize;
    public GameObject goReceivedSize;
    public GameObject goPercentageProgress;



    /// <summary>
    /// Picks a cell from a sheet of uvX columns by uvY rows, counted from the top. Example: index 6
    /// on a 4 by 3 sheet gives column 1 and row 1, so uvRect is (0.25, 0.333, 0.25, 0.333), since
    /// UV y runs upward from the bottom.
    /// </summary>
    public void setImage(int i, Texture2D giftImage, float uvX, float uvY)
    {
        index = i;

        float x = ((index - 1) % uvX);
        int y = (index - 1) / (int)uvX;
        Material myMat = new Material(Shader.Find("Unlit/Transparent Colored"));
        myMat.mainTexture = giftImage;

        UITexture uTexture = texture.GetComponent<UITexture>();
        uTexture.material = myMat;
        uTexture.uvRect = new Rect((float)(x) / uvX, (1.0f - (1.0f / uvY) - ((float)y / uvY)), 1.0f / uvX, 1.0f / uvY);
    }

    public void setPrice(string cost)
    {
        priceLabel.GetComponent<UILabel>().text = NumberFormatter.FormatNumber(cost);
    }


    public void setDealerName(string name)
    {
        dealerName.GetComponent<UILabel>().text = name;
    }

    /// <summary>
    /// Buys by the 1-based index from setImage, then closes the dealer manager.
    /// </summary>
    public void onBuyPressed()
    {
        TeenPattiViewController controller = TeenPattiViewController.getInstance();
        controller.buyDealer(index);
        mgr.OnClose();
    }

    internal void OnDownloadingStart()
    {
        goTotalSize.SetActive(true);
        goReceivedSize.SetActive(true);
        goPercentageProgress.SetActive(true);

        circularFillBar.gameObject.SetActive(true);
        showFillBar (0);

        goBg.SetActive(true);
    }

    internal void OnDownloadingEnd()
    {
        goTotalSize.SetActive(false);
        goReceivedSize.SetActive(false);
        goPercentageProgress.SetActive(false);

        circularFillBar.gameObject.SetActive(false);
        goBg.SetActive(false);
    }

    internal void OnDownlaodingCancel()
    {

    }

    /// <summary>
    /// Sizes are shown in MB, rounded to two places. Example: 5242880 of 10485760 bytes shows 5 MB
    /// of 10 MB, 50 %, and a half-filled bar.
    /// </summary>
    internal void OnDownloadingProgressChanged (long recievedSize, long totalSize)
    {
        bytesReceived = recievedSize;
        this.totalSize = totalSize;

        lblTotalSize.text = Math.Round (totalSize / 1048576f, 2).ToString() + " MB";
        lblReceivedSize.text = Math.Round(recievedSize / 1048576f, 2).ToString() + " MB";

        float percentageProgress = recievedSize / (totalSize * 1.0f);

        lblPercentageProgress.text = ((int)(percentageProgress * 100)).ToString() + " %";
        showFillBar (percentageProgress);
 
    }

    void showFillBar(float amt)
    {
        circularFillBar.GetComponent<UISprite>().fillAmount = amt;
    }

    /// <summary>
    /// If a UICenterOnChild parent exists it does the centring, but only while enabled. Otherwise a
    /// clipped panel springs by this card's offset, and axes the scroll view cannot move keep their
    /// current position.
    /// </summary>
    IEnumerator RepositonToCenter()
    {
        // Wait just in case something wants to scroll the list in the next several frames.
        yield return new WaitForSeconds (0.2f);
        UICenterOnChild center = NGUITools.FindInParents<UICenterOnChild>(gameObject);
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);

        if (center != null)
        {
            if (center.enabled)
            {
                center.CenterOn (transform);
            }
        }
        else if (panel != null && panel.clipping != UIDrawCall.Clipping.None)
        {
            // Figure out the difference between the chosen child and the panel's center point
            UIScrollView sv = panel.GetComponent<UIScrollView>();
            Vector3 offset = -panel.cachedTransform.InverseTransformPoint(transform.position);
            if (!sv.canMoveHorizontally) offset.x = panel.cachedTransform.localPosition.x;
            if (!sv.canMoveVertically) offset.y = panel.cachedTransform.localPosition.y;
            SpringPanel.Begin(panel.cachedGameObject, offset, 6);
        }
    }
}
