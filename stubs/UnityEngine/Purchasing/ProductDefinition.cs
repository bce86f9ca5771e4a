// Stand-in for Unity IAP's ProductDefinition: a product's own id and its id in the device's store.
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; }

        public string storeSpecificId { get; }

        internal ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }
    }
}
