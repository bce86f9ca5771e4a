namespace Game.Tests
{
    public class TrafficTests
    {
        [Fact]
        public void LevelOnesTrafficCarDrivesToTheBarrierStopsShortOfItAndCostsALifeWhenThePlayerMeetsIt()
        {
            using PlayerRun player = new PlayerRun();
            Career.PrepareDriver(player, 10);
            string[] watch = { "pos AICar/Car_1(Clone)", "wait 2.3", "pos AICar/Car_1(Clone)", "wait 0.5", "pos AICar/Car_1(Clone)" };
            string output = Career.DriveLevelOne(player, watch.Then(Career.Park(5.5)).Then("wait 1", "show LevelInfo/Durable"));

            // It drives from its point across the way past the bay and brakes where its probe meets the
            // barrier, its front 1 m short of it. The player, driving on past the bay into its lane,
            // meets it: one of the car's three lives is gone.
            Assert.Equal(new[] {
                "AICar/Car_1(Clone): pos -6.00 0.00 14.00 rot 0.0 90.0 0.0", "AICar/Car_1(Clone): pos 2.37 0.00 14.00 rot 0.0 90.0 0.0",
                "AICar/Car_1(Clone): pos 2.37 0.00 14.00 rot 0.0 90.0 0.0", "Durable/TxtValue: \"2\"" },
                output.TrimEnd().Split('\n').Select(line => line.TrimEnd()));
        }
    }
}
