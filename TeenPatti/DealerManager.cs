/*
 * Builds a scrollable list of purchasable dealers from one shared icon sheet, and keeps each
 * entry's download indicator in step with DealerDownloadManager. On enable it subscribes to the
 * manager's start, progress and completion events and loads the sheet from local storage in a
 * coroutine. It then creates one DealerItem per store entry and hands their transforms to
 * CarouselController. The event handlers only enqueue state and payload pairs; Update dequeues
 * them one per frame and routes each to the item whose object name matches the dealer. On disable
 * it unsubscribes and destroys the created items, so each enable rebuilds the list.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TeenPatti.Helpers;
using TeenPatti.Data;
using TeenPatti.Structs;
using TeenPatti.Utils;
using TeenPatti.UiScripts;
using TeenPatti.NetworkInterface;

using libjingleCSharp;
using libjingleCSharp.Source.talk_base.TalkEventArgs;


public class DealerManager : MonoBehaviour
{
	public GameObject uiTableDealer;
	public GameObject dealerItem;
	GameDealerStoreStruct dealerStore;
	Texture2D dealerImages;
	/// <summary>
	/// Holds object arrays of a DownloadingState followed by that event's payload; the handlers
	/// fill it and Update drains it.
	/// </summary>
	private Queue processQueue = new Queue();
	public GameObject BG;
	public GameObject colider;
	public GameObject WaitingSpriteAnimation;

	private void OnEnable()
	{
		WaitingSpriteAnimation.SetActive (true);

		// Drops events left from a previous opening, whose items were destroyed in OnDisable.
		processQueue.Clear();

		dealerStore = MainApp.m_mainApp.m_dealersStore;

		DealerDownloadManager manager = DealerDownloadManager.Instance;

		manager.OnDownloadDealerStarted += OnDownloadingStart;
		manager.OnDealerDownloadProgressChanged += OnDownloadingProgressChanged;
		manager.OnDownloadDealerCompleted += OnDownloadingEnd;

		StartCoroutine(loadDealerOreview());
	}

	private IEnumerator loadDealerOreview()
	{
		// Get the Dealer Images
		WWW imgWWW = new WWW("file://" + AppData.DEALERS_IMAGE);
		yield return imgWWW;
		
		// setUp runs only when the sheet loads without error; otherwise the waiting animation
		// stays active and no items are built.
		if(imgWWW.error == null)
		{
			dealerImages = new Texture2D(4, 4, TextureFormat.ARGB32, false);
			dealerImages.LoadImage(imgWWW.bytes);
			setUp();
		}


		imgWWW.Dispose();
		imgWWW=null;
		Resources.UnloadUnusedAssets();
	}
	
	private void setUp()
	{
		if (dealerStore == null)
		{
			return; 
		}
		
		List<DealerStruct> dealerIconList = dealerStore.dealersList;
		
		int maxLen = BG.GetComponent<UISprite>().width-125;
		
		int dealerBGHeight = dealerImages.height;
		int dealerBGWidth = dealerImages.width;
		
		// Icons are treated as square and sized from the sheet width: a 512-pixel-wide sheet with
		// 4 icons per row gives 128 per icon, so imgScaleX becomes 512 / 128 = 4.
		dealerStore.m_dealerImageHeight = dealerBGWidth / dealerStore.m_iconsPerRow;
		dealerStore.m_dealerImageWidth = dealerBGWidth / dealerStore.m_iconsPerRow;
		
		float imgScaleY = dealerImages.height / dealerStore.m_dealerImageHeight;
		float imgScaleX = dealerImages.width / dealerStore.m_dealerImageWidth;
		
		Transform[] transforms = new Transform[dealerIconList.Count];
		
		for (int i=0; i<dealerIconList.Count; i++)
		{
			GameObject dealer =NGUITools.AddChild(uiTableDealer, dealerItem);
			// Update and the restore step below find items by this "Dealer_" plus name form, so
			// all three must stay in step.
			dealer.transform.name = "Dealer_" + dealerIconList[i].DealerName;

			dealer.GetComponent<DealerItem>().setImage(dealerIconList[i].Index, dealerImages, imgScaleX, imgScaleY);
			dealer.GetComponent<DealerItem>().setPrice(dealerIconList[i].m_buyVal);
			dealer.GetComponent<DealerItem>().setDealerName(dealerIconList[i].DealerName);
			dealer.GetComponent<DealerItem>().mgr = this;
			dealer.SetActive(true);

			transforms[i] = dealer.transform;
		}

		CarouselController.Instance.InitiateItems (transforms);	

		WaitingSpriteAnimation.SetActive (false);

		// Events raised before this object subscribed were never queued, so a download that is
		// already running is read from the manager directly.
		if (DealerDownloadManager.Instance.IsDownloading)
		{
			// restore progress if current downloading a dealer
			string dealerName = DealerDownloadManager.Instance.DealerName;
			uiTableDealer.transform.Find("Dealer_" + dealerName).GetComponent<DealerItem>().OnDownloadingStart();
			colider.SetActive(true);	
		}
	}
	
	public void OnClosePressed()
	{	
		this.gameObject.SetActive (false);
		colider.SetActive (false);
	}

	public void OnClose()
	{
		this.gameObject.SetActive (false);
	}

	void OnDisable()
	{
		if (dealerImages != null) 
		{
			dealerImages = null;
		}

		DealerDownloadManager manager = DealerDownloadManager.Instance;
		manager.OnDownloadDealerStarted -= OnDownloadingStart;
		manager.OnDealerDownloadProgressChanged -= OnDownloadingProgressChanged;
		manager.OnDownloadDealerCompleted -= OnDownloadingEnd;

		// Remove childs in Scrollview
		int childCount = uiTableDealer.transform.childCount;
		// DestroyImmediate removes the child at once, so index 0 always points to the next
		// remaining child; the count is taken beforehand for that reason.
		for (int i = 0; i < childCount; i++)
			DestroyImmediate(uiTableDealer.transform.GetChild(0).gameObject);
	}

	#region Dealer download

	internal void OnDownloadingStart(object sender, GenericEventArgs1<string> e)
	{
		processQueue.Enqueue(new object[]{ DownloadingState.START, e.data_ });
	}

	internal void OnDownloadingEnd(object sender, GenericEventArgs3<string, System.Net.OpenReadCompletedEventArgs, CustomReadCompletedEventArgs> e)
	{
		processQueue.Enqueue(new object[]{ DownloadingState.END, e });
	}

	internal void OnDownlaodingCancel()
	{

	}

	internal void OnDownloadingProgressChanged(object sender, GenericEventArgs3<string, long, long> e)
	{
		processQueue.Enqueue(new object[]{ DownloadingState.IN_PROGRESS, e });
	}

	void Update()
	{
		// Waiting for children keeps events queued until setUp has built the items; only one event
		// is handled per frame.
		if (processQueue.Count > 0 && uiTableDealer.transform.childCount > 0)
		{
			object[] data = (object[])processQueue.Dequeue();
			switch ((DownloadingState)data[0])
			{
				case DownloadingState.START:
					uiTableDealer.transform.Find("Dealer_" + (string)data[1]).GetComponent<DealerItem>().OnDownloadingStart();
					colider.SetActive(true);
					break;

				case DownloadingState.END:
					GenericEventArgs3<string, System.Net.OpenReadCompletedEventArgs, CustomReadCompletedEventArgs> obj 
						= (GenericEventArgs3<string, System.Net.OpenReadCompletedEventArgs, CustomReadCompletedEventArgs>)data[1];
					uiTableDealer.transform.Find("Dealer_" + obj.data1_).GetComponent<DealerItem>().OnDownloadingEnd();
					colider.SetActive(false);
					break;

				case DownloadingState.CANCEL:
					break;

				case DownloadingState.IN_PROGRESS:
					GenericEventArgs3<string, long, long> arg = (GenericEventArgs3<string, long, long>)data[1];
					var transform = uiTableDealer.transform.Find("Dealer_" + arg.data1_);
					// Progress for a dealer with no matching item is skipped.
					if (transform != null)
					{
						transform.GetComponent<DealerItem>().OnDownloadingProgressChanged(arg.data2_, arg.data3_);
					}
					break;
			}
		}
	}
	#endregion
}
