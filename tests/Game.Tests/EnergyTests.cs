namespace Game.Tests
{
    public class EnergyTests
    {
        private static readonly string[] ShowEnergy = { PlayerRun.Boot, "click StartDialog/UIWindow/BtnStart", "wait 2", "show MainDialog/TopPart/InfoEnergy" };

        /// <summary>
        /// Goes from the title through the career list and the garage into level 1, which costs 2
        /// energy, then runs the given commands.
        /// </summary>
        internal static string DriveLevelOne(PlayerRun player, params string[] then)
        {
            return player.Run(new[] { PlayerRun.Boot, "click StartDialog/UIWindow/BtnStart", "wait 2", "click MainDialog/MiddlePart/ModeList/BtnMainLevel", "wait 6",
                "click LevelDialog/BottomPart/BtnNext", "wait 3", "click ObtainCarPart/BtnPlay", "wait 5" }.Concat(then).ToArray());
        }

        /// <summary>
        /// A save past the tutorial that owns the first car and holds the given energy.
        /// </summary>
        internal static void PrepareDriver(PlayerRun player, int energy)
        {
            File.WriteAllText(Path.Combine(player.DataFolder, "PlayerPrefs.txt"), "GuideStep\t4\n");
            player.Run(PlayerRun.Boot);
            SaveFile.Change(player.DataFolder, data =>
            {
                data.Energy = energy;
                data.LastRecoveryEnergyTime = DateTime.Now;
                data.VehicleSaveDatas[CitySimulation.VehicleManager.Vehicles.FreeLife].IsUnlock = true;
            });
        }

        [Fact]
        public void DriveSpendsTheLevelsEnergyAndTooLittleOpensTheShop()
        {
            using PlayerRun player = new PlayerRun();
            PrepareDriver(player, 3);
            string output = DriveLevelOne(player, "click GameDialog/ButtonPart/BtnPause", "wait 2",
                "click PauseWindowDialog/BottomPart/BtnExit", "wait 2", "click ConfirmWindowDialog/UIWindow/BtnYes", "wait 4",
                "show GarageDialog/TopPart/InfoEnergy", "click ObtainCarPart/BtnPlay", "wait 2", "show RechargeWindowDialog/UIWindow/Txt1");

            Assert.Contains("InfoEnergy/TimeAndValue/TxtValue: \"1/10\"", output);
            Assert.Contains("Txt1: \"Get more Energy\"", output);
            Assert.Equal(1, SaveFile.Read(player.DataFolder).Energy);
        }

        [Fact]
        public void EnergyRecoversAPointEveryFiveMinutesUpToTen()
        {
            using PlayerRun player = new PlayerRun();
            player.Run(PlayerRun.Boot);
            DateTime now = DateTime.Now;
            DateTime last = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second).AddSeconds(-1000);
            SaveFile.Change(player.DataFolder, data =>
            {
                data.Energy = 4;
                data.LastRecoveryEnergyTime = last;
            });
            string recovering = player.Run(ShowEnergy);
            DateTime saved = SaveFile.Read(player.DataFolder).LastRecoveryEnergyTime;
            SaveFile.Change(player.DataFolder, data =>
            {
                data.Energy = 9;
                data.LastRecoveryEnergyTime = last;
            });
            string full = player.Run(ShowEnergy);

            // 1000 s give three points; the 100 s left count toward the next one.
            Assert.Contains("InfoEnergy/TimeAndValue/TxtValue: \"7/10\"", recovering);
            Assert.Contains("InfoEnergy/TimeAndValue/TxtTime: \"03:", recovering);
            Assert.Equal(last.AddSeconds(900), saved);
            Assert.Contains("InfoEnergy/TimeAndValue/TxtValue: \"10/10\"", full);
            Assert.DoesNotContain("TxtTime", full);
        }
    }
}
