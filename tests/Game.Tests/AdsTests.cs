/*
 * Checks rewarded videos and the exit prompt by scripting whole game runs. Payouts wait for a
 * VedioPlayedCallback message sent to AlneNorSdkCallback, not for the tap on a video button. Each
 * test makes its own PlayerRun, disposed when the test ends, and feeds it taps, waits, key presses
 * and messages. It then checks the lines the run printed, PlayerPrefs.txt, or the save read
 * through SaveFile. The "--video" option is passed in the tests that need a video ready.
 */
namespace Game.Tests
{
    public class AdsTests
    {
        [Fact]
        public void RewardedVideoPaysOnceWhenTheDeviceReportsItWatched()
        {
            using PlayerRun player = new PlayerRun();
            Career.PrepareDriver(player, 10);
            // The watched message is sent twice, three seconds apart, before the second show. That
            // show still reads 400 and VideoPart is gone, so the repeated report pays nothing.
            string output = Career.DriveLevelOne(player, "key V", "wait 6",
                "click SuccessWindowDialog/VideoPart/BtnVideo", "wait 1", "show SuccessWindowDialog/MiddlePart/TxtBonusValue",
                "send AlneNorSdkCallback VedioPlayedCallback 0", "wait 3", "send AlneNorSdkCallback VedioPlayedCallback 0", "wait 1",
                "show SuccessWindowDialog/MiddlePart/TxtBonusValue", "show SuccessWindowDialog/VideoPart");

            // The first pass of level 1 pays 200; the watched video pays it once more.
            Assert.Equal(new[] { "TxtBonusValue: \"200\"", "TxtBonusValue: \"400\"", "error: no active object SuccessWindowDialog/VideoPart" },
                output.TrimEnd().Split('\n').Select(line => line.TrimEnd()));
            // The saved money matches the screen: 200 for the pass and 200 more for one video.
            Assert.Contains("Money\t400", File.ReadAllLines(Path.Combine(player.DataFolder, "PlayerPrefs.txt")));
        }

        [Fact]
        public void WithAVideoLoadedTheFreeTicketsAndTheDaySevenWheelComeWhenWatched()
        {
            using PlayerRun player = new PlayerRun { Options = ["--video"] };
            // A first boot writes the save that SaveFile.Change then edits.
            player.Run(PlayerRun.Boot);
            SaveFile.Change(player.DataFolder, data =>
            {
                // Six days already signed and the last sign-in yesterday make today day seven,
                // whose reward is the steering wheel.
                data.SignInData.TotalSignInDay = 6;
                data.SignInData.CurSignInDay = DateTime.Today.AddDays(-1);
            });
            // The ticket total is shown before and after the callback, which proves the tap alone
            // pays nothing. A pos on the lock prints an error when no lock is active, and the last
            // expected line checks for that error.
            string output = player.Run(PlayerRun.Boot, "click StartDialog/UIWindow/BtnStart", "wait 2",
                "click MainDialog/TopPart/InfoTicket/BtnGet", "wait 1", "click Free/BtnVideo", "wait 1", "show InfoTicket/TxtValue",
                "send AlneNorSdkCallback VedioPlayedCallback 0", "wait 1", "show InfoTicket/TxtValue",
                "click RechargeWindowDialog/UIWindow/BtnClose", "key G", "wait 1", "click SignInWindowDialog/UIWindow/BtnVideo", "wait 1",
                "send AlneNorSdkCallback VedioPlayedCallback 0", "wait 1",
                "click MainDialog/MiddlePart/ModeList/BtnGarage", "wait 2", "click GarageDialog/MiddlePart/BtnInterior", "wait 1",
                "pos InteriorList/InteriorItem/Lock");

            // Nothing is paid until the device reports the video watched; the ticket row pays 20. Then
            // no steering wheel in the interior window is locked.
            Assert.Equal(new[] { "TxtValue: \"0\"", "TxtValue: \"20\"", "error: no active object InteriorList/InteriorItem/Lock" },
                output.TrimEnd().Split('\n').Select(line => line.TrimEnd()));
        }

        [Fact]
        public void FreeVideoIsOfferedAgainOnANewDayAndCountedFromNought()
        {
            using PlayerRun player = new PlayerRun { Options = ["--video"] };
            // Kept as an array so both runs repeat the same route: boot, open the ticket shop,
            // watch the free video and report it watched.
            string[] watchFreeTickets = { PlayerRun.Boot, "click StartDialog/UIWindow/BtnStart", "wait 2",
                "click MainDialog/TopPart/InfoTicket/BtnGet", "wait 1", "click Free/BtnVideo", "wait 1", "send AlneNorSdkCallback VedioPlayedCallback 0", "wait 1" };
            player.Run(watchFreeTickets);
            // Moving the login time back a day makes the next boot a new day, so the free video is
            // offered again.
            SaveFile.Change(player.DataFolder, data => data.LoginTime = DateTime.Today.AddDays(-1));
            // The second run ends with a show of the ticket total: 20 from each day's video, 40 in
            // all.
            string output = player.Run(watchFreeTickets.Then("show InfoTicket/TxtValue"));

            // Yesterday's video leaves today's free row offered, and today's one counts as one.
            Assert.Equal("TxtValue: \"40\"", output.Trim());
            // The count is 1 and not 2, because it started again on the new day.
            Assert.Contains("TimesFreeTicket\t1", File.ReadAllLines(Path.Combine(player.DataFolder, "PlayerPrefs.txt")));
        }

        [Fact]
        public void ExitDialogAnsweredOneQuitsTheGame()
        {
            using PlayerRun player = new PlayerRun();
            // ExitCallback with 0 leaves the title screen up. With 1 the run ends, so the show
            // after it prints no line at all, not even an error naming TxtVersion.
            string output = player.Run(PlayerRun.Boot, "send AlneNorSdkCallback ExitCallback 0", "show StartDialog/UIWindow/BtnStart",
                "send AlneNorSdkCallback ExitCallback 1", "show StartDialog/UIWindow/TxtVersion");

            Assert.Contains("BtnStart: button", output);
            Assert.DoesNotContain("TxtVersion", output);
        }
    }
}
