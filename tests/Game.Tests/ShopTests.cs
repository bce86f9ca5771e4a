/*
 * The shop is opened from the energy bar's get button, switched to the ticket tab, and a paid pack
 * is bought. The test then checks both listings, the billing error, and that no reward arrives.
 */
namespace Game.Tests
{
    public class ShopTests
    {
        /// <summary>
        /// This full path appears only under a bare show, because a show of a sub-path prints paths
        /// from its last segment.
        /// </summary>
        private const string ShownItemName = "RechargeWindowDialog/UIWindow/RechargeList/Viewport/Rect/RechargeItem/UITitle/TxtName: ";

        [Fact]
        public void ShopTabsListPacksAndAPaidPackDeclinedByBillingGrantsNothing()
        {
            using PlayerRun player = new PlayerRun();
            string output = player.Run(PlayerRun.Boot, "click StartDialog/UIWindow/BtnStart", "wait 2",
                "click MainDialog/TopPart/InfoEnergy/BtnGet", "wait 1", "show RechargeWindowDialog/UIWindow/RechargeList",
                "click RechargeWindowDialog/UIWindow/Switch/UIBottomTicket", "click Cost/BtnBuy", "wait 2", "show");

            Assert.Contains("RechargeList/Viewport/Rect/RechargeItem/UITitle/TxtName: \"Energy pack\"", output);
            Assert.Contains("RechargeList/Viewport/Rect/RechargeItem/Cost/TxtPrice: \"$0.99\"", output);
            Assert.Contains("RechargeList/Viewport/Rect/RechargeItem/TxtValue: \"30\"", output);
            Assert.Contains(ShownItemName + "\"Ticket bundle\"", output);
            // The final bare show lists only the ticket tab, so the energy pack is gone from it.
            Assert.DoesNotContain(ShownItemName + "\"Energy pack\"", output);
            // Free packs need a ready video, which the device never has here.
            Assert.DoesNotContain("Free/BtnVideo", output);
            // The declined purchase is reported in the run's error log, not in the UI output.
            Assert.Contains("PaymentDeclined", player.Errors);
            Assert.DoesNotContain("ObtainWindowDialog", output);
            // The ticket balance stays at 0 because nothing was granted.
            Assert.Contains("MainDialog/TopPart/InfoTicket/TxtValue: \"0\"", output);
        }
    }
}
