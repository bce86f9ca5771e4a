/*
 * Checks the lobby garage: browsing cars by arrow and class badge, buying with coins or tickets,
 * upgrade purchases and their top level, and the interior window with its tabs and steering
 * wheels. Runs start from the lobby through ToGarage, or through Tutorial.ToOwnCar to own the
 * first car. The save is edited or read between runs, and PlayerPrefs.txt is read for money and
 * tickets.
 */
namespace Game.Tests
{
    public class GarageTests
    {
        /// <summary>
        /// Boot, start, then the garage button in the lobby rather than the career list.
        /// </summary>
        private static readonly string[] ToGarage = { PlayerRun.Boot, "click StartDialog/UIWindow/BtnStart", "wait 2", "click MainDialog/MiddlePart/ModeList/BtnGarage", "wait 2" };

        /// <summary>
        /// The whole prefs text, so tab-separated lines can be matched as substrings.
        /// </summary>
        private static string Prefs(PlayerRun player)
        {
            return File.ReadAllText(Path.Combine(player.DataFolder, "PlayerPrefs.txt"));
        }

        [Fact]
        public void LobbyGarageBrowsesVehiclesByArrowAndClassBadge()
        {
            using PlayerRun player = new PlayerRun();
            string output = player.Run(ToGarage.Then(
                "show GarageDialog/BottomPart/UITitle", "show GarageDialog/BottomPart/ObtainCarPart",
                "click GarageDialog/MiddlePart/BtnRightTurn", "show GarageDialog/BottomPart/UITitle", "show ObtainCarPart/ObtainInfo",
                "click GarageDialog/MiddlePart/VehicleLevel/LevelS", "show GarageDialog/BottomPart/UITitle", "show GarageDialog/MiddlePart"));

            // The three names must appear in this order. An index of -1 for a missing name fails
            // the check.
            int first = output.IndexOf("UITitle/TxtName: \"Free Life\"", StringComparison.Ordinal);
            int second = output.IndexOf("UITitle/TxtName: \"Jackal\"", StringComparison.Ordinal);
            int last = output.IndexOf("UITitle/TxtName: \"Black Molly\"", StringComparison.Ordinal);
            Assert.True(first >= 0 && first < second && second < last, output);
            // The first car is for sale, the next one is won in a level.
            Assert.Contains("ObtainCarPart/BtnBuy/TxtValue: \"1000\"", output);
            Assert.Contains("ObtainInfo/Txt2: \"Clear level 10 to get it\"", output);
            // The S badge jumps to the last car, where only the left arrow is left.
            Assert.Contains("MiddlePart/BtnLeftTurn: button", output);
            Assert.DoesNotContain("MiddlePart/BtnRightTurn", output);
        }

        [Fact]
        public void BuyingWithoutEnoughMoneyOrTicketsOpensTheShop()
        {
            using PlayerRun player = new PlayerRun();
            // A fresh save can pay neither the first car's coins nor the S car's tickets, so each
            // Buy opens the shop with its own title.
            string output = player.Run(ToGarage.Then(
                "click GarageDialog/BottomPart/ObtainCarPart/BtnBuy", "wait 1", "show RechargeWindowDialog/UIWindow/Txt1",
                "click RechargeWindowDialog/UIWindow/BtnClose", "wait 1",
                "click GarageDialog/MiddlePart/VehicleLevel/LevelS",
                "click GarageDialog/BottomPart/ObtainCarPart/BtnBuy", "wait 1", "show RechargeWindowDialog/UIWindow/Txt1",
                "show GarageDialog/BottomPart/ObtainCarPart"));

            Assert.Contains("Txt1: \"Get more Coins\"", output);
            Assert.Contains("Txt1: \"Get more Tickets\"", output);
            // Nothing was bought: the car still offers Buy and no Start.
            Assert.Contains("ObtainCarPart/BtnBuy: button", output);
            Assert.DoesNotContain("BtnPlay", output);
        }

