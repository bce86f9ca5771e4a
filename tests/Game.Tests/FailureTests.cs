/*
 * Checks the failure window after a level's time runs out. It covers Restart paid with energy, the
 * shop when energy runs out, and Back to the level list.
 */
namespace Game.Tests
{
    public class FailureTests
    {
        [Fact]
        public void RestartPlaysTheLevelAgainForItsEnergyAndBackGoesToTheLevelList()
        {
            using PlayerRun player = new PlayerRun();
            // 4 energy and no level passed, so level 1 is selected. Two entries at 2 each use all
            // the energy, and the second restart finds none.
            Career.Prepare(player, 4, 0, "");
            // T cuts the level's countdown to 3 s.
            string output = player.Run(Career.ToLevel.Then(
                "key T", "wait 5", "show FailureWindowDialog",
                "click FailureWindowDialog/BottomPart/BtnRestart", "wait 2.5", "show TipsLevel", "wait 1",
                "key T", "wait 5", "click FailureWindowDialog/BottomPart/BtnRestart", "wait 1", "show RechargeWindowDialog/UIWindow/Txt1",
                "click RechargeWindowDialog/UIWindow/BtnClose", "wait 1",
                "click FailureWindowDialog/TopPart/BtnBack", "wait 3", "show LevelDialog/BottomPart/UITitle", "show LevelDialog/TopPart/InfoEnergy"));

            Assert.Contains("FailureWindowDialog/MiddlePart/TxtTime: \"Time's up\"", output);
            // 4 minus the first entry's 2.
            Assert.Contains("FailureWindowDialog/TopPart/InfoEnergy/TimeAndValue/TxtValue: \"2/10\"", output);
            // The device has no video ready: no free restart is offered.
            Assert.DoesNotContain("BtnAd", output);
            Assert.Contains("TipsLevel/Txt1: \"Level 1\"", output);
            // The second restart finds no energy left and opens the shop.
            Assert.Contains("Txt1: \"Get more Energy\"", output);
            Assert.Contains("UITitle/TxtName: \"Level 1\"", output);
            // Back leaves the level list at 0 after the one paid restart.
            Assert.Contains("InfoEnergy/TimeAndValue/TxtValue: \"0/10\"", output);
        }
    }
}
