/// <summary>
/// A product the store offers.
/// </summary>
public class SkuDetails
{
    public string Sku { get; private set; }

    /// <summary>
    /// Keeps only the product id of the store's sku info.
    /// </summary>
    public SkuDetails(Prime31.GoogleSkuInfo skuInfo)
    {
        Sku = skuInfo.productId;
    }
}
