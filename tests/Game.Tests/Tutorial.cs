namespace Game.Tests
{
    /// <summary>
    /// A fresh install's tutorial played as a player does, to reach the screens that open only
    /// after it (the level list, the garage of a level, money to spend).
    /// </summary>
    internal static class Tutorial
    {
        /// <summary>
        /// Career, the tutorial level (gear D, drive into the bay, brake, gear P) and its licence
        /// (1500 coins, 20 tickets): ends on the level list, whose garage arrow is shown.
        /// </summary>
        public static readonly string[] ToLevelList =
        {
            PlayerRun.Boot, "click StartDialog/UIWindow/BtnStart", "wait 2",
            "click MainDialog/MiddlePart/ModeList/BtnMainLevel", "wait 8",
            "click GuideControlWindowDialog/Btn", "wait 5",
            "click GuideGear/ArrowGearD/Btn", "down ControlGas/PointerHandle", "wait 1.5", "up ControlGas/PointerHandle", "wait 1",
            "down ControlBrake/PointerHandle", "wait 1", "up ControlBrake/PointerHandle",
            "click GuideGear/ArrowGearP/Btn", "wait 4",
            "click ObtainLicense/BtnSure", "wait 3",
        };

        /// <summary>
        /// Then the garage arrow and the first car bought (1000 coins): ends on the garage of
        /// level 1 with the car owned and its Drive button shown.
        /// </summary>
        public static readonly string[] ToOwnCar = ToLevelList.Concat(new[]
        {
            "click GuideGarage/GuideArrow/Btn", "wait 3",
            "click GarageDialog/BottomPart/ObtainCarPart/BtnBuy", "wait 1",
            "show GetCarDialog", "click GetCarDialog/BtnSure", "wait 2",
        }).ToArray();

        /// <summary>
        /// A level started from the garage and quit at once through pause: back on the garage.
        /// </summary>
        public static readonly string[] DriveAndQuit = new[] { "click ObtainCarPart/BtnPlay", "wait 1.2" }.Then(Career.Quit);

        /// <summary>
        /// Then Drive (the tutorial's end, 2 energy), quitting that level and back from its
        /// garage: ends on the level list.
        /// </summary>
        public static readonly string[] Finished = ToOwnCar.Concat(DriveAndQuit).Concat(new[]
        {
            "click GarageDialog/TopPart/BtnBack", "wait 2",
        }).ToArray();

        public static string[] Then(this string[] start, params string[] commands)
        {
            return start.Concat(commands).ToArray();
        }
    }
}
