/*
 * Builds and swaps the theme preview carousel for one category. Each selection clones the
 * PreviewContainer template under themeRoot and fills its table with one PreviewItem per theme in
 * categoryItems. It then slides the new clone into view, slides the previous clone away and
 * centers a chosen item. Centering and drag callbacks from the clone go to the ThemeManager, which
 * receives the chosen index through OnBGClick. A static flag shared by every instance blocks
 * overlapping transitions until the new clone is in place or the old one is destroyed.
 */
using TeenPatti.Structs;
using UnityEngine;
using TeenPatti.Helpers;
using TeenPatti.Utils;
using System.Collections;
using System.Collections.Generic;

public class ThemeCategoryItem : MonoBehaviour {

	public UILabel categoryName;
	public VirtualThemeCategory categoryItems;
	public ThemeManager mgr;
	public int currentIndex = 0;

	/// <summary>
	/// Static, so a click on any category is ignored while another category's transition is
	/// running; it is cleared near the end of OnCategoryClicked_ or when the old container is
	/// destroyed.
	/// </summary>
	static bool isPreviewAnimating;

	GameObject previewItemHolder;
	GameObject goScrollView;
	public GameObject themeRoot;

	public static string categoryname_saved=string.Empty;

	public void setCategoryName(string name)
	{
		categoryName.text= name;
	}
	void Start()
	{
		mgr.themeCategoryItem = this;
	}

	public void OnCategoryClicked()
	{
		if(isPreviewAnimating)
			return;
		
		isPreviewAnimating = true;

		// Stopping by name only affects runs started by name, as on the next line, and not runs
		// started by SelectCategory.
		StopCoroutine("OnCategoryClicked_");
		StartCoroutine("OnCategoryClicked_", -1);

		mgr.animateBottomPanelReverse();
	}

	public void SelectCategory(int selectedIndex)
	{
		StartCoroutine(OnCategoryClicked_(selectedIndex));
	}

	public IEnumerator OnCategoryClicked_(int selectedIndex=-1)
	{
		#region Add New ScrollView Clone
		// Check if Another ScrollView Clone exists
		GameObject goPreviewScrollViewOld = GameObject.Find("PreviewScrollViewClone");
		// Renaming the old clone lets the next Find target only the new clone, and lets
		// DestroyOldScrollViewContainer find the old one by this name.
		if(goPreviewScrollViewOld != null)
		{
			goPreviewScrollViewOld.transform.name = "PreviewScrollViewCloneOld";
		}
		
		// Add Clone into clone scrollview container
		GameObject svContainer = NGUITools.AddChild(themeRoot, themeRoot.transform.Find("PreviewContainer").gameObject);
		svContainer.transform.name = "PreviewScrollViewClone";
		svContainer.SetActive(true);

		goScrollView = svContainer.transform.Find("PreviewScrollView").gameObject;
		goScrollView.SetActive(true);
		// Nearly invisible while the items are created and laid out; it is set back to fully
		// visible after the 0.3 second wait.
		goScrollView.GetComponent<UIPanel>().alpha = 0.01f;
		#endregion
		yield return new WaitForSeconds(0.1f);
		// Starts the new clone 750 units below its rest position so the tween further down can
		// slide it up to y = 0.
		svContainer.transform.localPosition = new Vector3(svContainer.transform.localPosition.x, -750, 0);

		previewItemHolder = goScrollView.transform.Find("Table").gameObject;
		previewItemHolder.transform.name = "PreviewItemHolder";

		mgr.selectedCategoryItem= this.gameObject;
		currentIndex = 0;

		categoryname_saved = categoryItems.CategoryName;

		int count = categoryItems.m_virtualThemes.Count;
		currentIndex = 0;
		// One preview item per theme; downloadPreviewAtIndex also assigns currentIndex, so the
		// loop leaves it equal to count.
		while (currentIndex < count) 
		{
			downloadPreviewAtIndex(currentIndex);
			++currentIndex;
		}

		// With no index given, the second item is centered when there are at least two themes,
		// otherwise the first. For count 3 this gives 1, and for count 1 it gives 0.
		if (selectedIndex < 0) selectedIndex = count > 1 ? 1 : 0;

		if (selectedIndex < previewItemHolder.transform.childCount)
			previewItemHolder.transform.GetChild(selectedIndex).GetComponent<PreviewItem>().RepositonToCenter();
		// Wait until the NGUI performs the key operations
		yield return new WaitForSeconds(0.3f);
		goScrollView.GetComponent<UIPanel>().alpha= 1f;
		
		#region Push New ScrollView Clone Into view
		// Push new Clone into view
		Vector3 localPos = svContainer.transform.localPosition;
		TweenPosition tp = svContainer.AddComponent<TweenPosition>();
		tp.ResetToBeginning();
		tp.to = new Vector3(localPos.x, 0, localPos.z);
		tp.from = localPos;
		tp.duration = 0.5f;
		tp.PlayForward();

		// Check if Old container exists, push it to down
		if(goPreviewScrollViewOld != null)
		{
			Vector3 localPosOld = goPreviewScrollViewOld.transform.localPosition;
			// The old clone already carries the TweenPosition added when it was the new clone, so
			// it is reused here to push it up to y = 750.
			TweenPosition tpOld = goPreviewScrollViewOld.GetComponent<TweenPosition>();
			tpOld.ResetToBeginning();
			tpOld.to = new Vector3(localPosOld.x, 750, localPosOld.z);
			tpOld.from = localPosOld;
			tpOld.duration = 0.5f;
			tpOld.PlayForward();

			// The delegate is looked up by method name, so DestroyOldScrollViewContainer must keep
			// this exact name and stay public.
			EventDelegate eventDelegateOld = new EventDelegate(this, "DestroyOldScrollViewContainer");
			tpOld.onFinished.Add(eventDelegateOld);
		}
		#endregion
		mgr.startCategoryItemBGAnim(gameObject);

		// Wait until the animation for container is over (0.5f) and reposition to center the previewItem 
		yield return new WaitForSeconds(0.5f);
		// Centering is repeated after the 0.5 second slide because the earlier call ran while the
		// container was still off screen.
		if (selectedIndex < previewItemHolder.transform.childCount)
			previewItemHolder.transform.GetChild(selectedIndex).GetComponent<PreviewItem>().RepositonToCenter();

		isPreviewAnimating = false;

		// on center change . we can get its call back
		previewItemHolder.GetComponent<UICenterOnChild>().onFinished += onFinised;
		// On Finger down we can get the call back
		goScrollView.GetComponent<UIScrollView>().onDragStarted += onDragStarted;

		mgr.showPreviousDownloading();
	}
	public void onFinised()
	{
		// Forwards the centered item's Index through OnClickFinised to OnBGClick and from there to
		// the manager.
		PreviewItem o = previewItemHolder.GetComponent<UICenterOnChild>().centeredObject.GetComponent<PreviewItem>();
		previewItemHolder.GetComponent<UICenterOnChild>().centeredObject.GetComponent<PreviewItem>().OnClickFinised();
	}

