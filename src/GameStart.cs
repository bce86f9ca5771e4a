/*
 * Boots the game when the scene starts by passing the inspector-assigned garage object and cameras
 * into LoadGameData's static fields, saving the garage camera's starting pose, registering scene
 * paths, and opening the start dialog, plus the guide window at the control-guide step.
 */
using UnityEngine;

public class GameStart : MonoBehaviour
{
    public GameObject GarageObj;
    public GameObject[] GameObjs;
    public Camera GarageCamera;
    public Camera GameCamera;

    void Start()
    {
        AlneNorAdManager.Instance.TrackEvent("EVENT_TOKEN", true);

        GameConfig.NoviceGuideType = PlayerPrefsTools.GuideStep;

        LoadGameData.GarageObj = GarageObj;
        LoadGameData.GarageCamera = GarageCamera;
        LoadGameData.GameCamera = GameCamera;

        // The pose is read through LoadGameData, so the assignments above must come first.
        GameConfig.GarageCameraInitPos = LoadGameData.GarageCamera.transform.position;
        GameConfig.GarageCameraInitAngle = LoadGameData.GarageCamera.transform.eulerAngles;
        LoadGameData.LoadScene();

        UIDialog<StartDialog>.Instance.ShowByAnim();
        if (GameConfig.NoviceGuideType == NoviceGuideType.ControlGuide)
        {
            UIDialog<GuideWindowDialog>.Instance.Show(GuideType.Start);
        }
    }
}
