/*
 * Daily tasks are read from the mission window on a fresh save and must stay the same across
 * boots. Winning level one with one task close to done makes that task claimable. The test then
 * checks a single claim, the energy it adds, and the saved reward flag.
 */
namespace Game.Tests
{
    public class TaskTests
    {
        /// <summary>
        /// Running the same list twice on one player boots the same save twice.
        /// </summary>
        private static readonly string[] ShowTasks = { PlayerRun.Boot, "click StartDialog/UIWindow/BtnStart", "wait 2", "click MainDialog/TopPart/BtnMission", "wait 1", "show MissionWindowDialog/UIWindow/MissionList" };

        [Fact]
        public void NewSaveHasThreeTasksWithNoProgressAndTheyAreKept()
        {
            using PlayerRun player = new PlayerRun();
            string first = player.Run(ShowTasks);
            string second = player.Run(ShowTasks);
            string[] firstLines = first.Split('\n');

            // Each value is the text between the line's first pair of quotes.
            Assert.Equal(new[] { "Task 1", "Task 2", "Task 3" }, firstLines.Where(line => line.Contains("/TxtName:")).Select(line => line.Split('"')[1]));
            // The labels are sorted as text, so listing order does not matter: "0/200" < "0/3" <
            // "0/5".
            Assert.Equal(new[] { "0/200", "0/3", "0/5" }, firstLines.Where(line => line.Contains("BtnProgress/Txt1:")).Select(line => line.Split('"')[1]).OrderBy(text => text));
            // A claim needs progress, which only levels give.
            Assert.DoesNotContain("BtnComplete", first);
            // Identical output on the second boot means the tasks were kept, not drawn again.
            Assert.Equal(first, second);
        }

        [Fact]
        public void WinningALevelCompletesAClearTaskWhoseRewardIsClaimedOnce()
        {
            using PlayerRun player = new PlayerRun();
            Career.PrepareDriver(player, 10);
            // The task set is replaced with three fresh tasks, so only task 2's count matters.
            SaveFile.Change(player.DataFolder, data =>
            {
                data.DailyTasks.Clear();
                foreach (int id in new[] { 1, 2, 3 })
                {
                    data.DailyTasks.Add(id, new DataVersion10.DailyTaskData());
                }
                // Two completions already, so the one win reaches the 3 the task needs.
                data.DailyTasks[2].TaskCompleteTimes = 2;
            });
            string output = Career.DriveLevelOne(player, "key V", "wait 6", "click SuccessWindowDialog/TopPart/BtnBack", "wait 8",
                "click GarageDialog/TopPart/BtnMission", "wait 1", "show MissionWindowDialog/UIWindow/MissionList",
                "click MissionItem/BtnComplete", "click MissionWindowDialog/UIWindow/BtnClose", "wait 2",
                "click GarageDialog/TopPart/BtnMission", "wait 1", "show MissionWindowDialog/UIWindow/MissionList", "show GarageDialog/TopPart/InfoEnergy");
            // Two mission-window shows give 3 parts: shows[1] is the list before the claim, and
            // shows[2] is the list after it plus the energy bar.
            string[] shows = output.Split("MissionList/MissionItem/TxtName: \"Task 1\"");

            // Task 2 is "Clear 3 levels", rewarded with 5 energy; the level cost 2 of the 10.
            Assert.Equal(3, shows.Length);
            Assert.Contains("MissionItem/BtnComplete: button", shows[1]);
            Assert.DoesNotContain("BtnComplete", shows[2]);
            // 10 - 2 + 5 = 13, shown above the cap of 10.
            Assert.Contains("InfoEnergy/TimeAndValue/TxtValue: \"13/10\"", shows[2]);
            Assert.True(SaveFile.Read(player.DataFolder).DailyTasks[2].IsGetReward);
        }
    }
}
