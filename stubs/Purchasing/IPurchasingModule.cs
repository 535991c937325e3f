// Stand-in for Unity IAP (UnityEngine.Purchasing): a store module handed to the configuration builder.
namespace UnityEngine.Purchasing
{
    public interface IPurchasingModule
    {
    }
}
