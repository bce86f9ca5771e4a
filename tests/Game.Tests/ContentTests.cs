namespace Game.Tests
{
    public class ContentTests
    {
        [Fact]
        public void VehicleRowIsShownWithTextsOfTheChosenLanguage()
        {
            using PlayerRun player = new PlayerRun();
            string output = player.Run(PlayerRun.Boot, "click StartDialog/UIWindow/BtnOptions", "wait 1",
                "click LanguagePart/Select/BtnLeft", "click OptionsWindowDialog/UIWindow/BtnSave", "wait 2",
                "click StartDialog/UIWindow/BtnStart", "wait 2", "show BtnGarage/TxtName",
                "click MainDialog/MiddlePart/ModeList/BtnGarage", "wait 2",
                "click GarageDialog/MiddlePart/BtnRightTurn", "show GarageDialog/BottomPart");

            // English → Chinese: the Chinese column of the language table.
            Assert.Contains("TxtName: \"车库\"", output);
            // The Jackal row: its name, and its get-way "level" with BuyCost 1010 read as level 10.
            Assert.Contains("BottomPart/UITitle/TxtName: \"Jackal\"", output);
            Assert.Contains("BottomPart/ObtainCarPart/ObtainInfo/Txt2: \"通过第10关获得\"", output);
            Assert.Contains("BottomPart/AttributeDurablePart/TxtValue: \"<color=#A9EB10FF>3</color>/5\"", output);
        }
    }
}
