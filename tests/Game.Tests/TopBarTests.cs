namespace Game.Tests
{
    public class TopBarTests
    {
        [Fact]
        public void TopBarShowsBalancesAndItsGetButtonsOpenTheShopTabs()
        {
            using PlayerRun player = new PlayerRun();
            // The prefs file is written before Run, so the boot loads these balances.
            File.WriteAllText(Path.Combine(player.DataFolder, "PlayerPrefs.txt"), "Money\t1234\nTicket\t56\n");
            string output = player.Run(PlayerRun.Boot, "click StartDialog/UIWindow/BtnStart", "wait 2", "show MainDialog/TopPart",
                "click MainDialog/TopPart/InfoTicket/BtnGet", "show RechargeWindowDialog/UIWindow/Txt1",
                "click MainDialog/TopPart/InfoEnergy/BtnGet", "show RechargeWindowDialog/UIWindow/Txt1",
                "click MainDialog/TopPart/InfoMoney/BtnGet", "show RechargeWindowDialog/UIWindow/Txt1");

            Assert.Contains("TopPart/InfoMoney/TxtValue: \"1234\"", output);
            Assert.Contains("TopPart/InfoTicket/TxtValue: \"56\"", output);
            // No energy key is written, yet the bar reads 30/10.
            Assert.Contains("TopPart/InfoEnergy/TimeAndValue/TxtValue: \"30/10\"", output);
            // No video is ready on the device, so the free-tickets offer stays hidden.
            Assert.DoesNotContain("TopPart/BtnVideo", output);
            // Only the shop title lines start with "Txt1:", because the top bar's lines start with
            // "TopPart/". Their order must follow the click order, and TrimEnd strips carriage
            // returns.
            Assert.Equal(new[] { "Txt1: \"Get more Tickets\"", "Txt1: \"Get more Energy\"", "Txt1: \"Get more Coins\"" },
                output.Split('\n').Where(line => line.StartsWith("Txt1:")).Select(line => line.TrimEnd()));
        }
    }
}
