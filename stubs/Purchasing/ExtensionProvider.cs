// Stand-in for Unity IAP (UnityEngine.Purchasing): the store-specific extensions, of which there are none.
namespace UnityEngine.Purchasing
{
    internal class ExtensionProvider : IExtensionProvider
    {
    }
}
