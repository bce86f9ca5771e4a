// Stand-in for Unity IAP's InitializationFailureReason: the billing stand-in never fails to initialise, so it
// names no reason.
namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
    }
}
