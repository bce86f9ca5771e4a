/*
 * Sign-in is opened with key G from the mode select. Today's reward is claimed, and the checks
 * cover the reward text, the balances and the save's counters. Repeating the claim on the same
 * save tests the once-a-day lock. Moving the saved sign-in day back one day makes the next day's
 * reward claimable.
 */
namespace Game.Tests
{
    public class SignInTests
    {
        /// <summary>
        /// Opens the sign-in from the mode select with the debug key, shows today's reward, claims
        /// it and runs the given commands.
        /// </summary>
        private static string OpenAndClaim(PlayerRun player, params string[] then)
        {
            // Each call boots anew on the same save, so a second call replays the whole claim
            // against the saved state.
            return player.Run(new[] { PlayerRun.Boot, "click StartDialog/UIWindow/BtnStart", "wait 2", "key G", "wait 1",
                "show SignInWindowDialog/UIWindow/SignInInfo", "click SignInWindowDialog/UIWindow/BtnReceive", "wait 2" }.Concat(then).ToArray());
        }

        [Fact]
        public void KeyGOpensSignInAndDayOneIsClaimedOncePerDay()
        {
            using PlayerRun player = new PlayerRun();
            string first = OpenAndClaim(player, "show MainDialog/TopPart/InfoMoney");
            // The second claim taps a disabled button, so the coin balance stays at the first
            // claim's 300.
            string second = OpenAndClaim(player, "show");

            Assert.Contains("SignInInfo/TxtValue: \"300 coins\"", first);
            Assert.Contains("InfoMoney/TxtValue: \"300\"", first);
            Assert.Contains("SignInWindowDialog/UIWindow/BtnReceive: button, disabled", second);
            Assert.DoesNotContain("ObtainWindowDialog", second);
            Assert.Contains("MainDialog/TopPart/InfoMoney/TxtValue: \"300\"", second);
            // One counted day after two attempts, because the repeat was refused.
            Assert.Equal(1, SaveFile.Read(player.DataFolder).SignInData.TotalSignInDay);
        }

        [Fact]
        public void NextDayOffersTheNextDaysReward()
        {
            using PlayerRun player = new PlayerRun();
            OpenAndClaim(player);
            // Backdating the last sign-in day to yesterday lets the next boot treat today as a new
            // day.
            SaveFile.Change(player.DataFolder, data => data.SignInData.CurSignInDay = DateTime.Today.AddDays(-1));
            string output = OpenAndClaim(player, "show MainDialog/TopPart/InfoTicket");

            Assert.Contains("SignInInfo/TxtValue: \"5 tickets\"", output);
            Assert.Contains("InfoTicket/TxtValue: \"5\"", output);
            Assert.Equal(2, SaveFile.Read(player.DataFolder).SignInData.TotalSignInDay);
        }

        [Fact]
        public void KeyGOpensSignInOnlyWhileTheModeSelectIsShown()
        {
            using PlayerRun player = new PlayerRun();
            // Key G is pressed on the title and after Back from the mode select; neither opens
            // sign-in. It is then pressed twice on the mode select, with the window closed in
            // between.
            string output = player.Run(PlayerRun.Boot, "key G", "wait 1", "show",
                "click StartDialog/UIWindow/BtnStart", "wait 2", "click MainDialog/TopPart/BtnBack", "wait 3", "key G", "wait 1", "show",
                "click StartDialog/UIWindow/BtnStart", "wait 2", "key G", "wait 1", "show SignInWindowDialog/UIWindow/SignInList",
                "click SignInWindowDialog/UIWindow/BtnClose", "wait 2", "key G", "wait 1", "show SignInWindowDialog/UIWindow/SignInList");
            // Splitting on the Day 7 line gives one more part than its occurrences: two openings
            // give 3 parts.
            string[] shows = output.Split("SignInList/SignIn4To7/SignInItem/UITitle/TxtName: \"Day 7\"");

            // The bare shows print full paths, so this proves that no sign-in window was open at
            // either of them.
            Assert.DoesNotContain("SignInWindowDialog", output);
            // Each press shows the seven days once, a second opening too.
            Assert.Equal(3, shows.Length);
        }
    }
}
