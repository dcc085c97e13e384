/*
 * Builds and runs the in-app store panel, which has a chips tab and a diamonds tab. createStore
 * fills each tab's grid by matching the fetched inventory against the app's product lists, and
 * puts best-value products into fixed slots. It then starts coroutines that realign item colliders
 * and, after a delay, buy the product named by the deep link. If the inventory is not ready, it
 * shows a waiting animation and polls until it is. Pay-by-mobile requests go through a locked
 * queue that Update drains, and closing slides the panel away and destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Analytics;
using DeviceHelperLibrary;
using Prime31;
using TeenPatti;
using TeenPatti.Helpers;
using UnityEngine;
using TeenPatti.UiScripts;
using TeenPatti.NetworkInterface;
using TeenPatti.Structs;
using Zenbedor;
using ZenbedorWindowsPhone;

public class StoreUI : MonoBehaviour
{
	public GameObject SKUHolder;
	public GameObject SKUHolderDiamond;
	public GameObject SKUGrid;
	public GameObject SKUGridDiamond;
	public GameObject BestOfferSKU;
	public GameObject BestOfferDiamondSKU;
	public GameObject productPrefab;
	public GameObject productPrefab_D;
	public GameObject leftBG;
	public GameObject bottomBG;
	public GameObject rightBG;
	public GameObject chipsStore;
	public GameObject closeButton;
	public GameObject goWaitingAnim;
	public GameObject goWaitingAnim1;
	public GameObject goFreeChips;
	public GameObject goZenbedorBtn;
	public GameObject goDiamondBtn;
	public GameObject conversionTable;
	public GameObject diamondBtn;
	public GameObject chipsBtn;

	private List<SkuDetails> inv;
	/// <summary>
	/// Written by RunOnMainThread and read by Update, each time under a lock on the queue itself.
	/// </summary>
	private Queue<StoreUIProcessEvent> eventQueue_ = new Queue<StoreUIProcessEvent>();

	public string deeplinkurl;
	private Color redColor, brownColor;

	public void OnDiamondBtnClick()
	{
		diamondStoreSelected();
		// Both holders sit at half the diamond prefab's height plus the panel's vertical clip
		// softness plus 90.
		SKUHolder.transform.localPosition = new Vector3 (0, (productPrefab_D.GetComponent<UISprite>().localSize.y / 2f)+(SKUHolder.GetComponent<UIPanel>().clipSoftness.y)+90, 0);
		SKUHolderDiamond.transform.localPosition = new Vector3 (0, (productPrefab_D.GetComponent<UISprite>().localSize.y / 2f)+(SKUHolderDiamond.GetComponent<UIPanel>().clipSoftness.y)+90, 0);

	}

	public void OnChipsBtnClick(){

		chipsStoreSelected();

		// Same placement as the diamond tab, but measured from the chips prefab's height.
		SKUHolder.transform.localPosition = new Vector3 (0, (productPrefab.GetComponent<UISprite>().localSize.y / 2f)+(SKUHolder.GetComponent<UIPanel>().clipSoftness.y)+90, 0);
		SKUHolderDiamond.transform.localPosition = new Vector3 (0, (productPrefab.GetComponent<UISprite>().localSize.y / 2f)+(SKUHolderDiamond.GetComponent<UIPanel>().clipSoftness.y)+90, 0);
	}


	private void DestroyGrid(){
		foreach(Transform child_ in SKUGrid.transform){  
			Destroy (child_.gameObject);
		}
	}

	void Update(){

		StoreUIProcessEvent nextEvent = null;
		// The lock covers only the dequeue, so the handler runs outside it, and at most one event
		// is handled per frame.
		lock (eventQueue_) {
			if (eventQueue_.Count > 0) {
				nextEvent = eventQueue_.Dequeue();
			}
		}

		if (nextEvent == null)
			return;
		
		StoreUi_Event_Type eventType = nextEvent.Type;
		object eventvalue = nextEvent.Value;
	
		switch(eventType) {

		case StoreUi_Event_Type.PAY_BY_MOBILE:
			DispatcherHelper.InvokeOnDispatcher(PayByMobile);
			break;

		default:
			break;
		}

	}

	public static StoreUI Instance {
		get;
		private set;
	}

	/// <summary>
	/// Only queues the event; Update picks it up on a later frame.
	/// </summary>
	void RunOnMainThread(StoreUi_Event_Type type, object value){

		StoreUIProcessEvent nextEvent = new StoreUIProcessEvent(type, value);
		
		lock (eventQueue_) {
			eventQueue_.Enqueue (nextEvent);
		}
		
	}
	
	void PayByMobile()
	{
		// the Zenbedor service id and secret are not in the source
		Payment payment = new Payment(string.Empty, string.Empty);
		payment.Completed += OnZenbedorPaymentCompleted;
		payment.Show();
	}

	void OnZenbedorPaymentCompleted(object sender, PaymentEventArgs e)
	{
		// Any status other than Billed, not only a cancel, is passed to OpenIABTest as a failure
		// with code 1.
		if (e.status != PaymentStatus.Billed) {
			MainApplication.mApp.storePanel.GetComponent<OpenIABTest>().purchaseFailedEvent(e.error_message, 1);	// 1: cancelled by the user, as billing answers
		}
	}


	void Awake()
	{
		// Each Awake overwrites Instance, so it refers to the most recently awakened store panel.
		Instance = this;
	}

	void Start()
	{
	}

	void OnEnable(){
		// Red is RGB (121, 13, 32) and brown is (60, 13, 32) on a 0 to 255 scale. The selected
		// tab's button gets red and the other gets brown.
		redColor = new Color (121f / 255f, 13 / 255f, 32 / 255f);
		brownColor = new Color (60 / 255f, 13 / 255f, 32 / 255f);

		StartCoroutine (playStartAnim());
		fixColorProfile ();
	}

	void diamondStoreSelected(){
		SKUHolder.SetActive(false);
		SKUHolderDiamond.SetActive (true);

		BestOfferSKU.SetActive(false);
		BestOfferDiamondSKU.SetActive(true);

		// The convert button appears only when diamond conversion data exists; otherwise its state
		// is left as it was.
		if (MainApp.m_mainApp != null && MainApp.m_mainApp.diamondConversion != null && MainApp.m_mainApp.diamondConversion.Count > 0) {
			goDiamondBtn.SetActive (true);

		}
		goFreeChips.SetActive (false);

		changeButtonColor (chipsBtn.GetComponent<UIButton> (), brownColor);
		changeButtonColor (diamondBtn.GetComponent<UIButton> (), redColor);
	}

	void chipsStoreSelected(){

		SKUHolder.SetActive(true);
		SKUHolderDiamond.SetActive (false);
		BestOfferSKU.SetActive (true);
		BestOfferDiamondSKU.SetActive (false);
		if (goDiamondBtn.activeSelf) {
			goDiamondBtn.SetActive (false);
		}
		goFreeChips.SetActive (true);

		changeButtonColor (chipsBtn.GetComponent<UIButton> (), redColor);
		changeButtonColor (diamondBtn.GetComponent<UIButton> (), brownColor);


	}
	/// <summary>
	/// Giving all four states the same colour keeps the button from changing tint on hover, press
	/// or disable.
	/// </summary>
	private void changeButtonColor(UIButton button_, Color btnColor){
		button_.defaultColor = btnColor;
		button_.hover = btnColor;
		button_.disabledColor = btnColor;
		button_.pressed = btnColor;
	}

	void fixColorProfile(){
		ColorUtils.resetDefaultSpriteColor (leftBG, ColorData.STORE_LEFT_BG);
		ColorUtils.resetDefaultSpriteColor (rightBG, ColorData.STORE_RIGHT_BG);
		ColorUtils.resetDefaultSpriteColor (closeButton, ColorData.CIRCULAR_BUTTON);
	}

	IEnumerator playStartAnim()
	{
		// The panel stays invisible across two frame ends while anchors are recomputed, so it
		// first shows with its final layout.
		GetComponent<UIPanel> ().alpha = 0;

		yield return new WaitForEndOfFrame();
		leftBG.GetComponent<UISprite> ().UpdateAnchors ();
		rightBG.GetComponent<UISprite> ().UpdateAnchors ();
		chipsStore.GetComponent<UISprite> ().UpdateAnchors ();
		bottomBG.GetComponent<UISprite>().UpdateAnchors();
		BestOfferSKU.GetComponent<UISprite>().UpdateAnchors();
		BestOfferDiamondSKU.GetComponent<UISprite>().UpdateAnchors();
		closeButton.GetComponent<UISprite>().UpdateAnchors();
		yield return new WaitForEndOfFrame();

		GetComponent<UIPanel> ().alpha = 1;

		TweenPosition ts = gameObject.AddComponent<TweenPosition> ();
		// Slides in from rightBG's height plus 100 above, down to zero over 0.5 s. The tween
		// component is removed once it has run.
		ts.from = new Vector3 (0, (rightBG.GetComponent<UISprite> ().localSize.y)+100, 0);
		ts.to = Vector3.zero;
		ts.animationCurve = AnimationCurve.EaseInOut (0,0,1,1);
		ts.duration = 0.5f;
		ts.PlayForward ();

		yield return new WaitForSeconds (ts.duration);

		DestroyImmediate (ts);
	}

	public void onFreeChipsClicked()
	{
		Dictionary<string, string> flurryParams = FlurryParameters.getMainPanelParams();
		string Source = string.Empty;
		// Source is InGame__ followed by the table type when a TeenPattiViewController instance
		// exists, and Lobby otherwise.
		if (TeenPattiViewController.getInstance() != null) {
			Source = "InGame__" + TeenPattiViewController.getInstance ().TableType.ToString ();
		}  else {
			Source = "Lobby";
		}
		flurryParams.Add ("Source",Source);
		FlurryHelper.LogEvent ("EarnFreeChipsClicked",flurryParams);

		AudioManager.INSTANCE.playBtnTapAudio();

		MonoSingleton<TapjoyIntegration>.Instance.ShowPlacementInApp();

	}

	IEnumerator UpdateStore(STORE_TYPE type){
		// Polls every 0.1 s until both the inventory and the SKU mapping are set, then builds the
		// store with the deep link saved by createStore.
		while (MainApp.m_mainApp.InAppInventory == null || MainApp.m_mainApp.SKU_id_value_map == null) {
			yield return new WaitForSeconds (0.1f);
		}
		createStore (MainApp.m_mainApp.InAppInventory, MainApp.m_mainApp.SKU_id_value_map, deeplinkurl, type);
		hideWaitinAnim();
	}

	public void createStore(Inventory inventory, Dictionary<string, string> mapping, string deeplink, STORE_TYPE storeTypeEnum)
	{
		switch (storeTypeEnum){

		case STORE_TYPE.CHIPS: chipsStoreSelected(); break;
		case STORE_TYPE.DIAMOND: diamondStoreSelected(); break;
		}
	
		// Saved before the null-inventory check so the retry in UpdateStore still has the deep
		// link.
		deeplinkurl = deeplink;

		if (inventory == null) {
			FlurryHelper.LogError ("NO_INVENTORY", "Empty store opened since skus were not fetched till now");
			StartCoroutine (UpdateStore (storeTypeEnum));
			showWaitingAnim ();
			return;
		}

		// Cells span rightBG's width and are 30 units taller than the prefab's collider.
		SKUGrid.GetComponent<UIGrid> ().cellWidth = rightBG.GetComponent<UISprite>().localSize.x;
		SKUGrid.GetComponent<UIGrid> ().cellHeight = productPrefab.GetComponent<BoxCollider>().size.y + 30;
		SKUGridDiamond.GetComponent<UIGrid> ().cellWidth = rightBG.GetComponent<UISprite>().localSize.x;
		SKUGridDiamond.GetComponent<UIGrid> ().cellHeight = productPrefab_D.GetComponent<BoxCollider>().size.y + 30;
		
		// Chip rows are created in inventory order. Each available SKU is matched against the chip
		// product list, and break stops at the first match.
		inv = inventory.GetAllAvailableSkus();		
		foreach (var sk in inv){
			foreach (var pr_0 in MainApp.m_mainApp.InAppProducts_Chips) {

				if (pr_0.getProductId().Equals (sk.Sku)) {
					string smsKeyword=string.Empty;
					// A product whose mapping entry is null or empty is skipped by continue. A
					// product missing from the mapping is shown with an empty keyword.
					if (mapping.ContainsKey (pr_0.getProductId ())) {
						smsKeyword = mapping[pr_0.getProductId()];
						if ( string.IsNullOrEmpty(smsKeyword) ) continue;
					}

					// Best-value products fill the fixed BestOfferSKU slot instead of a grid row;
					// if several are marked, the last one processed stays.
					if (pr_0.IsBestValue) {

						BestOfferSKU.GetComponent<InAppItemBehaviour>().setValues(sk, smsKeyword);
						BestOfferSKU.GetComponent<InAppItemBehaviour>().appendDescription("CHIPS");

					}else {

						GameObject go = NGUITools.AddChild(SKUGrid, productPrefab);
						go.SetActive(true);
						InAppItemBehaviour ins_ =go.GetComponent<InAppItemBehaviour>();
						ins_.setValues(sk, smsKeyword);
						ins_.appendDescription("CHIPS");
						ins_.setChipsStack(false);

						// The collider is shifted on x by the gap between rightBG and this row, so
						// it lines up with rightBG and spans a full cell.
						go.GetComponent<BoxCollider>().center = new Vector3(rightBG.transform.localPosition.x- go.transform.localPosition.x, 0, 0);
						go.GetComponent<BoxCollider>().size = new Vector3(SKUGrid.GetComponent<UIGrid>().cellWidth, SKUGrid.GetComponent<UIGrid>().cellHeight,1);

						if (pr_0.IsPopular) {
							ins_.tagHolder.SetActive (true);
							ins_.tagName.GetComponent<UILabel> ().text = "POPULAR";
							ins_.shine.SetActive (false);

						} else {
							ins_.tagHolder.SetActive (false);
							ins_.shine.SetActive (false);
						}
					}
					break;
				}

			}
		}

		// Runs before the diamond loop so a best-value diamond exists before rows are built.
		CheckAndMakeOneBestValueDiamondIfNotFound ();
		// The loops are swapped here: diamond rows follow the product list's order, and the inner
		// continue moves on to the next SKU when a product's mapped keyword is empty.
		foreach (var pr_1 in MainApp.m_mainApp.InAppProducts_Diamonds) {			
			
			foreach (var sk in inv){
				if (pr_1.getProductId().Equals(sk.Sku)) {
					string smsKeyword=string.Empty;
					if (mapping.ContainsKey (pr_1.getProductId ())) {
						smsKeyword = mapping[pr_1.getProductId()];
						if ( string.IsNullOrEmpty(smsKeyword) ) continue;
					}

					if (pr_1.IsBestValue) 
					{

						BestOfferDiamondSKU.GetComponent<InAppItemBehaviour>().setValues(sk, smsKeyword);
						BestOfferDiamondSKU.GetComponent<InAppItemBehaviour>().appendDescription("DIAMONDS");
						
					}else {
						
						GameObject go = NGUITools.AddChild(SKUGridDiamond, productPrefab_D);
						go.SetActive(true);
						InAppItemBehaviour ins_ = go.GetComponent<InAppItemBehaviour>();
						ins_.setValues(sk, smsKeyword);
						ins_.appendDescription("DIAMONDS");
						ins_.setChipsStack(true);
						go.GetComponent<BoxCollider>().center = new Vector3(rightBG.transform.localPosition.x- go.transform.localPosition.x, 0, 0);
						go.GetComponent<BoxCollider>().size = new Vector3(SKUGridDiamond.GetComponent<UIGrid>().cellWidth, SKUGridDiamond.GetComponent<UIGrid>().cellHeight,1);
						
						if (pr_1.IsPopular) {
							ins_.tagHolder.SetActive (true);
							ins_.shine.SetActive (false);
						} else {
							ins_.tagHolder.SetActive (false);
							ins_.shine.SetActive (false);
						}
					}		
					break;
				}
			}
		}

		// Only the requested tab's grid is repositioned.
		switch (storeTypeEnum){

		case STORE_TYPE.CHIPS: SKUGrid.GetComponent<UIGrid>().Reposition(); break;
		case STORE_TYPE.DIAMOND: SKUGridDiamond.GetComponent<UIGrid>().Reposition(); break;
		}

		SKUHolder.transform.localPosition = new Vector3 (0, (productPrefab.GetComponent<UISprite> ().localSize.y / 2)+(SKUHolder.GetComponent<UIPanel>().clipSoftness.y)+90, 0);
		SKUHolderDiamond.transform.localPosition = new Vector3 (0, (productPrefab_D.GetComponent<UISprite> ().localSize.y / 2)+(SKUHolderDiamond.GetComponent<UIPanel>().clipSoftness.y)+90, 0);

		// fixCollidersPosition realigns chip colliders at once and, 0.1 s later, starts deep-link
		// handling. fixCollidersPositionPrivate waits 0.1 s before realigning diamond colliders.
		this.StartCoroutine (fixCollidersPosition());
		this.StartCoroutine (fixCollidersPositionPrivate());

		if (SKUHolder.activeInHierarchy) {
		}

		if (SKUHolderDiamond.activeInHierarchy) {
		}

	}

	void CheckAndMakeOneBestValueDiamondIfNotFound()
	{
		bool doesBestExist = false;
		InAppProductInfo nextBest = null;

		foreach (var pr_1 in MainApp.m_mainApp.InAppProducts_Diamonds) {			
			if (pr_1.IsBestValue) {
				doesBestExist = true;
				break;
			}
		}

		// With no diamond marked best value, the one with the largest value parsed as a float is
		// marked; with values 100 and 500, 500 is marked. Fewer than two products means none is
		// marked, and float.Parse throws on a non-numeric value.
		if (!doesBestExist) {
			var sortedList = MainApp.m_mainApp.InAppProducts_Diamonds.OrderByDescending (s => float.Parse (s.getProductValue()) )
				.ToList ();
			if (sortedList.Count > 1) {
				// The sorted list holds the same product objects, so the flag stays set for later
				// store builds.
				sortedList [0].IsBestValue = true;
			}
		}
	}

	IEnumerator processDeeplink(){
		// Waits 1 s, about 1.1 s after createStore, then buys only if the deep link exactly equals
		// a chip or diamond product id.
		yield return new WaitForSeconds (1);
		if (deeplinkurl != null) {
			string sku = GetSKUName (deeplinkurl);
			if (sku != null)
				onButtonClicked (sku);
		} 
	}

	/// <summary>
	/// Returns the id itself when it equals a product id, checking chips before diamonds, and
	/// otherwise returns null.
	/// </summary>
	private string GetSKUName(string id){
		foreach (var pr_1 in MainApp.m_mainApp.InAppProducts_Chips) {
			if( pr_1.getProductId().Equals(id) ){
				return pr_1.getProductId();
			}
		}

		foreach (var pr_1 in MainApp.m_mainApp.InAppProducts_Diamonds) {
			if( pr_1.getProductId().Equals(id) ){
				return pr_1.getProductId();
			}
		}
		return null;
	}

	IEnumerator fixCollidersPosition()
	{
		int cnt_ = SKUGrid.transform.childCount;
		for( int i = 0 ; i< cnt_ ; ++i){
			GameObject go = SKUGrid.transform.GetChild(i).gameObject;
			go.GetComponent<BoxCollider>().center = new Vector3(rightBG.transform.localPosition.x- go.transform.localPosition.x, 0, 0);
			go.GetComponent<BoxCollider>().size = new Vector3(SKUGrid.GetComponent<UIGrid>().cellWidth, SKUGrid.GetComponent<UIGrid>().cellHeight,1);
		}

		yield return new WaitForSeconds (0.1f);

		StartCoroutine (processDeeplink ());
	}

	IEnumerator fixCollidersPositionPrivate()
	{
		yield return new WaitForSeconds (0.1f);
		int cnt_ = SKUGridDiamond.transform.childCount;
		for( int i = 0 ; i< cnt_ ; ++i){
			GameObject go = SKUGridDiamond.transform.GetChild(i).gameObject;
			go.GetComponent<BoxCollider>().center = new Vector3(rightBG.transform.localPosition.x- go.transform.localPosition.x, 0, 0);
			go.GetComponent<BoxCollider>().size = new Vector3(SKUGridDiamond.GetComponent<UIGrid>().cellWidth, SKUGridDiamond.GetComponent<UIGrid>().cellHeight,1);

		}
	}
	
	public void onButtonClicked( string skuName )
	{
		// Buys through GoogleIAB, passing the current user's FriendJid.Node as the second
		// argument.
		GoogleIAB.purchaseProduct( skuName, MainApp.m_mainApp.CurrentUser.FriendJid.Node); 
	}

	public void onCloseButtonClicked()
	{
		AudioManager.INSTANCE.playBtnTapAudio();
		// An open conversion table is deactivated first so it closes along with the store.
		if (conversionTable.activeInHierarchy) {
			conversionTable.GetComponent<ConversionTable> ().deActivateTable ();
		}
		StartCoroutine (playCloseAnim ());
		hideWaitinAnim();
	}

	public void OnConvertDiamondClick()
	{
		conversionTable.SetActive (true);
		conversionTable.GetComponent<ConversionTable> ().createTable ();
	}

	IEnumerator playCloseAnim()
	{
		TweenPosition ts = gameObject.AddComponent<TweenPosition> ();
		// Reverses the opening slide, moving up by rightBG's height plus 100 over 0.5 s.
		ts.to = new Vector3 (0, (rightBG.GetComponent<UISprite> ().localSize.y)+100, 0);
		ts.from = Vector3.zero;
		ts.animationCurve = AnimationCurve.EaseInOut (0,0,1,1);
		ts.duration = 0.5f;
		ts.PlayForward ();

		yield return new WaitForSeconds (ts.duration);

		Destroy (ts);
		gameObject.transform.localPosition = Vector3.zero;

		// Destroy takes effect at the end of the frame, so children keep their indices and
		// GetChild stays valid up to cnt_ in this loop.
		int cnt_ = SKUGrid.transform.childCount;
		for( int i = 0 ; i < cnt_ ; ++i ){
			Destroy( SKUGrid.transform.GetChild( i ).gameObject);
		}


		// Tells the dialog manager, when found, that no store is open, and clears OpenIABTest's
		// reference before the object is destroyed.
		GameObject dialogMgr = GameObject.Find ("Dialogs");
		if (dialogMgr != null) {
			dialogMgr.GetComponent<DialogManager> ().isStoreOpen = false;
		}

		gameObject.SetActive (false);
		gameObject.GetComponentInParent<OpenIABTest> ().storeHolder = null;

		Destroy (gameObject);
	}

	private void hideWaitinAnim(){
		goWaitingAnim.SetActive (false);
		goWaitingAnim1.SetActive (false);
	}

	private void showWaitingAnim(){
		goWaitingAnim.SetActive (true);
		goWaitingAnim1.SetActive (true);
	}

	public void OnZenbedorBtnClick(){
		// The payment is not started here; it is queued and run from Update.
		RunOnMainThread (StoreUi_Event_Type.PAY_BY_MOBILE,null);
	}		
}