        [Fact]
        public void BuyingTheFirstCarSpendsCoinsAndKeepsIt()
        {
            using PlayerRun player = new PlayerRun();
            string output = player.Run(Tutorial.ToOwnCar.Then("show GarageDialog/BottomPart/ObtainCarPart"));
            string prefs = Prefs(player);
            // A second launch shows one car owned out of six, which proves the purchase was saved.
            string second = player.Run(PlayerRun.Boot, "click StartDialog/UIWindow/BtnStart", "wait 2", "show BtnGarage/ModeInfo/TxtCollectionValue");

            Assert.Contains("GetCarDialog/TxtName: \"Free Life\"", output);
            // Drive replaces Buy on the level's garage.
            Assert.Contains("ObtainCarPart/BtnPlay/Txt1: \"Drive\"", output);
            Assert.DoesNotContain("ObtainCarPart/BtnBuy", output);
            Assert.Contains("Money\t500", prefs);
            Assert.Contains("TxtCollectionValue: \"<color=#A9EB10FF>1</color>/6\"", second);
        }

        [Fact]
        public void UpgradesSpendTicketsOrCoinsAndAreKept()
        {
            using PlayerRun player = new PlayerRun();
            // Durability is bought with Buy2, then the time bonus with Buy1 twice. The second Buy1
            // should fail for lack of coins.
            string output = player.Run(Tutorial.ToOwnCar.Then(
                "click AttributeDurablePart/BtnUpgrade", "wait 1", "show UpgradeWindowDialog/UIWindow",
                "click UpgradeWindowDialog/UIWindow/BtnBuy2", "wait 2",
                "click AttributeTimePart/BtnUpgrade", "wait 1", "click UpgradeWindowDialog/UIWindow/BtnBuy1", "wait 2",
                "click AttributeTimePart/BtnUpgrade", "wait 1", "click UpgradeWindowDialog/UIWindow/BtnBuy1", "wait 1", "show RechargeWindowDialog/UIWindow/Txt1"));
            string prefs = Prefs(player);
            string second = player.Run(ToGarage.Then("show GarageDialog/BottomPart"));

            // Durability is bought with tickets only.
            Assert.Contains("UIWindow/BtnBuy2/TxtValue: \"10\"", output);
            Assert.DoesNotContain("UIWindow/BtnBuy1", output);
            // The second time bonus costs 1000 coins, more than is left.
            Assert.Contains("Txt1: \"Get more Coins\"", output);
            // After the car, the first time bonus used up the remaining coins, and the durability
            // step used tickets only.
            Assert.Contains("Money\t0", prefs);
            Assert.Contains("Ticket\t10", prefs);
            // A new run reads both levels back from the save: durability 4 of 5 and a 10% time
            // bonus of 20%.
            Assert.Contains("AttributeDurablePart/TxtValue: \"<color=#A9EB10FF>4</color>/5\"", second);
            Assert.Contains("AttributeTimePart/TxtValue: \"<color=#A9EB10FF>10%</color>/20%\"", second);
        }

        [Fact]
        public void UpgradesStopAtTheTopLevelWhenBuyIsTappedAgain()
        {
            using PlayerRun player = new PlayerRun();
            // A save past the tutorial with 2500 coins and 30 tickets. After the 1000-coin car,
            // that pays for both upgrade tables in full.
            File.WriteAllText(Path.Combine(player.DataFolder, "PlayerPrefs.txt"), "GuideStep\t4\nMoney\t2500\nTicket\t30\n");
            // Tickets pay durability (Buy2) and coins the time bonus (Buy1): three taps before the window closes.
            string output = player.Run(ToGarage.Then("click ObtainCarPart/BtnBuy", "wait 1", "click GetCarDialog/BtnSure", "wait 2",
                "click AttributeDurablePart/BtnUpgrade", "wait 1",
                "click UpgradeWindowDialog/UIWindow/BtnBuy2", "click UpgradeWindowDialog/UIWindow/BtnBuy2", "click UpgradeWindowDialog/UIWindow/BtnBuy2", "wait 2",
                "click AttributeTimePart/BtnUpgrade", "wait 1",
                "click UpgradeWindowDialog/UIWindow/BtnBuy1", "click UpgradeWindowDialog/UIWindow/BtnBuy1", "click UpgradeWindowDialog/UIWindow/BtnBuy1", "wait 2",
                "show GarageDialog/BottomPart"));
            // The first car's save entry, read after the run, holds the levels the taps bought.
            DataVersion10.VehicleSaveData car = SaveFile.Read(player.DataFolder).VehicleSaveDatas[CitySimulation.VehicleManager.Vehicles.FreeLife];

            // Both tables hold three levels; the third tap finds the top level and costs nothing.
            Assert.Equal(2, car.ImpactTimesLevel);
            Assert.Equal(2, car.IncreaseGameTimesLevel);
            Assert.Contains("AttributeDurablePart/TxtValue: \"<color=#A9EB10FF>5</color>/5\"", output);
            Assert.Contains("AttributeTimePart/TxtValue: \"<color=#A9EB10FF>20%</color>/20%\"", output);
        }

