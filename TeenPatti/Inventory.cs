using System.Collections.Generic;

/// <summary>
/// What the store answered to a query: the products on offer and the purchases not consumed yet.
/// </summary>
public class Inventory
{
    private List<Purchase> purchases;
    private List<SkuDetails> skus;

    public Inventory(List<Purchase> purchases, List<SkuDetails> skus)
    {
        this.purchases = purchases;
        this.skus = skus;
    }

    public List<SkuDetails> GetAllAvailableSkus()
    {
        // The list itself, not a copy.
        return skus;
    }

    /// <summary>
    /// First purchase with that sku; null when none.
    /// </summary>
    public Purchase GetPurchase(string sku)
    {
        foreach (Purchase p in purchases)
        {
            if (p.Sku == sku)
            {
                return p;
            }
        }
        return null;
    }

    public void ErasePurchase(string sku)
    {
        // Drops every purchase with the sku; if none matches, nothing changes.
        purchases.RemoveAll(p => p.Sku == sku);
    }
}
