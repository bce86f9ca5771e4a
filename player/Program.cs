using System;
using System.IO;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The start: does the host's part of a phone's Unity player. It sets the data folder (--data)
    /// and, with --video, a rewarded video loaded on the device, registers the game's two scenes,
    /// loads "Loading" and then runs one frame after each command read from standard input (see
    /// Commands). At the end of input, or when the game quits, the run ends.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The game's version string, as the build settings would give it.
        /// </summary>
        private const string Version = "1.0.0";

        public static int Main(string[] args)
        {
            string dataFolder = "save";
            for (int i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "--data")
                {
                    dataFolder = args[i + 1];
                }
            }

            Host.SetDataFolder(dataFolder);
            Host.SetVersion(Version);
            Host.SetResourcesRoot(Path.Combine(AppContext.BaseDirectory, "Resources"));
            Host.SetVideoLoaded(Array.IndexOf(args, "--video") >= 0);
            Host.RegisterScene("Loading", Scenes.BuildLoading);
            Host.RegisterScene("Game", Scenes.BuildGame);
            Host.LoadFirstScene("Loading");

            Commands commands = new Commands(Console.Out);
            string line;
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (!commands.Run(line.Trim()))
                {
                    break;
                }
                Host.RunFrame();
            }
            Host.Quit();
            return 0;
        }
    }
}
