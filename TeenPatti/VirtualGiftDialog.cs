/*
 * Shows an in-game gift store that slides in, lists gift categories from the app's gift store and
 * fills a scrollable grid with the gifts of the chosen category. The gift is sent either to one
 * player (playerJid) or to everyone at the table. Icons are cut from one sprite-sheet image loaded
 * on enable; an item shows the default icon when the sheet is missing or its index is out of
 * range. Selecting a gift raises a bottom panel with the buy buttons; changing category lowers it,
 * destroys the item grid and builds a new one. Closing slides the dialog down and asks
 * DialogManager to close it.
 */
using System.Collections;
using UnityEngine;

using libjingleCSharp.Source.XMPP;

using TeenPatti.Data;
using TeenPatti.Utils;
using TeenPatti.UiScripts;
using TeenPatti.Structs;
using TeenPatti.NetworkInterface;

public class VirtualGiftDialog : MonoBehaviour
{
    /// <summary>
    /// Set by CreateGiftCategory; CreateGiftItems reads it, so categories must be built first.
    /// </summary>
    private VirtualGiftsStore m_giftStore;

    public Jid playerJid { get; set; }

    /// <summary>
    /// Null means no gift is selected and the bottom panel is down; the click handlers keep the two
    /// in step.
    /// </summary>
    private GiftItem selectedGift;
    /// <summary>
    /// Grid for the current category; replaced on every category change.
    /// </summary>
    private GameObject goGiftItemGrid;

    public GameObject goCategoryGrid, prefabeGrid, prefabCategoryItem, prefabGiftItem, giftScrollView, profilePic, userName, leftBG, leftTopBG, rightBG;
    public GameObject bottomBG, buyButton, bugAllButton, closeButton, bottomPanel, lastSelectedCategory;
    public GameObject catergoryItemBG;
    public Texture2D giftImage;
    public UILabel textBUY, textBUYAll;
    /// <summary>
    /// Blocks category clicks while the highlight is moving.
    /// </summary>
    private bool isBGAnimating = false;

    void OnEnable()
    {
        // The gift lists are built only after the sprite-sheet load has finished, successfully or
        // not.
        StartCoroutine(playStartAnim());
        StartCoroutine(loadGiftImage());
    }

    void OnDisable()
    {
        if (giftImage != null)
        {
            giftImage = null;
        }
    }

    /// <summary>
    /// Colours are applied after the end of the first frame, then a temporary tween slides the
    /// dialog in from x = -1200 over 0.5 s and is removed once done.
    /// </summary>
    private IEnumerator playStartAnim()
    {
        yield return new WaitForEndOfFrame();

        ColorUtils.resetDefaultSpriteColor(leftBG, ColorData.GIFTS_LEFT_BOTTOM_BG_COLOR);
        ColorUtils.resetDefaultSpriteColor(rightBG, ColorData.GIFTS_RIGHT_BG_COLOR);
        ColorUtils.resetDefaultButtonColor(closeButton, ColorData.CIRCULAR_BUTTON);
        ColorUtils.resetDefaultSpriteColor(leftTopBG, ColorData.GIFTS_LEFT_TOP_BG_COLOR);
        ColorUtils.resetDefaultSpriteColor(bottomBG, ColorData.GIFTS_RIGHT_BOTTOM_BG_COLOR);
        ColorUtils.resetDefaultSpriteColor(catergoryItemBG, ColorData.GIFTS_RIGHT_BG_COLOR);

        ColorUtils.resetDefaultButtonColor(buyButton, ColorData.GIFTS_BUTTON_BG_COLOR);
        ColorUtils.resetDefaultButtonColor(bugAllButton, ColorData.GIFTS_BUTTON_BG_COLOR);

        ColorUtils.resetTextColor(textBUY, ColorData.GIFTS_PRICE_TEXT_COLOR);
        ColorUtils.resetTextColor(textBUYAll, ColorData.GIFTS_PRICE_TEXT_COLOR);

        TweenPosition ts = this.gameObject.AddComponent<TweenPosition>();
        ts.from = new Vector3(-1200, 0, 0);
        ts.to = Vector3.zero;
        ts.animationCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
        ts.duration = 0.5f;
        ts.PlayForward();
        yield return new WaitForSeconds(ts.duration);

        DestroyImmediate(ts);
    }

