// Stand-in for Unity IAP's IPurchasingModule: the type of the modules handed to ConfigurationBuilder.
namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }
}
