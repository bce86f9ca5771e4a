using System.Globalization;

namespace Game.Tests
{
    /// <summary>
    /// Saves part-way through the career, and the routes and driving that reach its later screens
    /// without replaying the levels before them.
    /// </summary>
    internal static class Career
    {
        public const string Gas = "GameDialog/ControlPart/ControlGas/PointerHandle";
        public const string Brake = "GameDialog/ControlPart/ControlBrake/PointerHandle";
        public const string GearD = "GameDialog/ControlPart/ControlGear/GearState/GearD/SelectPos";
        public const string GearR = "GameDialog/ControlPart/ControlGear/GearState/GearR/SelectPos";
        public const string GearP = "GameDialog/ControlPart/ControlGear/GearState/GearP/SelectPos";

        /// <summary>
        /// From the spot in P: D and the gas, until the car coasts 5.6 m on, into the bay ahead.
        /// </summary>
        public static readonly string[] IntoTheBay = { "click " + GearD, "down " + Gas, "wait 2.2", "up " + Gas, "wait 1" };

        /// <summary>
        /// Pause, Exit and Yes: from a level to its garage.
        /// </summary>
        public static readonly string[] Quit =
        {
            "click GameDialog/ButtonPart/BtnPause", "wait 0.2", "click PauseWindowDialog/BottomPart/BtnExit", "wait 0.1",
            "click ConfirmWindowDialog/UIWindow/BtnYes", "wait 1.2",
        };

        /// <summary>
        /// The z of each "pos" line printed for PATH, in order.
        /// </summary>
        public static float[] Z(string output, string path)
        {
            return output.Split('\n').Where(line => line.StartsWith(path + ": pos ")).Select(line => float.Parse(line.Split(' ')[4], CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>
        /// From the title through the career list, whose last unlocked level is selected, to that
        /// level's garage.
        /// </summary>
        public static readonly string[] ToGarage =
        {
            PlayerRun.Boot, "click StartDialog/UIWindow/BtnStart", "wait 2",
            "click MainDialog/MiddlePart/ModeList/BtnMainLevel", "wait 6", "click LevelDialog/BottomPart/BtnNext", "wait 3",
        };

        /// <summary>
        /// Then Drive: the level is built and its countdown over.
        /// </summary>
        public static readonly string[] ToLevel = ToGarage.Then("click ObtainCarPart/BtnPlay", "wait 5");

        /// <summary>
        /// Goes from the title through the career list and the garage into level 1, which costs 2
        /// energy, then runs the given commands.
        /// </summary>
        public static string DriveLevelOne(PlayerRun player, params string[] then)
        {
            return player.Run(ToLevel.Then(then));
        }

        /// <summary>
        /// A save past the tutorial that owns the first car and holds the given energy.
        /// </summary>
        public static void PrepareDriver(PlayerRun player, int energy)
        {
            File.WriteAllText(Path.Combine(player.DataFolder, "PlayerPrefs.txt"), "GuideStep\t4\n");
            player.Run(PlayerRun.Boot);
            SaveFile.Change(player.DataFolder, data =>
            {
                data.Energy = energy;
                data.LastRecoveryEnergyTime = DateTime.Now;
                data.VehicleSaveDatas[CitySimulation.VehicleManager.Vehicles.FreeLife].IsUnlock = true;
            });
        }

        /// <summary>
        /// Three runs at the wall past the bays: the last of the car's three lives is lost.
        /// </summary>
        public static readonly string[] Wreck = Enumerable.Repeat(new[]
        {
            "click " + GearD, "down " + Gas, "wait 10",
            "up " + Gas,
        }, 3).SelectMany(run => run).Concat(new[] { "wait 1" }).ToArray();

        /// <summary>
        /// Gear D, the gas held for the given seconds, a brake and gear P: the car stops in the bay
        /// that far ahead, which then completes.
        /// </summary>
        public static string[] Park(double seconds)
        {
            return new[]
            {
                "click " + GearD, "down " + Gas,
                "wait " + seconds.ToString(CultureInfo.InvariantCulture), "up " + Gas,
                "down " + Brake, "up " + Brake,
                "click " + GearP, "wait 4",
            };
        }

        /// <summary>
        /// A save past the tutorial with the first car and the given energy, the levels from 1001 to
        /// passedTo passed, the unlocked ones opened, and the PlayerPrefs lines added (tab-separated).
        /// </summary>
        public static void Prepare(PlayerRun player, int energy, int passedTo, string prefs, params int[] unlocked)
        {
            Career.PrepareDriver(player, energy);
            SaveFile.Change(player.DataFolder, data =>
            {
                for (int id = 1001; id <= passedTo; id++)
                {
                    data.LevelDatas[id].IsPass = true;
                    data.LevelDatas[id].IsUnlock = true;
                }
                foreach (int id in unlocked)
                {
                    data.LevelDatas[id].IsUnlock = true;
                }
            });
            File.AppendAllText(Path.Combine(player.DataFolder, "PlayerPrefs.txt"), prefs);
        }

        public static string Prefs(PlayerRun player)
        {
            return File.ReadAllText(Path.Combine(player.DataFolder, "PlayerPrefs.txt"));
        }
    }
}
