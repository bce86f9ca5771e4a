/*
 * Revive and extra-time offers are checked by seeding saved prefs (the ads flag, a ticket
 * balance), driving a scripted PlayerRun through a wreck or a time-out, and matching substrings of
 * the printed UI. A line "error: no active object X" shows that window X is closed at that point.
 * Balances are then read back through Career.Prefs. Text spanning two output lines is matched
 * after removing carriage returns.
 */
namespace Game.Tests
{
    /// <summary>
    /// The offers made once ads are on (after level 6): a revive when the car is wrecked, extra
    /// time when the clock runs out.
    /// </summary>
    public class SecondChanceTests
    {
        /// <summary>
        /// One tab-separated key/value line in the prefs format; a ticket line can be appended to
        /// it to set both values at once.
        /// </summary>
        private const string AdsOn = "IsShowNextLevelAd\t1\n";

        /// <summary>
        /// Level 9 (two bays, a wall past them) on, its first bay parked in.
        /// </summary>
        private static readonly string[] FirstBayOfLevelNine = Career.ToLevel.Concat(Career.Park(3)).ToArray();

        /// <summary>
        /// Shared setup for the level-nine tests, so only the prefs differ between them.
        /// </summary>
        private static void PrepareLevelNine(PlayerRun player, string prefs)
        {
            Career.Prepare(player, 4, 1008, prefs, 1009);
        }

        [Fact]
        public void WreckedAfterTheFirstBayIsRevivedForFiftyTickets()
        {
            using PlayerRun player = new PlayerRun();
            // 110 tickets cover one 50-ticket revive. A second charge from the repeated tap would
            // leave 10, not the 60 asserted below.
            PrepareLevelNine(player, AdsOn + "Ticket\t110\n");
            // Taps during the out animation do nothing: one payment, no failure.
            string output = player.Run(FirstBayOfLevelNine.Concat(Career.Wreck).Concat(new[]
            {
                "show ResurrectionWindowDialog", "click ResurrectionWindowDialog/UIWindow/BtnPart/BtnPay",
                "click ResurrectionWindowDialog/UIWindow/BtnPart/BtnPay", "click ResurrectionWindowDialog/UIWindow/BtnClose", "wait 3",
                "show GameDialog/InteriorPart/LevelInfo/Durable", "show FailureWindowDialog",
            }).ToArray());

            // The pay button's price label is read from the revive window's own show output.
            Assert.Contains("ResurrectionWindowDialog/UIWindow/BtnPart/BtnPay/Txt1/ImgTicket/TxtValue: \"50\"", output);
            // The level goes on with the car's three lives back.
            Assert.Contains("Durable/TxtValue: \"3\"", output);
            // After paying, the close tap and the 3 s wait do not fail the level.
            Assert.Contains("error: no active object FailureWindowDialog", output);
            // 110 - 50 = 60.
            Assert.Contains("Ticket\t60", Career.Prefs(player));
        }

        [Fact]
        public void ReviveIsOfferedOnlyWithAdsOnAndTheFirstBayDone()
        {
            using PlayerRun adsOff = new PlayerRun();
            // Empty prefs leave the ads flag unset, so only the missing bay keeps the second run
            // from the revive.
            PrepareLevelNine(adsOff, "");
            string wreckedWithAdsOff = adsOff.Run(FirstBayOfLevelNine.Concat(Career.Wreck).Concat(new[] { "show" }).ToArray());
            using PlayerRun noBay = new PlayerRun();
            PrepareLevelNine(noBay, AdsOn);
            // Wrecked straight after reaching the level, with no Park step, so no bay is done.
            string wreckedBeforeTheBay = noBay.Run(Career.ToLevel.Concat(Career.Wreck).Concat(new[] { "show" }).ToArray());

            // Both runs must end on the plain failure, with no revive window printed anywhere.
            foreach (string output in new[] { wreckedWithAdsOff, wreckedBeforeTheBay })
            {
                Assert.Contains("FailureWindowDialog/MiddlePart/TxtTime: \"Too many crashes\"", output);
                Assert.DoesNotContain("ResurrectionWindowDialog", output);
            }
        }

