/*
 * Drives the theme store dialog. When enabled, it slides in, asks the server for the theme store,
 * fills the category table from the reply and restores the earlier category and theme selection.
 * Choosing a theme goes through selectedBG and showButtons, which pick among purchase, download,
 * apply and stop buttons from the theme's default flag, URL, local zip file and stored hash.
 * Purchases go through MainApp and downloads through ThemeDowloadManager; their handlers only set
 * fields, and Update turns those fields into progress labels, the fill bar and status messages
 * each frame. Close slides the panel out, unsubscribes the download events and destroys the
 * generated category items.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.IO;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

using TeenPatti.UiScripts;


using TeenPatti.Utils;

public class ThemeManager : MonoBehaviour
{
	#region PUBLIC_VARIABLES

	public ThemeCategoryItem themeCategoryItem;

	public GameObject categoryItem;								// :  category item prefab instance
	public GameObject categoryHolder;

	public GameObject bottomPanel;
	public GameObject defaultButton;
	public GameObject purchaseButton;
	public GameObject downlaodButton;
	public GameObject laterButton;
	public GameObject backgroundButton;
	public GameObject stopButton;
	public GameObject applyNowButton;
	public GameObject applyLaterButton;

	public UILabel themeName;
	public UILabel progress;
	public UILabel themeSize;
	public UILabel ReceivedSize;
	public UILabel themePrice;
	public UILabel showMessage;
	public GameObject fillingBar;
	/// <summary>
	/// Category item whose themes the buttons act on. ThemesDownloaded sets it, and the purchase,
	/// download, apply and delete handlers read it, so it must be set before any of them run.
	/// </summary>
	public GameObject selectedCategoryItem;
	/// <summary>
	/// Highlight sprite that startCategoryItemBGAnim_ moves behind the tapped category.
	/// </summary>
	public GameObject bgSelectedCatItem;
	public GameObject goTransSprite;
	public GameObject goDeleteConfirmationDialog;
	public UILabel lblDeleteInfo;

	public UIScrollView categoryScrollView;
	/// <summary>
	/// Position of the chosen theme within the selected category's m_virtualThemes list. selectedBG
	/// writes it and the button handlers index with it, so it must stay in range for that category.
	/// </summary>
	public int currentIndex;

	#endregion PUBLIC_VARIABLES

	#region CLASS_VARIABLES

	/// <summary>
	/// Download fraction from 0 to 1, written by OnProgressChanged and drawn into the fill bar by
	/// Update.
	/// </summary>
	private float progressTemp;
	/// <summary>
	/// The same progress as a percentage; for example, 0.75 becomes 75.
	/// </summary>
	private float tempPercent;
	private long BytesReceived;
	private long totalSize;
	/// <summary>
	/// These flags carry download results from the event handlers to Update, which clears each one
	/// before acting on it, so each result is shown once.
	/// </summary>
	private bool isDownloadCompleted;
	private bool isDownloadCanceled;
	private bool isDownloadError;
	/// <summary>
	/// True while Update should redraw the progress widgets each frame. ShowAllDowloadingData sets
	/// it, and completion or OnClose clears it.
	/// </summary>
	private bool isdDownloading;
	private bool isBGAnimating;

	#endregion CLASS_VARIABLES

	#region UNITY_CALLBAKCS

	/// <summary>
	/// Label colors for unselected and selected categories, applied by ResetAllCategoryLableColor
	/// and startCategoryItemBGAnim_.
	/// </summary>
	private static readonly Color defaultCategoryTextColor  = new Color(1f,1f,0.7176471f,1f);
	private static readonly Color selectedCategoryTextColor = new Color(0.4745098f,0.03137255f,0.101960786f,0.9f);

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable ()
	{
		// Kept nearly transparent until initAnim moves the panel above the screen and sets full
		// alpha as the slide starts.
		gameObject.GetComponent<UIPanel>().alpha=0.01f;
		this.transform.position=new Vector3(0,0,0);
		// The four MainApp subscriptions are removed in OnDisable. The two ThemeDowloadManager
		// ones below are removed in OnClose, so each open and close pairs one add with one remove.
		TeenPatti.NetworkInterface.MainApp.m_mainApp.ThemeStoreItemsSuccess += new EventHandler<GenericEventArgs1<TeenPatti.Structs.VirtualThemeStore>>(ThemesDownloaded);
		TeenPatti.NetworkInterface.MainApp.m_mainApp.ThemeStoreItemsError   += new EventHandler<GenericEventArgs1<string>>(ThemeDowloadError);
		TeenPatti.NetworkInterface.MainApp.m_mainApp.PurchaseThemeSuccess += new EventHandler<GenericEventArgs1<TeenPatti.Structs.VirtualTheme>>(PurchaseThemeSuccess);
		TeenPatti.NetworkInterface.MainApp.m_mainApp.PurchaseThemeError   += new EventHandler<GenericEventArgs1<string>>(PurchaseThemeError);
		ThemeDowloadManager.Instance.OnDownloadThemeCompleted	+= new EventHandler<GenericEventArgs2<OpenReadCompletedEventArgs,CustomReadCompletedEventArgs>>(OnDownloadThemeCompleted);
		ThemeDowloadManager.Instance.OnThemeDownloadProgressCompleted += new EventHandler<GenericEventArgs2<long,long>>(OnProgressChanged);

		// Requests the store; the reply arrives in ThemesDownloaded or ThemeDowloadError.
		TeenPatti.NetworkInterface.MainApp.m_mainApp.GetThemeStoreHash();

		hideAllInfo();
		if(ThemeDowloadManager.Instance.IsDownloading)
		{
		}
		StartCoroutine(initAnim());
		goDeleteConfirmationDialog.SetActive(false);
	}

	public IEnumerator initAnim()
	{
		// After 0.1 s the panel jumps to y=730 and tweens down to the origin over 0.4 s. The
		// temporary TweenPosition is destroyed afterwards so the next open can add a fresh one.
		yield return new WaitForSeconds(0.1f);
		this.transform.position=new Vector3(0,730,0);
		TweenPosition tp=gameObject.AddComponent<TweenPosition>();
		tp.ResetToBeginning();
		tp.from=new Vector3(0,730,0);
		tp.to=new Vector3(0,0,0);
		tp.duration=0.4f;
	
		tp.PlayForward();
		gameObject.GetComponent<UIPanel>().alpha=1f;
		yield return new WaitForSeconds(tp.duration);
		Destroy(tp);
		// The bottom panel appears only after the slide has finished.
		bottomPanel.transform.position=new Vector3(0,0,0);
		bottomPanel.SetActive(true);
	}
	
	/// <summary>
	/// Raises the disable event.
	/// </summary>
	void OnDisable()
	{
		// Removing with newly built delegates works because delegate equality compares target and
		// method.
		TeenPatti.NetworkInterface.MainApp.m_mainApp.ThemeStoreItemsSuccess -= new EventHandler<GenericEventArgs1<TeenPatti.Structs.VirtualThemeStore>>(ThemesDownloaded);
		TeenPatti.NetworkInterface.MainApp.m_mainApp.ThemeStoreItemsError   -= new EventHandler<GenericEventArgs1<string>>(ThemeDowloadError);
		TeenPatti.NetworkInterface.MainApp.m_mainApp.PurchaseThemeSuccess -= new EventHandler<GenericEventArgs1<TeenPatti.Structs.VirtualTheme>>(PurchaseThemeSuccess);
		TeenPatti.NetworkInterface.MainApp.m_mainApp.PurchaseThemeError   -= new EventHandler<GenericEventArgs1<string>>(PurchaseThemeError);

	}
	

	/// <summary>
	/// Susbcribe to Close event
	/// </summary>
	private void OnClose()
	{
		// Cleared first so Update stops redrawing the progress widgets that are hidden below.
		isdDownloading = false;
		hideAllInfo();
		HideAllDownloadingData();
		HideMsz();
		ThemeDowloadManager.Instance.OnDownloadThemeCompleted	-= new EventHandler<GenericEventArgs2<OpenReadCompletedEventArgs,CustomReadCompletedEventArgs>>(OnDownloadThemeCompleted);
		ThemeDowloadManager.Instance.OnThemeDownloadProgressCompleted -= new EventHandler<GenericEventArgs2<long,long>>(OnProgressChanged);

		// destroy all categories in the holder  as well as sub prefabs attached to it..so that garbage value will be auto collected
		List<Transform> children = categoryHolder.GetComponent<UITable>().GetChildList();
		for (int i = 0; i < children.Count; i++)
		{
			// DestroyImmediate removes the items at once rather than at frame end, so the next
			// ThemesDownloaded indexes only the items it adds itself.
			DestroyImmediate(children[i].gameObject);
		}

		bottomPanel.transform.position=new Vector3(0,0,0);
		bottomPanel.SetActive(false);
		// The preview scroll views are found by name because no field here holds them.
		GameObject previewsHolder = GameObject.Find("PreviewScrollViewCloneOld");
		if (previewsHolder!=null) 
		{
			DestroyImmediate(previewsHolder);
		}
		GameObject primaryHolder = GameObject.Find("PreviewScrollViewClone");
		if (primaryHolder!=null) 
		{
			DestroyImmediate(primaryHolder);
		}
	}

	#endregion UNITY_CALLBAKCS
	
	#region PUBLIC_METHODS

	/// <summary>
	/// Builds one category item per store category, then picks the selection. During an active
	/// download it is the category matching the download's name, with the download's theme index.
	/// After a forced close it is the saved category with currentIndex. Otherwise it is the first
	/// category with index -1.
	/// </summary>
	private void ThemesDownloaded(object sender, GenericEventArgs1<TeenPatti.Structs.VirtualThemeStore> e)
	{
		if(TeenPatti.Helpers.AppSettings.Instance.SelectedTheme=="Default")
		{
			defaultButton.SetActive(false);
		}
		else
		{
		}
		TeenPatti.Structs.VirtualThemeStore store=e.data_;
		System.Collections.Generic.List<TeenPatti.Structs.VirtualThemeCategory> categories=store.m_themeCategories;
		for(int i=0;i<categories.Count;i++)
		{
			GameObject gInstance=NGUITools.AddChild(categoryHolder,categoryItem);
			gInstance.GetComponent<ThemeCategoryItem>().setCategoryName(categories[i].CategoryName);
			gInstance.GetComponent<ThemeCategoryItem>().categoryItems=categories[i];
			gInstance.SetActive(true);
		}
		// Lays out the newly added items in the table.
		categoryHolder.GetComponent<UITable>().Reposition();
		
		//if theme is downloading show the themes with progress bar
		int individualIndex = 0;
		// Stays -1 unless a matching category is found; with no match, category 0 is selected with
		// -1.
		int index = -1;
		if (ThemeDowloadManager.Instance.IsDownloading)
		{
			string categoryName = ThemeDowloadManager.Instance.ThemeCategoryName;
			DialogManager.wasThemeDialogClosedForcefully = false;
			for (int i = 0; i < categories.Count; ++i) 
			{	
				if (categories[i].CategoryName.Equals(categoryName)) 
				{
					individualIndex = i;
					index = ThemeDowloadManager.Instance.ThemeIndex;
					break;
				}
			}
		} 
		else if (DialogManager.wasThemeDialogClosedForcefully) 
		{
			DialogManager.wasThemeDialogClosedForcefully = false;
			for (int i = 0; i < categories.Count; ++i) 
			{	
				if (categories[i].CategoryName.Equals(ThemeCategoryItem.categoryname_saved)) 
				{
					individualIndex = i;
					index = currentIndex;
					break;
				}
			}
		}
		//else box will be open with the default selection
		selectedCategoryItem=categoryHolder.transform.GetChild(individualIndex).gameObject;
		selectedCategoryItem.GetComponent<ThemeCategoryItem>().SelectCategory(index);
	}

	/// <summary>
	/// Re-shows the progress widgets for a download that was already running, starting from zero
	/// until the next progress event supplies real values.
	/// </summary>
	internal void showPreviousDownloading()
	{
		if(ThemeDowloadManager.Instance.IsDownloading)
		{
			BytesReceived=0;
			totalSize=0;
			ShowAllDowloadingData();
		}
	}

	private void ThemeDowloadError(object sender, GenericEventArgs1<string> error)
	{	
	}
	
	private void PurchaseThemeSuccess(object sender, GenericEventArgs1<TeenPatti.Structs.VirtualTheme> e)
	{
		TeenPatti.Structs.VirtualTheme touchedItem=e.data_;		
		// HideMsz is invoked by name, so renaming it breaks these delayed calls. selectedBG then
		// rebuilds the buttons for the current theme after the purchase.
		showMsz("THEME PURCHASED SUCCESSFULLY",true);
		Invoke("HideMsz",1.0f);
		selectedBG(currentIndex);
	}

	private void PurchaseThemeError(object sender, GenericEventArgs1<string> error)
	{
		// Shows the server's error text for two seconds.
		showMsz(error.data_,true);
		Invoke("HideMsz",2.0f);
	}

	//===================button action089==================
	//
	public void OnClosePressed()
	{
		// Closing is handed to the DialogManager on the GameObject named by Const.GO_DIALOGS.
		DialogManager dialogManager= GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
		dialogManager.closeChangeThemeDialog();
	}

	public void Close()
	{
		StartCoroutine(Close_());
	}
	
	/// <summary>
	/// Slides the panel up to y=720 over 0.3 s. It then clears the download widgets, runs OnClose,
	/// deactivates the object and resets its position to the origin.
	/// </summary>
	private IEnumerator Close_()
	{
		TweenPosition tp=gameObject.AddComponent<TweenPosition>();
		tp.duration=0.3f;
		tp.to=new Vector3(0,720,0);
		tp.from=new Vector3(0,0,0);
		tp.PlayForward();
		
		yield return new WaitForSeconds(tp.duration);
		Destroy(tp);
		HideAllDownloadingData();
		OnClose();
		gameObject.SetActive(false);
		this.transform.position=new Vector3(0,0,0);
	}

	/// <summary>
	/// Selecteds the BG.
	/// </summary>
	/// <param name="index">Index.</param>
	public void selectedBG(int index)
	{	
		// The size label stays hidden until ShowAllDowloadingData shows it again when a download
		// starts.
		themeSize.gameObject.SetActive(false);
		// index must be valid for the selected category's theme list.
		currentIndex=index;
		ThemeCategoryItem ThemeDetails=selectedCategoryItem.GetComponent<ThemeCategoryItem>();
		string link=ThemeDetails.categoryItems.m_virtualThemes[currentIndex].ThemeUrl;
		if(!string.IsNullOrEmpty(link))
		{
			try
			{
			}
			catch (Exception)
			{
			}

		}
		else 
		{
		}
		TeenPatti.Structs.VirtualTheme theme =ThemeDetails.categoryItems.m_virtualThemes[index];
		themeName.text=theme.ThemeName;
		showButtons(theme);
	}

	//===================button action089==================
	public void OnPurchasePressed()
	{
		ThemeCategoryItem ThemeDetails=selectedCategoryItem.GetComponent<ThemeCategoryItem>();
		// Sends the table id and the theme's own ThemeIndex, not its list position.
		// PurchaseThemeSuccess or PurchaseThemeError then replaces the waiting message.
		TeenPatti.NetworkInterface.MainApp.m_mainApp.PurchaseTheme(TeenPatti.UiScripts.TeenPattiViewController.getInstance().game_.getTableId(),ThemeDetails.categoryItems.m_virtualThemes[currentIndex].ThemeIndex);
		showMsz("Waiting...",true);
	}

	public void OnDownloadPressed()
	{
		ThemeCategoryItem ThemeDetails=selectedCategoryItem.GetComponent<ThemeCategoryItem>();

		DownloadTheme(ThemeDetails.categoryItems.m_virtualThemes[currentIndex]);
		// hideDownload hides the fill bar that DownloadTheme just showed, but while the download
		// runs, Update re-enables it through showFillBar on the next frame.
		hideDownload();
	}

	public void DownloadTheme(TeenPatti.Structs.VirtualTheme theme) 
	{
		SetSelectedBgEnable(currentIndex);
		// The category label text and currentIndex are what ThemesDownloaded later matches against
		// ThemeCategoryName and ThemeIndex to restore this selection on reopening.
		ThemeDowloadManager.Instance.DownloadTheme(currentIndex, theme, selectedCategoryItem.GetComponent<ThemeCategoryItem>().categoryName.text);
		BytesReceived = 0;
		tempPercent = 0;
		progressTemp = 0;
		totalSize = 0;
		// Sets isdDownloading so Update starts refreshing the widgets.
		ShowAllDowloadingData();
	}

	private void SetSelectedBgEnable(int currentIndex)
	{
		if (selectedCategoryItem == null)
			return;
		
		selectedCategoryItem.GetComponent<ThemeCategoryItem>().SetSelectedBgEnable(currentIndex);
	}

	//Subscription
	private void OnDownloadThemeCompleted(object sender, GenericEventArgs2<OpenReadCompletedEventArgs, CustomReadCompletedEventArgs> e)
	{
		// Only records the outcome; Update shows the message and refreshes the buttons. An error
		// from either argument sets the error flag; otherwise the completed flag is set.
		isdDownloading = false;
		if(e.data1_.Cancelled || e.data2_.Cancelled)
		{
			isDownloadCanceled = true;
		}
		if(e.data1_.Error != null || e.data2_.Error)
		{
			isDownloadError = true;
		}
		else
		{
			isDownloadCompleted = true;
		}
	}

	//Subscription
	private void OnProgressChanged(object sender, GenericEventArgs2<long,long> e)
	{
		// Example: 3,145,728 of 4,194,304 bytes gives 0.75 and 75. A total of zero makes the float
		// division yield NaN or infinity instead of throwing.
		BytesReceived = e.data1_;
		totalSize = e.data2_;
		progressTemp = BytesReceived * 1.0f/e.data2_;
		tempPercent = progressTemp * 100;
	}	
	
	/// <summary>
	/// maintaining status from background
	/// </summary>
	void Update()
	{
		//update UI
		if (isDownloadCompleted)
		{
			// Each flag is cleared before its message, so each block runs once per result.
			isDownloadCompleted = false;
			HideAllDownloadingData ();
			showMsz ("THEME DOWNLOADED SUCCESSFULLY", true);
			Invoke("HideMsz", 2.0f);
			selectedBG (currentIndex);
		}
		if (isdDownloading)
		{
			// Redrawn every frame from the latest values left by OnProgressChanged.
			showReceivedSize(BytesReceived);
			showThemeSize (totalSize);
			showFillBar (progressTemp);
			showPercentage (tempPercent);
			SetSelectedBgEnable (currentIndex);
		}
		if (isDownloadCanceled)
		{
			isDownloadCanceled = false;
			HideAllDownloadingData ();
			showMsz ("THEME DOWNLOADING CANCELED", true);
			Invoke("HideMsz", 2.0f);
			selectedBG (currentIndex);
		}
		if (isDownloadError)
		{
			isDownloadError = false;
			HideAllDownloadingData ();
			showMsz ("THEME DOWNLOADING ERROR", true);
			Invoke("HideMsz", 2.0f);
			selectedBG (currentIndex);
		}
	}

	private void showReceivedSize(long BytesReceived)
	{
		// Converts bytes to megabytes rounded to two places: 5,242,880 shows as 5 MB and 1,572,864
		// as 1.5 MB.
		ReceivedSize.text =  (Math.Round(((float)BytesReceived/(1024 * 1024)),2)).ToString()+" MB";
	}
	
	private void showThemeSize(long byteSize)
	{
		themeSize.text = (Math.Round(((float)byteSize/(1024 * 1024)),2)).ToString()+" MB";
	}

	private void showFillBar(float amt)
	{
		fillingBar.GetComponent<UISprite> ().fillAmount = amt;
		fillingBar.SetActive (true);
	}

	private void showPercentage(float percent)
	{
		// The cast truncates, so 99.9 shows as 99 %.
		progress.text =(int)percent +" %";
	}

	private void HideAllDownloadingData()
	{
		ReceivedSize.gameObject.SetActive (false);
		fillingBar.SetActive (false);
		progress.gameObject.SetActive (false);
		themeSize.gameObject.SetActive (false);

	}

	private void ShowAllDowloadingData()
	{
		// Starts Update's per-frame refresh; the widgets show zero until the first progress event.
		isdDownloading = true;
		ReceivedSize.gameObject.SetActive (true);	
		showReceivedSize (0);
		themeSize.gameObject.SetActive (true);
		showThemeSize (0);
		showFillBar (0.0f);
		fillingBar.SetActive (true);
		progress.gameObject.SetActive (true);
		showPercentage (0.0f);
		showMsz (string.Empty, true);
	}
	
	private void hideDownload()
	{
		// Copies the last progress into the bar and label, then swaps the download and later
		// buttons for background and stop.
		fillingBar.GetComponent<UISprite> ().fillAmount = progressTemp;
		progress.text =tempPercent+" %";
		downlaodButton.SetActive (false);
		laterButton.SetActive (false);	
		backgroundButton.SetActive (true);
		stopButton.SetActive (true);
		fillingBar.SetActive (false);
	}
	
	private void deactiveAll()
	{
		
		downlaodButton.SetActive (false);
		applyNowButton.SetActive (false);
		laterButton.SetActive (false);
		applyLaterButton.SetActive (false);
		stopButton.SetActive (false);
		backgroundButton.SetActive (false);
		purchaseButton.SetActive (false);

		// Undoes the disabled state that showButtons gives the apply-later button for default
		// themes, so every other case starts with it usable.
		var buttonApplyLater = applyLaterButton.GetComponent<UIButton> ();
		buttonApplyLater.SetState(UIButtonColor.State.Normal, true);
		applyLaterButton.GetComponent<BoxCollider> ().enabled = true;
	}
	public void hideAllInfo()
	{
		themeSize.gameObject.SetActive (false);
		ReceivedSize.gameObject.SetActive (false);
		fillingBar.SetActive (false);
		progress.gameObject.SetActive (false);
	}

	private void showMsz(string msz, bool check)
	{
		goTransSprite.SetActive (true);
		// check controls only the label; the dim sprite is shown either way.
		showMessage.gameObject.SetActive (check);
		showMessage.text = msz;
		SetSelectedBgEnable (currentIndex);
	}

	private void HideMsz()
	{
		goTransSprite.SetActive (false);
		showMessage.gameObject.SetActive (false);
		SetSelectedBgEnable (-1);
	}


	private void showButtons(TeenPatti.Structs.VirtualTheme theme)
	{
		// Order matters. An active download wins over the theme's own state, default themes come
		// next, and a theme without a URL gets only the purchase button.
		if (ThemeDowloadManager.Instance.IsDownloading)
		{
			deactiveAll ();
			stopButton.SetActive (true);
			backgroundButton.SetActive (true);
		}
		else if(theme.ThemeDefault)
		{
			deactiveAll();
			applyNowButton.SetActive(true);
			applyLaterButton.SetActive(true);
			var buttonApplyLater = applyLaterButton.GetComponent<UIButton> ();
			buttonApplyLater.SetState(UIButtonColor.State.Disabled, true);
			// For default themes, apply-later is visible but disabled and cannot be clicked.
			applyLaterButton.GetComponent<BoxCollider> ().enabled = false;		
		}
		else if(string.IsNullOrEmpty(theme.ThemeUrl))
		{
			deactiveAll();
			purchaseButton.SetActive (true);
		}
		else
		{
			purchaseButton.SetActive(false);
			string themeName = TeenPatti.Utils.Util.GetThemecontinuousName(theme.ThemeName);
			string themeHash = TeenPatti.Helpers.AppSettings.Instance.GetDownloadedThemeHash(themeName);
			bool isHashEqual = !string.IsNullOrEmpty(themeHash) && themeHash.Equals(theme.ThemeHash);
			// The zip at persistentDataPath/<converted name>.zip must exist and its stored hash
			// must equal the store's hash. A missing file, a missing hash or a mismatch offers the
			// download again.
			if (!File.Exists(Application.persistentDataPath+"/"+themeName+".zip") || !isHashEqual)
			{
				deactiveAll ();
				downlaodButton.SetActive(true);
				laterButton.SetActive(true);
			}
			else
			{
				deactiveAll();
				applyNowButton.SetActive(true);
				applyLaterButton.SetActive(true);
			}
		}

		// Replays the bottom panel slide every time the buttons change.
		animateBottomPanel();
	}

	//===================button action089==================
	//
	public void OnLaterBtnPressed()
	{
		OnClosePressed ();
	}

	private void showDeleteConfirmation(string msg)
	{
		goDeleteConfirmationDialog.SetActive (true);
		lblDeleteInfo.text = msg;
	}

	public void closeConfirmationDialog()
	{
		goDeleteConfirmationDialog.SetActive (false);
	}

	//===================button action089==================
	//
	public void OnBgButtonPressed()
	{
		OnClosePressed ();
	}
	//===================button action089==================
	//
	public void OnStopButtonPressed()
	{
		HideAllDownloadingData ();
		ThemeDowloadManager.Instance.StopThemeDownloading();
	}
	//===================button action089==================
	//
	public void OnApplyLaterPressed()
	{
		ThemeCategoryItem ThemeDetails=selectedCategoryItem.GetComponent<ThemeCategoryItem>();
		string themeName = ThemeDetails.categoryItems.m_virtualThemes[currentIndex].ThemeName;
		// Only opens the confirmation dialog with the theme's name; the deletion itself is in
		// DeleteTheme.
		showDeleteConfirmation("Do you want to delete " + themeName + " theme ?");
	}

	public void DeleteTheme()
	{
		ThemeCategoryItem ThemeDetails=selectedCategoryItem.GetComponent<ThemeCategoryItem>();
		string themeName = ThemeDetails.categoryItems.m_virtualThemes[currentIndex].ThemeName;
		// Deletes by ThemeName. If that was the selected theme, the selection falls back to
		// Default and that theme is applied at once.
		ThemeDowloadManager.Instance.DeleteTheme(themeName);
		string selectedTheme = TeenPatti.Helpers.AppSettings.Instance.SelectedTheme;
		if (themeName.Equals(selectedTheme)) 
		{
			TeenPatti.Helpers.AppSettings.Instance.SelectedTheme = "Default";
			TeenPatti.UiScripts.TeenPattiViewController.getInstance ().ApplyTheme(TeenPatti.Helpers.AppSettings.Instance.SelectedTheme);
		}
		OnClosePressed ();
	}

	public void OnDefaultClick(Texture2D table, Texture2D bg)
	{
		// Sets SelectedTheme to Default and puts the given textures straight onto the scene
		// objects before closing.
		loadAndApplyDefaultTexture(table,bg);
		defaultButton.SetActive(false);
		OnClosePressed();
	}
	
	//===================button action089==================
	//
	public void OnApplyPressed()
	{
		ThemeCategoryItem ThemeDetails=selectedCategoryItem.GetComponent<ThemeCategoryItem>();
		TeenPatti.Structs.VirtualTheme theme =ThemeDetails.categoryItems.m_virtualThemes[currentIndex];
		string themeName=theme.ThemeName;
		// A default theme is saved as Default, the same value that ThemesDownloaded and
		// loadAndApplyDefaultTexture use.
		bool isDefaultTheme = theme.ThemeDefault;
		if(isDefaultTheme)
		{
			themeName="Default";
		}
		TeenPatti.Helpers.AppSettings.Instance.SelectedTheme = themeName;
		TeenPatti.UiScripts.TeenPattiViewController.Instance.ApplyTheme(themeName);
		OnClosePressed();
	}

	public IEnumerator loadAndApplytexture(GameObject go, string link, bool closeDialogue = false)
	{
		// link is a local path, read through a file URL.
		WWW img=new WWW("file://"+link);
		
		yield return img;
		
		if(img.error!=null)
		{
		}
		else
		{
			// LoadImage resizes the 4x4 placeholder to the loaded image's size.
			Texture2D tex = new Texture2D(4, 4, TextureFormat.ARGB32, false);
			tex.LoadImage(img.bytes);
			go.GetComponent<Renderer>().material.mainTexture=tex;
		}
		img.Dispose ();
		img = null;
		// Frees the request, then asks Unity to unload assets that are no longer referenced.
		Resources.UnloadUnusedAssets ();

		if (closeDialogue)
		{
			// When asked to, waits briefly before closing the dialog.
			yield return new WaitForSeconds(0.1f);
			OnClosePressed();
		}
	}
	
	void loadAndApplyDefaultTexture(Texture2D table, Texture2D bg)
	{
		TeenPatti.Helpers.AppSettings.Instance.SelectedTheme = "Default";
		// Both objects are looked up by name and must exist in the scene.
		GameObject.Find ("Plane").GetComponent<Renderer> ().material.mainTexture = bg;
		GameObject.Find ("MainTable").GetComponent<Renderer> ().material.mainTexture = table;
	}
	
	#endregion PUBLIC_METHODS

	#region UI_ANIM_METHODS

	public void startCategoryItemBGAnim(GameObject go)
	{
		StartCoroutine(startCategoryItemBGAnim_(go));
	}

	public IEnumerator startCategoryItemBGAnim_(GameObject go)
	{
		// All labels are reset first, so only the tapped category keeps the selected color.
		ResetAllCategoryLableColor();
		go.GetComponentInChildren<UILabel>().color= selectedCategoryTextColor;

		isBGAnimating=true;
		bgSelectedCatItem.SetActive(true);
		// Waits until the end of the frame before reading positions for the tween.
		yield return new WaitForEndOfFrame();
		TweenPosition	ts= bgSelectedCatItem.AddComponent<TweenPosition>();
		ts.from=bgSelectedCatItem.transform.localPosition;
		// Tweens from the highlight's current spot to the item, offset 6 units right, over 0.3 s
		// with ease in-out, then removes the tween.
		ts.to=new Vector3(go.transform.localPosition.x+6,go.transform.localPosition.y,go.transform.localPosition.z);
		ts.duration=0.3f;
		ts.animationCurve=AnimationCurve.EaseInOut(0, 0, 1, 1);
		ts.PlayForward();
		yield return new WaitForSeconds(ts.duration);
		Destroy(ts);
		isBGAnimating=false;
	}

	public void ResetAllCategoryLableColor()
	{
		List<Transform> children = categoryHolder.GetComponent<UITable>().GetChildList();
		foreach (Transform child in children)
		{
			// Each child must contain a UILabel.
			UILabel lbl= child.GetComponentInChildren<UILabel>();
			lbl.color=defaultCategoryTextColor;
		}
	}

	public void animateBottomPanel()
	{
		// Resetting tweenFactor to 0 makes PlayForward replay the slide from the start on every
		// call.
		bottomPanel.GetComponent<TweenPosition>().tweenFactor=0;
		bottomPanel.GetComponent<TweenPosition>().PlayForward();
	}
	public void animateBottomPanelReverse()
	{
		// Reverses only when the panel sits above y=0, starting from the tween's end.
		if(bottomPanel.transform.position.y >0)
		{
			bottomPanel.GetComponent<TweenPosition>().tweenFactor=1;
			bottomPanel.GetComponent<TweenPosition>().PlayReverse();

		}
	}


	#endregion UI_ANIM_METHODS
}
