/*
 * Seeds PlayerPrefs with exactly the price of one car in coins and one in tickets, then buys both
 * in the garage. The test checks that a balance reaching exactly 0 is allowed and saved. It reads
 * the money shown, the prefs lines and the save's unlocked vehicles.
 */
namespace Game.Tests
{
    public class PlayerPrefsTests
    {
        [Fact]
        public void SpendingTheWholeBalanceIsAcceptedAndStored()
        {
            using PlayerRun player = new PlayerRun();
            string prefs = Path.Combine(player.DataFolder, "PlayerPrefs.txt");
            // Written before the first boot, so the player starts from these tab-separated values
            // instead of its first-launch defaults.
            File.WriteAllText(prefs, "GuideStep\t4\nMoney\t1000\nTicket\t300\n");
            // Buys the first car, switches to the LevelA tab to reach Saint, then buys that one
            // too.
            string output = player.Run(PlayerRun.Boot, "click StartDialog/UIWindow/BtnStart", "wait 2", "click MainDialog/MiddlePart/ModeList/BtnGarage", "wait 2",
                "click ObtainCarPart/BtnBuy", "wait 1", "click GetCarDialog/BtnSure", "wait 2",
                "click GarageDialog/MiddlePart/VehicleLevel/LevelA", "wait 1", "show GarageDialog/BottomPart/UITitle",
                "click ObtainCarPart/BtnBuy", "wait 1", "click GetCarDialog/BtnSure", "wait 2", "show GarageDialog/TopPart");
            string[] lines = File.ReadAllLines(prefs);

            // Free Life costs 1000 coins and Saint 300 tickets: both leave a balance of exactly 0.
            Assert.Contains("UITitle/TxtName: \"Saint\"", output);
            Assert.Contains("TopPart/InfoMoney/TxtValue: \"0\"", output);
            Assert.Contains("TopPart/InfoTicket/TxtValue: \"0\"", output);
            Assert.Contains("Money\t0", lines);
            Assert.Contains("Ticket\t0", lines);
            // Two unlocked vehicles in the save show that both purchases went through.
            Assert.Equal(2, SaveFile.Read(player.DataFolder).VehicleSaveDatas.Values.Count(vehicle => vehicle.IsUnlock));
        }
    }
}
