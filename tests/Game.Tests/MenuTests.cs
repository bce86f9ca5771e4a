/*
 * Drives the built player through the title, main, loading, garage and level-list screens, then
 * checks the texts it prints and the prefs it saves. Each test starts a fresh PlayerRun with its
 * own data folder and feeds it a script of commands. It then searches the output, where "show"
 * prints element paths with their texts and a dialog that isn't open prints "error: no active
 * object". Tests that boot twice reuse the same folder, so the second run starts from what the
 * first one wrote.
 */
namespace Game.Tests
{
    public class MenuTests
    {
        [Fact]
        public void FirstLaunchGrantsEnergyAndPicksLanguageOnce()
        {
            using PlayerRun player = new PlayerRun();
            // PlayerRun.Boot waits for the title screen; Start then leads to the main dialog,
            // whose energy readout shows 30 of a 10 cap on a first launch.
            string first = player.Run(PlayerRun.Boot, "click StartDialog/UIWindow/BtnStart", "wait 2", "show MainDialog/TopPart/InfoEnergy");
            string prefs = File.ReadAllText(Path.Combine(player.DataFolder, "PlayerPrefs.txt"));
            // This second boot reads the prefs the first run left, so a repeated first-launch
            // grant would show a value other than 30/10 here.
            string second = player.Run(PlayerRun.Boot, "click StartDialog/UIWindow/BtnStart", "wait 2", "show MainDialog/TopPart/InfoEnergy");

            Assert.Contains("InfoEnergy/TimeAndValue/TxtValue: \"30/10\"", first);
            // IsFirstIn written as 0 is what marks the first launch as done for later boots.
            Assert.Contains("IsFirstIn\t0", prefs);
            // The device gives no country, so English is chosen and kept.
            Assert.Contains("LanguageType\t2", prefs);
            Assert.Contains("InfoEnergy/TimeAndValue/TxtValue: \"30/10\"", second);
        }

        [Fact]
        public void ModeSelectLockGarageAndBack()
        {
            using PlayerRun player = new PlayerRun();
            // One script taps the locked off-road mode, opens the garage, then backs out through
            // the main dialog to the title screen.
            string output = player.Run(PlayerRun.Boot, "click StartDialog/UIWindow/BtnStart", "wait 2",
                "show MainDialog/MiddlePart/ModeList/BtnOff-RoadLevel",
                "click MainDialog/MiddlePart/ModeList/BtnOff-RoadLevel/BtnLock", "wait 2", "show LoadingDialog",
                "click MainDialog/MiddlePart/ModeList/BtnGarage", "wait 2", "show GarageDialog/BottomPart/UITitle",
                "click GarageDialog/TopPart/BtnBack", "wait 2",
                "click MainDialog/TopPart/BtnBack", "wait 2", "show StartDialog/UIWindow/BtnStart");

            Assert.Contains("BtnOff-RoadLevel/BtnLock/Txt1: \"Locked\"", output);
            // The locked mode stays on the menu: no loading screen follows the tap.
            Assert.Contains("error: no active object LoadingDialog", output);
            // The garage opens on the Free Life car, so its name stands in for "the garage
            // opened".
            Assert.Contains("UITitle/TxtName: \"Free Life\"", output);
            Assert.Contains("BtnStart/Txt1: \"Start\"", output);
        }

        [Fact]
        public void CareerLoadsTheCityThroughTheLoadingScreen()
        {
            using PlayerRun player = new PlayerRun();
            // The career tap starts the city load; the loop below polls its status text every 0.1
            // s for about 4 s, so each short-lived status gets printed at least once.
            List<string> commands = new List<string> { PlayerRun.Boot, "click StartDialog/UIWindow/BtnStart", "wait 2", "click MainDialog/MiddlePart/ModeList/BtnMainLevel" };
            for (int i = 0; i < 40; i++)
            {
                commands.Add("wait 0.1");
                commands.Add("show LoadingDialog/TxtLoading");
            }
            commands.Add("wait 4");
            commands.Add("show GuideControlWindowDialog");
            string output = player.Run(commands.ToArray());

            // Distinct drops the repeated polls but keeps first-seen order, so the Equal below
            // checks both the set of statuses and the order they appeared in.
            string[] statuses = output.Split('\n').Where(l => l.StartsWith("TxtLoading: ")).Distinct().ToArray();
            Assert.Equal(new[] { "TxtLoading: \"Loading the scene\"", "TxtLoading: \"Loading the roads\"", "TxtLoading: \"Loading the buildings\"", "TxtLoading: \"Almost done\"" }, statuses);
            // Then the tutorial level starts with its controls legend.
            Assert.Contains("GuideControlWindowDialog/Btn: button", output);
        }