    /// <summary>
    /// Decodes the bytes first, so a missing profilePic only skips the display step. The texture
    /// goes on a new circular-shader material instead of the UITexture's own texture.
    /// </summary>
    public void setUserProfilePic(byte[] data)
    {
        Texture2D profileImg = new Texture2D(4, 4, TextureFormat.ARGB32, false);
        profileImg.LoadImage(data);
        if (profilePic == null)
            return;
        profilePic.GetComponent<UITexture>().mainTexture = null;
        profilePic.GetComponent<UITexture>().material = new Material(Shader.Find("UserProfile/Circular"));
        profilePic.GetComponent<UITexture>().material.mainTexture = profileImg;
    }

    public void setUserName(string name)
    {
        userName.GetComponent<UILabel>().text = name;
    }

    /// <summary>
    /// On a load error giftImage is left unchanged and CreateGifts still runs, so items fall back
    /// to the default icon if no sheet is set.
    /// </summary>
    IEnumerator loadGiftImage()
    {
        WWW img = new WWW("file://" + AppData.GIFTS_IMAGE);
        yield return img;

        if (img.error == null)
        {
            giftImage = new Texture2D(4, 4, TextureFormat.ARGB32, false);
            giftImage.LoadImage(img.bytes);
        }
        CreateGifts();

        img.Dispose();
        img = null;

        Resources.UnloadUnusedAssets();
    }

    private void CreateGifts()
    {
        CreateGiftCategory();
        CreateGiftItems(0);
        // Requires goGiftItemGrid, created just above; the view is placed half a cell right of
        // rightBG and 100 units below it.
        giftScrollView.transform.localPosition = new Vector3(rightBG.transform.localPosition.x + goGiftItemGrid.GetComponent<UIGrid>().cellWidth / 2,
                                                                rightBG.transform.localPosition.y - 100,
                                                                    0);
    }

    /// <summary>
    /// Each category item gets its position in store order as its index plus a back reference used
    /// for click callbacks. The first item becomes the selected category, and the highlight sprite
    /// is moved under it at offset (6,4), the same offset the highlight tween uses.
    /// </summary>
    public void CreateGiftCategory()
    {
        m_giftStore = MainApp.m_mainApp.GiftStore;

        GameObject goCategoryItem = null;
        int categoryIndex = 0;
        foreach (VirtualGiftCategory category in m_giftStore.getVirtualItemsStore())
        {
            goCategoryItem = NGUITools.AddChild(goCategoryGrid, prefabCategoryItem);
            goCategoryItem.SetActive(true);
            GiftCategoryItem cItem = goCategoryItem.GetComponent<GiftCategoryItem>();
            cItem.Index = categoryIndex;
            cItem.GiftDialog = this;
            goCategoryItem.GetComponent<UILabel>().text = category.CategoryName;

            if (categoryIndex == 0)
            {
                lastSelectedCategory = goCategoryItem;
            }
            categoryIndex++;
        }


        goCategoryGrid.GetComponent<UIGrid>().Reposition();
        goCategoryGrid.transform.localPosition = new Vector3(goCategoryGrid.transform.localPosition.x - 28, goCategoryGrid.transform.localPosition.y, goCategoryGrid.transform.localPosition.z);

        catergoryItemBG.transform.parent = goCategoryGrid.transform.GetChild(0);
        catergoryItemBG.transform.localPosition = new Vector3(6, 4, 0);
        catergoryItemBG.GetComponent<UISprite>().alpha = 1;
    }

