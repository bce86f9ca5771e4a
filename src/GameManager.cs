/*
 * Runs one parking level from load to win or loss, as a singleton that also reports chapter
 * progress and shows speed. Build (or GuideBuild for the tutorial) loads the level object, places
 * the vehicle at the level's spawn point, shows the game dialog and binds the current parking
 * target. The clock and impacts only start once the dialog's Start or countdown callbacks switch
 * them on. Each frame Update advances the timer, the distance and the speed readout, and finishes
 * the current target when it is in ReadyComplete and the gearbox is in P. NextMission moves to the
 * next target or to victory, GameFailed handles time-outs and impacts with lives, one resurrection
 * and one time extension, and the Exit methods tear the level down and open another screen; every
 * state change waits on the game dialog through the shared GameStateChange hook.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CitySimulation;
using UnityEngine.Purchasing;
using System.Linq;
using Sound;


/// <summary>
/// 游戏管理器,该类管理关卡游戏时的状态信息,胜利,失败,暂停,资源加载
/// </summary>
public class GameManager : BaseSinglton<GameManager>
{
    //游戏关卡根节点
    private GameObject LevelRoot;
    //遮挡天顶建筑的根节点
    private GameObject _goRoofTop;
    //关卡场景对象
    private GameObject _goLevel;
    //出生车辆加载位置
    private Vector3 _vehicleMountPointPos;
    //出生车辆加载rotation
    private Quaternion _vehicleMountPointRoat;
    //游戏中信息(游戏中的任务数,限时)
    public class GameInfo
    {
        /// <summary>
        /// Number of parking targets found in the level; NextMission compares _currentMission
        /// against it to detect a win.
        /// </summary>
        public int MissionCount;
        /// <summary>
        /// Time limit read from the level data before the vehicle bonus is applied; a value of 0
        /// later turns the countdown off.
        /// </summary>
        public float LimitTime;

        public GameInfo(int missionCount, float limitTime)
        {
            MissionCount = missionCount;
            LimitTime = limitTime;
        }
    }
    /// <summary>
    /// Created afresh by LoadGameLevel for each attempt; NextMission reads its MissionCount.
    /// </summary>
    private GameInfo _gameInfo;
    //过关信息(关卡数,关卡耗时)
    private PassLevelInfo passLevelInfo;
    //重生点信息
    public class ResurrectionPoints
    {
        public Vector3 position { get; set; }
        public Quaternion quaternion { get; set; }
        /// <summary>
        /// Pose the vehicle is put back to by Resurrection.
        /// </summary>
        public ResurrectionPoints(Vector3 position,Quaternion quaternion)
        {
            this.position=position;
            this.quaternion=quaternion;
        }

    }
    /// <summary>
    /// Starts at the spawn point and is replaced with the vehicle's pose each time a new target
    /// begins, so a resurrection puts the car where the current target started; while null,
    /// GameFailed never offers a resurrection.
    /// </summary>
    private ResurrectionPoints _resurrectionPoints;
    //当前获得的任务数
    private int _currentMission;
    //最大限定时间
    private float _limitTime;
    //游戏任务判定节点集合
    private List<MissionParkingItem> listMissionParkingItem;
    //完成当前节点委托
    public delegate void CompleteCurrentTaskDelegate();
    /// <summary>
    /// Holds NextMission only while a target is bound; Update invokes it when the target is ready
    /// and the gear is P, and UnBindMissionState sets it back to null.
    /// </summary>
    public event CompleteCurrentTaskDelegate OnCompleteCurrentTaskHandle;
    //游戏失败类型
    public enum FailReason
    {
        /// <summary>
        /// Only TimeOut, Impact and ResurrectFailed have branches in GameFailed; ResurrectFailed
        /// ends the level but shows the failure window as Impact.
        /// </summary>
        TimeOut,
        Impact,
        ResurrectFailed,
        AddTimeFailed,
    }
    //侧边信息刷新,速度显示
    public delegate void ShowVehicleInfoDelegate(float value);
    /// <summary>
    /// Receives SpeedShow from ShowRpm every frame while a vehicle controller exists.
    /// </summary>
    public ShowVehicleInfoDelegate OnShowVehicleMPHHandle;
    public ShowVehicleInfoDelegate OnShowVehicleRPMHandle;
    //游戏当前场景界面对象
    public GameObject CurGameScene { get; set; }
    //游戏界面状态发生变化
    public Action<GameDialog.GameDialogState,Action,Action> GameStateChange;

    /// <summary>
    /// Progress of the current target: InTheTask until the car meets the target's conditions,
    /// ReadyComplete while it does, and the gear-P check in Update turns ReadyComplete into
    /// completion.
    /// </summary>
    public enum MissionState
    {
        InTheTask=0,
        ReadyComplete,
        Complete
    }
    //当前停车任务状态
    public MissionState CurTaskState { get; set; }
    //当前使用车辆
    public CitySimulation.VehicleManager.Vehicles CurVehicle { get; set; }
    //当前使用内饰
    public Dictionary<InteriorContent.InteriorType,InteriorContent> CurInteriorType { get; private set; }
    //单机载入关卡
    public Dictionary<int, GameObject> _dicLevelObj = new Dictionary<int, GameObject>();
    /// <summary>
    /// Levels loaded for preview or through the level list, keyed by level id; ClearLevelObj
    /// destroys every value and empties it.
    /// </summary>
    public Dictionary<int, GameObject> DicLevelObj
    {
        get { return _dicLevelObj; }
        set { _dicLevelObj = value; }
    }
    //时间归0对应游戏失败
    private Action<FailReason> TimeOverHandle;
    //当前使用关卡
    public int CurLevel { get; set; }
    //当前关卡的AI车辆
    public List<GameObject> DicAICars = new List<GameObject>();
    //当前游戏界面触控区域关卡数据
    private List<int> _listGameTouchArea = new List<int>();
    public List<int> ListGameTouchArea
    {
        get { return _listGameTouchArea; }
    }
    //当前游戏界面触控区域小车数据
    private List<int> _listGarageTouchArea=new List<int>();
    public List<int> ListGarageTouchArea
    {
        get { return _listGarageTouchArea; }
    }
    //侧边显示(归0)方法
    private Action<float, float> ShowTimeHandle;
    //更换内饰方法
    public Action ChangeInteriorHandle;
    //参数变更方法
    public Action OptionsChangeHandle;
    //当前载入关卡数据
    public LevelContent CurLevelContent
    {
        // Reading this property can change CurLevel: a value of 0 is replaced by 1001 and stored
        // before the lookup.
        get
        {
            if (CurLevel==0)
                CurLevel=1001;
            LevelContent content = UtilsTools.FindLevelContent(CurLevel);
            return content;
        }
    }
    //当前时速显示
    public float SpeedShow { get; private set; }
    //游戏开始状态
    public bool IsGaming { get; private set; }
    //是否已重生
    private bool _isResurrected;
    public bool IsResurrected
    {
        get { return _isResurrected; }
    }
    //是否有加时功能
    private bool _isAddTime;
    //是否有倒计时
    private bool _hasCountDownTime;
    //倒计时计算
    private bool _isCountDownTime;
    //倒计时时间
    private float _countDownTime;
    //游戏持续时间
    private float _gameTime;
    //当前行驶距离
    private float _driveDistance;
	//当前生命计数
	private int _curLifeCount;
    //判定是否为新手引导模式
    private bool _isGuideMode;
    //是否已完成第一个目标
    private bool _isPassFirstMission;
    //是否失败
    private bool _isFail;

    /// <summary>
    /// Creates the parent object for every loaded level once, picks the default vehicle and builds
    /// the interior table from saved data.
    /// </summary>
    public override void Init()
    {
        base.Init();
        LevelRoot = new GameObject("LevelRoot");
        CurVehicle = CitySimulation.VehicleManager.Vehicles.FreeLife;
        LoadInterior();
    }
    /// <summary>
    /// 实际游玩
    /// </summary>
    public void Build()
    {
        // Resets the per-attempt flags so a new attempt may again offer one resurrection and one
        // time extension.
        _isFail = false;
        CurTaskState = MissionState.InTheTask;
        _isResurrected = false;
        _isAddTime = false;
        _isCountDownTime = false;
        _isPassFirstMission = false;
        _resurrectionPoints = null;
        // Order matters: LoadGameVehicle uses the spawn pose and first target that LoadGameLevel
        // sets, and LoadUI needs _gameInfo and _countDownTime from it.
        LoadGameLevel();
        LoadGameVehicle();
        LoadUI();
        LoadBgm();
        LoadDailyTask();
        // After LoadGameLevel has reset _currentMission to 0, this clears the game-level delegates
        // so BindMissionState leaves NextMission subscribed exactly once, even if a previous level
        // left it bound.
        UnBindMissionState();
        BindMissionState();
    }
    /// <summary>
    /// 加载游戏时清除正在加载的关卡对象
    /// </summary>
    public void ClearAsyncInstantingObj()
    {
        // Stops every async level load still pending and forgets their states.
        if (ListAsyncInstantiateObjStates.Count > 0)
        {
            foreach (var state in ListAsyncInstantiateObjStates)
            {
                state.StopLoad();
            }
            ListAsyncInstantiateObjStates.Clear();
        }
    }
    /// <summary>
    /// 载入关卡
    /// </summary>
    /// <param name="levelId"></param>
    public GameObject LoadLevel(int levelId)
    {
        // Synchronous variant: instantiates the level under LevelRoot, hidden, and caches the
        // first object loaded for each id; loading the same id again returns a new object but
        // leaves the cached one and the dialog notification untouched.
        var levelPath = UtilsTools.FindLevelContent(levelId).Path;
        var goLevel = UtilsTools.LoadGameObject(levelPath);
        goLevel.transform.SetParent(LevelRoot.transform);
        goLevel.SetActive(false);
        if (!DicLevelObj.ContainsKey(levelId))
        {
            DicLevelObj.Add(levelId, goLevel);
            UIDialog<LevelDialog>.Instance.LoadLevelObjSuccess(levelId);
        }
        return goLevel;
    }
    /// <summary>
    /// 加载对象缓存
    /// </summary>
    /// <param name="levelId"></param>
    public void LoadLevel(int levelId, Action<GameObject> InstantObjLevelHandle)
    {
        var levelPath = UtilsTools.FindLevelContent(levelId).Path;
        // Asynchronous variant: the callback parents and hides the object and, only for an id not
        // yet cached, stores it, hands it to InstantObjLevelHandle and tells the level dialog.
        AsyncInstantiateGameObjectState state = BaseSinglton<ResourcesManager>.Instance.AsyncInstantiateGameObject(levelPath, (goLevel) =>
        {
            goLevel.transform.SetParent(LevelRoot.transform);
            goLevel.SetActive(false);
            if (!DicLevelObj.ContainsKey(levelId))
            {
                DicLevelObj.Add(levelId, goLevel);
                if (InstantObjLevelHandle != null)
                {
                    InstantObjLevelHandle.Invoke(goLevel);
                }
                UIDialog<LevelDialog>.Instance.LoadLevelObjSuccess(levelId);
            }

        });
        // Kept so ClearAsyncInstantingObj can stop the load if it has not finished.
        ListAsyncInstantiateObjStates.Add(state);
    }

    private List<AsyncInstantiateGameObjectState> ListAsyncInstantiateObjStates = new List<AsyncInstantiateGameObjectState>();
    /// <summary>
    /// 重载已缓存异步加载的关卡对象
    /// </summary>
    public void ReloadLevel()
    {
        // Asks the level dialog to rebuild its items; ExitGame calls this on every exit.
        UIDialog<LevelDialog>.Instance.ReloadLevelItem();
    }
    /// <summary>
    /// 预览关卡
    /// </summary>
    public void Preview(int levelId)
    {
        // Shows the loaded level and its gaming scene for preview; ExitPreview later destroys all
        // cached levels.
        LoadLevel(levelId).SetActive(true);
        CurGameScene = LoadGameData.ShowGameScene(UtilsTools.FindLevelContent(levelId).GamingScene);
    }
    /// <summary>
    /// 退出关卡预览
    /// </summary>
    public void ExitPreview()
    {
        ClearLevelObj();
    }
    /// <summary>
    /// 加载关卡
    /// </summary>
    private void LoadGameLevel()
    {
        // Destroys the previous attempt's level and every cached preview level, so only one level
        // object exists while playing.
        if(_goLevel!=null)
        {
            Destroy(_goLevel);
        }
        ClearLevelObj();
        DicAICars.Clear();
        //显示对应的游戏场景
        CurGameScene=LoadGameData.ShowGameScene(UtilsTools.FindLevelContent(CurLevel).GamingScene);
        // The optional "Top" child covers the scene from above; SetPersonView shows it only in
        // first-person view.
        var goRoofTop = CurGameScene.transform.Find("Top");
        if(goRoofTop!=null)
        {
            _goRoofTop = goRoofTop.gameObject;
        }
        var levelPath = CurLevelContent.Path;
        _goLevel = UtilsTools.LoadGameObject(levelPath);
        // The level prefab must contain a "PlayerSpot" child and at least one parking target,
        // since both are read here without checks.
        _vehicleMountPointPos = _goLevel.transform.Find("PlayerSpot").position;
        _vehicleMountPointRoat = _goLevel.transform.Find("PlayerSpot").rotation;
        listMissionParkingItem = MissionParkingItem.BuildBind(_goLevel);
        //游戏信息
        _gameInfo = new GameInfo(listMissionParkingItem.Count,UtilsTools.FindLevelContent(CurLevel).TimeLimit);
        _currentMission = 0;
        _hasCountDownTime = true;
        // Example: a 120-second limit with a vehicle bonus of 20 gives 120 × 1.2 = 144 seconds; a
        // limit of 0 stays 0 and disables the countdown, so the clock only counts up.
        _countDownTime = CalculateRealGameTime(_gameInfo.LimitTime);
        if (_countDownTime == 0)
            _hasCountDownTime = false;
        _gameTime = 0;
		// Lives for this attempt come from the vehicle's ImpactTimes; each impact in GameFailed
		// takes one.
		_curLifeCount=CitySimulation.VehicleManager.Instance.DicVehicleData[CurVehicle].ImpactTimes;
        // Only the first target is made active here; NextMission activates the later ones one at a
        // time.
        listMissionParkingItem[_currentMission].SetAnimState(_currentMission, MissionState.InTheTask);
        UIDialog<GameDialog>.Instance.SetTaskParking(listMissionParkingItem[_currentMission].transform);
        //重生点信息
		_resurrectionPoints = new ResurrectionPoints(_vehicleMountPointPos, _vehicleMountPointRoat);
    }
    /// <summary>
    /// 车辆提升游玩时间
    /// </summary>
    private float CalculateRealGameTime(float oriTime)
    {
        // IncreaseGameTimes is a percentage: 25 multiplies the time by 1.25, and 0 leaves it
        // unchanged.
        oriTime *= 1 + CitySimulation.VehicleManager.Instance.DicVehicleData[CurVehicle].IncreaseGameTimes/100f;
        return oriTime;
    }
    /// <summary>
    /// 清理当前游玩对象关卡
    /// </summary>
    public void ClearLevelObj()
    {
        // Destroys every cached level object; LoadUI also hands this method to the level dialog as
        // its clear callback.
        foreach(var level in DicLevelObj)
        {
            Destroy(level.Value);
        }
        DicLevelObj.Clear();
    }

    /// <summary>
    /// 加载车辆
    /// </summary>
    private void LoadGameVehicle()
    {
        //清理预览车辆
        CitySimulation.VehicleManager.Instance.DestroyExhiVehicle();
        //加载当前车辆
        var isOffRoad = CurLevelContent.LevelType == LevelContent.LevelTypes.OffRoad ? true : false;
        // The off-road flag comes from the level type and is passed to the vehicle manager along
        // with the chosen vehicle.
        CitySimulation.VehicleManager.Instance.SetCurVehicle(CurVehicle, isOffRoad);
        // The car starts in park at the spawn pose; the camera is then set up from the first
        // parking target.
        CitySimulation.VehicleManager.Instance.StopCurVehicleToGearP();
        CitySimulation.VehicleManager.Instance.SetVehicleLocation(_vehicleMountPointPos, _vehicleMountPointRoat);
        //重置相机位置
        BaseSinglton<CameraManager>.Instance.VehicleTPCamera.InitPosAndAngle(listMissionParkingItem.First().transform);
        //播放关卡内过场动画
        BaseSinglton<CameraManager>.Instance.VehicleTPCamera.PlayIntoGameAnim();

        //使车辆生效
        CitySimulation.VehicleManager.Instance.CurVehicleImpact.CanImpact = true;
    }
    /// <summary>
    /// 加载游戏UI
    /// </summary>
    private void LoadUI()
    {
        // Hands ClearLevelObj to the level dialog, then shows the game dialog with the mission
        // count and the full countdown.
        UIDialog<LevelDialog>.Instance.ClearLevelItem(ClearLevelObj);
        UIDialog<GameDialog>.Instance.ShowByAnim(_gameInfo);
        UIDialog<GameDialog>.Instance.LimitTimeShow(0, _countDownTime);
        UIDialog<GameDialog>.Instance.SetTaskTipsState(true);
        // From here on GameStateChange forwards to the game dialog, which decides when to run the
        // two callbacks; every later state change in this class goes through it, so it is null
        // until the first LoadUI.
        GameStateChange = UIDialog<GameDialog>.Instance.ChangeStateInvoke;
        GameStateChange.Invoke(GameDialog.GameDialogState.Start, () =>
        {
            // The clock starts only when the Start state's callback runs, not when the level
            // loads.
            _isCountDownTime = true;
            //关卡AI车辆开始行驶
            foreach (GameObject aiCar in DicAICars)
            {
                // Every AI car collected for this level must carry an AutoDrive component.
                aiCar.GetComponent<AutoDrive>().Begin();
            }
            // During the control tutorial the control window, the gear explanation and the
            // drive-gear hint are chained, each started from the previous one's callback.
            if (GameConfig.NoviceGuideType == NoviceGuideType.ControlGuide)
            {
                UIDialog<GuideControlWindowDialog>.Instance.Show(() => {
                UIDialog<ExplainDialog>.Instance.Show(ExplainType.GuideGear, () =>
                {
                    UIDialog<GuideWindowDialog>.Instance.Show(GuideType.GearD);
                });
                });
            }
            // Levels listed in the config get a pointer hint for the D or R gear; a level in both
            // lists gets both calls.
            if (GameConfig.PointerGearDLevel.Contains(CurLevel))
            {
                UIDialog<GuideWindowDialog>.Instance.Show(GuideType.PointerGearD);
            }
            if (GameConfig.PointerGearRLevel.Contains(CurLevel))
            {
                UIDialog<GuideWindowDialog>.Instance.Show(GuideType.PointerGearR);
            }

            // Reports the level start and its start events, using the event ids stored in the
            // level data.
            AlneNorAdManager.Instance.StartLevel(CurLevel.ToString());
            AlneNorAdManager.Instance.TrackEvent(CurLevelContent.StartEquipEventId,false);
            AlneNorAdManager.Instance.TrackEvent(CurLevelContent.StartPeopleEventId);
        }, null);
    }
    /// <summary>
    /// 隐藏游戏中的箭头提示
    /// </summary>
    private void HideArrowTips()
    {
        // Acts only when the guide window is visible.
        if (UIDialog<GuideWindowDialog>.Instance.IsVisble)
        {
            UIDialog<GuideWindowDialog>.Instance.HideArrow();
            UIDialog<GuideWindowDialog>.Instance.Hide();
        }
    }
    /// <summary>
    /// 加载关卡背景音乐
    /// </summary>
    private void LoadBgm()
    {
        BaseSinglton<BgmSounds>.Instance.PlaySound(BgmSounds.BgmSoundType.Game1);
    }
    /// <summary>
    /// 载入随机每日任务
    /// </summary>
    private void LoadDailyTask()
    {
        // Distance restarts at zero for the daily tasks built for this attempt.
        _driveDistance = 0;
        BaseSinglton<TaskManager>.Instance.Build();
    }
    /// <summary>
    /// 载入室内设置信息
    /// </summary>
    private void LoadInterior()
    {
        // Built only once; later changes go through SetInterior.
        if (CurInteriorType == null)
        {
            CurInteriorType = new Dictionary<InteriorContent.InteriorType, InteriorContent>();
            foreach(var pair in SaveDataManager.Instance.Data.CurrentInteriors)
            {
                // Each saved interior type maps to the content GetInterior finds for its saved
                // series number.
                CurInteriorType.Add(pair.Key, GetInterior(pair.Key));
            }
        }
    }
    /// <summary>
    /// 更换室内内饰
    /// </summary>
    public void SetInterior(InteriorContent.InteriorType type, InteriorContent content)
    {
        if (CurInteriorType == null)
        {
            LoadInterior();
        }
        // Replaces or adds the entry for this type; the dialog's LoadInterior is only stored in
        // ChangeInteriorHandle here, not called.
        CurInteriorType[type]=content;
        ChangeInteriorHandle=UIDialog<GameDialog>.Instance.LoadInterior;
    }
    private InteriorContent GetInterior(InteriorContent.InteriorType interiorType)
    {
        // Picks content whose type matches and whose series number equals the saved one; the saved
        // dictionary must hold the type, and First throws when no content matches.
        var curInterior = from value in ContentManager.Instance.DicInteriorContents
                          where value.Value.SeriesNumber == SaveDataManager.Instance.Data.CurrentInteriors[interiorType]&&value.Value.Type==interiorType
                          select value.Value;
        var content = curInterior.First();
        return content;
    }
    /// <summary>
    /// 显示当前游戏景象
    /// </summary>
    public void ShowGameScene()
    {
        // Shows or hides all level objects together through their common parent.
        LevelRoot.SetActive(true);
    }

    /// <summary>
    /// 隐藏当前游戏景象
    /// </summary>
    public void HideGameScene()
    {
        LevelRoot.SetActive(false);
    }
    /// <summary>
    /// 退出游戏回到车库
    /// </summary>
    public void ExitGameToMenu(bool isExitToGarage = true)
    {
        // ExitGame runs first in every exit path, so the level is torn down before the next screen
        // opens.
        ExitGame();
        // While the player is at the vehicle-buying tutorial step, the normal level list opens
        // whatever isExitToGarage says.
        if (GameConfig.NoviceGuideType == NoviceGuideType.BuyVehicle)
        {
            UIDialog<LevelDialog>.Instance.Show(LevelContent.LevelTypes.Normal);
            LoadGameData.ShowGameScene();
        }
        else
        {
            if (isExitToGarage)
            {
                UIDialog<GarageDialog>.Instance.Show(GarageInFromTypes.Level);
            }
            else
            {
                // Reading CurLevelContent here works because ExitGame leaves CurLevel unchanged.
                UIDialog<LevelDialog>.Instance.Show(CurLevelContent.LevelType);
            }
        }
    }
    /// <summary>
    /// 退出游戏回到模式选择
    /// </summary>
    public void ExitGameToMode()
    {
        ExitGame();
        UIDialog<MainDialog>.Instance.Show(isComeBack: true);
    }
    /// <summary>
    /// 退出游戏回到越野界面
    /// </summary>
    public void ExitGameToOffRoad()
    {
        ExitGame();
        // The dunes scene is loaded through the loading dialog when it is not cached yet;
        // otherwise the off-road list opens on the cached scene.
        if (!LoadGameData.DicGameObj.ContainsKey(GamingSceneType.Dunes))
        {
            UIDialog<LoadingDialog>.Instance.LoadOffRoadScene();
        }else{
            UIDialog<LevelDialog>.Instance.Show(LevelContent.LevelTypes.OffRoad);
            LoadGameData.ShowGameScene();
        }
    }
    /// <summary>
    /// 退出游戏进入下一关
    /// </summary>
    public void ExitGameToNextLevel()
    {
        ExitGame();
        // Takes the next level id as the current one plus 1, for example 1005 then 1006; Build
        // then resets and loads it.
        CurLevel += 1;
        Build();
    }
    /// <summary>
    /// 退出游戏
    /// </summary>
    private void ExitGame()
    {
        // Stops the clock first, then turns off both cab cameras and the third-person render
        // before the vehicle is reset.
        _isCountDownTime = false;
        //关闭后窗相机
        CitySimulation.VehicleManager.Instance.FPLeftCamera.enabled = false;
        CitySimulation.VehicleManager.Instance.FPRightCamera.enabled = false;
        BaseSinglton<CameraManager>.Instance.VehicleTPCamera.CloseRender();
        CitySimulation.VehicleManager.Instance.ReloadVehicle();
        ReloadLevel();
        // AI cars belonged to the destroyed level, so the list is emptied with it.
        if (_goLevel != null)
        {
            Destroy(_goLevel);
            DicAICars.Clear();
        }
        BaseSinglton<BgmSounds>.Instance.PlaySound(BgmSounds.BgmSoundType.Garage);
    }
    /// <summary>
    /// 进行下一个停车任务
    /// </summary>
    public void NextMission()
    {
        // Reached through OnCompleteCurrentTaskHandle from Update once a target is ready and the
        // car is in P.
        BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Complete);
        if (!_isPassFirstMission)
        {
            _isPassFirstMission = true;
        }
        // The clock pauses, and the target's handlers, including this method, are unbound before
        // _currentMission moves on. Update therefore cannot call it again during the dialog, and
        // the unbinding hits the target that was bound.
        _isCountDownTime = false;
        UnBindMissionState();
        CitySimulation.VehicleManager.Instance.StopCurVehicleToGearP(() => {
            UIDialog<GameDialog>.Instance.SetGearP();
        });
        // The completed target is marked Complete under the old index, then the index advances.
        listMissionParkingItem[_currentMission].SetAnimState(_currentMission,MissionState.Complete);
        _currentMission++;
        CurTaskState = MissionState.InTheTask;
        // Notifies the daily-task system of each completed target.
        if (BaseSinglton<TaskManager>.Instance.OnParkingComplete!=null)
        {
            BaseSinglton<TaskManager>.Instance.OnParkingComplete.Invoke();
        }
        UIDialog<GameDialog>.Instance.TaskComplete();

        // The dialog decides when each callback runs. In the first, reaching the mission count
        // starts the victory display; otherwise the clock resumes, the resurrection point moves to
        // the car's current pose, and the next target is activated and bound. The second runs
        // GameVictory once all targets are done. Example: with 3 targets, completing the third
        // makes _currentMission 3, which equals MissionCount.
        GameStateChange.Invoke(GameDialog.GameDialogState.Parking, () =>
        {

            if (_currentMission >= _gameInfo.MissionCount)
            {
                //胜利流程
                ShowVictory();
                return;
            }
            _isCountDownTime = true;
            //出生点信息
            _resurrectionPoints = new ResurrectionPoints(CitySimulation.VehicleManager.Instance.CurVehiclePosition, CitySimulation.VehicleManager.Instance.CurVehicleRotation);
            listMissionParkingItem[_currentMission].SetAnimState(_currentMission, MissionState.InTheTask);
            UIDialog<GameDialog>.Instance.InTheTask();
            UIDialog<GameDialog>.Instance.SetTaskParking(listMissionParkingItem[_currentMission].transform);
            BindMissionState();
            // Levels 1009 and 1010 also show the multi-target explanation when their next target
            // starts.
            if (CurLevel == 1009 || CurLevel == 1010)
            {
                UIDialog<ExplainDialog>.Instance.Show(ExplainType.MultiTarget);
            }
        }, () => 
        {
            if (_currentMission >= _gameInfo.MissionCount)
            {
                //胜利流程
                GameVictory();
            }
        });
    }
    /// <summary>
    /// 绑定临时停车任务状态
    /// </summary>
    private void BindMissionState()
    {
        //绑定临时相关状态
        listMissionParkingItem[_currentMission].OnUnMeetTheTaskHandle+= UIDialog<GameDialog>.Instance.InTheTask;
        // The dialog and this class both subscribe to the current target's meet and unmeet events;
        // binding and unbinding must be paired on the same index, or handlers pile up on a target.
        listMissionParkingItem[_currentMission].OnMeetTheTaskHandle+= UIDialog<GameDialog>.Instance.TaskReadyComplete;
        OnCompleteCurrentTaskHandle += NextMission;
        listMissionParkingItem[_currentMission].OnUnMeetTheTaskHandle+=TaskInTheTask;
        listMissionParkingItem[_currentMission].OnMeetTheTaskHandle += TaskReadyComplete;
        // TimeOverHandle and ShowTimeHandle let CalculateTime end the level and update the display
        // only while a target is bound.
        TimeOverHandle = GameFailed;
        ShowTimeHandle = UIDialog<GameDialog>.Instance.LimitTimeShow;
    }
    /// <summary>
    /// 解除临时停车任务状态
    /// </summary>
    private void UnBindMissionState()
    {
        //解除临时相关状态
        listMissionParkingItem[_currentMission].OnUnMeetTheTaskHandle -= UIDialog<GameDialog>.Instance.InTheTask;
        // Removal uses the current _currentMission, so callers must unbind before changing the
        // index.
        listMissionParkingItem[_currentMission].OnMeetTheTaskHandle -= UIDialog<GameDialog>.Instance.TaskReadyComplete;
        listMissionParkingItem[_currentMission].OnUnMeetTheTaskHandle -= TaskInTheTask;
        listMissionParkingItem[_currentMission].OnMeetTheTaskHandle -= TaskReadyComplete;
        // Assigning null drops every subscriber, not just NextMission.
        OnCompleteCurrentTaskHandle = null;
        TimeOverHandle = null;
        ShowTimeHandle = null;
    }

    /// <summary>
    /// 游戏返回
    /// </summary>
    public void GameVictory()
    {
        // Stops the clock so _gameTime holds the finishing time recorded in passLevelInfo.
        _isCountDownTime = false;

        AlneNorAdManager.Instance.FinishLevel(CurLevel.ToString());
        AlneNorAdManager.Instance.TrackEvent(CurLevelContent.SuccessEquipEventId,false);
        AlneNorAdManager.Instance.TrackEvent(CurLevelContent.SuccessPeopleEventId);
        // If this level unlocks the level set as the ad condition, a flag for the next-level ad is
        // saved; finishing the configured sign-in level enables sign-in.
        if (CurLevelContent.ListUnlockId.Contains(GameConfig.SuccessAdConditionLevel))
        {
            PlayerPrefsTools.IsShowNextLevelAd = true;
        }
        if(BaseSinglton<GameManager>.Instance.CurLevel==GameConfig.OpenSignInLevel)
        {
            PlayerPrefsTools.IsOpenSignIn = true;
        }
        //过关界面信息
        passLevelInfo = new PassLevelInfo(CurLevel, _gameTime);
        // During the control tutorial no daily-task callbacks run and no distance is reported.
        if (GameConfig.NoviceGuideType != NoviceGuideType.ControlGuide)
        {
            if(BaseSinglton<TaskManager>.Instance.OnLevelComplete!=null)
            {
                BaseSinglton<TaskManager>.Instance.OnLevelComplete.Invoke();
            }
            CompleteDistanceTask();
        }
    }
    /// <summary>
    /// 展示测试胜利
    /// </summary>
    public void ShowVictory()
    {
        // ShowVictory reads passLevelInfo, which only GameVictory sets.
        BaseSinglton<BgmSounds>.Instance.PlaySound(BgmSounds.BgmSoundType.Settlement);
        // Finishing the control tutorial moves the guide to the vehicle-buying step, saves it and
        // shows the licence hint instead of the success window.
        if (GameConfig.NoviceGuideType == NoviceGuideType.ControlGuide)
        {
            GameConfig.NoviceGuideType = NoviceGuideType.BuyVehicle;
            PlayerPrefsTools.SetIsCompleteGuide(NoviceGuideType.BuyVehicle);
            UIDialog<GuideWindowDialog>.Instance.Show(GuideType.ObtainLicense);
            return;
        }
        HideArrowTips();
        UIDialog<SuccessWindowDialog>.Instance.ShowByAnim(passLevelInfo);
    }
    /// <summary>
    /// 游戏失败
    /// </summary>
    /// <param name="failReason"></param>
    public void GameFailed(FailReason failReason)
    {
		// Impacts are disabled and the clock stops first; only Resurrection, AddMissionTime or a
		// new load turn impacts back on.
		CitySimulation.VehicleManager.Instance.CurVehicleImpact.CanImpact = false;
        _isCountDownTime = false;
        CitySimulation.VehicleManager.Instance.StopCurVehicleToGearP(UIDialog<GameDialog>.Instance.SetGearP);
        HideArrowTips();
        // In the control tutorial any failure restarts from the resurrection point instead of
        // counting lives.
        if (GameConfig.NoviceGuideType == NoviceGuideType.ControlGuide)
        {
            AlneNorAdManager.Instance.TrackEvent("nodoq1");
            ReStartGuide();
            return;
        }
        // The distance so far is reported on every failure, including each impact that still
        // leaves lives.
        CompleteDistanceTask();
        if (failReason == FailReason.Impact)
        {
			// Example: with ImpactTimes 3 the counter goes 2, 1, 0, and the display never shows
			// less than 0; at 2 and 1 the car is simply put back at the resurrection point.
			_curLifeCount--;
			if(_curLifeCount>=0)
			{
				UIDialog<GameDialog>.Instance.LimitLifeShow(_curLifeCount);
			}else
			{
				UIDialog<GameDialog>.Instance.LimitLifeShow(0);
			}
            if (_curLifeCount>0&&_resurrectionPoints!=null)
            {
				GameStateChange.Invoke(GameDialog.GameDialogState.Collision, () => {
					//重生逻辑
					Resurrection();
				}, null);
				return;
            }
			//播放结算声音
			BaseSinglton<BgmSounds>.Instance.PlaySound(BgmSounds.BgmSoundType.Settlement);
            // Out of lives: one resurrection is offered if none was used yet, a resurrection point
            // exists, the ad flag is on and the first target was completed. Otherwise the level
            // fails for good and its handlers are unbound.
            GameStateChange.Invoke(GameDialog.GameDialogState.Collision, () => {
                //重生逻辑
                if (!_isResurrected && _resurrectionPoints != null && GameConfig.IsShowNextLevelAd&&_isPassFirstMission)
                {
                    _isResurrected = true;
                    UIDialog<ResurrectionWindowDialog>.Instance.Show(isComeBack: true);
                }
                else
                {
                    _isFail = true;
                    UnBindMissionState();
                    AlneNorAdManager.Instance.FailLevel(CurLevel.ToString());
                    AlneNorAdManager.Instance.TrackEvent(CurLevelContent.FailureImpactPeopleEventId,false);
                    UIDialog<FailureWindowDialog>.Instance.Show(failReason);
                }
            }, null);
        }
        else if (failReason == FailReason.ResurrectFailed)
        {
            // A declined or failed resurrection ends the level and is shown to the player as an
            // impact failure.
            _isFail = true;
            UnBindMissionState();
            AlneNorAdManager.Instance.FailLevel(CurLevel.ToString());
            AlneNorAdManager.Instance.TrackEvent(CurLevelContent.FailureImpactPeopleEventId,false);
            UIDialog<FailureWindowDialog>.Instance.Show(FailReason.Impact);
        }
        else if(failReason==FailReason.TimeOut)
        {
			BaseSinglton<BgmSounds>.Instance.PlaySound(BgmSounds.BgmSoundType.Settlement);
            // The first time-out with the ad flag on offers a time extension once; the next
            // time-out fails the level.
            if (!_isAddTime&&GameConfig.IsShowNextLevelAd)
           {
                _isAddTime=true;
                UIDialog<OvertimeWindowDialog>.Instance.Show(isComeBack: true);
            }
            else
            {
                _isFail = true;
                UnBindMissionState();
                AlneNorAdManager.Instance.FailLevel(CurLevel.ToString());
                AlneNorAdManager.Instance.TrackEvent(CurLevelContent.FailureTimeOutPeopleEventId,false);
                UIDialog<FailureWindowDialog>.Instance.Show(failReason);
            }
        }

    }
    /// <summary>
    /// 完成关卡相关距离任务
    /// </summary>
    public void CompleteDistanceTask()
    {
        // Sends the running total, not the distance since the last report, so a listener receives
        // the whole distance each time.
        if(BaseSinglton<TaskManager>.Instance.OnDriveDistanceChange!=null)
        {
            BaseSinglton<TaskManager>.Instance.OnDriveDistanceChange.Invoke(_driveDistance);
        }
    }
    /// <summary>
    /// 失败车辆重生
    /// </summary>
    public void Resurrection()
    {
        // Needs _resurrectionPoints to be set. The car is moved at once; impacts and the clock
        // return only when the countdown state's callback runs.
        BaseSinglton<BgmSounds>.Instance.PlaySound(BgmSounds.BgmSoundType.Game1);
        CitySimulation.VehicleManager.Instance.SetVehicleLocation(_resurrectionPoints.position, _resurrectionPoints.quaternion);
        GameStateChange.Invoke(GameDialog.GameDialogState.StartCountDown, ()=>{
            CitySimulation.VehicleManager.Instance.CurVehicleImpact.CanImpact = true;
            _isCountDownTime = true;
            if (GameConfig.NoviceGuideType == NoviceGuideType.ControlGuide)
            {
                UIDialog<GuideWindowDialog>.Instance.Show(GuideType.GearD);
            }
        }, null);
    }
    /// <summary>
    /// 刷新重生计数
    /// </summary>
    public void RefreshResurrectionTimes()
    {
        // Restores the full life count of the current vehicle and updates the display.
        _curLifeCount = CitySimulation.VehicleManager.Instance.DicVehicleData[CurVehicle].ImpactTimes;
        UIDialog<GameDialog>.Instance.LimitLifeShow(_curLifeCount);
    }
    /// <summary>
    /// 广告时间返还
    /// </summary>
    public void AddMissionTime()
    {
        BaseSinglton<BgmSounds>.Instance.PlaySound(BgmSounds.BgmSoundType.Game1);
        GameStateChange.Invoke(GameDialog.GameDialogState.StartCountDown, () => {
            // The extension is a fixed 30 seconds that replaces the remaining time rather than
            // adding to it, and the clock restarts only in the countdown state's callback.
            _countDownTime = 30;
            CitySimulation.VehicleManager.Instance.CurVehicleImpact.CanImpact = true;
            _isCountDownTime = true;
        }, null);
    }
    /// <summary>
    /// Subscribed to the target's unmeet and meet events by BindMissionState.
    /// </summary>
    private void TaskInTheTask()
    {
        TaskStatusChange(MissionState.InTheTask);
    }
    private void TaskReadyComplete()
    {
        TaskStatusChange(MissionState.ReadyComplete);
    }
    /// <summary>
    /// 临时停车任务状态发生变化
    /// </summary>
    private void TaskStatusChange(MissionState state)
    {
        // Records the state that Update checks and updates the target's animation; the hints below
        // run only in the control tutorial or in levels listed for pointer gear P.
        CurTaskState = state;
        listMissionParkingItem[_currentMission].SetAnimState(_currentMission, CurTaskState);
        //引导新手操作
        if (GameConfig.NoviceGuideType == NoviceGuideType.ControlGuide)
        {
            if (CurTaskState == MissionState.InTheTask)
            {
                UIDialog<GuideWindowDialog>.Instance.Show(GuideType.UnGearP);
            }
            else if (CurTaskState == MissionState.ReadyComplete)
            {
                UIDialog<GuideWindowDialog>.Instance.Show(GuideType.Brake);
            }
        }
        //引导摇杆操作
        if (GameConfig.PointerGearPLevel.Contains(CurLevel))
        {
            if (CurTaskState == MissionState.InTheTask)
            {
                UIDialog<GuideWindowDialog>.Instance.Show(GuideType.UnPointerGearP);
            }
            else if (CurTaskState == MissionState.ReadyComplete)
            {
                UIDialog<GuideWindowDialog>.Instance.Show(GuideType.PointerBrake);
            }
        }
    }

    /// <summary>
    /// 切换摄像机视角
    /// </summary>
    public void SetPersonView()
    {
        // The vehicle data must hold an entry for CurVehicle; it opens and closes the rear-view
        // mirrors.
        var curVehicleData = CitySimulation.VehicleManager.Instance.DicVehicleData[CurVehicle];

        if (GameConfig.IsFirstPersonPerspective)
        {
            if(_goRoofTop!=null)
            {
                _goRoofTop.SetActive(true);
            }
            // In first person exactly one cab camera is on, chosen by IsRightView, and the dialog
            // moves the cab display to the same side; the roof is shown and third-person rendering
            // stops.
            CitySimulation.VehicleManager.Instance.FPLeftCamera.enabled = !GameConfig.IsRightView;
            CitySimulation.VehicleManager.Instance.FPRightCamera.enabled = GameConfig.IsRightView;
            UIDialog<GameDialog>.Instance.ChangeCabPos(GameConfig.IsRightView);
            BaseSinglton<CameraManager>.Instance.VehicleTPCamera.CloseRender();


            //展示后视镜
            curVehicleData.OpenRearviewMirrors();
        }
        else
        {
            if(_goRoofTop!=null)
            {
                _goRoofTop.SetActive(false);
            }
            // Third person turns off both cab cameras, hides the roof and closes the mirrors.
            CitySimulation.VehicleManager.Instance.FPRightCamera.enabled = false;
            CitySimulation.VehicleManager.Instance.FPLeftCamera.enabled = false;
            BaseSinglton<CameraManager>.Instance.VehicleTPCamera.OpenRender();


            //关闭后视镜
            curVehicleData.CloseRearviewMirrors();
        }
    }


    /// <summary>
    /// 当前主线章节奖励因子
    /// </summary>
    public float ChapterCoe()
    {
        // Grows by 20% per unlocked career chapter beyond the first: chapter 1 gives 1, chapter 3
        // gives 1.2² = 1.44.
        float coe = Mathf.Pow(1.2f, BaseSinglton<GameManager>.Instance.MaxCareerChapter() - 1);
        return coe;
    }
    /// <summary>
    /// 获取最大开放章节数量
    /// </summary>
    /// <returns></returns>
    public int MaxCareerChapter()
    {
        // Maps each career chapter to the smallest level id in it, taken as the level that opens
        // that chapter.
        Dictionary<int, int> UnlockFirstLevel =
        (from x in ContentManager.Instance.DicLevelContents
         where x.Value.LevelType == LevelContent.LevelTypes.Normal
         group x by x.Value.Chapter
         into y
         select new { key = y.Key, value = (from z in y select z.Value.Id).Min() }
        ).ToDictionary(k => k.key, v => v.value);

        int MaxChapter = (from x in ContentManager.Instance.DicLevelContents where x.Value.LevelType == LevelContent.LevelTypes.Normal select x.Value.Chapter).Max();
        // Walks down from the highest chapter and returns the first whose opening level is
        // unlocked in the save data. Every chapter number from 1 to the maximum needs a level, and
        // each opening level needs a save entry, or the lookups throw. Example: chapters 1–4 with
        // the opening levels of 1 and 2 unlocked return 2.
        for (int i = MaxChapter; i > 0; i--)
        {
            var isFound = SaveDataManager.Instance.Data.LevelDatas[UnlockFirstLevel[i]].IsUnlock;
            if (isFound)
            {
                return i;
            }
        }
        // Falls back to chapter 1 when nothing is unlocked.
        return 1;
    }
    /// <summary>
    /// 获取最大开放越野章节数量
    /// </summary>
    /// <returns></returns>
    public int MaxOffRoadChapter()
    {
        // Same search as MaxCareerChapter, over off-road levels.
        Dictionary<int, int> UnlockFirstLevel =
        (from x in ContentManager.Instance.DicLevelContents
         where x.Value.LevelType == LevelContent.LevelTypes.OffRoad
         group x by x.Value.Chapter
         into y
         select new { key = y.Key, value = (from z in y select z.Value.Id).Min() }
        ).ToDictionary(k => k.key, v => v.value);
        int MaxChapter = (from x in ContentManager.Instance.DicLevelContents where x.Value.LevelType == LevelContent.LevelTypes.OffRoad select x.Value.Chapter).Max();
        for (int i = MaxChapter; i > 0; i--)
        {
            var isFound = SaveDataManager.Instance.Data.LevelDatas[UnlockFirstLevel[i]].IsUnlock;
            if (isFound)
            {
                return i;
            }
        }
        // Unlike the career version, having no unlocked off-road chapter gives 0.
        return 0;
    }
    
    /// <summary>
    /// 获取当前关卡所需耗电量
    /// </summary>
    /// <returns></returns>
    public int GetCurLevelConsumeEnergy()
    {
        // Energy cost read straight from the current level's data.
        return UtilsTools.FindLevelContent(CurLevel).ConsumeEnergy;
    }
    #region 车辆数值展示

    /// <summary>
    /// 车速展示
    /// </summary>
    public void ShowRpm()
    {
        // Speed updates only once a vehicle controller exists; otherwise SpeedShow keeps its last
        // value.
        if (CitySimulation.VehicleManager.Instance.CurVehicleController != null)
        {
            SpeedShow = UtilsTools.FormatSpeed(CitySimulation.VehicleManager.Instance.CurVehicleController.speed);
            if (OnShowVehicleMPHHandle != null)
            {
                OnShowVehicleMPHHandle.Invoke(SpeedShow);
            }
        }
    }
    /// <summary>
    /// 计算行车距离
    /// </summary>
    private void CalculateDistance()
    {
        // Distance accumulates only while a task listens for it. Example: speed 10 over a
        // 0.02-second frame adds 0.2, in the controller's speed units.
        if (BaseSinglton<TaskManager>.Instance.OnDriveDistanceChange != null && CitySimulation.VehicleManager.Instance.CurVehicleController != null)
        {
            float addDistance = CitySimulation.VehicleManager.Instance.CurVehicleController.speed * Time.deltaTime;
            _driveDistance += addDistance;
        }
    }
    #endregion

    #region 游戏时间计算

    /// <summary>
    /// _hasCountDownTime decides whether the level has a limit at all, while _isCountDownTime
    /// pauses or resumes the clock; elapsed time grows only while the clock runs.
    /// </summary>
    private void CalculateTime()
    {
        if (_hasCountDownTime)
        {
            if (_isCountDownTime)
            {
                _countDownTime -= Time.deltaTime;
                _gameTime += Time.deltaTime;
                if (ShowTimeHandle != null)
                {
                    ShowTimeHandle.Invoke(_gameTime, _countDownTime);
                }
                // The time-out fires once, because the clock stops at the same moment; failure
                // follows only if a target is still bound, after the TimeOver state's callback.
                if (_countDownTime <= 0)
                {
                    _isCountDownTime = false;
                    ShowTimeHandle.Invoke(_gameTime, 0);
                    if (TimeOverHandle != null)
                    {
                        GameStateChange.Invoke(GameDialog.GameDialogState.TimeOver, () => {
                        TimeOverHandle.Invoke(FailReason.TimeOut);
                    }, null);
                    }
                }
            }
        }
        else
        {
            // Without a limit the remaining time stays 0 and only the elapsed time is shown.
            if (_isCountDownTime)
            {
                _gameTime += Time.deltaTime;
                if (ShowTimeHandle != null)
                {
                    ShowTimeHandle.Invoke(_gameTime, _countDownTime);
                }
            }
        }
    }
    #endregion

    #region Unity生命周期
    void Update()
    {
        // Completion needs both the ready state and the park gear; NextMission sets the state back
        // to InTheTask and unbinds the handler, so this fires once per target.
        if (CurTaskState == MissionState.ReadyComplete && CitySimulation.VehicleManager.Instance.CurGearBox != null&&CitySimulation.VehicleManager.Instance.CurGearBox.TransmissionGearSelector == TransmissionGearSelector.P)
        {
            if (OnCompleteCurrentTaskHandle != null)
            {
                OnCompleteCurrentTaskHandle();
            }
        }
        // Speed, time and distance update every frame, even outside a level.
        ShowRpm();
        CalculateTime();
        CalculateDistance();

        // Pressing T cuts the remaining time to 3 seconds, so a running countdown ends shortly.
        if (Input.GetKeyDown(KeyCode.T))
        {
            _countDownTime = 3;
        }
        // Only while a level's clock runs: GameStateChange is null before the first level, and
        // a passed, failed or left level has nothing left to win.
        if (Input.GetKeyDown(KeyCode.V) && _isCountDownTime)
        {
            GameStateChange.Invoke(GameDialog.GameDialogState.Parking, () => {
                //胜利流程
                ShowVictory();
            }, () => {
                //胜利流程
                GameVictory();
            });
        }
    }
    #endregion
    #region 新手引导流程
    /// <summary>
    /// 引导游戏Build
    /// </summary>
    public void GuideBuild()
    {
        // Unlike Build, marks the resurrection and the time extension as already used, so neither
        // is offered, and skips the daily tasks.
        CurTaskState = MissionState.InTheTask;
        _isResurrected = true;
        _isAddTime = true;
        _isCountDownTime = false;
        _resurrectionPoints = null;
        LoadGameLevel();
        LoadGameVehicle();
        LoadUI();
        LoadBgm();
        UnBindMissionState();
        BindMissionState();
    }
    /// <summary>
    /// 执行新手引导
    /// </summary>
    public void StartGuide()
    {
        _isGuideMode = true;
        // Uses the first level of type Guide and always the BlackMolly vehicle; First throws if no
        // guide level exists.
        LevelContent guideContent = ContentManager.Instance.DicLevelContents.Where(x => x.Value.LevelType == LevelContent.LevelTypes.Guide).Select(x => x.Value).First();
        BaseSinglton<GameManager>.Instance.CurLevel = guideContent.Id;
        BaseSinglton<GameManager>.Instance.CurVehicle = CitySimulation.VehicleManager.Vehicles.BlackMolly;
        GuideBuild();
    }
    /// <summary>
    /// 重新执行新手引导
    /// </summary>
    public void ReStartGuide()
    {
        // Shows the collision state, then puts the car back at the resurrection point set by
        // LoadGameLevel or moved by NextMission.
        GameStateChange.Invoke(GameDialog.GameDialogState.Collision, () => {
            //教学重新开始逻辑
            Resurrection();
        }, null);
    }

    #endregion
}
