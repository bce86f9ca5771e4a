/*
 * Builds a snapshot of one level from its content record (sort, type, vehicle level limit, time
 * limit, scene and task count) and from its save record (pass state), then picks the reward that
 * matches the pass state. Show and Hide switch the level's GameObject on and off, and Show also
 * makes the level's scene the current game scene.
 */
using System.Collections.Generic;
using UnityEngine;
using DataVersion10;

/// <summary>
/// 关卡数据接口
/// </summary>
public class LevelInfo
{


    public LevelInfo(int levelID)
    {
        LevelID = levelID;
        // Every content field is read from the record for this ID, and the save data must also
        // hold an entry for the same ID.
        var level = UtilsTools.FindLevelContent(LevelID);
        LevelSort = level.Sort;
        LevelType = level.LevelType;
        LevelLimit = level.VehicleLevelLimit;
        TimeLimit = UtilsTools.FindLevelContent(levelID).TimeLimit;
        GamingScene = UtilsTools.FindLevelContent(levelID).GamingScene;
        TaskNums = UtilsTools.FindLevelContent(levelID).TaskNums;

        IsPass = SaveDataManager.Instance.Data.LevelDatas[levelID].IsPass;

        // Passed levels get the repeat-pass reward and others get the first-pass reward. IsPass
        // and PassReward are set only here, so a level passed after construction keeps its
        // first-pass value until a new LevelInfo is built.
        if (IsPass)
        {
            PassReward = UtilsTools.FindLevelContent(levelID).RePassReward;
        }
        else
        {
            PassReward = UtilsTools.FindLevelContent(levelID).FirstPassReward;
        }

    }

    /// <summary>
    /// 关卡ID
    /// </summary>
    public int LevelID { get; set; }

    /// <summary>
    /// 关卡Sort
    /// </summary>
    public int LevelSort { get; set; }

    /// <summary>
    /// 关卡类型
    /// </summary>
    public LevelContent.LevelTypes LevelType { get; set; }
    /// <summary>
    /// 关卡对象
    /// </summary>
    public GameObject LevelObj { get; set; }
    /// <summary>
    /// 车辆限制等级
    /// </summary>
    public List<VehicleContent.VehicleLevels> LevelLimit { get; private set; }

    /// <summary>
    /// 时间限制
    /// </summary>
    public float TimeLimit { get; private set; }

    public int TaskNums { get; private set; }
    /// <summary>
    /// 是否通过
    /// </summary>
    public bool IsPass { get; private set; }
    /// <summary>
    /// 通关奖励
    /// </summary>
    public int PassReward { get; private set; }
    /// <summary>
    /// 游戏场景
    /// </summary>
    public GamingSceneType GamingScene { get; private set; }
    /// <summary>
    /// 显示关卡
    /// </summary>
    public void Show()
    {
        // LevelObj is assigned from outside after an asynchronous load, so it can still be null;
        // the scene is switched either way.
        if (LevelObj != null)
        {
            LevelObj.SetActive(true);
        }
        GameManager.Instance.CurGameScene = LoadGameData.ShowGameScene(GamingScene);


    }
    /// <summary>
    /// 隐藏关卡
    /// </summary>
    public void Hide()
    {
        if (LevelObj != null)
        {
            LevelObj.SetActive(false);
        }
    }
}
