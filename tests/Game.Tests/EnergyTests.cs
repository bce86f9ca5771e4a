/*
 * Checks how energy is spent on Drive and how it is restored over time. The first test drives,
 * quits and tries Drive again. The second edits the save's energy and last recovery time between
 * two boots, then reads the lobby's energy display and the saved time.
 */
namespace Game.Tests
{
    public class EnergyTests
    {
        /// <summary>
        /// Boot, start and print the lobby's energy value and timer.
        /// </summary>
        private static readonly string[] ShowEnergy = { PlayerRun.Boot, "click StartDialog/UIWindow/BtnStart", "wait 2", "show MainDialog/TopPart/InfoEnergy" };

        [Fact]
        public void DriveSpendsTheLevelsEnergyAndTooLittleOpensTheShop()
        {
            using PlayerRun player = new PlayerRun();
            // With 3 energy, entering level 1 costs 2. The 1 left is too little for a second
            // Drive, so the shop opens.
            Career.PrepareDriver(player, 3);
            string output = Career.DriveLevelOne(player, "click GameDialog/ButtonPart/BtnPause", "wait 2",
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
            // Seconds are cut off so the time saved back can be compared exactly; it lies 1000 s
            // in the past.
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
                // From 9, the same 1000 s would pass the cap, so energy stops at 10 and no timer
                // is shown.
                data.Energy = 9;
                data.LastRecoveryEnergyTime = last;
            });
            string full = player.Run(ShowEnergy);

            // 1000 s give three points; the 100 s left count toward the next one.
            Assert.Contains("InfoEnergy/TimeAndValue/TxtValue: \"7/10\"", recovering);
            Assert.Contains("InfoEnergy/TimeAndValue/TxtTime: \"03:", recovering);
            // Three whole 300 s steps move the saved time on by 900 s and keep the 100 s
            // remainder.
            Assert.Equal(last.AddSeconds(900), saved);
            Assert.Contains("InfoEnergy/TimeAndValue/TxtValue: \"10/10\"", full);
            Assert.DoesNotContain("TxtTime", full);
        }
    }
}
