/*
 * Covers two popups. Claiming the sign-in reward opens a reward dialog, and closing that dialog
 * also closes sign-in. A confirm dialog from the pause menu acts only on Yes. Absence is checked
 * through the "no active object" error or through a later output section without the dialog's
 * paths.
 */
namespace Game.Tests
{
    public class PopupTests
    {
        [Fact]
        public void RewardPopupShowsTheRewardAndClosingItAlsoClosesSignIn()
        {
            using PlayerRun player = new PlayerRun();
            // Pressing G on the main screen is what brings up sign-in in this script; the final
            // bare "show" prints every active object.
            string output = player.Run(PlayerRun.Boot, "click StartDialog/UIWindow/BtnStart", "wait 2", "key G", "wait 1",
                "click SignInWindowDialog/UIWindow/BtnReceive", "wait 1", "show ObtainWindowDialog",
                "click ObtainWindowDialog/UIWindow/BtnSure", "wait 2", "show");

            Assert.Contains("ObtainWindowDialog/UIWindow/TxtTitle: \"Obtained\"", output);
            // The double space is part of the text as the player prints it.
            Assert.Contains("ObtainWindowDialog/UIWindow/Txt1: \"You got  300 Coins\"", output);
            // Only the output of the final "show" counts, starting at its first MainDialog line,
            // since the earlier show listed the reward dialog.
            string after = output.Substring(output.IndexOf("MainDialog/", StringComparison.Ordinal));
            Assert.DoesNotContain("ObtainWindowDialog", after);
            Assert.DoesNotContain("SignInWindowDialog", after);
        }

        [Fact]
        public void ConfirmRunsItsActionOnlyOnYes()
        {
            using PlayerRun player = new PlayerRun();
            Career.PrepareDriver(player, 10);
            // Opens the exit confirm twice: No first, then Yes, which should end the level and
            // leave the garage's Drive button showing.
            string output = Career.DriveLevelOne(player, "click GameDialog/ButtonPart/BtnPause", "wait 2",
                "click PauseWindowDialog/BottomPart/BtnExit", "wait 1", "show ConfirmWindowDialog/UIWindow/TxtTitle",
                "click ConfirmWindowDialog/UIWindow/BtnNo", "wait 2", "show ConfirmWindowDialog", "show PauseWindowDialog/BottomPart/BtnExit",
                "click PauseWindowDialog/BottomPart/BtnExit", "wait 1", "click ConfirmWindowDialog/UIWindow/BtnYes", "wait 4",
                "show GameDialog", "show GarageDialog/BottomPart/ObtainCarPart/BtnPlay");

            // No leaves the level paused; Yes quits it to the garage.
            Assert.Equal(new[] {
                "TxtTitle: \"Quit level\"",
                "error: no active object ConfirmWindowDialog",
                "BtnExit: button", "BtnExit/Txt1: \"Exit\"",
                "error: no active object GameDialog",
                "BtnPlay: button", "BtnPlay/Txt1: \"Drive\"" }, output.TrimEnd().Split('\n').Select(line => line.TrimEnd()));
        }
    }
}
