// Stand-in for Unity IAP's ProductCollection: the products the store was configured with.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        private readonly List<Product> _products;

        internal ProductCollection(List<Product> products)
        {
            _products = products;
        }

        /// <summary>The product with this id, or null.</summary>
        public Product WithID(string id)
        {
            return _products.Find(product => product.definition.id == id);
        }
    }
}
