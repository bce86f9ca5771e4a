using System.Diagnostics;

namespace Game.Tests
{
    /// <summary>
    /// Starts the built player as its own process (the game's statics live for one run), feeds it
    /// commands and returns what it printed.
    /// </summary>
    public sealed class PlayerRun : IDisposable
    {
        /// <summary>
        /// The run's data folder: the save file and PlayerPrefs.
        /// </summary>
        public string DataFolder { get; } = Directory.CreateTempSubdirectory("game-tests-").FullName;

        public string Errors { get; private set; } = "";

        /// <summary>
        /// More start options, e.g. --video.
        /// </summary>
        public string[] Options { get; init; } = [];

        /// <summary>
        /// The device's region as a locale, e.g. fr_FR.UTF-8; unset, the machine's own.
        /// </summary>
        public string Locale { get; init; }

        public string Run(params string[] commands)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
            start.ArgumentList.Add("--data");
            start.ArgumentList.Add(DataFolder);
            foreach (string option in Options)
            {
                start.ArgumentList.Add(option);
            }
            if (Locale != null)
            {
                start.Environment["LC_ALL"] = Locale;
            }
            using Process process = Process.Start(start);
            Task<string> errors = process.StandardError.ReadToEndAsync();
            Task<string> output = process.StandardOutput.ReadToEndAsync();
            foreach (string command in commands)
            {
                process.StandardInput.WriteLine(command);
            }
            process.StandardInput.Close();
            process.WaitForExit();
            Errors = errors.Result;
            // An exception on the game's standard error is a fault even when the run goes on.
            Assert.DoesNotContain("Exception", Errors);
            return output.Result;
        }

        /// <summary>
        /// Boots to the title screen: loading, every dialog and vehicle, the Game scene.
        /// </summary>
        public const string Boot = "wait 5";

        public void Dispose()
        {
            Directory.Delete(DataFolder, true);
        }
    }
}