        [Fact]
        public void ReviveWithoutTicketsOpensTheShopAndCloseFailsTheLevel()
        {
            using PlayerRun player = new PlayerRun();
            // No ticket line in the prefs, so the pay button cannot be paid.
            PrepareLevelNine(player, AdsOn);
            string output = player.Run(FirstBayOfLevelNine.Concat(Career.Wreck).Concat(new[]
            {
                "click ResurrectionWindowDialog/UIWindow/BtnPart/BtnPay", "wait 1", "show RechargeWindowDialog/UIWindow/Txt1",
                "click RechargeWindowDialog/UIWindow/BtnClose", "wait 1", "show FailureWindowDialog",
                "click ResurrectionWindowDialog/UIWindow/BtnClose", "wait 2", "show FailureWindowDialog/MiddlePart",
            }).ToArray());

            Assert.Contains("Txt1: \"Get more Tickets\"", output);
            // The two lines must be adjacent: the failure window is still closed after the shop
            // closes, and it opens only once the revive window is closed.
            Assert.Contains("error: no active object FailureWindowDialog\nMiddlePart/TxtTime: \"Too many crashes\"", output.Replace("\r", ""));
        }

        [Fact]
        public void TimeUpIsExtendedThirtySecondsForThirtyFiveTicketsOnce()
        {
            using PlayerRun player = new PlayerRun();
            // 40 tickets cover one 35-ticket extension and leave 5.
            Career.Prepare(player, 4, 0, AdsOn + "Ticket\t40\n");
            // T cuts the level's countdown to 3 s.
            string output = player.Run(Career.ToLevel.Then(
                "key T", "wait 5", "show OvertimeWindowDialog/UIWindow",
                "click OvertimeWindowDialog/UIWindow/BtnPart/BtnPay", "wait 3", "show GameDialog/InteriorPart/LevelInfo/LimitTime/TxtValue",
                "key T", "wait 5", "show OvertimeWindowDialog", "show FailureWindowDialog/MiddlePart"));

            Assert.Contains("UIWindow/Txt1: \"Add 30 seconds and carry on?\"", output);
            Assert.Contains("UIWindow/BtnPart/BtnPay/Txt1/ImgTicket/TxtValue: \"35\"", output);
            // This prefix matches any reading in the twenties: 30 s are added at time-up and about
            // 3 s are then waited, leaving roughly 27 s.
            Assert.Contains("TxtValue: \"00:2", output);
            // The second time-out of the run fails at once.
            Assert.Contains("error: no active object OvertimeWindowDialog\nMiddlePart/TxtTime: \"Time's up\"", output.Replace("\r", ""));
            // 40 - 35 = 5.
            Assert.Contains("Ticket\t5", Career.Prefs(player));
        }

        [Fact]
        public void WithAVideoLoadedReviveAndExtraTimeComeWhenWatched()
        {
            using PlayerRun player = new PlayerRun { Options = ["--video"] };
            PrepareLevelNine(player, AdsOn);
            // Clicks, keys and sends print nothing here, so the output begins with the two
            // TxtValue reads, in order.
            string output = player.Run(FirstBayOfLevelNine.Concat(Career.Wreck).Concat(new[]
            {
                "click ResurrectionWindowDialog/UIWindow/BtnPart/BtnVideo", "wait 1", "send AlneNorSdkCallback VedioPlayedCallback 0", "wait 3",
                "show GameDialog/InteriorPart/LevelInfo/Durable/TxtValue", "key T", "wait 5",
                "click OvertimeWindowDialog/UIWindow/BtnPart/BtnVideo", "wait 1", "send AlneNorSdkCallback VedioPlayedCallback 0", "wait 3",
                "show GameDialog/InteriorPart/LevelInfo/LimitTime/TxtValue",
            }).ToArray());

            // The car's three lives are back, then the time-out gives 30 s more.
            Assert.StartsWith("TxtValue: \"3\"\nTxtValue: \"00:2", output.Replace("\r", ""));
        }

        [Fact]
        public void ExtraTimeWithoutTicketsOpensTheShopAndCloseFailsTheLevel()
        {
            using PlayerRun player = new PlayerRun();
            Career.Prepare(player, 4, 0, AdsOn);
            // This mirrors the revive case: the shop opens for lack of tickets, and the failure
            // waits until the overtime window is closed.
            string output = player.Run(Career.ToLevel.Then(
                "key T", "wait 5", "click OvertimeWindowDialog/UIWindow/BtnPart/BtnPay", "wait 1", "show RechargeWindowDialog/UIWindow/Txt1",
                "click RechargeWindowDialog/UIWindow/BtnClose", "wait 1", "show FailureWindowDialog",
                "click OvertimeWindowDialog/UIWindow/BtnClose", "wait 2", "show FailureWindowDialog/MiddlePart"));

            Assert.Contains("Txt1: \"Get more Tickets\"", output);
            // Adjacency shows that closing the shop left the failure closed, and that closing the
            // overtime window opened it with "Time's up".
            Assert.Contains("error: no active object FailureWindowDialog\nMiddlePart/TxtTime: \"Time's up\"", output.Replace("\r", ""));
        }
    }
}
