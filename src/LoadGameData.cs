/*
 * Keeps the static state for switching between the garage and the driving scenes. LoadScene
 * registers a resource path for each scene type, and the async loaders instantiate those paths and
 * fill DicGameObj. ShowGameScene(type) then uses DicGameObj to deactivate the previous scene
 * object and activate the requested one. ShowGameScene() and ShowGarageScene() also swap which
 * camera is enabled and toggle the garage object. GarageObj and both cameras must be assigned, and
 * the scenes loaded, before any Show method runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoadGameData
{
    /// <summary>
    /// Filled only by the async load callbacks, so indexing a type whose load has not finished
    /// throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<GamingSceneType, GameObject> DicGameObj = new Dictionary<GamingSceneType, GameObject>();
    public static Dictionary<GamingSceneType, string> GameScenePath = new Dictionary<GamingSceneType, string>();
    /// <summary>
    /// None means no scene object is currently active.
    /// </summary>
    public static GamingSceneType CurGameingScene = GamingSceneType.None;
    public static GameObject GarageObj;
    public static Camera GarageCamera;
    public static Camera GameCamera;
    public static int TotalLevel;

    #region LoadScene LoadVehicle
    public static void LoadScene()
    {
        // Dictionary.Add throws on a duplicate key, so LoadScene can run only once unless
        // GameScenePath is cleared first.
        GameScenePath.Add(GamingSceneType.City_18x18, "Scenes/City_18x18");
        GameScenePath.Add(GamingSceneType.CityDusk_18X18, "Scenes/CityDusk_18X18");
        GameScenePath.Add(GamingSceneType.Mall_18x18, "Scenes/Mall_18x18");
        GameScenePath.Add(GamingSceneType.Dunes, "Scenes/Dunes");
    }

    public static void LoadVehicle()
    {
        CitySimulation.VehicleManager.Instance.LoadVehicle();
    }

    public static int LoadVehicle(int index)
    {
        return CitySimulation.VehicleManager.Instance.LoadVehicle(index);
    }

    public static void LoadUI(int index)
    {
        UIManager.Instance.PreLoadAllDialog(index);
    }
    #endregion

    #region Show
    /// <summary>
    /// Returns the object for the requested type, or null for None. Example: current City, request
    /// Dunes, so City is deactivated and Dunes is activated and returned. Requesting Dunes again
    /// returns the same object without toggling it.
    /// </summary>
    public static GameObject ShowGameScene(GamingSceneType gamingScene)
    {
        GameObject CurGameObj = null;

        if (gamingScene != CurGameingScene)//每次不一样隐藏上个，显示新的
        {
            if (CurGameingScene != GamingSceneType.None)
            {
                DicGameObj[CurGameingScene].SetActive(false);
            }
            CurGameingScene = gamingScene;
            if (CurGameingScene != GamingSceneType.None)
            {
                CurGameObj = DicGameObj[CurGameingScene];
                CurGameObj.SetActive(true);
            }
        }
        else//每次一样更新
        {
            if (gamingScene != GamingSceneType.None)
            {
                CurGameObj = DicGameObj[CurGameingScene];
            }
        }
        return CurGameObj;
    }

    public static void ShowGameScene()
    {
        BaseSinglton<GameManager>.Instance.ShowGameScene();
        GarageObj.SetActive(false);
        GarageCamera.enabled = false;
        GameCamera.enabled = true;
    }

    public static void ShowGarageScene()
    {
        BaseSinglton<GameManager>.Instance.HideGameScene();
        // Resetting to None makes the next ShowGameScene(type) call take the switching branch and
        // activate its object again.
        if (CurGameingScene != GamingSceneType.None)
        {
            DicGameObj[CurGameingScene].SetActive(false);
            CurGameingScene = GamingSceneType.None;
        }
        GameCamera.enabled = false;
        GarageObj.SetActive(true);
        GarageCamera.enabled = true;
    }
    #endregion

    #region Async Load
    /// <summary>
    /// Loads every registered scene except Dunes. The closures share i, so callBack receives a
    /// running count in completion order, for example 1, 2, 3 for the three city and mall scenes.
    /// The count rises only when a callback is given.
    /// </summary>
    public static void AsyncLoadNomalScene(Action<int> callBack)
    {
        int i = 0;
        foreach (var path in GameScenePath)
        {
            if (path.Key != GamingSceneType.Dunes)
            {
                AsyncInstantiateGameObjectState obj = BaseSinglton<ResourcesManager>.Instance.AsyncInstantiateGameObject(path.Value, (objScene) =>
                {
                    DicGameObj.Add(path.Key, objScene);
                    if (callBack != null)
                    {
                        i++;
                        callBack(i);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Mirrors AsyncLoadNomalScene but selects only Dunes, so with its single entry callBack
    /// receives 1 when that load finishes.
    /// </summary>
    public static void AsyncLoadOffRoadScene(Action<int> callBack)
    {
        int i = 0;
        foreach (var path in GameScenePath)
        {
            if (path.Key == GamingSceneType.Dunes)
            {
                AsyncInstantiateGameObjectState obj = BaseSinglton<ResourcesManager>.Instance.AsyncInstantiateGameObject(path.Value, (objScene) =>
                {
                    DicGameObj.Add(path.Key, objScene);
                    if (callBack != null)
                    {
                        i++;
                        callBack(i);
                    }
                });
            }
        }
    }
    #endregion
}
