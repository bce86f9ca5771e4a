/*
 * Loads the "Game" scene in the background and shows its progress on a fill bar and a percentage
 * label. Start finds both UI elements and then starts the load, and a coroutine polls it each
 * frame until the scene activates.
 */
using SceneMoudle;
using UnityEngine;
using UnityEngine.UI;

public class FirstLoading : MonoBehaviour
{
    private AsyncOperation asyncOperation;

    private Image _imgProcess;
    private Text _txtProcess;

    // Use this for initialization
    private void Start()
    {
        _imgProcess = GameObject.Find ("UICanvas/LoadingDialog/ProgressBar").GetComponent<Image> ();
        _txtProcess = GameObject.Find ("UICanvas/LoadingDialog/TxtLoading").GetComponent<Text> ();
        
        LoadScene ();
    }

    private void LoadScene()
    {
        asyncOperation = SceneManager.Instance.LoadSceneAsync("Game");
        // Holding back activation makes Unity stop progress at 0.9, so the bar and label only
        // reach about 90%.
        asyncOperation.allowSceneActivation = false;
        
        StartCoroutine(AsyncLoadScene());
    }

    private System.Collections.IEnumerator AsyncLoadScene()
    {
        while(!asyncOperation.isDone)
        {
            if(asyncOperation.progress < 0.9f)
            {
                Debug.Log (asyncOperation.progress);
                _imgProcess.fillAmount = asyncOperation.progress;
                _txtProcess.text = string.Format ("正在加载{0}%", (int)(asyncOperation.progress * 100));
            }
            else
            {
                // Progress at 0.9 means loading has finished, and allowing activation lets isDone
                // turn true, which ends the loop.
                asyncOperation.allowSceneActivation = true;
            }
            
            yield return null;
        }
    }
}
