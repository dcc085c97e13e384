/*
 * Connects the Tapjoy SDK to this singleton: OnEnable subscribes handlers to Tapjoy and
 * TJPlacement static events, and OnDisable removes them again. The Tapjoy user id is set from the
 * current user's FriendJid.Node at Start, after a successful connect, and whenever MainApp raises
 * setUserIDInTapjoy. ShowPlacementInApp requests placement content, and a successful request shows
 * it at once. Purchase requests from a placement load the Shop scene. Most other handlers only log
 * through ShowMessage, while currency responses write a summary into output.
 */
using System;
using UnityEngine;
using TapjoyUnity;
using TeenPatti.NetworkInterface;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
namespace TeenPatti.Helpers{
	public class TapjoyIntegration: MonoSingleton<TapjoyIntegration>  {
		/// <summary>
		/// Set only by HandleOnConnectSuccess; a connect failure leaves it unchanged. IsConnected
		/// reports this value.
		/// </summary>
		private bool m_bIsConnected = false;
		public TJPlacement placementInApp ;

		/// <summary>
		/// Holds the text of the latest award, balance, spend or earned-currency response; each new
		/// response overwrites the previous one.
		/// </summary>
		string output = string.Empty;
	
		
		public void OnEnable()
		{
			Tapjoy.OnConnectSuccess 				+= HandleOnConnectSuccess;
			Tapjoy.OnConnectFailure 				+= HandleOnConnectFailure;
			Tapjoy.OnVideoStart 					+= HandleOnVideoStart;
			Tapjoy.OnVideoError 					+= HandleOnVideoError;
			Tapjoy.OnVideoComplete 					+= HandleOnVideoComplete;
			Tapjoy.OnAwardCurrencyResponse 			+= HandleAwardCurrencyResponse;
			Tapjoy.OnAwardCurrencyResponseFailure 	+= HandleAwardCurrencyResponseFailure;
			Tapjoy.OnSpendCurrencyResponse 			+= HandleSpendCurrencyResponse;
			Tapjoy.OnSpendCurrencyResponseFailure 	+= HandleSpendCurrencyResponseFailure;
			Tapjoy.OnGetCurrencyBalanceResponse 	+= HandleGetCurrencyBalanceResponse;
			Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;
			Tapjoy.OnEarnedCurrency 				+= HandleEarnedCurrency;


			TJPlacement.OnRequestSuccess 			+= HandleOnPlacementRequestSuccess;
			TJPlacement.OnRequestFailure			+= HandleOnPlacementRequestFailure;
			TJPlacement.OnContentReady				+= HandleOnPlacementContentReady;
			TJPlacement.OnContentShow				+= HandleOnPlacementContentShow;
			TJPlacement.OnContentDismiss			+= HandleOnPlacementContentDismiss;
			TJPlacement.OnPurchaseRequest			+= HandleOnPurchaseRequest;
			TJPlacement.OnRewardRequest				+= HandleOnRewardRequest;
			// Subscribes only if MainApp already exists when this component is enabled; a MainApp
			// created later is not hooked until the next OnEnable.
			if(MainApp.m_mainApp!=null)
				MainApp.m_mainApp.setUserIDInTapjoy += SetUserIdInTapjoy;

		}

		/// <summary>
		/// Unity calls Start after the first OnEnable, so the id is set here if a user is already
		/// logged in.
		/// </summary>
		void Start(){
			if(MainApp.m_mainApp!=null&&MainApp.m_mainApp.CurrentUser!=null){
				SetUserID(MainApp.m_mainApp.CurrentUser.FriendJid.Node);
			}
		}


		public void SetAppDataVersion(string version)
		{
			Tapjoy.SetAppDataVersion(version);
		}

		/// <summary>
		/// The version argument is passed to Tapjoy as the user id.
		/// </summary>
		public void SetUserID(string version)
		{
			Tapjoy.SetUserID(version);
		}

		public void SetUserLevel(int level)
		{
			Tapjoy.SetUserLevel(level);
		}
		public void SetUserCohortVariable(int index, string value)
		{
			Tapjoy.SetUserCohortVariable(index, value);
		}

