// Stand-in for Unity's Application: the data folder and version come from the start;
// the platform is Android; Quit asks the start to end its run.
namespace UnityEngine
{
    public static class Application
    {
        internal static bool _quitRequested;

        public static string persistentDataPath { get; internal set; } = "";

        public static string version { get; internal set; } = "";

        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static void Quit()
        {
            _quitRequested = true;
        }
    }
}
