/// <summary>
/// Forwards Prime31 Google billing callbacks to the OpenIABTest passed to the constructor, wrapping
/// Prime31 purchase and SKU objects in the app's Purchase, SkuDetails and Inventory types.
/// registerEvents and unRegisterEvents add and remove the same nine handlers on GoogleIABManager's
/// static events, so calls to them should come in pairs. init and consumeProduct pass straight
/// through to GoogleIAB. A billing-supported report starts an inventory query for openIAB.SKU, and
/// an already-owned purchase failure repeats that query. A successful consume also replays one
/// pending purchase from the app inventory.
/// </summary>
public class AndroidEventsSubscription : GeneralEvents
{
    private OpenIABTest openIAB;
	/// <summary>
	/// Compared against the response code in purchaseFailedEvent; a match triggers a fresh
	/// inventory query before the failure is forwarded.
	/// </summary>
	private int BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED = 7;
    public AndroidEventsSubscription(OpenIABTest openIAB)
    {
        this.openIAB = openIAB;
    }

    /// <summary>
    /// Each += adds one more subscription, so calling this twice without unRegisterEvents makes
    /// every handler run twice per event.
    /// </summary>
    public override void registerEvents()
    {

        // Listens to all the IAB events
        Prime31.GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        Prime31.GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        Prime31.GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        Prime31.GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        Prime31.GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        Prime31.GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        Prime31.GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        Prime31.GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        Prime31.GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }

    public override void unRegisterEvents()
    {
        Prime31.GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        Prime31.GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        Prime31.GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        Prime31.GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        Prime31.GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        Prime31.GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        Prime31.GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        Prime31.GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        Prime31.GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;

    }

    public override void consumeProduct(string sku)
    {
        Prime31.GoogleIAB.consumeProduct(sku);
    }

    public override void init(string publicKey)
    {
        Prime31.GoogleIAB.init(publicKey);
    }

    /// <summary>
    /// The inventory request is issued before IsBillingSupported becomes true.
    /// </summary>
    private void billingSupportedEvent()
    {
        queryInventory();
        openIAB.IsBillingSupported =true;
    }

    private void queryInventory()
	{
        // GoogleIAB.queryInventory takes an array, so the SKU collection is copied at call time;
        // later changes to openIAB.SKU do not affect this request.
        string[] skus = openIAB.SKU.ToArray();
        Prime31.GoogleIAB.queryInventory(skus);
	}
    private void billingNotSupportedEvent(string error)
    {
        openIAB.IsBillingSupported = false;
    }

    /// <summary>
    /// Both lists are converted element by element in their original order. Empty lists still
    /// produce an Inventory, and that Inventory is always handed to openIAB.
    /// </summary>
    private void queryInventorySucceededEvent(System.Collections.Generic.List<Prime31.GooglePurchase> purchases, System.Collections.Generic.List<Prime31.GoogleSkuInfo> skus)
    {
       System.Collections.Generic.List<Purchase> _purchase = new System.Collections.Generic.List<Purchase>();
	   System.Collections.Generic.List<SkuDetails> _skus = new System.Collections.Generic.List<SkuDetails>();

        foreach (Prime31.GooglePurchase p in purchases)
        {
            _purchase.Add(new Purchase(p));
        }
        foreach (Prime31.GoogleSkuInfo s in skus)
        {
            _skus.Add(new SkuDetails(s));
        }

        Inventory inv = new Inventory(_purchase, _skus);
        openIAB.queryInventorySucceededEvent(inv);
    }

    private void queryInventoryFailedEvent(string error)
    {

    }
    private void purchaseSucceededEvent(Prime31.GooglePurchase purchase)
    {
        openIAB.purchaseSucceededEvent(new Purchase(purchase));
       
    }

    /// <summary>
    /// For code 7, a new inventory query is requested so that the owned item can come back through
    /// queryInventorySucceededEvent. The failure is passed on to openIAB in every case.
    /// </summary>
    private void purchaseFailedEvent(string error, int response)
    {
		if (response == BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED) {
			queryInventory();
		}
        openIAB.purchaseFailedEvent(error, response);
    }
    private void consumePurchaseSucceededEvent(Prime31.GooglePurchase googlePurchase)
    {
        Purchase purchase = new Purchase(googlePurchase);
        openIAB.consumePurchaseSucceededEvent(purchase);
        // Walks openIAB.SKU in order and replays only the first SKU for which MainApp's
        // InAppInventory holds a purchase. For example, with SKUs a, b and c and purchases held
        // for b and c, only b is reported.
        foreach (string sk in openIAB.SKU)
        {
            Purchase pp = TeenPatti.NetworkInterface.MainApp.m_mainApp.InAppInventory.GetPurchase(sk);
            if (pp != null)
            {
                openIAB.purchaseSucceededEvent(pp);
                break;
            }
        }
    }

    private void consumePurchaseFailedEvent(string error)
    {
        
    }
    private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {

    }
}
