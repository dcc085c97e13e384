/// <summary>
/// A purchase the store reports (bought, not consumed yet).
/// </summary>
public class Purchase
{
    public string Sku { get; private set; }
    public string OriginalJson { get; private set; }
    public string Signature { get; private set; }

    /// <summary>
    /// Copies the store's product id, raw purchase JSON and its signature.
    /// </summary>
    public Purchase(Prime31.GooglePurchase purchase)
    {
        Sku = purchase.productId;
        OriginalJson = purchase.originalJson;
        Signature = purchase.signature;
    }
}
