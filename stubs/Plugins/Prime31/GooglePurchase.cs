// Stand-in of Prime31's GooglePurchase and GoogleSkuInfo: a purchase and a product as Google Play
// reports them. The stand-in makes them only for a product a test has set as paid.
namespace Prime31
{
    public class GooglePurchase
    {
        public GooglePurchase(string productId, string developerPayload)
        {
            this.productId = productId;
            this.developerPayload = developerPayload;
            orderId = "test." + productId;
            purchaseToken = orderId;
            originalJson = "{\"orderId\":\"" + orderId + "\",\"productId\":\"" + productId + "\",\"developerPayload\":\"" + developerPayload + "\"}";
            signature = "";
        }

        public string productId { get; private set; }

        public string orderId { get; private set; }

        public string developerPayload { get; private set; }

        public string purchaseToken { get; private set; }

        public string originalJson { get; private set; }

        public string signature { get; private set; }
    }

    public class GoogleSkuInfo
    {
        public GoogleSkuInfo(string productId)
        {
            this.productId = productId;
            title = productId;
            price = "";
            description = "";
        }

        public string productId { get; private set; }

        public string title { get; private set; }

        public string price { get; private set; }

        public string description { get; private set; }
    }
}
