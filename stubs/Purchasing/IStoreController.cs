// Stand-in for Unity IAP (UnityEngine.Purchasing): the products and the purchase call of an initialised store.
namespace UnityEngine.Purchasing
{
    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }
}
