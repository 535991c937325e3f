// Stand-in for Unity IAP (UnityEngine.Purchasing): initialises a store that lists the products and never takes money.
using System.Linq;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        /// <summary>
        /// Succeeds at once: every product the builder was given is available, with no receipt.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Product[] products = builder.products.Select(d => new Product(d, null)).ToArray();
            listener.OnInitialized(new StoreController(listener, new ProductCollection(products)), new ExtensionProvider());
        }
    }
}
