/*
 * Lazily created singleton that wraps Unity scene loading. It either routes through a "Loading"
 * scene, recording the target in the static NextScene, or creates a standalone SceneLoader object
 * that loads the scene directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace SceneMoudle
{
    public class SceneManager
    {
        private static SceneManager _instance = null;
        private static readonly object _lyLock = new object();
        public static string NextScene;


        public static SceneManager Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once created, the inner
                // one stops two threads from both constructing.
                if (_instance == null)
                {
                    lock (_lyLock)
                    {
                        if (_instance == null)
                            _instance = new SceneManager();
                    }
                }
                return _instance;
            }
        }


        /// <summary>
        /// 通过名称加载场景，并显示加载界面
        /// </summary>
        /// <param name="strNextScene"></param>
        public void LoadSceneBySceneName(string strNextScene)
        {
            UIManager.Instance.HideAllDialog();
            NextScene = strNextScene;
            // Loads the loading scene synchronously; NextScene is set first so it is already in
            // place when that scene starts.
            UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
        }


        /// <summary>
        /// 加载场景，不显示加载界面
        /// </summary>
        /// <param name="sceneName"></param>
        public SceneLoader LoadSceneWithOutLoadingScene(string sceneName)
        {
            SceneLoader loader = CreateSceneLoader();
            // Starting from 0 gives a mapping factor of 1 and an offset of 0.05, so the bar runs
            // from 0 toward 0.95.
            loader.BindScene(sceneName, 0);
            loader.StartLoading();
            return loader;
        }

        /// <summary>
        /// 设置下一个场景的名字
        /// </summary>
        /// <param name="sceneName"></param>
        public void SetNextScene(string sceneName)
        {
            NextScene = sceneName;
        }

        /// <summary>
        /// 异步加载场景
        /// </summary>
        /// <param name="nextSceneName"></param>
        /// <returns></returns>
        public AsyncOperation LoadSceneAsync(string nextSceneName)
        {
            AsyncOperation asyncOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(nextSceneName);
            return asyncOperation;
        }

        /// <summary>
        /// 创建场景加载器
        /// </summary>
        /// <returns></returns>
        public SceneLoader CreateSceneLoader()
        {
            // Each call creates a new GameObject; nothing here reuses an earlier loader.
            GameObject loaderObj = new GameObject("SceneLoader");
            return loaderObj.AddComponent<SceneLoader>();
        }
    }
}
