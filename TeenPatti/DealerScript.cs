/*
 * Runs the in-game dealer: applies dealers chosen by the table or finished downloading, shows a
 * timed message, and opens the tip dialog when the dealer is touched. dowloadDealerAssets maps a
 * dealer's image URL to a store name and then applies the default dealer, applies a downloaded
 * copy, or asks DealerDownloadManager to fetch it. The completion event only records the dealer
 * name; Update applies it on its next run and clears it, so it is applied once. Message display is
 * split between showDealerMessage, a resizing coroutine, and Update, which hides the message after
 * five seconds.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using TeenPatti.Data;
using TeenPatti.Helpers;
using TeenPatti.Utils;
using TeenPatti.Structs;
using TeenPatti.UiScripts;
using TeenPatti.NetworkInterface;

using libjingleCSharp.Source.talk_base.TalkEventArgs;

public class DealerScript : MonoBehaviour 
{
	public GameObject goTipDealer;
	public GameObject dealerMessageBG;
	public GameObject dealerMesaageText;
	public bool isOpen = false;
	private float lastMessageTimeStamp = 0f;
	private bool isDealerMessageVisible = false;
	
	NotificationManager notificationMgr;
	DialogManager dlgMgr;

	string nameApplyDealer = null;

	void OnEnable()
	{
		dlgMgr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
		notificationMgr = GameObject.Find (Const.GO_NOTIFICATION).GetComponent<NotificationManager>();
		DealerDownloadManager.Instance.OnDownloadDealerCompleted += OnDownloadDealerCompleted;
	}

	void OnDisable()
	{
		DealerDownloadManager.Instance.OnDownloadDealerCompleted -= OnDownloadDealerCompleted;
	}
	
	void Update() 
	{
		// Set by OnDownloadDealerCompleted; applying here keeps ApplyDealer inside the frame loop.
		if (nameApplyDealer != null)
		{
			TeenPattiViewController.Instance.ApplyDealer(nameApplyDealer);
			nameApplyDealer = null;
		}

		// Measured in Time.timeSinceLevelLoad, the same clock as the stamp taken in
		// showDealerMessage.
		if(isDealerMessageVisible && Time.timeSinceLevelLoad - lastMessageTimeStamp > 5f)
		{
			hideDealerMessage();
		}

		// Ignore if a dialog is open on top.
		if (dlgMgr.isAnyDialogOpen ())
		{
			// Some one else is top, do not care about this button
			// because it will be hidden.
			return;
		}	
		
		RaycastHit hit=new RaycastHit();
		for(int i=0; i < Input.touchCount; i++)
		{
			if(Input.GetTouch(i).phase.Equals(TouchPhase.Began))
			{
				if (Input.anyKeyDown)
				{
					Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
					// A hit counts when it is the object named Const.GO_DEALER or any child of
					// this object; break stops checking further touches this frame.
					if(Physics.Raycast(ray, out hit))
						if(hit.transform.name == Const.GO_DEALER || hit.transform.IsChildOf(transform))
					{	
						if(isOpen==true)
							break;	
						// A player index of zero or below gets a notification instead of the tip
						// dialog.
						if(TeenPattiViewController.getInstance().getMyIndex()<=0)
						{
							notificationMgr.showTopNotification("You can't give tip while watching the game");
							break;
						}
						goTipDealer.SetActive(true);
						goTipDealer.GetComponent<TipDealer>().openTipDealer();
						isOpen=true;
					}		
				}
			}
		}
	}
	private void hideDealerMessage()
	{
		dealerMessageBG.SetActive(false);
		dealerMesaageText.SetActive(false);
		isDealerMessageVisible = false;
	}
	
	public void showDealerMessage(string message)
	{
		isDealerMessageVisible = true;
		lastMessageTimeStamp = Time.timeSinceLevelLoad;
		
		// Kept nearly transparent while the coroutine resizes the background, so the intermediate
		// sizes are hardly visible.
		dealerMessageBG.GetComponent<UISprite>().alpha = 2f / 255f;
		
		dealerMessageBG.SetActive(true);
		dealerMesaageText.SetActive(true);
		StartCoroutine(reSizeTextBlock(message));
	}

	/// <summary>
	/// Waits a frame between steps so the label can lay out the new text before its printedSize is
	/// read and the anchors are refreshed.
	/// </summary>
	private IEnumerator reSizeTextBlock(string message)
	{
		yield return new WaitForEndOfFrame();
		dealerMessageBG.GetComponent<UISprite>().SetDimensions(220,116);
		dealerMesaageText.GetComponent<UILabel>().text= message;
		yield return new WaitForEndOfFrame();
		dealerMesaageText.GetComponent<UILabel>().UpdateAnchors();
		yield return new WaitForEndOfFrame();
		
		dealerMessageBG.GetComponent<UISprite>().alpha = 180f / 255f;
		
		Vector2 sizeLabel = dealerMesaageText.GetComponent<UILabel>().printedSize;
		Vector2 BGsize = Vector2.zero;
		// Adds padding to the printed text size and caps it at the starting 220 by 116: a 150 by
		// 40 label gives 168 by 68, while a 300 by 200 label stays at 220 by 116.
		BGsize.x = Mathf.Min(220, sizeLabel.x + 18);
		BGsize.y = Mathf.Min(116, sizeLabel.y + 28);
		dealerMessageBG.GetComponent<UISprite>().SetDimensions((int)BGsize.x,(int)BGsize.y);
		
		yield return new WaitForEndOfFrame();
		dealerMesaageText.GetComponent<UILabel>().UpdateAnchors();
	}
	
	internal void dowloadDealerAssets(GameDealerInfo dealerInfo)
	{
		// Any exception thrown inside ends the call with no dealer change.
		try
		{
			var dealerStore = MainApp.m_mainApp.m_dealersStore;
			if (null == dealerStore || null == dealerStore.urlNameMap)
			{
				return;
			}

			string tmpDealerName = null;
			dealerStore.urlNameMap.TryGetValue(dealerInfo.m_imageUrl, out tmpDealerName);

			// check default dealer
			if (dealerInfo.m_defaultDealer || dealerInfo.m_imageUrl == null || tmpDealerName == null)
			{
				TeenPattiViewController.Instance.currentDealerName = tmpDealerName;

				showDealerMessage(dealerInfo.m_dealerName + " is now dealing on the table");
				
				TeenPattiViewController.Instance.ApplyDefaultDealer();
				
				return;
			}

			string filePath = Application.persistentDataPath + 
					"/" + AppData.DEALER_DOWNLOAD_FOLDER_NAME + "/" + tmpDealerName + ".zip";
			string dealerHashed = AppSettings.Instance.GetDownloadedDealerHash(tmpDealerName);

			// A downloaded zip is reused only when the value saved for that dealer equals the
			// current image URL; otherwise it is downloaded again if m_autoDownload is set, and
			// nothing happens if it is not.
			if (File.Exists(filePath) && !string.IsNullOrEmpty(dealerHashed) 
				&& !string.IsNullOrEmpty(dealerInfo.m_imageUrl) && dealerHashed.Equals(dealerInfo.m_imageUrl))
			{
				TeenPattiViewController.Instance.ApplyDealer(tmpDealerName);
			}
			else if (dealerInfo.m_autoDownload)
			{
				DealerDownloadManager.Instance.DownloadDealer(dealerInfo.m_imageUrl, tmpDealerName);
			}
		}
		catch (System.Exception)
		{
		}
	}

	void OnDownloadDealerCompleted(object sender, GenericEventArgs3<string, System.Net.OpenReadCompletedEventArgs, CustomReadCompletedEventArgs> e)
	{
		// Only the name is stored here; Update applies it on its next run.
		nameApplyDealer = e.data1_;
	}
}