        [Fact]
        public void CareerOnceLoadedOpensTheLevelListAtOnce()
        {
            using PlayerRun player = new PlayerRun();
            // Tutorial.Finished leaves the player on the level list with the city already loaded,
            // so choosing career again should skip the loading screen; the 1.2 s wait is shorter
            // than a real load would take.
            string output = player.Run(Tutorial.Finished.Then("click LevelDialog/TopPart/BtnBack", "wait 2",
                "click MainDialog/MiddlePart/ModeList/BtnMainLevel", "wait 1.2", "show LoadingDialog", "show LevelDialog/BottomPart/UITitle"));

            Assert.Contains("error: no active object LoadingDialog", output);
            Assert.Contains("UITitle/TxtName: \"Level 1\"", output);
        }

        [Fact]
        public void LevelListShowsChaptersTilesAndGoesToTheGarage()
        {
            using PlayerRun player = new PlayerRun();
            // Taps a locked tile, turns to chapter 2 and tries Next there, then turns back to
            // chapter 1 and uses Next to reach the garage.
            string output = player.Run(Tutorial.Finished.Then(
                "show LevelDialog/MiddlePart/LevelList", "show LevelDialog/BottomPart",
                "click LevelItem/UIWindow/Lock/BtnLock", "wait 1", "show LevelDialog/BottomPart/UITitle",
                "click Chapter/BtnRightTurn", "wait 2", "show LevelDialog/MiddlePart/Chapter",
                "click LevelDialog/BottomPart/BtnNext", "wait 2", "show LevelDialog/MiddlePart/Chapter/TxtName",
                "click Chapter/BtnLeftTurn", "wait 2",
                "click LevelDialog/BottomPart/BtnNext", "wait 2", "show GarageDialog/BottomPart/ObtainCarPart"));

            // Chapter 1: level 1 (unlocked on first launch) first, then nine locked tiles.
            Assert.Contains("LevelList/ScrollRect/Rect/LevelItem/UIWindow/Unlock/TxtLevel: \"1\"\nLevelList/ScrollRect/Rect/LevelItem/UIWindow/Unlock/TxtTime: \"--:--.--\"", output);
            // Splitting on the locked-tile line yields one more piece than there are matches, so
            // Length - 1 counts the nine locked tiles.
            Assert.Equal(9, output.Split("LevelItem/UIWindow/Lock/BtnLock: button").Length - 1);
            // Level 1 is selected and described from its table row.
            Assert.Contains("BottomPart/UITitle/TxtName: \"Level 1\"", output);
            Assert.Contains("RulelimitTime/TxtRulelimitTime/TxtValue: \"01:30\"", output);
            Assert.Contains("InfoBonus/TxtInfoBonus: \"First clear reward\"", output);
            Assert.Contains("InfoBonus/TxtInfoBonus/ImgIcon/TxtValue: \"200\"", output);
            // A locked tile only shakes: the selection stays.
            Assert.Contains("\nUITitle/TxtName: \"Level 1\"", output);
            // The last chapter has no right arrow and nothing selected: Next stays on the list.
            Assert.Contains("Chapter/TxtName: \"Chapter 2\"\nChapter/TxtState: \"Progress 0/1\"", output);
            // The right arrow must be absent from the whole output, so the only chapter it could
            // have shown on is chapter 2.
            Assert.DoesNotContain("Chapter/BtnRightTurn", output);
            // A bare "TxtName" line comes from showing the chapter name itself after Next, proving
            // that Next left the list on chapter 2.
            Assert.Contains("\nTxtName: \"Chapter 2\"", output);
            // Back on chapter 1, level 1 is selected again and Next opens its garage.
            Assert.Contains("ObtainCarPart/BtnPlay/Txt1: \"Drive\"", output);
        }
    }
}
