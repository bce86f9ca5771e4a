namespace Game.Tests
{
    public class TrafficTests
    {
        [Fact]
        public void LevelOnesTrafficCarWaitsAtItsPointAndGoesWithTheLevel()
        {
            using PlayerRun player = new PlayerRun();
            Career.PrepareDriver(player, 10);
            string output = Career.DriveLevelOne(player, new[] { "pos AICar/Car_1(Clone)", "wait 3", "pos AICar/Car_1(Clone)" }
                .Then(Career.Quit).Then("pos AICar/Car_1(Clone)"));

            // Its drive starts 2 s into the level, but wheel torque moves no body here: it stays at its
            // spawn point, its probes running every frame without fault, until the level is left.
            Assert.Equal(new[] {
                "AICar/Car_1(Clone): pos 0.00 0.00 14.00 rot 0.0 0.0 0.0", "AICar/Car_1(Clone): pos 0.00 0.00 14.00 rot 0.0 0.0 0.0",
                "error: no active object AICar/Car_1(Clone)" }, output.TrimEnd().Split('\n').Select(line => line.TrimEnd()));
            Assert.DoesNotContain("Exception", player.Errors);
        }
    }
}
