namespace Game.Tests
{
    public class HintTests
    {
        [Fact]
        public void PointerArrowsFollowTheGearsTheLevelNames()
        {
            using PlayerRun player = new PlayerRun();
            Career.PrepareDriver(player, 10);
            // Level 1 names D and P: D at the start, then in the bay the brake and P.
            string first = Career.DriveLevelOne(player, "show PointingGuideGear", "click " + Career.GearD, "show GuideWindowDialog",
                "down " + Career.Gas, "wait 2.2", "up " + Career.Gas, "wait 1", "pos PointingGuideGear/ArrowBrake",
                "down " + Career.Brake, "up " + Career.Brake, "show PointingGuideGear", "click " + Career.GearP, "wait 4",
                "show SuccessWindowDialog/TopPart/TxtTitle");
            // Level 2, now chosen on the list, names R and P.
            string second = Career.DriveLevelOne(player, "show BottomPart/UITitle/TxtName", "show PointingGuideGear");

            Assert.Equal(new[] {
                "PointingGuideGear/ArrowGearD/Btn: button", "error: no active object GuideWindowDialog", "PointingGuideGear/ArrowBrake:",
                "PointingGuideGear/ArrowGearP/Btn: button", "TxtTitle: \"Success\"" },
                first.TrimEnd().Split('\n').Select(line => line.Split(" pos ")[0].TrimEnd()));
            Assert.EndsWith("PointingGuideGear/ArrowGearR/Btn: button", second.TrimEnd());
        }

        [Fact]
        public void TwoBayLevelExplainsTheNextTargetAfterTheFirstBay()
        {
            using PlayerRun player = new PlayerRun();
            Career.PrepareDriver(player, 10);
            SaveFile.Change(player.DataFolder, data => data.LevelDatas[1009].IsUnlock = true);
            string[] park = Career.IntoTheBay.Then("click " + Career.GearP);
            string output = Career.DriveLevelOne(player, new[] { "show ExplainDialog" }.Then(park).Then("wait 2", "show ExplainDialog", "show SuccessWindowDialog",
                "wait 3.5", "show ExplainDialog/Txt1", "wait 1", "show ExplainDialog").Then(park).Then("wait 4", "show SuccessWindowDialog/TopPart/TxtTitle"));

            // Level 9 has two bays end to end: the first one parked, a hint names the next for 4 s
            // (and its closing clip) while the level goes on.
            Assert.Equal(new[] {
                "error: no active object ExplainDialog",
                "ExplainDialog/Txt1: \"This level has several targets: park in each one in turn\"", "error: no active object SuccessWindowDialog",
                "Txt1: \"This level has several targets: park in each one in turn\"", "error: no active object ExplainDialog",
                "TxtTitle: \"Success\"" }, output.TrimEnd().Split('\n').Select(line => line.TrimEnd()));
        }
    }
}
