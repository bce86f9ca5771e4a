// Stand-in for Unity IAP's IExtensionProvider: store-specific extensions (none here).
namespace UnityEngine.Purchasing
{
    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }
}
