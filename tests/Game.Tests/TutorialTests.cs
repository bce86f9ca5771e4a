namespace Game.Tests
{
    public class TutorialTests
    {
        /// <summary>
        /// A fresh install: the tutorial's own start panel over the title, tapped, then the yard
        /// with its controls legend closed; the explanation of the lever shows for 3 s.
        /// </summary>
        private static readonly string[] ToYard =
        {
            PlayerRun.Boot, "show GuideStart", "click GuideStart/BtnStart", "wait 10",
            "show GuideStart", "show GuideControlWindowDialog/TxtGearD", "show GameDialog/ButtonPart",
            "click GuideControlWindowDialog/Btn", "wait 2", "show ExplainDialog/Txt1", "wait 3",
        };

        private static string[] Lines(string output)
        {
            return output.TrimEnd().Split('\n').Select(line => line.TrimEnd()).ToArray();
        }

        [Fact]
        public void TutorialShowsItsStepsInTurnAndGrantsTheLicence()
        {
            using PlayerRun player = new PlayerRun();
            string output = player.Run(ToYard.Then(
                "show GuideGear/ArrowGearD", "click GuideGear/ArrowGearD/Btn", "show GuideGear",
                "down " + Career.Gas, "wait 1.5", "up " + Career.Gas, "wait 1", "show GuideGear/ArrowBrake", "show GuideGear/ArrowGearD",
                "down " + Career.Brake, "wait 1", "up " + Career.Brake, "show GuideGear/ArrowBrake", "show GuideGear/ArrowGearP",
                "click GuideGear/ArrowGearP/Btn", "wait 4", "show GuideGear", "show ObtainLicense/Txt1"));
            string[] prefs = File.ReadAllLines(Path.Combine(player.DataFolder, "PlayerPrefs.txt"));

            // The pause button is hidden in the tutorial; each arrow shows only at its step.
            Assert.Equal(new[] {
                "GuideStart/BtnStart: button",
                "error: no active object GuideStart", "TxtGearD: \"D Drive\"", "ButtonPart/BtnCamera: button",
                "Txt1: \"Slide the gear lever to shift: D to drive, R to reverse, P to park\"",
                "ArrowGearD/Btn: button", "ArrowGearD/Txt1: \"Tap to continue\"", "error: no active object GuideGear",
                "ArrowBrake/Txt1: \"Tap to continue\"", "error: no active object GuideGear/ArrowGearD",
                "error: no active object GuideGear/ArrowBrake", "ArrowGearP/Btn: button", "ArrowGearP/Txt1: \"Tap to continue\"",
                "error: no active object GuideGear", "Txt1: \"You have finished driving school.\"" }, Lines(output));
            // The licence pays 1500 coins and 20 tickets and moves the saved step on.
            Assert.Contains("GuideStep\t1", prefs);
            Assert.Contains("Money\t1500", prefs);
            Assert.Contains("Ticket\t20", prefs);
        }

        [Fact]
        public void AfterTheLicenceArrowsLeadThroughTheLevelListToBuyingAndDriving()
        {
            using PlayerRun player = new PlayerRun();
            File.WriteAllText(Path.Combine(player.DataFolder, "PlayerPrefs.txt"), "GuideStep\t1\nMoney\t1500\n");
            string output = player.Run(PlayerRun.Boot, "show GuideStart", "click StartDialog/UIWindow/BtnStart", "wait 2",
                "show GuideLevel", "click GuideLevel/GuideArrow/Btn", "wait 8", "show GuideLevel", "show GuideGarage",
                "click GuideGarage/GuideArrow/Btn", "wait 3", "pos BtnBuy/Guide", "pos BtnPlay/Guide",
                "click GarageDialog/BottomPart/ObtainCarPart/BtnBuy", "wait 1", "click GetCarDialog/BtnSure", "wait 2", "pos BtnPlay/Guide",
                "click ObtainCarPart/BtnPlay", "wait 5", "show GuideControlWindowDialog");

            // The saved step skips the start panel; the menu points at the career, the level list
            // at the garage, the garage at Buy and then at Drive, which ends the tutorial.
            Assert.Equal(new[] {
                "error: no active object GuideStart",
                "GuideLevel/GuideArrow/Btn: button", "error: no active object GuideLevel", "GuideGarage/GuideArrow/Btn: button",
                "BtnBuy/Guide:", "error: no active object BtnPlay/Guide", "BtnPlay/Guide:",
                "error: no active object GuideControlWindowDialog" }, Lines(output).Select(line => line.Split(" pos ")[0]));
            Assert.Contains("GuideStep\t4", File.ReadAllLines(Path.Combine(player.DataFolder, "PlayerPrefs.txt")));
        }

        [Fact]
        public void CrashingInTheTutorialOnlyPutsTheCarBack()
        {
            using PlayerRun player = new PlayerRun();
            // The yard has a wall past the bay; every crash waits for the D arrow again.
            string output = player.Run(ToYard.Then(
                "click GuideGear/ArrowGearD/Btn", "down " + Career.Gas, "wait 7",
                "click GuideGear/ArrowGearD/Btn", "wait 7", "click GuideGear/ArrowGearD/Btn", "wait 7",
                "show FailureWindowDialog", "show GuideGear/ArrowGearD", "pos Car(Clone)"));

            // Three crashes, as many as the car's lives, and no failure: no life is spent.
            Assert.EndsWith("error: no active object FailureWindowDialog\nArrowGearD/Btn: button\nArrowGearD/Txt1: \"Tap to continue\"\nCar(Clone): pos 0.00 0.00 0.00 rot 0.0 0.0 0.0", output.TrimEnd());
            Assert.DoesNotContain("error: no active object GuideGear/ArrowGearD/Btn", output);
        }
    }
}
