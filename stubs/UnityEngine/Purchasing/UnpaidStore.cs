// Part of the billing stand-in for Unity IAP: the store that UnityPurchasing.Initialize hands out. It offers
// the configured products and declines every payment; it has no store extensions.
namespace UnityEngine.Purchasing
{
    internal class UnpaidStore : IStoreController, IExtensionProvider
    {
        private readonly IStoreListener _listener;

        public ProductCollection products { get; }

        internal UnpaidStore(IStoreListener listener, ProductCollection products)
        {
            _listener = listener;
            this.products = products;
        }

        /// <summary>Answers unpaid.</summary>
        public void InitiatePurchase(Product product)
        {
            _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>()
        {
            return default(T);
        }
    }
}
