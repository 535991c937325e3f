// Stand-in for Unity IAP (UnityEngine.Purchasing): why a store failed to initialise.
namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }
}
