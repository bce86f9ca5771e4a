// Stand-in for Unity IAP's StandardPurchasingModule: the module handed to ConfigurationBuilder; it holds nothing.
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule : IPurchasingModule
    {
        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }
}
