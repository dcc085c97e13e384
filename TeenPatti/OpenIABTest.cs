/*
 * Builds the SKU list and MainApp's SKU-to-value map from the server's chip and diamond products.
 * On the first mapping it creates the billing subscription, registers its events and initialises
 * it with publicKey. Query and purchase results come back through the Event methods. A successful
 * purchase, or a pending purchase found by a query, is only sent to the server as a receipt;
 * consumeProduct and consumePurchaseSucceededEvent then remove it. createStore builds the store UI
 * from MainApp's inventory and map.
 */
using System.Collections.Generic;
using UnityEngine;
using TeenPatti.NetworkInterface;
using TeenPatti.Helpers;
using TeenPatti.Structs;

/// <summary>
/// The store panel: maps the server's product list to store SKUs, talks to the billing plugin
/// through a GeneralEvents subscription, opens the store UI (storeHolder) and hands every purchase
/// to the server as a receipt; the product is consumed only when the server has accepted it.
/// </summary>
public class OpenIABTest : MonoBehaviour
{
	public GameObject storePrefab;
	public GameObject storeHolder;
	public string publicKey;

	public List<string> SKU = new List<string>();

	public bool IsBillingSupported { get; set; }

	private GeneralEvents billingEvents;

	void Start()
	{
		// The store is mapped at start only if the chip products have already arrived; otherwise
		// MapAndInitializeStore has to be called once they do.
		if (MainApp.m_mainApp != null && MainApp.m_mainApp.InAppProducts_Chips != null) {
			MapAndInitializeStore();
		}
	}

	void OnDestroy()
	{
		if (billingEvents != null) {
			billingEvents.unRegisterEvents();
			billingEvents = null;
		}
	}

	public void MapAndInitializeStore()
	{
		// Both are cleared so that mapping again rebuilds them without entries from the previous
		// product list.
		SKU.Clear();
		MainApp.m_mainApp.SKU_id_value_map.Clear();
		mapProducts(MainApp.m_mainApp.InAppProducts_Chips);
		mapProducts(MainApp.m_mainApp.InAppProducts_Diamonds);

		// The billing subscription is created and initialised only once; later calls only map the
		// products again.
		if (billingEvents == null) {
			billingEvents = new AndroidEventsSubscription(this);
			billingEvents.registerEvents();
			billingEvents.init(publicKey);
		}
	}

	private void mapProducts(List<InAppProductInfo> products)
	{
		if (products == null) {
			return;
		}
		foreach (InAppProductInfo product in products) {
			SKU.Add(product.getProductId());
			// The indexer overwrites, so for a repeated product id the map keeps the last value.
			MainApp.m_mainApp.SKU_id_value_map[product.getProductId()] = product.getProductValue();
		}
	}

	public void createStore(string deeplink, STORE_TYPE storeType)
	{
		if (storeHolder == null) {
			// The store UI is created on first use and reused after that.
			storeHolder = NGUITools.AddChild(gameObject, storePrefab);
		}
		storeHolder.SetActive(true);
		storeHolder.GetComponent<StoreUI>().createStore(MainApp.m_mainApp.InAppInventory, MainApp.m_mainApp.SKU_id_value_map, deeplink, storeType);
	}

	public void consumeProduct(string sku)
	{
		if (billingEvents != null) {
			billingEvents.consumeProduct(sku);
		}
	}

	public void queryInventorySucceededEvent(Inventory inventory)
	{
		MainApp.m_mainApp.InAppInventory = inventory;
		foreach (string sku in SKU) {
			Purchase pending = inventory.GetPurchase(sku);
			if (pending != null) {
				// Only the first pending purchase, in SKU order, is sent per query; any others
				// stay pending.
				purchaseSucceededEvent(pending);
				break;
			}
		}
	}

	public void purchaseSucceededEvent(Purchase purchase)
	{
		Debug.Log("OpenIABTest: purchase of " + purchase.Sku + " sent to the server");
		// The purchase is not consumed here, so it remains pending until consumeProduct runs after
		// the server has answered.
		MainApp.m_mainApp.SendPaymentReceiptToServer(purchase.Sku, purchase.OriginalJson, purchase.Signature);
	}

	public void purchaseFailedEvent(string error, int response)
	{
		Debug.LogError("OpenIABTest: purchase failed (" + response + "): " + error);
		if (MainApplication.mApp != null && MainApplication.mApp.alertDialogue != null) {
			MainApplication.mApp.alertDialogue.GetComponent<AlertDialog>().showDialogue("Purchase failed. " + error);
		}
	}

	public void consumePurchaseSucceededEvent(Purchase purchase)
	{
		if (MainApp.m_mainApp.InAppInventory != null) {
			// Dropping the consumed purchase from the cached inventory keeps createStore and later
			// checks from seeing it as still pending.
			MainApp.m_mainApp.InAppInventory.ErasePurchase(purchase.Sku);
		}
	}
}
