// Stand-in for Unity IAP's AppleAppStore: the store's name.
namespace UnityEngine.Purchasing
{
    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }
}
