namespace Game.Tests
{
    public class SuccessTests
    {
        [Fact]
        public void NextShowsTheChapterGiftAndStartsTheNextLevelForItsEnergy()
        {
            using PlayerRun player = new PlayerRun();
            Career.Prepare(player, 4, 1005, "", 1006);
            string output = player.Run(Career.ToLevel.Concat(Career.Park(3)).Concat(new[]
            {
                "click SuccessWindowDialog/BottomPart/BtnNext", "wait 1.5", "show LevelGiftWindowDialog/TxtTips", "wait 7",
                "key V", "wait 6", "show SuccessWindowDialog/MiddlePart/TxtBonusValue", "show SuccessWindowDialog/TopPart/InfoEnergy/TimeAndValue/TxtValue",
                "click SuccessWindowDialog/BottomPart/BtnNext", "wait 7", "show RechargeWindowDialog/UIWindow/Txt1",
            }).ToArray());

            // Level 6 passed for the first time: six of chapter 1's ten levels are done. Ads are on from
            // here, and the interstitial Next asks for first is one the device never shows.
            Assert.Contains("TxtTips: \"Clear 4 more levels to get the Jackal\"", output);
            // Level 7 was built, paid with 2 of the 4 energy (after 2 for level 6), and passed.
            Assert.Contains("TxtBonusValue: \"320\"", output);
            Assert.Contains("TxtValue: \"0/10\"", output);
            // Level 8 costs 2 more: the shop opens instead.
            Assert.Contains("Txt1: \"Get more Energy\"", output);
            // Level 6 unlocks 1007, which switches the ads and second-chance offers on.
            Assert.Contains("IsShowNextLevelAd\t1", Career.Prefs(player));
        }

        [Fact]
        public void ReplayKeepsTheBestTimeAndBackGoesToTheGarage()
        {
            using PlayerRun player = new PlayerRun();
            Career.Prepare(player, 4, 1001, "");
            SaveFile.Change(player.DataFolder, data => data.LevelDatas[1001].SpendingTimeForPass = 3.5f);
            string output = player.Run(Career.ToLevel.Concat(Career.Park(3)).Concat(new[]
            {
                "show SuccessWindowDialog/MiddlePart", "click SuccessWindowDialog/TopPart/BtnBack", "wait 3",
                "show GarageDialog/BottomPart/ObtainCarPart/BtnPlay",
            }).ToArray());

            Assert.Contains("MiddlePart/TxtBonus: \"Replay reward\"", output);
            Assert.Contains("MiddlePart/TxtBonusValue: \"50\"", output);
            // The slower run leaves the record as it was.
            Assert.Contains("MiddlePart/TxtRecordTime/TxtValue: \"00:03.50\"", output);
            Assert.DoesNotContain("MiddlePart/TxtTime: \"00:03.50\"", output);
            Assert.Equal(3.5f, SaveFile.Read(player.DataFolder).LevelDatas[1001].SpendingTimeForPass);
            Assert.Contains("BtnPlay/Txt1: \"Drive\"", output);
        }

        [Fact]
        public void NextWithACarBelowTheNextLevelsClassGoesBackToTheGarage()
        {
            using PlayerRun player = new PlayerRun();
            Career.Prepare(player, 4, 1010, "");
            SaveFile.Change(player.DataFolder, data =>
            {
                data.VehicleSaveDatas[CitySimulation.VehicleManager.Vehicles.Jackal].IsUnlock = true;
                data.DicVehicleUnlockByPassLevel.Remove(CitySimulation.VehicleManager.Vehicles.Jackal);
            });
            string output = player.Run(Career.ToGarage.Then(
                "show GarageDialog/BottomPart/UITitle", "click GarageDialog/MiddlePart/BtnLeftTurn", "wait 1",
                "click ObtainCarPart/BtnPlay", "wait 5", "key V", "wait 6",
                "click SuccessWindowDialog/BottomPart/BtnNext", "wait 3", "show GarageDialog/BottomPart/UITitle", "show GameDialog"));

            // The garage offers the best car owned, Jackal (class D); Free Life (E) is driven.
            Assert.Contains("UITitle/TxtName: \"Jackal\"", output);
            // Level 11 needs class D or above: Next leaves to the garage instead of building it.
            Assert.Contains("UITitle/TxtName: \"Free Life\"\nerror: no active object GameDialog", output.Replace("\r", ""));
        }
    }
}
