using System;
using Prime31.WinPhoneStore;


/// <summary>
/// These are static wrappers over the Prime31 Store, and their results are reported through static
/// events.
/// </summary>
public class WPBinding
{
	
	// optional. Use this to load a testing license while creating an XAML app or before you have your product enabled in the marketplace
	public static void loadTestingLicenseXml( string xml )
	{
		Store.loadTestingLicenseXml(xml);
	}
	
	
	// call this method with a completion handler that will give you information about which products are
	// enabled for purchase in the Store.
	public static void queryInventory( System.Action<ListingInformation> completionHandler )
	{
		Store.loadListingInformation(completionHandler);
	}
	
	
	public static LicenseInformation getLicenseInformation()
	{
		return Store.getLicenseInformation();
	}
	
	/// <summary>
	/// This holds only the most recently requested sku. A second purchase before the first
	/// completes replaces it.
	/// </summary>
	private static String SkuName;

	public static void purchaseProduct( string skuName )
	{
		SkuName = skuName;
		Store.requestProductPurchase( skuName, onPurchaseProductCompletion );
	}
	
	
	/// <summary>
	/// A null error means success. The stored sku is raised with the receipt, and a failure passes
	/// only the message.
	/// </summary>
	private static void onPurchaseProductCompletion( string receipt, Exception error )
	{
		if( error == null )
		{
			if( purchaseSucceededEvent != null )
				purchaseSucceededEvent( SkuName, receipt );
		}
		else
		{
			if( purchaseFailedEvent != null )
				purchaseFailedEvent( error.Message );
		}
	}

	public static string getProductReceipt( string productId )
	{
		return Store.getProductReceipt(productId);
	}

	
	public static void consumeProduct( string sku )
	{
		Store.reportProductFulfillment(sku);
	}
	
	public static event Action<string,string> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
}
