using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// The game's two scenes, built as the project's scene files would hold them. An object is
    /// filled in while inactive and then switched on, so its Awake sees its fields set, as after a
    /// scene load.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// The tables UseTextAssets registers and the loading panel that LoadingScene fills.
        /// UseTextAssets wakes first: LoadingScene's Awake already reads the tables.
        /// </summary>
        public static void BuildLoading()
        {
            GameObject textAssets = new GameObject("UseTextAssets");
            textAssets.SetActive(false);
            UseTextAssets useTextAssets = textAssets.AddComponent<UseTextAssets>();
            useTextAssets.TextAssetSoundContents = Resources.Load<TextAsset>("Data/Sound");
            useTextAssets.TextAssetFxConfigContents = Resources.Load<TextAsset>("Data/Fx");
            useTextAssets.TextAssetVehicleContents = Resources.Load<TextAsset>("Data/Vehicle");
            useTextAssets.TextAssetLevelContents = Resources.Load<TextAsset>("Data/Level");
            useTextAssets.TextAssetInteriorContents = Resources.Load<TextAsset>("Data/Interior");
            useTextAssets.TextAssetTaskContents = Resources.Load<TextAsset>("Data/DailyTask");
            useTextAssets.TextAssetRechargeContents = Resources.Load<TextAsset>("Data/Recharge");
            useTextAssets.TextAssetSignInContents = Resources.Load<TextAsset>("Data/SignIn");
            useTextAssets.TextAssetLanguage = Resources.Load<TextAsset>("Data/Language");
            textAssets.SetActive(true);

            GameObject panel = new GameObject("LoadingPanel");
            panel.SetActive(false);
            LoadingScene loadingScene = panel.AddComponent<LoadingScene>();
            loadingScene._txtTitle = AddChild<Text>(panel, "TxtTitle");
            loadingScene._txtContent = AddChild<Text>(panel, "TxtContent");
            Image process = AddChild<Image>(panel, "ImgProcess");
            process.type = Image.Type.Filled;
            SetField(loadingScene, "_imgProcess", process);
            SetField(loadingScene, "_txtProcess", AddChild<Text>(panel, "TxtProcess"));
            panel.SetActive(true);
        }

        /// <summary>
        /// GameStart with the garage, the garage camera under its animated pivot and the game
        /// camera under its own pivot, and the object the device's messages are sent to.
        /// </summary>
        public static void BuildGame()
        {
            GameObject garage = new GameObject("Garage");

            GameObject garagePivot = new GameObject("GarageCameraPivot");
            garagePivot.AddComponent<Animation>();
            Camera garageCamera = AddChild<Camera>(garagePivot, "GarageCamera");
            garageCamera.transform.position = GameConfig.GarageCameraInitPos;
            garageCamera.transform.eulerAngles = GameConfig.GarageCameraInitAngle;

            GameObject gamePivot = new GameObject("GameCameraPivot");
            Camera gameCamera = AddChild<Camera>(gamePivot, "GameCamera");
            gameCamera.enabled = false;

            new GameObject("AlneNorSdkCallback").AddComponent<AlneNorSdkCallback>();

            GameObject start = new GameObject("GameStart");
            start.SetActive(false);
            GameStart gameStart = start.AddComponent<GameStart>();
            gameStart.GarageObj = garage;
            gameStart.GameObjs = new GameObject[0];
            gameStart.GarageCamera = garageCamera;
            gameStart.GameCamera = gameCamera;
            start.SetActive(true);
        }

        private static T AddChild<T>(GameObject parent, string name) where T : Component
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child.AddComponent<T>();
        }

        /// <summary>
        /// Sets a serialized private field, as the scene file would.
        /// </summary>
        private static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