        [Fact]
        public void InteriorWindowSwitchesTabs()
        {
            using PlayerRun player = new PlayerRun();
            // Opens the interior window, switches to the gear tab, then closes it.
            string output = player.Run(ToGarage.Then(
                "click GarageDialog/MiddlePart/BtnInterior", "wait 1", "show InteriorWindowDialog/UIWindow/Interior",
                "click InteriorWindowDialog/UIWindow/Switch/UIBottomGear", "show InteriorWindowDialog/UIWindow/Interior/ScrollRect",
                "click InteriorWindowDialog/UIWindow/BtnClose", "wait 2", "show InteriorWindowDialog"));

            Assert.Contains("Interior/ScrollRect/InteriorList/InteriorItem/TxtName: \"Classic steering wheel\"", output);
            Assert.Contains("Interior/ScrollRect/InteriorList/InteriorItem/TxtName: \"Sport steering wheel\"", output);
            // The gear tab holds only gear items.
            Assert.Contains("\nScrollRect/InteriorList/InteriorItem/TxtName: \"Classic gear shifter\"", output);
            Assert.DoesNotContain("\nScrollRect/InteriorList/InteriorItem/TxtName: \"Classic steering wheel\"", output);
            // After Close and the wait, the window is no longer active.
            Assert.EndsWith("error: no active object InteriorWindowDialog", output.TrimEnd());
        }

        [Fact]
        public void SecondWheelShowsItsLockTipThenIsEquippedAndKept()
        {
            using PlayerRun player = new PlayerRun();
            // Taps the list's second item, the second steering wheel.
            string[] tapSecondWheel = ToGarage.Then("click GarageDialog/MiddlePart/BtnInterior", "wait 1", "click InteriorList/InteriorItem#2", "wait 1");
            string locked = player.Run(tapSecondWheel.Then("show TipsWindowDialog/UIWindow/Txt1"));
            // Day 7 of the sign-in gives it, claimed through a video only (no ad is ready here).
            SaveFile.Change(player.DataFolder, data => data.InteriorSaveDatas[2].IsUnlock = true);
            // With item 2 unlocked, the same tap equips it instead of showing the lock tip.
            player.Run(tapSecondWheel);
            // The equipped steering wheel is read from the save right after that run.
            int equipped = SaveFile.Read(player.DataFolder).CurrentInteriors[InteriorContent.InteriorType.Steer];
            // The next launch's window holds it as the choice, so a tap on the first wheel changes it back.
            player.Run(ToGarage.Then("click GarageDialog/MiddlePart/BtnInterior", "wait 1", "click InteriorList/InteriorItem#1", "wait 1"));

            Assert.Contains("Txt1: \"Change the interior in the garage's Interior panel\"", locked);
            Assert.Equal(2, equipped);
            // The first wheel's tap in a later launch is saved as well, so the choice goes back to
            // 1.
            Assert.Equal(1, SaveFile.Read(player.DataFolder).CurrentInteriors[InteriorContent.InteriorType.Steer]);
        }
    }
}