    /// <summary>
    /// Cuts the sprite sheet into icon-sized cells. With no sheet both counts are 0 and the float
    /// factors become infinite, but the uv branch is then skipped.
    /// </summary>
    public void CreateGiftItems(int categoryIndex)
    {
        VirtualGiftCategory giftCategory = m_giftStore.getVirtualItemsStore()[categoryIndex];

        GameObject giftItem = null;

        int imgHeight = giftImage != null ? giftImage.height : 0;
        int imgWidth = giftImage != null ? giftImage.width : 0;

        int verticalGrids = imgHeight / VirtualGiftsStore.GIFTS_ICON_HEIGHT;
        int horizontalGrids = imgWidth / VirtualGiftsStore.GIFTS_ICON_WIDTH;

        float textureGridfactorX = 1.0f / horizontalGrids;
        float textureGridfactorY = 1.0f / verticalGrids;

        goGiftItemGrid = NGUITools.AddChild(giftScrollView, prefabeGrid);
        UIScrollView scrollView = giftScrollView.GetComponent<UIScrollView>();
        float normalCellWidth = goGiftItemGrid.GetComponent<UIGrid>().cellWidth;
        // Columns are the number of normal-width cells that fit in rightBG's width minus 115; the
        // cell width is then widened to share the width minus 135 among them. A width of 800 with
        // 100-wide cells gives 6 columns of 110.
        goGiftItemGrid.GetComponent<UIGrid>().maxPerLine = (int)((rightBG.GetComponent<UISprite>().localSize.x - 115) / normalCellWidth);
        goGiftItemGrid.GetComponent<UIGrid>().cellWidth = (int)((rightBG.GetComponent<UISprite>().localSize.x - 20 - 115) / goGiftItemGrid.GetComponent<UIGrid>().maxPerLine);

        foreach (VirtualGift vGift in giftCategory.getVirtualItems())
        {
            int itemIndex = vGift.GiftIndex;

            giftItem = NGUITools.AddChild(goGiftItemGrid, prefabGiftItem);
            giftItem.SetActive(true);
            giftItem.name = "Item" + itemIndex;
            // Every item forwards drags to the shared scroll view so the grid scrolls from any
            // cell.
            giftItem.GetComponent<UIDragScrollView>().scrollView = scrollView;

            GiftItem tGiftScript = giftItem.GetComponent<GiftItem>();
            tGiftScript.setGiftName(string.Empty);
            tGiftScript.Index = itemIndex;
            tGiftScript.setCost(vGift.GiftCost);
            giftItem.GetComponent<BoxCollider>().size = new Vector3(goGiftItemGrid.GetComponent<UIGrid>().cellWidth,
                                                                    goGiftItemGrid.GetComponent<UIGrid>().cellHeight, 1);

            // Uses the sprite-sheet cell only when the sheet is present and the index is below the
            // store's total gift count.
            if (giftImage != null && horizontalGrids > 0 && MainApp.m_mainApp.GiftStore.GetTotalGifts() > itemIndex)
            {
                int x = itemIndex % horizontalGrids;
                int y = itemIndex / horizontalGrids;

                Material material = new Material(Shader.Find("Unlit/Transparent Colored"));
                material.mainTexture = giftImage;
                UITexture gameTexture = giftItem.transform.GetChild(0).GetChild(0).GetComponent<UITexture>();
                gameTexture.material = material;
                // Rows count from the top while UV y counts from the bottom, hence the flip. On an
                // 8x4 sheet, index 10 sits at column 2, row 1, giving uvRect (0.25, 0.5, 0.125,
                // 0.25).
                gameTexture.uvRect = new Rect(x * textureGridfactorX, 1.0f - textureGridfactorY - (y * textureGridfactorY), textureGridfactorX, textureGridfactorY);
            }
            else
            {
                Material material = new Material(Shader.Find("Unlit/Transparent Colored"));
                material.mainTexture = Resources.Load<Texture>(Const.GIFT_DEFAULT_ICON);
                UITexture gameTexture = giftItem.transform.GetChild(0).GetChild(0).GetComponent<UITexture>();
                gameTexture.material = material;
            }
        }

        goGiftItemGrid.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Does nothing without a selection. The gift index is sent as a string and the false flag
    /// marks a single recipient. The close runs as a coroutine, so selectedGift is still readable
    /// for the analytics event after it starts.
    /// </summary>
    public void sendGiftToPlayer()
    {
        if (selectedGift == null)
        {
            return;
        }

        TeenPattiViewController gModel = TeenPattiViewController.getInstance();

        //Send the virtual Gift to OpponentJid
        gModel.buyGiftItem(playerJid, selectedGift.getcost(), selectedGift.Index + string.Empty, false);
        onCloseBtnClick();

        System.Collections.Generic.Dictionary<string, string> dict = FlurryParameters.getMainPanelParams();
        string src = "InGame__" + TeenPattiViewController.getInstance().TableType.ToString();
        dict.Add("Source", src);
        dict.Add("Destination", "SinglePlayer");
        dict.Add("GiftID", selectedGift.Index.ToString());
        dict.Add("giftPrice", selectedGift.getcost().ToString());
        Analytics.FlurryHelper.LogEvent("PurchaseGift", dict);
    }

    /// <summary>
    /// Same as sendGiftToPlayer, but addressed to the current user's FriendJid with the flag set to
    /// true.
    /// </summary>
    public void sendGiftToAll()
    {
        if (selectedGift == null)
        {
            return;
        }

        TeenPattiViewController gModel = TeenPattiViewController.getInstance();
        //Send to all users on Table
        gModel.buyGiftItem(MainApp.m_mainApp.CurrentUser.FriendJid, selectedGift.getcost(), selectedGift.Index + string.Empty, true);
        onCloseBtnClick();

        System.Collections.Generic.Dictionary<string, string> dict = FlurryParameters.getMainPanelParams();
        string src = "InGame__" + gModel.TableType.ToString();
        dict.Add("Source", src);
        dict.Add("Destination", "AllPlayers");
        dict.Add("GiftID", selectedGift.Index.ToString());
        dict.Add("giftPrice", selectedGift.getcost().ToString());
        Analytics.FlurryHelper.LogEvent("PurchaseGift", dict);
    }

    /// <summary>
    /// A repeat click on the selected gift returns before the tap sound. The first selection raises
    /// the bottom panel; later ones only shrink the old item.
    /// </summary>
    public void OnGiftItemClick(GameObject clickedObj)
    {
        if (selectedGift != null && selectedGift.gameObject == clickedObj)
        {
			return;
		}
		
		AudioManager.INSTANCE.playUiMenuBtnTapAudio();

        if (selectedGift != null)
        {
            selectedGift.animateScaleDeselected();
        }
        else
        {
            animateBottomPanel();
        }

        selectedGift = clickedObj.GetComponent<GiftItem>();
        selectedGift.animateScaleSelected();
    }
    
    /// <summary>
    /// Reset precedes the new from and to values so the tween starts cleanly from y = 0 and rises
    /// to y = 100.
    /// </summary>
    private void animateBottomPanel()
    {
        bottomPanel.GetComponent<TweenPosition>().ResetToBeginning();
        bottomPanel.GetComponent<TweenPosition>().from = Vector3.zero;
        bottomPanel.GetComponent<TweenPosition>().to = new Vector3(0, 100, 0);
        bottomPanel.GetComponent<TweenPosition>().PlayForward();
    }

    private void animateBottomPanelReverse()
    {
        bottomPanel.GetComponent<TweenPosition>().ResetToBeginning();
        bottomPanel.GetComponent<TweenPosition>().from = new Vector3(0, 100, 0);
        bottomPanel.GetComponent<TweenPosition>().to = Vector3.zero;
        bottomPanel.GetComponent<TweenPosition>().PlayForward();
    }

    public void onCloseBtnClick()
    {
		AudioManager.INSTANCE.playBtnTapAudio();
		StartCoroutine(playCloseAnim());
    }

    /// <summary>
    /// Slides the dialog down to y = -1000 over 0.5 s, removes the tween, then has DialogManager
    /// close the dialog.
    /// </summary>
    private IEnumerator playCloseAnim()
    {
        TweenPosition ts = this.gameObject.AddComponent<TweenPosition>();
        ts.to = new Vector3(0, -1000, 0);
        ts.from = Vector3.zero;
        ts.animationCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
        ts.duration = 0.5f;
        ts.PlayForward();
        yield return new WaitForSeconds(ts.duration);

        Destroy(ts);

        DialogManager dialogMgr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
        dialogMgr.closeGiftDialog();
    }

    /// <summary>
    /// Ignores the current category and clicks during the highlight move. It lowers the bottom
    /// panel if a gift was selected, then swaps the grid. Destroy only takes effect at the end of
    /// the frame, so the old and new grids briefly exist together.
    /// </summary>
    public void onCategoryItemClick(int itemIndex, GameObject go)
    {
        if (lastSelectedCategory == go || isBGAnimating)
        {
            return;
        }
        StartCoroutine(startCategoryItemBGAnim(go));
        lastSelectedCategory = go;

        if (selectedGift != null)
        {
            animateBottomPanelReverse();
            selectedGift = null;
        }
        removeLastGifts();
        CreateGiftItems(itemIndex);
    }

    /// <summary>
    /// Moves the highlight to the clicked item at offset (6,4) over 0.3 s and holds isBGAnimating
    /// for that time.
    /// </summary>
    private IEnumerator startCategoryItemBGAnim(GameObject go)
    {
        isBGAnimating = true;
        TweenPosition ts = catergoryItemBG.AddComponent<TweenPosition>();
        ts.from = catergoryItemBG.transform.localPosition;
        ts.to = new Vector3(go.transform.localPosition.x + 6, go.transform.localPosition.y + 4, go.transform.localPosition.z);
        ts.duration = 0.3f;
        ts.animationCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
        ts.PlayForward();
        yield return new WaitForSeconds(ts.duration);

        Destroy(ts);
        isBGAnimating = false;
    }

    private void removeLastGifts()
    {
        Destroy(goGiftItemGrid);
    }
}
