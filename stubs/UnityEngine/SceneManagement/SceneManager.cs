// Stand-in for Unity's SceneManagement.SceneManager: scenes are built by the builders the
// start registers (see Host.cs) and swap at the end of the frame (rule 3 of the stand-in).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return new AsyncOperation(sceneName);
        }
    }
}
