namespace Game.Tests
{
    public class OffRoadTests
    {
        [Fact]
        public void OffRoadOpensAfterLevelTenAndPlaysItsFirstLevelWithAnOffRoadCar()
        {
            using PlayerRun player = new PlayerRun();
            // Level 10 passed: off-road level 1 open and the Jackal won, not yet given.
            Career.Prepare(player, 4, 1010, "", 1011, 2001);
            SaveFile.Change(player.DataFolder, data =>
            {
                data.DicVehicleUnlockByPassLevel[CitySimulation.VehicleManager.Vehicles.Jackal] = true;
                data.VehicleSaveDatas[CitySimulation.VehicleManager.Vehicles.HeavyKnight].IsUnlock = true;
            });
            string output = player.Run(new[]
            {
                PlayerRun.Boot, "click StartDialog/UIWindow/BtnStart", "wait 2", "show MainDialog/MiddlePart/ModeList/BtnOff-RoadLevel",
                "click MainDialog/MiddlePart/ModeList/BtnOff-RoadLevel", "wait 1.5", "show LoadingDialog/TxtTitle", "wait 5",
                "show LevelDialog/BottomPart", "click LevelDialog/BottomPart/BtnNext", "wait 3", "show GarageDialog/MiddlePart", "show GarageDialog/BottomPart/UITitle", "show GetCarDialog",
                "click ObtainCarPart/BtnPlay", "wait 5",
            }.Concat(Career.Park(1)).Concat(new[] { "show SuccessWindowDialog" }).ToArray());
            DataVersion10.SaveDataContent data = SaveFile.Read(player.DataFolder);

            Assert.DoesNotContain("BtnOff-RoadLevel/BtnLock", output);
            Assert.Contains("TxtTitle: \"Get ready\"", output);
            Assert.Contains("BottomPart/LevelInfo/LevelInfo/InfoBonus/TxtInfoBonus/ImgIcon/TxtValue: \"500\"", output);
            // Only off-road cars: Heavy Knight alone, no arrows, and the Jackal is kept for a garage that shows it.
            Assert.Contains("UITitle/TxtName: \"Heavy Knight\"", output);
            Assert.DoesNotContain("Turn", output);
            Assert.Contains("error: no active object GetCarDialog", output);
            Assert.True(data.DicVehicleUnlockByPassLevel[CitySimulation.VehicleManager.Vehicles.Jackal]);
            // The fast off-road car stops in the bay after a second of gas.
            Assert.Contains("SuccessWindowDialog/MiddlePart/TxtBonusValue: \"500\"", output);
            // Off-road level 1 is the last of its kind: no Next.
            Assert.DoesNotContain("BtnNext", output.Substring(output.IndexOf("SuccessWindowDialog", StringComparison.Ordinal)));
            Assert.True(data.LevelDatas[2001].IsPass);
        }
    }
}
