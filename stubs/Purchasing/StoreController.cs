// Stand-in for Unity IAP (UnityEngine.Purchasing): a store whose every purchase is declined.
using System;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Each purchase fails at once with PaymentDeclined, where Unity IAP asks the store.
    /// </summary>
    internal class StoreController : IStoreController
    {
        readonly IStoreListener listener;

        public StoreController(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            Console.WriteLine("UnityEngine.Purchasing: purchase of " + product.definition.id + " declined (the stand-in takes no payment)");
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
    }
}
