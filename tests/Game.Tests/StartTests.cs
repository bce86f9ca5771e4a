/*
 * Boot, the title screen and the mode select are checked, along with booting under a locale that
 * writes decimals with a comma.
 */
namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void BootShowsTitleAndStartOpensModeSelect()
        {
            using PlayerRun player = new PlayerRun();
            string output = player.Run(PlayerRun.Boot, "show StartDialog", "click StartDialog/UIWindow/BtnStart", "wait 2", "show MainDialog");

            Assert.Contains("StartDialog/UIWindow/BtnStart/Txt1: \"Start\"", output);
            Assert.Contains("StartDialog/UIWindow/TxtVersion: \"Ver.1.0.0\"", output);
            Assert.Contains("MainDialog/MiddlePart/ModeList/BtnMainLevel/TxtName: \"Career\"", output);
        }

        [Fact]
        public void BootsWhereTheRegionWritesDecimalsWithAComma()
        {
            // The tables write 0.6 with a point, whatever the phone's region.
            using PlayerRun player = new PlayerRun { Locale = "fr_FR.UTF-8" };
            // Reaching the title is enough: a failed boot would print no start button.
            string output = player.Run(PlayerRun.Boot, "show StartDialog/UIWindow/BtnStart");

            Assert.Contains("BtnStart: button", output);
        }
    }
}