	void onDragStarted()
	{
		mgr.animateBottomPanelReverse();
	}

	void downloadPreviewAtIndex(int index)
	{
		currentIndex= index;
		downloadAndShowPreview(categoryItems.m_virtualThemes[index].ThemeDetailUrl, index);
	}

	void downloadAndShowPreview(string link, int index)
	{
		// Clones the hidden PreviewItem template of this scroll view into the table; the table
		// orders children by their "PreviewItem_" + index names.
		GameObject obj = NGUITools.AddChild(previewItemHolder, goScrollView.transform.Find("PreviewItem").gameObject);
		obj.transform.name = "PreviewItem_" + index;
		obj.SetActive(true);

		var objStruct =  obj.GetComponent<PreviewItem>();
		string name = categoryItems.m_virtualThemes[index].ThemeName;
		objStruct.SetPreviewImg(name, link);
		
		objStruct.itemHolder = previewItemHolder.GetComponent<UITable>();
		objStruct.lblName.text = name;
		objStruct.lblPrice.text = NumberFormatter.FormatNumber(categoryItems.m_virtualThemes[index].ThemeCost);
		objStruct.catItem = this;
		objStruct.Index = index;

		// Overwritten on every loop pass, so after OnCategoryClicked_ the manager labels show the
		// last theme of the category.
		mgr.themeName.text = categoryItems.m_virtualThemes[index].ThemeName;
		mgr.themePrice.text = NumberFormatter.FormatNumber(categoryItems.m_virtualThemes[index].ThemeCost);
	}

	public void OnBGClick(int Index)
	{
		mgr.currentIndex= Index;
		mgr.selectedBG(Index);
	}

	void Update()
	{
		if(previewItemHolder != null)
		{
			// Repositions the table every frame while a holder exists, which keeps the layout
			// current as items are added and resized.
			previewItemHolder.GetComponent<UITable>().Reposition();
		}
	}

	public void SetSelectedBgEnable(int index)
	{
		// Only the item whose position in the table's child list equals index gets its background
		// shown; every other item is hidden.
		List<Transform> lst = previewItemHolder.GetComponent<UITable>().GetChildList();
		for (int i = 0; i < lst.Count; i++) 
		{
			lst[i].GetComponent<PreviewItem>().setBgEnable(index == i);
		}
	}

	public void DestroyOldScrollViewContainer()
	{
		isPreviewAnimating = false;
		GameObject goPreviewScrollViewOld = GameObject.Find("PreviewScrollViewCloneOld");
		if(goPreviewScrollViewOld != null)
		{
			Destroy(goPreviewScrollViewOld);
		}
	}
}
