// Stand-in for Unity IAP's UnityPurchasing (billing stand-in): Initialize reports the configured products
// initialised at once, and every purchase answers unpaid (OnPurchaseFailed with PaymentDeclined).
namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            UnpaidStore store = new UnpaidStore(listener, new ProductCollection(builder.Products));
            listener.OnInitialized(store, store);
        }
    }
}
