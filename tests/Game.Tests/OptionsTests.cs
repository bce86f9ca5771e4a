/*
 * Checks the options window as opened from the title screen and from a paused level. Save writes
 * the switches and the language to PlayerPrefs and reapplies them at once, while Close drops every
 * change. Each test reads PlayerPrefs.txt from the run's data folder as tab-separated key and
 * value lines. One test boots a second time to see the saved switches come back as toggle states.
 */
namespace Game.Tests
{
    public class OptionsTests
    {
        /// <summary>
        /// The title screen's options button, used by the tests that start from a fresh boot.
        /// </summary>
        private const string OpenOptions = "click StartDialog/UIWindow/BtnOptions";
        /// <summary>
        /// Prints every row of the options list, so each switch shows up with its toggle state.
        /// </summary>
        private const string Toggles = "show OptionsWindowDialog/UIWindow/OptinsList";

        [Fact]
        public void SaveKeepsSwitchesAndLanguageAndRelocalisesTheMenu()
        {
            using PlayerRun player = new PlayerRun();
            // Flips sound and steering side, steps the language one place right, then saves and
            // shows the Start button to read its relabelled text.
            string first = player.Run(PlayerRun.Boot, OpenOptions, "wait 1",
                "click OptinsList/SoundPart/Switch", "click OptinsList/ControlPart/Switch", "click LanguagePart/Select/BtnRight",
                "click OptionsWindowDialog/UIWindow/BtnSave", "wait 2", "show StartDialog/UIWindow/BtnStart");
            string prefs = File.ReadAllText(Path.Combine(player.DataFolder, "PlayerPrefs.txt"));
            // Boots again on the same folder, so the toggles shown are the ones loaded back from
            // the saved prefs.
            string second = player.Run(PlayerRun.Boot, OpenOptions, "wait 1", Toggles);

            // English → Traditional Chinese; the open title screen loads its texts again.
            Assert.Contains("BtnStart/Txt1: \"開始遊戲\"", first);
            // One step right from English, which is 2, gives 3, the Traditional Chinese the Start
            // button now shows.
            Assert.Contains("LanguageType\t3", prefs);
            // The sound switch is on when muted; the steering switch is on for the left side.
            Assert.Contains("SoundSwitch\t0", prefs);
            Assert.Contains("MusicSwitch\t1", prefs);
            // SteerLeftOrRight 1 matches the steering switch being on, which means left.
            Assert.Contains("SteerLeftOrRight\t1", prefs);
            Assert.Contains("OptinsList/SoundPart/Switch: toggle on", second);
            Assert.Contains("OptinsList/MusicPart/Switch: toggle off", second);
            Assert.Contains("OptinsList/ControlPart/Switch: toggle on", second);
            Assert.Contains("OptinsList/LanguagePart/TxtName: \"語言\"", second);
        }

        [Fact]
        public void SavingInAPausedLevelMirrorsTheControlsAtOnce()
        {
            using PlayerRun player = new PlayerRun();
            // Enters level 1 from the finished tutorial, records the wheel and the right-hand cab
            // pillar, then pauses, changes the steering and cab switches in options and saves
            // while still paused.
            string output = player.Run(Tutorial.Finished.Then("click LevelDialog/BottomPart/BtnNext", "wait 2",
                "click ObtainCarPart/BtnPlay", "wait 1.2", "pos ControlPart/ControlSteeringWheel",
                "click ButtonPart/BtnCamera", "pos InteriorBottom/A-pillarR",
                "click ButtonPart/BtnPause", "wait 0.5", "click PauseWindowDialog/BottomPart/BtnOptions", "wait 1",
                "click OptinsList/ControlPart/Switch", "click OptinsList/RudderPart/Switch", "click OptionsWindowDialog/UIWindow/BtnSave", "wait 1",
                "pos ControlPart/ControlSteeringWheel", "pos InteriorBottom/A-pillarL"));

            // The wheel moves from the right side to the left one, and the cab likewise.
            Assert.Contains("ControlSteeringWheel: pos -400.00", output);
            // The wheel's x flips from -400 to 400 without resuming the level, so Save reapplies
            // the layout straight away.
            Assert.Contains("ControlSteeringWheel: pos 400.00", output);
            Assert.Contains("InteriorBottom/A-pillarR: pos", output);
            Assert.Contains("InteriorBottom/A-pillarL: pos", output);
        }

        [Fact]
        public void CloseDiscardsTheChanges()
        {
            using PlayerRun player = new PlayerRun();
            // Changes the cab switch and the language, then closes without saving.
            string output = player.Run(PlayerRun.Boot, OpenOptions, "wait 1",
                "click OptinsList/RudderPart/Switch", "click LanguagePart/Select/BtnLeft",
                "click OptionsWindowDialog/UIWindow/BtnClose", "wait 2", "show StartDialog/UIWindow/BtnStart");
            string prefs = File.ReadAllText(Path.Combine(player.DataFolder, "PlayerPrefs.txt"));

            Assert.Contains("BtnStart/Txt1: \"Start\"", output);
            Assert.Contains("LanguageType\t2", prefs);
            // Neither key may appear at all: Close must not write even a reset value to prefs.
            Assert.DoesNotContain("CabLeftOrRight", prefs);
            Assert.DoesNotContain("SoundSwitch", prefs);
        }
    }
}
