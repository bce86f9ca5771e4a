/*
 * Checks what passing a chapter's last level does: the gift car, the opening of the next chapter,
 * and the career's final level, which opens nothing more. Each test builds its save with
 * Career.Prepare, so the career list selects the last unlocked level. It then drives in, parks,
 * walks through the windows that follow, and reads both the printed lines and the save file.
 */
namespace Game.Tests
{
    public class ChapterTests
    {
        [Fact]
        public void PassingTheChaptersLastLevelGrantsItsCarAndOpensTheNextChapter()
        {
            using PlayerRun player = new PlayerRun();
            // Levels 1001 to 1009 are passed and 1010 is unlocked, with 5 energy to enter.
            Career.Prepare(player, 5, 1009, "", 1010);
            // Two parks, with 3 s and then 3.5 s of gas, complete the level. Then come the
            // new-chapter tip, the gift window, the car window and the next level's garage.
            string output = player.Run(Career.ToLevel.Concat(Career.Park(3)).Concat(Career.Park(3.5)).Concat(new[]
            {
                "show TipsWindowDialog/UIWindow/Txt1", "click TipsWindowDialog/UIWindow/BtnSure", "wait 3", "show LevelGiftWindowDialog/TxtTips",
                "wait 6", "show GetCarDialog/TxtName", "click GetCarDialog/BtnSure", "wait 2",
                "click ObtainCarPart/BtnPlay", "wait 2.3", "show TipsLevel",
            }).ToArray());
            DataVersion10.SaveDataContent data = SaveFile.Read(player.DataFolder);

            Assert.Contains("Txt1: \"A new chapter is unlocked!\"", output);
            Assert.Contains("TxtTips: \"Jackal unlocked!\"", output);
            // Level 10 wins the Jackal, given on the garage of level 11.
            Assert.Contains("TxtName: \"Jackal\"", output);
            Assert.True(data.VehicleSaveDatas[CitySimulation.VehicleManager.Vehicles.Jackal].IsUnlock);
            Assert.Contains("TipsLevel/Txt1: \"Level 11\"", output);
            // The save itself opens level 2001, not just the screen.
            Assert.True(data.LevelDatas[2001].IsUnlock);
        }

        [Fact]
        public void TheLastLevelOpensNoNewChapter()
        {
            using PlayerRun player = new PlayerRun();
            Career.Prepare(player, 5, 1010, "", 1011);
            // The Jackal is owned already and taken out of DicVehicleUnlockByPassLevel, so the
            // only gift left to show is the Katz.
            SaveFile.Change(player.DataFolder, data =>
            {
                data.VehicleSaveDatas[CitySimulation.VehicleManager.Vehicles.Jackal].IsUnlock = true;
                data.DicVehicleUnlockByPassLevel.Remove(CitySimulation.VehicleManager.Vehicles.Jackal);
            });
            string output = player.Run(Career.ToLevel.Concat(Career.Park(3)).Concat(new[]
            {
                "wait 2", "show SuccessWindowDialog/MiddlePart/TxtBonus", "show TipsWindowDialog",
                "click SuccessWindowDialog/TopPart/BtnBack", "wait 1.5", "show LevelGiftWindowDialog/TxtTips", "wait 5", "show GetCarDialog/TxtName",
            }).ToArray());

            // Level 11, the first pass of chapter 2's last level, is the last of the career.
            Assert.Contains("TxtBonus: \"First clear reward\"", output);
            // No new-chapter tip follows the final level.
            Assert.Contains("error: no active object TipsWindowDialog", output);
            // Back shows the chapter's gift, now won, and the garage gives the Katz that level 11 wins.
            Assert.Contains("TxtTips: \"Katz unlocked!\"", output);
            Assert.Contains("TxtName: \"Katz\"", output);
        }
    }
}
