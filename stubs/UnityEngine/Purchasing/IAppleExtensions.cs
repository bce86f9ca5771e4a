// Stand-in for Unity IAP's IAppleExtensions: the Apple store's restore call (no Apple store here).
using System;

namespace UnityEngine.Purchasing
{
    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }
}