		/// <summary>
		/// Receives the id from MainApp's event in e.data_ and applies it in the same way as the
		/// other two paths.
		/// </summary>
		internal void SetUserIdInTapjoy(object sender, GenericEventArgs1<string> e)
		{
			SetUserID(e.data_);
		}



		public void OnDisable() {
			Tapjoy.OnConnectSuccess 				-= HandleOnConnectSuccess;
			Tapjoy.OnConnectFailure 				-= HandleOnConnectFailure;
			Tapjoy.OnVideoStart 					-= HandleOnVideoStart;
			Tapjoy.OnVideoError 					-= HandleOnVideoError;
			Tapjoy.OnVideoComplete 					-= HandleOnVideoComplete;
			Tapjoy.OnAwardCurrencyResponse 			-= HandleAwardCurrencyResponse;
			Tapjoy.OnAwardCurrencyResponseFailure 	-= HandleAwardCurrencyResponseFailure;
			Tapjoy.OnSpendCurrencyResponse 			-= HandleSpendCurrencyResponse;
			Tapjoy.OnSpendCurrencyResponseFailure 	-= HandleSpendCurrencyResponseFailure;
			Tapjoy.OnGetCurrencyBalanceResponse 	-= HandleGetCurrencyBalanceResponse;
			Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleGetCurrencyBalanceResponseFailure;
			Tapjoy.OnEarnedCurrency 				-= HandleEarnedCurrency;
			
			TJPlacement.OnContentDismiss			-= HandleOnPlacementContentDismiss;
			TJPlacement.OnContentReady				-= HandleOnPlacementContentReady;
			TJPlacement.OnContentShow				-= HandleOnPlacementContentShow;
			TJPlacement.OnRequestFailure			-= HandleOnPlacementRequestFailure;
			TJPlacement.OnRequestSuccess			-= HandleOnPlacementRequestSuccess;
			TJPlacement.OnPurchaseRequest			-= HandleOnPurchaseRequest;
			TJPlacement.OnRewardRequest				-= HandleOnRewardRequest;
	

		}
		
		public void ShowPlacementInApp()
		{
			// The placement is created on the first call and reused afterwards, so later calls
			// only request fresh content. The null check skips the request if creation returned
			// nothing.
			if (placementInApp == null) {placementInApp = TJPlacement.CreatePlacement("tpl_android_placement");}
			if (placementInApp != null)
			{
				placementInApp.RequestContent();
			}
		
		}

		public bool IsConnected()
		{
			return m_bIsConnected;
		}

		private void HandleOnOffersResponseFailure (string error)
		{
			ShowMessage ("HandleOnOffersResponseFailure:" + error);
		}

		private void HandleOnOffersResponse ()
		{
		}

		private void HandleOnGetCurrencyBalanceResponse (string currencyName, int amount)
		{
			ShowMessage ("Currency Balance: " + currencyName + " " + amount);
		}

		private void HandleOnEarnedCurrency (string currencyName, int amount)
		{
			ShowMessage ("Earned: " + currencyName + " " + amount);
		}

		private void HandleOnViewDidClose (int type)
		{
			ShowMessage("HandleOnViewDidClose: " + type);
		}
		
		private void HandleOnViewWillClose (int type)
		{
			ShowMessage ("HandleOnViewWillClose: " + type);
		}
		
		private void HandleOnViewDidOpen (int type)
		{
			ShowMessage ("HandleOnViewDidOpen: " + type);
		}

		private void HandleOnViewWillOpen (int type)
		{
			ShowMessage ("HandleOnViewWillOpen: " + type);
		}

		private void HandleOnVideoComplete ()
		{
			ShowMessage ("HandleOnVideoComplete");
		}

		private void HandleOnVideoError (string error)
		{
			ShowMessage ("HandleOnVideoError");
		}
		
		private void HandleOnVideoStart ()
		{
			ShowMessage ("HandleOnVideoStart");
		}

