// Stand-in for Unity IAP's ConfigurationBuilder: collects the products that UnityPurchasing.Initialize offers.
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public class ConfigurationBuilder
    {
        internal List<Product> Products { get; } = new List<Product>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>Adds a product; its store-specific id is the Google Play one, the device's store (Android).</summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeSpecificId = id;
            foreach (KeyValuePair<string, string> storeId in storeIDs)
            {
                if (storeId.Key == GooglePlay.Name)
                {
                    storeSpecificId = storeId.Value;
                }
            }
            Products.Add(new Product(new ProductDefinition(id, storeSpecificId)));
            return this;
        }
    }
}
