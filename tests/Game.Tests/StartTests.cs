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
    }
}
