/*
 * Checks that the save file and PlayerPrefs carry over between runs and that a new day resets
 * login and daily-task data. It also checks that an older save is migrated and that an unknown
 * version stamp is read as the current format. SaveFile below reads and writes SAVE.dat with the
 * game's own encryption and serialization, so tests can inspect or edit it between boots.
 * PlayerPrefs.txt holds the SaveDataVersion stamp that the player compares with the save.
 */
namespace Game.Tests
{
    public class SaveTests
    {
        [Fact]
        public void SaveWrittenByOneRunIsReadBackByTheNext()
        {
            using PlayerRun player = new PlayerRun();
            // A bare boot is enough to create the save file and stamp its version.
            player.Run(PlayerRun.Boot);
            DataVersion10.SaveDataContent first = SaveFile.Read(player.DataFolder);

            player.Run(PlayerRun.Boot);
            DataVersion10.SaveDataContent second = SaveFile.Read(player.DataFolder);

            Assert.Contains("SaveDataVersion\t10", File.ReadAllLines(Path.Combine(player.DataFolder, "PlayerPrefs.txt")));
            Assert.True(first.LevelDatas[1001].IsUnlock);
            // An unchanged FirstLoginTime shows the second boot loaded the existing save instead
            // of making a new one.
            Assert.Equal(first.FirstLoginTime, second.FirstLoginTime);
            Assert.True(second.LevelDatas[1001].IsUnlock);
        }

        [Fact]
        public void NewDayRefreshesLoginInfoAndDailyTasks()
        {
            using PlayerRun player = new PlayerRun();
            player.Run(PlayerRun.Boot);
            // Moves both login dates back to yesterday and marks every daily task as done and
            // rewarded, so the next boot sees a day change.
            SaveFile.Change(player.DataFolder, data =>
            {
                data.LoginTime = DateTime.Today.AddDays(-1);
                data.LoginRecord.RecordDate = DateTime.Today.AddDays(-1);
                foreach (DataVersion10.DailyTaskData task in data.DailyTasks.Values)
                {
                    task.TaskCompleteTimes = 1;
                    task.IsGetReward = true;
                }
            });

            player.Run(PlayerRun.Boot);
            DataVersion10.SaveDataContent data = SaveFile.Read(player.DataFolder);

            Assert.Equal(DateTime.Today, data.LoginTime);
            Assert.True(data.LoginRecord.YesterdayHadLogin);
            // A new day still leaves three daily tasks, each reset below.
            Assert.Equal(3, data.DailyTasks.Count);
            Assert.All(data.DailyTasks.Values, task => Assert.False(task.TaskCompleteTimes > 0 || task.IsGetReward));
            Assert.Contains("IsFirstInToday\t1", File.ReadAllLines(Path.Combine(player.DataFolder, "PlayerPrefs.txt")));
        }

        [Fact]
        public void SaveOfAnOlderVersionIsMigrated()
        {
            using PlayerRun player = new PlayerRun();
            // A fixed first-login time that the migration must carry over unchanged.
            DateTime firstLogin = new DateTime(2020, 5, 1, 8, 0, 0);
            // Writes a version-0 save with only its login fields set; the prefs stamp 0 below
            // makes the player migrate it.
            SaveFile.Write(player.DataFolder, new DataVersion0.SaveDataContent
            {
                FirstLoginTime = firstLogin,
                LoginTime = DateTime.Today,
                LoginRecord = new DataVersion0.LoginRecord(),
            });
            // IsFirstIn 0 keeps the boot from running the first-launch path over the old save.
            File.WriteAllText(Path.Combine(player.DataFolder, "PlayerPrefs.txt"), "SaveDataVersion\t0\nIsFirstIn\t0\n");

            string output = player.Run(PlayerRun.Boot, "show StartDialog/UIWindow/BtnStart");
            DataVersion10.SaveDataContent data = SaveFile.Read(player.DataFolder);

            // After migration the stamp reads 10, and the save holds both the career level 1001
            // and the off-road level 2001.
            Assert.Contains("SaveDataVersion\t10", File.ReadAllLines(Path.Combine(player.DataFolder, "PlayerPrefs.txt")));
            Assert.Equal(firstLogin, data.FirstLoginTime);
            Assert.True(data.LevelDatas.ContainsKey(1001) && data.LevelDatas.ContainsKey(2001));
            Assert.Contains("BtnStart: button", output);
        }

        [Fact]
        public void SaveStampedWithAnUnknownVersionIsReadAsTheCurrentOne()
        {
            using PlayerRun player = new PlayerRun();
            player.Run(PlayerRun.Boot);
            DateTime firstLogin = SaveFile.Read(player.DataFolder).FirstLoginTime;
            string prefs = Path.Combine(player.DataFolder, "PlayerPrefs.txt");
            // Restamps the prefs as version 11, which this player doesn't know, while the save
            // itself stays in the version-10 format.
            File.WriteAllText(prefs, File.ReadAllText(prefs).Replace("SaveDataVersion\t10", "SaveDataVersion\t11"));

            string output = player.Run(PlayerRun.Boot, "show StartDialog/UIWindow/BtnStart");

            Assert.Contains("BtnStart: button", output);
            // The player rewrites the stamp as 10 and keeps the save's data, as the unchanged
            // first login shows.
            Assert.Contains("SaveDataVersion\t10", File.ReadAllLines(prefs));
            Assert.Equal(firstLogin, SaveFile.Read(player.DataFolder).FirstLoginTime);
        }
    }

    /// <summary>
    /// Reads and changes a run's save file with the game's own file tools, to see what a run saved
    /// or to move its dates back between runs.
    /// </summary>
    internal static class SaveFile
    {
        /// <summary>
        /// A static constructor runs before the class's first use, so the switch below is set ahead
        /// of any Read, Write or Change.
        /// </summary>
        static SaveFile()
        {
            // Re-enables BinaryFormatter serialization for this test process, which modern .NET
            // turns off by default.
            AppContext.SetSwitch("System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization", true);
        }

        public static DataVersion10.SaveDataContent Read(string folder)
        {
            // Decrypts with the player's own key and IV, then deserializes; the cast assumes a
            // current-format save.
            byte[] bytes = AesEncryptTools.AesDecrypt(File.ReadAllBytes(PathOf(folder)), SaveDataManager.AES_KEY, SaveDataManager.AES_IV);
            return (DataVersion10.SaveDataContent)DatFileTools.Bytes2Object(bytes);
        }

        public static void Write(string folder, object data)
        {
            byte[] bytes = AesEncryptTools.AesEncrypt(DatFileTools.Object2Bytes(data), SaveDataManager.AES_KEY, SaveDataManager.AES_IV);
            File.WriteAllBytes(PathOf(folder), bytes);
        }

        /// <summary>
        /// Reads, lets the caller edit the object in place, then writes it back over SAVE.dat; the
        /// player must not be running meanwhile.
        /// </summary>
        public static void Change(string folder, Action<DataVersion10.SaveDataContent> change)
        {
            DataVersion10.SaveDataContent data = Read(folder);
            change(data);
            Write(folder, data);
        }

        private static string PathOf(string folder)
        {
            return Path.Combine(folder, "SAVE.dat");
        }
    }
}
