namespace Game.Tests
{
    public class ParkTests
    {
        /// <summary>
        /// A fresh install: the tutorial, the first car bought and the garage's Drive into level 1.
        /// </summary>
        private static readonly string[] ToFirstLevel = Tutorial.ToOwnCar.Then("click GarageDialog/BottomPart/ObtainCarPart/BtnPlay", "wait 8");

        [Fact]
        public void ParkingInTheBayPassesTheLevelAndUnlocksTheNext()
        {
            using PlayerRun player = new PlayerRun();
            string played = player.Run(ToFirstLevel.Concat(new[] {
                "click " + Career.GearD, "down " + Career.Gas, "wait 3", "up " + Career.Gas, "down " + Career.Brake, "up " + Career.Brake,
                "click " + Career.GearP, "wait 4", "show SuccessWindowDialog/MiddlePart" }).ToArray());
            string saved = player.Run(PlayerRun.Boot, "click StartDialog/UIWindow/BtnStart", "wait 2",
                "click MainDialog/MiddlePart/ModeList/BtnMainLevel", "wait 5", "show LevelDialog",
                "click LevelItem/UIWindow/Unlock/BtnSelect#1", "wait 1", "click LevelItem/UIWindow/Unlock/BtnSelect#2", "wait 1", "show BottomPart/UITitle");

            Assert.Contains("MiddlePart/TxtBonus: \"First clear reward\"", played);
            Assert.Contains("MiddlePart/TxtBonusValue: \"200\"", played);
            // 1500 from the licence, less 1000 for the car, plus the reward.
            Assert.Contains("LevelDialog/TopPart/InfoMoney/TxtValue: \"700\"", saved);
            Assert.Contains("LevelDialog/MiddlePart/Chapter/TxtState: \"Progress 1/10\"", saved);
            Assert.Contains("LevelDialog/BottomPart/UITitle/TxtName: \"Level 2\"", saved);
            // Level 2's tile has turned to its unlocked face, which a tap selects; chapter 1 shows no lock panel.
            Assert.Contains("LevelItem/UIWindow/Unlock/TxtLevel: \"2\"", saved);
            Assert.EndsWith("UITitle/TxtName: \"Level 2\"", saved.TrimEnd());
            Assert.Equal(8, saved.Split("LevelItem/UIWindow/Lock/BtnLock: button").Length - 1);
            Assert.DoesNotContain("ChapterLock", saved);
        }

        [Fact]
        public void DrivingBackIntoAFinishedBayCompletesNotTheNext()
        {
            using PlayerRun player = new PlayerRun();
            Career.Prepare(player, 4, 1008, "", 1009);
            // Level 9's first bay, parked in near its back edge, then left and entered again
            // before it hides.
            string output = player.Run(Career.ToLevel.Then(
                "click " + Career.GearD, "down " + Career.Gas, "wait 2.7", "up " + Career.Gas, "down " + Career.Brake, "up " + Career.Brake, "pos Car(Clone)", "click " + Career.GearP, "pos Car(Clone)",
                "click " + Career.GearR, "down " + Career.Gas, "wait 0.7", "up " + Career.Gas, "pos Car(Clone)", "click " + Career.GearD, "down " + Career.Gas, "wait 0.5", "up " + Career.Gas, "pos Car(Clone)",
                "down " + Career.Brake, "up " + Career.Brake, "click " + Career.GearP, "wait 4", "show SuccessWindowDialog", "pos TaskParking(Clone)/TaskParkingCurrent"));

            // Parked with the back wheels just inside, backed out at 4.15 and in again: the second bay is
            // still the target, and the level goes on.
            Assert.Equal(new[] { 4.32f, 4.37f, 4.15f, 4.21f }, Career.Z(output, "Car(Clone)"));
            Assert.Contains("error: no active object SuccessWindowDialog", output);
            Assert.Contains("TaskParkingCurrent: pos 0.00 0.00 11.50", output);
        }

        [Fact]
        public void CrashingRespawnsTheCarAndRunningOutOfTimeFailsTheLevel()
        {
            using PlayerRun player = new PlayerRun();
            string output = player.Run(ToFirstLevel.Concat(new[] {
                "click " + Career.GearD, "down " + Career.Gas, "wait 7", "up " + Career.Gas,
                "show GameDialog/InteriorPart/LevelInfo/Durable", "pos Car(Clone)", "show FailureWindowDialog",
                "wait 90", "show FailureWindowDialog/MiddlePart" }).ToArray());

            // Running into the parked AI car costs a life and puts the car back at the start.
            Assert.Contains("Durable/TxtValue: \"2\"", output);
            Assert.Contains("Car(Clone): pos 0.00 0.00 0.00", output);
            Assert.Contains("error: no active object FailureWindowDialog\n", output.Replace("\r", ""));
            Assert.Contains("MiddlePart/TxtTime: \"Time's up\"", output);
        }
    }
}
