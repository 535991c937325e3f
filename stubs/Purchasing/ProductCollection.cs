// Stand-in for Unity IAP (UnityEngine.Purchasing): the products of an initialised store.
using System;

namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        internal ProductCollection(Product[] products)
        {
            all = products;
        }

        public Product[] all { get; private set; }

        /// <summary>
        /// Null when no product has that id.
        /// </summary>
        public Product WithID(string id)
        {
            return Array.Find(all, p => p.definition.id == id);
        }
    }
}
