// Stand-in for Unity IAP's PurchaseFailureReason: the billing stand-in declines every payment.
namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PaymentDeclined,
    }
}
