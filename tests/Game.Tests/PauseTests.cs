/*
 * Pauses level 1 with the gas held and compares the clock text and the car's z before, during and
 * after the pause. DriveLevelOne returns only this script's output, and the assertions index into
 * it by position. A change in how many lines any command prints would shift every index below.
 */
namespace Game.Tests
{
    public class PauseTests
    {
        [Fact]
        public void PauseFreezesTheLevelUntilContinue()
        {
            using PlayerRun player = new PlayerRun();
            Career.PrepareDriver(player, 10);
            string output = Career.DriveLevelOne(player, "click " + Career.GearD, "down " + Career.Gas, "wait 0.5",
                "click GameDialog/ButtonPart/BtnPause", "wait 0.5", "show PauseWindowDialog", "show LimitTime/TxtValue", "pos Car(Clone)",
                "wait 2", "show LimitTime/TxtValue", "pos Car(Clone)",
                "click PauseWindowDialog/BottomPart/BtnContinue", "wait 2", "show PauseWindowDialog", "show LimitTime/TxtValue", "pos Car(Clone)");
            // Trailing spaces and carriage returns are trimmed so entries compare equal to the
            // plain strings below.
            string[] lines = output.TrimEnd().Split('\n').Select(line => line.TrimEnd()).ToArray();
            // Career.Z collects the car's z from each "pos Car(Clone)" line in order: paused,
            // paused 2 s later, and 2 s after Continue.
            float[] z = Career.Z(output, "Car(Clone)");

            // The first seven entries are the pause menu, printed by showing the dialog.
            Assert.Equal(new[] {
                "PauseWindowDialog/TopPart/TxtTitle: \"Paused\"",
                "PauseWindowDialog/BottomPart/BtnContinue: button", "PauseWindowDialog/BottomPart/BtnContinue/Txt1: \"Continue\"",
                "PauseWindowDialog/BottomPart/BtnOptions: button", "PauseWindowDialog/BottomPart/BtnOptions/Txt1: \"Options\"",
                "PauseWindowDialog/BottomPart/BtnExit: button", "PauseWindowDialog/BottomPart/BtnExit/Txt1: \"Exit\"" }, lines.Take(7));
            // Paused, the clock and the car (gas held) stand still; Continue closes the menu and
            // both go on.
            Assert.Equal(lines[7], lines[9]);
            // Equal clock texts in entries 7 and 9, and equal z values around the paused 2 s wait,
            // show the clock and car both stood still.
            Assert.Equal(z[0], z[1]);
            // Entry 11 shows that Continue closed the pause dialog.
            Assert.Equal("error: no active object PauseWindowDialog", lines[11]);
            Assert.NotEqual(lines[7], lines[12]);
            // More than 0.5 of forward travel in the 2 s after Continue proves that the held gas
            // drives the car again; the output is passed in as the failure message.
            Assert.True(z[2] > z[1] + 0.5f, output);
        }
    }
}
