// Stand-in for Unity IAP's Product: a configured product; every one is offered for sale.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        public ProductDefinition definition { get; }

        public bool availableToPurchase { get; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            availableToPurchase = true;
        }
    }
}