		private void HandleOnConnectSuccess ()
		{
			m_bIsConnected = true;
			ShowMessage ("TapjoyIntegration.HandleOnConnectSuccess");
			// The connected flag is already set by this point. Any exception while reading the
			// current user, such as a null FriendJid, is caught and ignored, and Tapjoy's user id
			// is then left as it was.
			try{
				if(MainApp.m_mainApp!=null&&MainApp.m_mainApp.CurrentUser!=null){
					SetUserID(MainApp.m_mainApp.CurrentUser.FriendJid.Node);
				}
			}catch(Exception){

			}
		}

		private void HandleOnConnectFailure ()
		{
			ShowMessage ("HandleOnConnectFailure");
		}

		private void HandleOnPlacementRequestSuccess (TJPlacement placement)
		{
			ShowMessage ("HandleOnPlacementRequestSuccess({0}), isAvailable={1}, isReady={2}", placement.GetName (), placement.IsContentAvailable (), placement.IsContentReady ());
			// Content is shown as soon as the request succeeds, without waiting for
			// HandleOnPlacementContentReady.
			placement.ShowContent ();
		}

		private void HandleOnPlacementRequestFailure (TJPlacement placement, string error)
		{
			ShowMessage ("HandleOnPlacementRequestFailure({0}, {1})", placement.GetName (), error);
		}
		
		private void HandleOnPlacementContentReady (TJPlacement placement)
		{
			ShowMessage ("HandleOnPlacementContentReady({0})", placement.GetName());
		}
		
		private void HandleOnPlacementContentShow (TJPlacement placement)
		{
			ShowMessage ("HandleOnPlacementContentShow({0})", placement.GetName());
		}
		
		private void HandleOnPlacementContentDismiss (TJPlacement placement)
		{
			ShowMessage ("HandleOnPlacementContentDismiss({0})", placement.GetName());
		}

		/// <summary>
		/// Switches to the Shop scene, then tells Tapjoy through actionRequest.Completed that the
		/// request was handled; productId is only logged.
		/// </summary>
		private void HandleOnPurchaseRequest (TJPlacement placement, TJActionRequest actionRequest, string productId)
		{
			ShowMessage ("OnPurchaseRequest {0} {1} {2}", placement.GetName (), actionRequest.requestID, productId);
			//transfer to store :
			Application.LoadLevel("Shop");
			actionRequest.Completed ();
		}

		/// <summary>
		/// Logs the reward and acknowledges the request; itemId and quantity are not applied to any
		/// balance here.
		/// </summary>
		private void HandleOnRewardRequest (TJPlacement placement, TJActionRequest actionRequest, string itemId, int quantity)
		{
			ShowMessage ("OnRewardRequest {0} {1} {2} {3}", placement.GetName (), actionRequest.requestID, itemId, quantity);
			actionRequest.Completed ();
		}
		
		/// <summary>
		/// The format text goes through string.Format even when no args are given. Any text joined
		/// into it, such as an error string, must therefore not contain braces, or a
		/// FormatException is thrown.
		/// </summary>
		public void ShowMessage (string format, params object[] args) 
		{
			string message = string.Format(format, args);
			UnityEngine.Debug.Log("message is "+message);
		}
		 
		 public void HandleAwardCurrencyResponse (string currencyName, int balance)
		 {
			 output = "Awarded Currency -- " + currencyName + " Balance: " + balance;
		 }
		 
		 public void HandleAwardCurrencyResponseFailure (string error)
		 {
		 }
		 
		 public void HandleGetCurrencyBalanceResponse (string currencyName, int balance)
		 {
			 output = currencyName + " Balance: " + balance;
		 }
		 
		 public void HandleGetCurrencyBalanceResponseFailure (string error)
		 {
		 }
		 
		 public void HandleSpendCurrencyResponse (string currencyName, int balance)
		 {
			 output = currencyName + " Balance: " + balance;
		 }
		 
		 public void HandleSpendCurrencyResponseFailure (string error)
		 {
		 }

		 /// <summary>
		 /// Records the earned amount, then lets Tapjoy show its own default alert to the user.
		 /// </summary>
		 public void HandleEarnedCurrency (string currencyName, int amount)
		 {
			 output = currencyName + " Earned: " + amount;
			 Tapjoy.ShowDefaultEarnedCurrencyAlert ();
		 }
		
	}
}
