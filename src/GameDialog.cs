/*
 * Drives the in-game driving HUD. It binds the on-screen pedals, gear lever, steering touch area
 * and buttons to the vehicle input, and shows the three rear-view cameras in raw images. It turns
 * speed, engine-speed and fuel values into dashboard needle angles, and plays the tip animations
 * that open and end a run. Init finds every widget by path once and wires the events. ShowByAnim
 * resets per-run state, while AfterShow fetches the input object, assigns the mirror textures and
 * subscribes to GameManager and TimerManager events, which AfterHide removes again. While the
 * dialog is shown, each update moves an edge arrow toward the parking target, and the nested
 * LevelLight tracks which mission light is current on the radar strip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CitySimulation;
using Sound;

/// <summary>
///GameDialog主界面
/// </summary>
public class GameDialog : UIDialog<GameDialog>
{
    /// <summary>
    /// 任务动画
    /// </summary>
    private const string ANIM_TIPS_Level = "UITipsLevel";
    /// <summary>
    /// Selects which tip animation ChangeStateInvoke plays. Start, Level and StartCountDown run as
    /// one chain in that order; the other values each play a single tip.
    /// </summary>
    public enum GameDialogState
    {
        Start,
        Level,
        StartCountDown,
        Collision,
        TimeOver,
        Parking,
    }
    private const string ANIM_TIPS_COUNTDOWN = "UITipsCountDown";
    /// <summary>
    /// The collision and time-over tips share one clip name, and each plays it on its own Animation
    /// component.
    /// </summary>
    private const string ANIM_TIPS_COLLISION = "UITipsFail";
    private const string ANIM_TIPS_OVERTIME = "UITipsFail";
    private const string ANIM_TIPS_PARKING = "UITipsParking";
    /// <summary>
    /// UI界面动画
    /// </summary>
    private const string ANIM_UI_IN = "UIGameIn";
    /// <summary>
    /// Played on the durability text each time LimitLifeShow writes a new count.
    /// </summary>
    private const string ANIM_UI_LIFE_CHANGE = "UIImpactTimesReduce";
    //速度界面显示相关
    private const float SPEED_TO_SHOW_COFF = 3.6f;
    //方向盘值到角度的转化系数
    private const float STEER_MID_VALUE = 0.5f;
    private const float STEER_AXIS_COFF = 2f;
    private const float STEER_RECOVY_TIME = 3f;
    /// <summary>
    /// Upper bound, in degrees, of the fuel needle; ShowByAnim scales the saved energy into the
    /// range 0 to 139.
    /// </summary>
    private const float MaxFuelPointerAngel = 139f;
    /// <summary>
    /// 油门刹车亮暗贴图路径
    /// </summary>
    private const string GAS_UP_SPRITE_PATH = "UI/UI_Game_Control_Gas_Static";
    /// <summary>
    /// Each pedal swaps between its static and activation sprite on press and release in
    /// PointerEvent.
    /// </summary>
    private const string GAS_DOWN_SPRITE_PATH = "UI/UI_Game_Control_Gas_Activation";
    private const string BRAKE_UP_SPRITE_PATH = "UI/UI_Game_Control_Brake_Static";
    private const string BRAKE_DOWN_SPRITE_PATH = "UI/UI_Game_Control_Brake_Activation";
    /// <summary>
    /// 车内视角切换动画
    /// </summary>
    private const string ANIM_CHANGE_VIEW_TP = "UIInteriorTP";
    private const string ANIM_CHANGE_VIEW_FP = "UIInteriorFP";
    /// <summary>
    /// 后视镜 Render Texture 路径 
    /// </summary>
    private const string MID_RENDER_TEXTURE = "RenderTexture/BackMidMirror";
    /// <summary>
    /// Loaded in AfterShow and set both as the mirror camera's target and as the RawImage texture,
    /// so each camera draws straight into the HUD.
    /// </summary>
    private const string LEFT_RENDER_TEXTURE = "RenderTexture/BackLeftMirror";
    private const string RIGHT_RENDER_TEXTURE = "RenderTexture/BackRightMirror";
    //界面相关UI控件
    private ControlModeEmulation _controlModeEmulation;
    private ControlGear _gear;
    /// <summary>
    /// Brake and gas press and release both arrive through the three-argument PointerEvent, which
    /// tells them apart by comparing against these two fields.
    /// </summary>
    private PointerHandleEvent _pointerBrake, _pointerGas;
    
    //级别任务的显示
    private Text _txtLeftTime;
    private Text _txtLimitTime;
    //任务模块显示
    private GameObject _objLimitTimeOn;
    private GameObject _objLimitTimeOff; 
    private GameObject _objLevelInfo;
    private CanvasGroup _objLevelRadar;
    private Text _txtLevel;
    private Text _txtImpact;
    private Text _txtTimeOver;
    private Text _txtParkingSuccess;    //泊车界面显示
    private Text _txtLife;
    private Image _imgGas, _imgBrake;
    private Image _imgApillarL, _imgApillarR;
    private Transform _steerNode;
    private Transform _brakeNode;
    private Transform _gasNode;
    private Transform _transTaskTips;
    private Image _imgSteer;
    private Image _imgDashBoard;
    private Image _imgDashBoardGearD;
    private Image _imgDashBoardGearN;
    private Image _imgDashBoardGearP;
    private Image _imgDashBoardGearR;
    private Image _imgDashBoardMPHPointer;
    private Image _imgDashBoardRPMPointer;
    private Image _imgGear;
    private Image _imgGearD;
    private Image _imgGearP;
    private Image _imgGearN;
    private Image _imgGearR;
    private Image _imgGearHandle;
    /// <summary>
    /// Reset to 0, and set to the mission count, on every ShowByAnim.
    /// </summary>
    private int _currentLittleLevel;
    private int _totalLittleLevel;
    //按键相关
    private Button _btnChangeView;
    private MultiImageButton _btnPause, _btnNextLevel;
    ////界面动画
    private Animation _animChangeView;
    private LevelLight _levelLight;
    //方向盘相关
    private PointerHandleEvent _pointerTouchArea;
    /// <summary>
    /// Assigned in AfterShow from VehicleManager; the pedal handlers call throttle and brake
    /// methods on it.
    /// </summary>
    private CarPhoneInput _carPhoneInput;
    //摄像头显示相关
    private RawImage _renderMidMirror;
    private RawImage _renderLeftMirror;
    private RawImage _renderRightMirror;
	//车内相关控件
	private RectTransform _mphPointer, _rpmPointer, _fuelPointer;
    //小游戏主相关界面动画
    private Animation _anim;    
    /// <summary>
    /// Each tip object owns its own Animation, and ChangeStateInvoke turns the object on before its
    /// clip and off after it.
    /// </summary>
    private Animation _animLevel;
    private Animation _animReadyStart;
    private Animation _animCollision;
    private Animation _animOverTime;
    private Animation _animParking;
    private Animation _animLifeChange;
    /// <summary>
    /// Fired when the brake is pressed, and also when a pointer only enters the brake area; when it
    /// is null, nothing is notified.
    /// </summary>
    public Action OnBrakeHandle;
    private Vector3 cubeDir;
    private Vector3 carDir;
    /// <summary>
    /// Filled by TaskTipsInit with the screen center in pixels, the arrow image size, and the
    /// half-diagonal length used to push the arrow out to the screen border.
    /// </summary>
    private Vector2 screenCenter;
    private float imageWidth, imageHeight;
    private float distance;
    private Vector2 arrowDir;
    /// <summary>
    /// The arrow is drawn only while this is true and a target is set; ShowByAnim resets it to
    /// false.
    /// </summary>
    private bool isOpenTips = false;
    private Transform taskParking;
    /// <summary>
    /// Needle scale factors: degrees per unit of speed, and degrees per unit of engine speed.
    /// </summary>
    private static float SpeedInterval = 1.1f;
    private static float RPMRatio = 0.05f;
    /// <summary>
    /// Captured once, when the class statics initialize, from the screen size at that moment. For
    /// 1920x1080 this gives 1.777…, 960 and 540; the halves use integer division first.
    /// </summary>
    private static float AspectRatio = (float)Screen.width / Screen.height;
    private static float OriginalX = Screen.width / 2;
    private static float OriginalY = Screen.height / 2;

    /// <summary>
    /// Returns the input object that AfterShow stored; it is null until AfterShow has run once.
    /// </summary>
    public CarPhoneInput CarPhoneInput
    {
        get { return _carPhoneInput; }
    }

    public GameDialog(){}

    //初始化界面
    public override void Init()
    {
        // Base setup runs first. Every widget is then resolved by a fixed hierarchy path, so a
        // renamed or moved child in the panel makes its lookup fail here. Pedal and touch-area
        // handlers are attached only here, once. LoadInterior runs last because it writes sprites
        // into images found above.
        base.Init();
        _controlModeEmulation = ControlModeEmulation.BuildBind(PanelTran.Find("ControlPart").gameObject);
        _pointerBrake = PanelTran.Find("ControlPart/ControlBrake/PointerHandle").GetComponent<PointerHandleEvent>();
        _pointerGas = PanelTran.Find("ControlPart/ControlGas/PointerHandle").GetComponent<PointerHandleEvent>();
        _gear = ControlGear.BuildBind(PanelTran.Find("ControlPart/ControlGear").gameObject);
        _txtLimitTime = PanelTran.Find("InteriorPart/LevelInfo/LimitTime/TxtValue").GetComponent<Text>();
        _txtLevel = PanelTran.Find("TipsPart/TipsLevel/Txt1").GetComponent<Text>();
        _txtImpact = PanelTran.Find("TipsPart/TipsCollision/Txt1").GetComponent<Text>();
        _txtTimeOver = PanelTran.Find("TipsPart/TipsOvertime/Txt1").GetComponent<Text>();
        _txtParkingSuccess = PanelTran.Find("TipsPart/TipsParking/Txt1").GetComponent<Text>();
        _txtLife = PanelTran.Find("InteriorPart/LevelInfo/Durable/TxtValue").GetComponent<Text>();
        _txtLeftTime = PanelTran.Find("InteriorPart/LevelInfo/LimitTime").GetComponent<Text>();
        _imgGas = PanelTran.Find("ControlPart/ControlGas").GetComponent<Image>();
        _imgApillarL = PanelTran.Find("InteriorPart/InteriorBottom/A-pillarL").GetComponent<Image>();
        _imgApillarR = PanelTran.Find("InteriorPart/InteriorBottom/A-pillarR").GetComponent<Image>();
        _imgBrake = PanelTran.Find("ControlPart/ControlBrake").GetComponent<Image>();
        _btnChangeView = PanelTran.Find("ButtonPart/BtnCamera").GetComponent<Button>();
        _btnPause = PanelTran.Find("ButtonPart/BtnPause").GetComponent<MultiImageButton>();
        _btnNextLevel = PanelTran.Find("ButtonPart/BtnNextLevel").GetComponent<MultiImageButton>();
        _pointerTouchArea = PanelTran.Find("TouchArea").GetComponent<PointerHandleEvent>();
        _renderMidMirror = PanelTran.Find("InteriorPart/RearviewMirror/MaskMidRender/ImgMidRender").GetComponent<RawImage>();
        _renderLeftMirror = PanelTran.Find("InteriorPart/RearviewMirror/MaskLeftRender/ImgLeftRender").GetComponent<RawImage>();
        _renderRightMirror = PanelTran.Find("InteriorPart/RearviewMirror/MaskRightRender/ImgRightRender").GetComponent<RawImage>();
        _mphPointer = PanelTran.Find("InteriorPart/InteriorDashboard/MPHPointer").GetComponent<RectTransform>();
        _rpmPointer = PanelTran.Find("InteriorPart/InteriorDashboard/RMPPointer").GetComponent<RectTransform>();
        _fuelPointer = PanelTran.Find("InteriorPart/InteriorDashboard/OGPointer").GetComponent<RectTransform>();
        _animChangeView = PanelTran.Find("InteriorPart").GetComponent<Animation>();
        _animLevel = PanelTran.Find("TipsPart/TipsLevel").GetComponent<Animation>();
        _animReadyStart = PanelTran.Find("TipsPart/TipsCountDown").GetComponent<Animation>();
        _animCollision = PanelTran.Find("TipsPart/TipsCollision").GetComponent<Animation>();
        _animOverTime = PanelTran.Find("TipsPart/TipsOvertime").GetComponent<Animation>();
        _animParking = PanelTran.Find("TipsPart/TipsParking").GetComponent<Animation>();
        // Same node as the durability text; its Animation plays on each life change.
        _animLifeChange = PanelTran.Find("InteriorPart/LevelInfo/Durable/TxtValue").GetComponent<Animation>();
        _anim = PanelTran.GetComponent<Animation>();
        _steerNode = PanelTran.Find("ControlPart/ControlSteeringWheel");
        _brakeNode = PanelTran.Find("ControlPart/ControlBrake");
        _gasNode = PanelTran.Find("ControlPart/ControlGas");
        _transTaskTips = PanelTran.Find("TaskPart/TaskTips");
        _objLevelInfo = PanelTran.Find("InteriorPart/LevelInfo").gameObject;
        _objLevelRadar = PanelTran.Find("InteriorPart/LevelRadar").GetComponent<CanvasGroup>();

        _imgSteer = PanelTran.Find("ControlPart/ControlSteeringWheel/ImgSteering/ControlSteeringWheel").GetComponent<Image>();
        _imgDashBoard = PanelTran.Find("InteriorPart/InteriorDashboard").GetComponent<Image>();
        _imgDashBoardGearD = PanelTran.Find("InteriorPart/InteriorDashboard/GearState/GearD").GetComponent<Image>();
        _imgDashBoardGearN = PanelTran.Find("InteriorPart/InteriorDashboard/GearState/GearN").GetComponent<Image>();
        _imgDashBoardGearP = PanelTran.Find("InteriorPart/InteriorDashboard/GearState/GearP").GetComponent<Image>();
        _imgDashBoardGearR = PanelTran.Find("InteriorPart/InteriorDashboard/GearState/GearR").GetComponent<Image>();
        _imgDashBoardMPHPointer = PanelTran.Find("InteriorPart/InteriorDashboard/MPHPointer/Img").GetComponent<Image>();
        _imgDashBoardRPMPointer = PanelTran.Find("InteriorPart/InteriorDashboard/RMPPointer/Img").GetComponent<Image>();
        _imgGear = PanelTran.Find("ControlPart/ControlGear").GetComponent<Image>();
        _imgGearD = PanelTran.Find("ControlPart/ControlGear/GearState/GearD").GetComponent<Image>();
        _imgGearN = PanelTran.Find("ControlPart/ControlGear/GearState/GearN").GetComponent<Image>();
        _imgGearP = PanelTran.Find("ControlPart/ControlGear/GearState/GearP").GetComponent<Image>();
        _imgGearR = PanelTran.Find("ControlPart/ControlGear/GearState/GearR").GetComponent<Image>();
        _imgGearHandle = PanelTran.Find("ControlPart/ControlGear/Gear/UIHandle").GetComponent<Image>();
        //事件安装
        _pointerBrake.OnDown += (eventData) =>
        {
            PointerEvent(eventData, _pointerBrake, true);
        };
        _pointerBrake.OnUp += (eventData) =>
        {
			PointerEvent(eventData, _pointerBrake, false);
        };
        _pointerBrake.OnEnter += (eventData) =>
        {
            // Entering the brake area without pressing still notifies OnBrakeHandle, through the
            // one-argument overload.
            PointerEvent(eventData);
        };
        _pointerGas.OnDown += (eventData) =>
        {
            PointerEvent(eventData, _pointerGas, true);
        };
        _pointerGas.OnUp += (eventData) =>
        {
			PointerEvent(eventData, _pointerGas, false);
        };
        _pointerTouchArea.OnDown += (eventData) =>
        {
            // Presses and releases on the touch area maintain GameManager's list of pointer ids
            // currently touching the play area.
            TouchAreaEvent(eventData, true);
        };
        _pointerTouchArea.OnUp += (eventData) =>
        {
            TouchAreaEvent(eventData, false);
        };
        _btnChangeView.onClick.AddListener(() => OnBtnClick(_btnChangeView));
        _btnPause.onClick.AddListener(() => OnBtnClick(_btnPause));
        _btnNextLevel.onClick.AddListener(() => OnBtnClick(_btnNextLevel));
        _btnNextLevel.gameObject.SetActive(false);
        LoadInterior();
    }
    

    public override void OnLanguageChangedImmediate()
    {
        // Refreshes the four fixed tip and label texts from LanguageManager keys whenever the
        // language changes.
        base.OnLanguageChangedImmediate();
        _txtImpact.text = LanguageManager.Instance.GetValue(1013002);
        _txtTimeOver.text = LanguageManager.Instance.GetValue(1013003);
        _txtParkingSuccess.text = LanguageManager.Instance.GetValue(1013004);
        _txtLeftTime.text = LanguageManager.Instance.GetValue(1013005);
    }

    //以动画的方式显示，动画播放完成后开始游戏
    public void ShowByAnim(GameManager.GameInfo gameInfo)
    {
        // Show runs first and the per-run state follows. A fresh LevelLight is built each time,
        // resetting the radar lights to the new mission count, and its first light gets the
        // current-task clip. The time label shows the limit time, and the durability label starts
        // at the vehicle's ImpactTimes.
        Show();
        _currentLittleLevel = 0 ;
        _totalLittleLevel = gameInfo.MissionCount;
        _levelLight = new LevelLight(PanelTran.Find("InteriorPart/LevelRadar").gameObject, gameInfo.MissionCount);
        LimitTimeShow(0, gameInfo.LimitTime);
        _txtLife.text = VehicleManager.Instance.DicVehicleData[GameManager.Instance.CurVehicle].ImpactTimes.ToString();

        GameManager.Instance.SetPersonView();
        _controlModeEmulation.EnableMode(_carPhoneInput);
        _gear.Enable(_carPhoneInput);
        _levelLight.InTheTask();
        // In the control guide the title uses a fixed text; otherwise the level's Sort number is
        // formatted into it.
        if (GameConfig.NoviceGuideType == NoviceGuideType.ControlGuide)
        {
            _txtLevel.text = LanguageManager.Instance.GetValue(4001019);
        }
        else
        {
            _txtLevel.text = LanguageManager.Instance.GetValueToFormat(1013001, new[]
            {
                GameManager.Instance.CurLevelContent.Sort.ToString()
            });
        }
        // Energy divided by 10 is scaled onto 0 to 139 degrees. Any energy of 10 or more pins the
        // needle at 139, and a negative value clamps it to 0.
        float angel = Mathf.Clamp(SaveDataManager.Instance.Energy / 10 * MaxFuelPointerAngel, 0, MaxFuelPointerAngel);
        _fuelPointer.localEulerAngles = new Vector3(0, 0, angel);
        // Resets the arrow layout data and keeps the arrow off until SetTaskTipsState(true) is
        // called.
        TaskTipsInit();
    }

    //显示完全时实现的方法
    public override void AfterShow()
    {
        // In the control guide the level info, radar and pause button are hidden; otherwise all
        // three are shown. Pedal and steering positions are reapplied from the saved side
        // preference on every show.
        base.AfterShow();
        if (GameConfig.NoviceGuideType == NoviceGuideType.ControlGuide)
        {
            _objLevelInfo.gameObject.SetActive(false);
            _objLevelRadar.alpha = 0;
            _btnPause.gameObject.SetActive(false);
        }
        else
        {
            _btnPause.gameObject.SetActive(true);
            _objLevelInfo.gameObject.SetActive(true);
            _objLevelRadar.alpha = 1;
        }
        LoadSteerAndGasPos();
        // The input object is fetched here. Show runs this before ShowByAnim goes on, so
        // ShowByAnim passes this same input to EnableMode and the gear.
        _carPhoneInput = VehicleManager.Instance.CarPhoneInput;
        _controlModeEmulation.EnableMode(_carPhoneInput);
        // Each mirror camera renders into a texture that the matching RawImage also displays.
        RenderTexture texture = UtilsTools.LoadRenderTexture(MID_RENDER_TEXTURE);
        VehicleManager.Instance.BackMidMirror.targetTexture = texture;
        _renderMidMirror.texture = texture;
        RenderTexture left = UtilsTools.LoadRenderTexture(LEFT_RENDER_TEXTURE);
        VehicleManager.Instance.BackLeftMirror.targetTexture = left;
        _renderLeftMirror.texture = left;
        RenderTexture right = UtilsTools.LoadRenderTexture(RIGHT_RENDER_TEXTURE);
        VehicleManager.Instance.BackRightMirror.targetTexture = right;
        _renderRightMirror.texture = right;
        // These subscriptions pair with the removals in AfterHide. A delegate added twice is
        // called twice, so every show needs a matching hide.
        GameManager.Instance.OnShowVehicleMPHHandle += SetMphShow;
        GameManager.Instance.OnShowVehicleRPMHandle += SetRpmShow;
        TimerManager.Instance.UpdateEvent += Update;
        // A pending interior change runs once and is then cleared, so it does not repeat on the
        // next show.
        if (GameManager.Instance.ChangeInteriorHandle != null)
        {
            GameManager.Instance.ChangeInteriorHandle();
            GameManager.Instance.ChangeInteriorHandle = null;
        }
    }

    public void LoadInterior()
    {
        // Sprite paths are read by position. The steering wheel uses entry 0. The gear uses 0 for
        // the body, 1 to 4 for D, N, P and R, and 5 for the handle. The dashboard uses 0 for the
        // face, 1 to 4 for the gear letters, and 5 and 6 for the speed and engine-speed needles.
        // Each path list must therefore hold at least that many entries.
        _imgSteer.sprite =  UtilsTools.LoadSprite(GameManager.Instance.CurInteriorType[InteriorContent.InteriorType.Steer].PrefabPaths[0]);
        _imgGear.sprite = UtilsTools.LoadSprite(GameManager.Instance.CurInteriorType[InteriorContent.InteriorType.Gear].PrefabPaths[0]);
        _imgGearD.sprite = UtilsTools.LoadSprite(GameManager.Instance.CurInteriorType[InteriorContent.InteriorType.Gear].PrefabPaths[1]);
        _imgGearN.sprite = UtilsTools.LoadSprite(GameManager.Instance.CurInteriorType[InteriorContent.InteriorType.Gear].PrefabPaths[2]);
        _imgGearP.sprite = UtilsTools.LoadSprite(GameManager.Instance.CurInteriorType[InteriorContent.InteriorType.Gear].PrefabPaths[3]);
        _imgGearR.sprite = UtilsTools.LoadSprite(GameManager.Instance.CurInteriorType[InteriorContent.InteriorType.Gear].PrefabPaths[4]);
        _imgGearHandle.sprite = UtilsTools.LoadSprite(GameManager.Instance.CurInteriorType[InteriorContent.InteriorType.Gear].PrefabPaths[5]);
        _imgDashBoard.sprite = UtilsTools.LoadSprite(GameManager.Instance.CurInteriorType[InteriorContent.InteriorType.DashBoard].PrefabPaths[0]);
        _imgDashBoardGearD.sprite = UtilsTools.LoadSprite(GameManager.Instance.CurInteriorType[InteriorContent.InteriorType.DashBoard].PrefabPaths[1]);
        _imgDashBoardGearN.sprite = UtilsTools.LoadSprite(GameManager.Instance.CurInteriorType[InteriorContent.InteriorType.DashBoard].PrefabPaths[2]);
        _imgDashBoardGearP.sprite = UtilsTools.LoadSprite(GameManager.Instance.CurInteriorType[InteriorContent.InteriorType.DashBoard].PrefabPaths[3]);
        _imgDashBoardGearR.sprite = UtilsTools.LoadSprite(GameManager.Instance.CurInteriorType[InteriorContent.InteriorType.DashBoard].PrefabPaths[4]);
        _imgDashBoardMPHPointer.sprite = UtilsTools.LoadSprite(GameManager.Instance.CurInteriorType[InteriorContent.InteriorType.DashBoard].PrefabPaths[5]);
        _imgDashBoardRPMPointer.sprite = UtilsTools.LoadSprite(GameManager.Instance.CurInteriorType[InteriorContent.InteriorType.DashBoard].PrefabPaths[6]);
    }

    public void LoadSteerAndGasPos()
    {
        // The saved preference picks the side. When true, the steering wheel sits on the left edge
        // 400 units in, with gas and brake on the right at -543 and -243; when false, these are
        // mirrored. Size and y are read first because SetAnchorPos re-anchors each node, which
        // overwrites its size.
        bool isChangeValue = PlayerPrefsTools.SteerLeftOrRight(false,true);
        float steerYValue = _steerNode.GetComponent<RectTransform>().anchoredPosition.y;
        float gasYValue = _gasNode.GetComponent<RectTransform>().anchoredPosition.y;
        float gasXValue = _gasNode.GetComponent<RectTransform>().sizeDelta.x;
        float gasZValue = _gasNode.GetComponent<RectTransform>().sizeDelta.y;
        float brakeYValue = _brakeNode.GetComponent<RectTransform>().anchoredPosition.y;
        float brakeXValue = _brakeNode.GetComponent<RectTransform>().sizeDelta.x;
        float brakeZValue = _brakeNode.GetComponent<RectTransform>().sizeDelta.y;
        if (isChangeValue)
        {
            SetAnchorPos(_steerNode, RectTransform.Edge.Left, 400, steerYValue, 0, 0);
            SetAnchorPos(_gasNode, RectTransform.Edge.Right, -543, gasYValue, gasXValue, gasZValue);
            SetAnchorPos(_brakeNode, RectTransform.Edge.Right, -243, brakeYValue, brakeXValue, brakeZValue);
        }
        else
        {
            SetAnchorPos(_steerNode, RectTransform.Edge.Right, -400, steerYValue, 0, 0);
            SetAnchorPos(_gasNode, RectTransform.Edge.Left, 543, gasYValue, gasXValue, gasZValue);
            SetAnchorPos(_brakeNode, RectTransform.Edge.Left, 243, brakeYValue, brakeXValue, brakeZValue);
        }
    }

    private void SetAnchorPos(Transform transform, RectTransform.Edge edge, float x,float y, float width,float height)
    {
        // Setting zero inset and zero size against the given side and the bottom edge collapses
        // the anchors to that corner, so the later anchoredPosition is measured from there. Size
        // is written last: the steering node, passed 0 by 0, ends up zero-sized, while gas and
        // brake get back their earlier sizes.
        transform.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(edge, 0, 0);
        transform.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0, 0);
        transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
    }

    public void LimitTimeShow(float gameTime, float countDownTime)
    {
        // Only the countdown value is formatted into the label.
        _txtLimitTime.text = UtilsTools.TimeToStringFormat(countDownTime, true);
    }

    public void LimitLifeShow(int count)
    {
        // Shows the new durability count and plays the life-change clip on the label.
        _txtLife.text = count.ToString();
        _animLifeChange.Play(ANIM_UI_LIFE_CHANGE);
    }

    public void PointerEvent(PointerEventData eventData)
    {
        // Only forwards to OnBrakeHandle, if anyone has subscribed.
        if (OnBrakeHandle != null)
        {
            OnBrakeHandle();
        }
    }

    public void PointerEvent(PointerEventData eventData ,PointerHandleEvent pointer, bool isPointerDown)
    {
        // A press swaps in the active pedal sprite and opens the throttle or brake on the input; a
        // release reverses both. The brake also notifies the current vehicle's data entry and, on
        // press, OnBrakeHandle. Any other pointer is ignored.
        if (pointer == _pointerGas)
        {
            if (isPointerDown)
            {
                _imgGas.sprite = UtilsTools.LoadSprite(GAS_DOWN_SPRITE_PATH);
                _carPhoneInput.OpenThrottle();
            }
            else
            {
                _imgGas.sprite = UtilsTools.LoadSprite(GAS_UP_SPRITE_PATH);
                _carPhoneInput.CloseThrottle();
            }
        }
        else if (pointer == _pointerBrake)
        {
            if (isPointerDown)
            {
                _imgBrake.sprite = UtilsTools.LoadSprite(BRAKE_DOWN_SPRITE_PATH);
                _carPhoneInput.OpenBake();
                VehicleManager.Instance.DicVehicleData[GameManager.Instance.CurVehicle].OnBrake();
                if (OnBrakeHandle != null)
                {
                    OnBrakeHandle();
                }
            }
            else
            {
                _imgBrake.sprite = UtilsTools.LoadSprite(BRAKE_UP_SPRITE_PATH);
                _carPhoneInput.CloseBake();
                VehicleManager.Instance.DicVehicleData[GameManager.Instance.CurVehicle].UnBrake();
            }
        }
    }

    private void TouchAreaEvent(PointerEventData eventData, bool isInArea)
    {
        if (isInArea)
        {
            // The list acts as a set of pointer ids: a pointer is added once on press and removed
            // on release, so a repeated press or an unmatched release changes nothing.
            if (!GameManager.Instance.ListGameTouchArea.Contains(eventData.pointerId))
                GameManager.Instance.ListGameTouchArea.Add(eventData.pointerId);
        }
        else
        {
            if (GameManager.Instance.ListGameTouchArea.Contains(eventData.pointerId))
                GameManager.Instance.ListGameTouchArea.Remove(eventData.pointerId);
        }
    }

    //退出小界面
    public override void Hide()
    {
        // Any open guide window is closed along with this dialog.
        base.Hide();
        if (GuideWindowDialog.Instance.IsVisble)
        {
            GuideWindowDialog.Instance.Hide();
        }
    }

    public override void AfterHide()
    {
        // Clears the touched pointer ids and drops the subscriptions made in AfterShow. After
        // this, no speed, engine-speed or update callbacks reach the hidden dialog.
        base.AfterHide();
        GameManager.Instance.ListGameTouchArea.Clear();
        GameManager.Instance.OnShowVehicleMPHHandle -= SetMphShow;
        GameManager.Instance.OnShowVehicleRPMHandle -= SetRpmShow;
        TimerManager.Instance.UpdateEvent -= Update;
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnChangeView)
        {
            ChangePersonView();
        }
        else if (btn == _btnPause)
        {
            PauseWindowDialog.Instance.Show();
        }
        else if(btn == _btnNextLevel)
        {
            // The next-level button asks GameManager to enter the Parking state, passing the
            // victory display and the victory handling as the two callbacks.
            GameManager.Instance.GameStateChange(GameDialogState.Parking, () =>
            {
                GameManager.Instance.ShowVictory();
            }, ()=>
            {
                GameManager.Instance.GameVictory();
            });
        }
    }

    /// <summary>
    /// Each press flips the stored perspective flag, plays the clip for the new view, and then lets
    /// GameManager apply that view.
    /// </summary>
    private void ChangePersonView()
    {
        //如果是第一人称视角
        if (GameConfig.IsFirstPersonPerspective)
        {
            _animChangeView.Play(ANIM_CHANGE_VIEW_TP);
            GameConfig.IsFirstPersonPerspective = false;
            GameManager.Instance.SetPersonView();
        }
        else
        {
            _animChangeView.Play(ANIM_CHANGE_VIEW_FP);
            GameConfig.IsFirstPersonPerspective = true;
            GameManager.Instance.SetPersonView();
        }
    }

    /// <summary>
    /// 车辆驾驶位置的切换，左右视角问题
    /// </summary>
    public void ChangeCabPos(bool isRight)
    {
        // Both pillars are hidden first, so exactly one is visible afterward: the right one when
        // isRight is true, otherwise the left.
        _imgApillarL.gameObject.SetActive(false);
        _imgApillarR.gameObject.SetActive(false);
        if (isRight)
        {
            _imgApillarR.gameObject.SetActive(true);
        }
        else
        {
            _imgApillarL.gameObject.SetActive(true);
        }
    }

    public void SetGear(TransmissionGearSelector gearSelector)
    {
        // The gear methods below only forward to the ControlGear bound in Init.
        _gear.SetGear(gearSelector);
    }

    public void SetGearP()
    {
        _gear.SetGearP();
    }

    public void GearLockOnP()
    {
        _gear.LockOnP();
    }

    public void GearUnlockOnP()
    {
        _gear.UnlockOnP();
    }

    public void BindGearChangeHandle(Action<TransmissionGearSelector> action)
    {
        // Handlers added here stay attached; nothing in this dialog removes them.
        _gear.OnShiftGearHandle += action;
    }

    public void ChangeStateInvoke(GameDialogState gameState ,Action callback, Action action =null)
    {
        // Each state turns on its tip object, plays the clip through a coroutine on TimerManager,
        // and when the clip ends runs callback and turns the tip off. Start is a chain of the
        // entry clip, then Level, then StartCountDown, and the caller's callback runs only after
        // the countdown clip finishes.
        switch (gameState)
        {
            case GameDialogState.Start:
                TimerManager.Instance.StartCoroutine(
                    UtilsTools.AnimPlayWhenGamePause(_anim, ANIM_UI_IN, 1.0f, () =>
                    {
                        ChangeStateInvoke(GameDialogState.Level, () =>
                        {
                            callback();
                        });
                    }));
                break;
            case GameDialogState.Level:
                _animLevel.gameObject.SetActive(true);
                TimerManager.Instance.StartCoroutine(
                    UtilsTools.AnimPlayWhenGamePause(_animLevel, ANIM_TIPS_Level, 1.0f, () =>
                    {
                        _animLevel.gameObject.SetActive(false);
                        ChangeStateInvoke(GameDialogState.StartCountDown, () =>
                        {
                            callback();
                            _animReadyStart.gameObject.SetActive(false);
                        });
                    }));
                break;
            case GameDialogState.StartCountDown:
                _animReadyStart.gameObject.SetActive(true);
                // The countdown sound starts at once; the engine-start sound follows after a delay
                // in PlayEngineStartSound.
                BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_CountDown, 0f);
                TimerManager.Instance.StartCoroutine(PlayEngineStartSound());
                TimerManager.Instance.StartCoroutine(
                    UtilsTools.AnimPlayWhenGamePause(_animReadyStart, ANIM_TIPS_COUNTDOWN, 1.0f, () =>
                    {
                        callback();
                        _animReadyStart.gameObject.SetActive(false);
                    }));
                break;
            case GameDialogState.Collision:
                _animCollision.gameObject.SetActive(true);
                TimerManager.Instance.StartCoroutine(
                    UtilsTools.AnimPlayWhenGamePause(_animCollision, ANIM_TIPS_COLLISION, 1.0f, () =>
                    {
                        callback();
                        _animCollision.gameObject.SetActive(false);
                    }));
                break;
            case GameDialogState.TimeOver:
                // The game is paused for the time-over tip and resumed just before callback runs.
                UtilsTools.PauseGame();
                _animOverTime.gameObject.SetActive(true);
                TimerManager.Instance.StartCoroutine(
                    UtilsTools.AnimPlayWhenGamePause(_animOverTime, ANIM_TIPS_OVERTIME, 1.0f, () =>
                    {
                        UtilsTools.ResumeGame();
                        callback();
                        _animOverTime.gameObject.SetActive(false);
                    }));
                break;
            case GameDialogState.Parking:
                _animParking.gameObject.SetActive(true);
                // Parking runs action at once, before the clip starts, so a caller must pass
                // action for this state; callback waits for the clip to end.
                action();
                TimerManager.Instance.StartCoroutine(
                    UtilsTools.AnimPlayWhenGamePause(_animParking, ANIM_TIPS_PARKING, 1.0f, () =>
                    {
                        callback();
                        _animParking.gameObject.SetActive(false);
                    }));
                break;
        }
    }

    private IEnumerator PlayEngineStartSound()
    {
        // After 1.3 seconds, semi-trailer trucks and vehicle levels D and C get the normal start
        // sound; every other level gets the roadster start sound.
        yield return new WaitForSeconds(1.3f);
        VehicleContent.VehicleLevels curVehicleLevel = VehicleManager.Instance.DicVehicleData[GameManager.Instance.CurVehicle].VehicleLevel;
        if (curVehicleLevel == VehicleContent.VehicleLevels.SemiTrailerTruck
            || curVehicleLevel == VehicleContent.VehicleLevels.D
            || curVehicleLevel == VehicleContent.VehicleLevels.C)
        {
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.Car_NormalStart, 0f);
        }
        else
        {
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.Car_RoadsterStart, 0f);
        }
    }

    public void InTheTask()
    {
        // The radar-light calls forward to the LevelLight built in ShowByAnim, so ShowByAnim must
        // have run first.
        _levelLight.InTheTask();
    }

    public void TaskReadyComplete()
    {
        _levelLight.ReadyComplete();
    }

    public void TaskComplete()
    {
        _levelLight.Complete();
    }

    public void SetMphShow(float speed)
    {
        // The needle angle is the negative of speed times 1.1, so the needle turns clockwise: a
        // speed of 100 gives -110 degrees.
        _mphPointer.localEulerAngles = new Vector3(0, 0, -speed * SpeedInterval);
    }

    public void SetRpmShow(float speed)
    {
        // Same scheme with a factor of 0.05: an engine speed of 3000 gives -150 degrees.
        _rpmPointer.localEulerAngles = new Vector3(0, 0, - speed * RPMRatio);
    }

    private void TaskTipsInit()
    {
        // Half of the screen diagonal, about 1101.5 pixels for 1920x1080. Any direction scaled to
        // this length reaches at least one screen edge, so the clamping in SetTipPosition lands on
        // the border.
        distance = Mathf.Sqrt(Mathf.Pow(Screen.width / 2, 2) + Mathf.Pow(Screen.height / 2, 2));
        screenCenter = new Vector2(Screen.width / 2, Screen.height / 2);
        imageWidth = _transTaskTips.GetComponent<RectTransform>().sizeDelta.x;
        imageHeight = _transTaskTips.GetComponent<RectTransform>().sizeDelta.y;
        arrowDir = Vector2.down;
        isOpenTips = false;
    }

    public void SetTaskParking(Transform taskParking)
    {
        this.taskParking = taskParking;
    }

    public void SetTaskTipsState(bool state)
    {
        isOpenTips = state;
    }

    private void SetTipPosition()
    {
        // Does nothing until a target is set and tips are on. WorldToScreenPoint gives pixel x and
        // y plus a depth z, and a z below zero means the target is behind the camera.
        if (taskParking == null || !isOpenTips)
            return;
        Vector3 dir = CameraManager.Instance.VehicleTPCamera.Camera.WorldToScreenPoint(taskParking.position);
        float halfPlane = Mathf.Sign(dir.z);
        //物体在屏幕后面，直接获取向量就是箭头指向的方向
        Vector2 direction;
        //物体在屏幕前面，不在屏幕内才去更改箭头指向，在屏幕上时隐藏箭头
        if (halfPlane >= 0)
        {
            // With the target in front, the arrow shows only when the projected point is off
            // screen, pointing from the center toward it; while the point is on screen the arrow
            // is hidden.
            if (dir.x < 0 || dir.x > Screen.width || dir.y < 0 || dir.y > Screen.height)
            {
                _transTaskTips.gameObject.SetActive(true);
                direction = new Vector2(dir.x, dir.y) - screenCenter;
            }
            else
            {
                _transTaskTips.gameObject.SetActive(false);
                return;
            }
        }
        else
        {
            // With the target behind, the formula reverses the direction from the center, because
            // points behind the camera project to the opposite side.
            direction = new Vector2(Screen.width - dir.x, Screen.height - dir.y) - screenCenter;
        }
        //与圆心之间做连线
        Vector2 temp = direction.normalized * distance;
        float x, y;
        // The ratio of temp.x to temp.y decides which edge is reached first: above the screen
        // aspect, it is the left or right edge. When temp.y is zero, the float division gives
        // infinity, which takes the first branch.
        float temp2 = temp.x / temp.y;
        //长宽比
        float aspect = Mathf.Abs(temp2);
        if (aspect > AspectRatio)
        {
            Debug.Log("big");
            // x is clamped to the border minus half the image width, and y is scaled by the same
            // fraction to keep the direction. Example on 1920x1080 with a 100-wide image and the
            // target straight to the right: temp is (1101.5, 0), x clamps to 910, the weight is
            // about 0.83, and y stays 0.
            x = Mathf.Clamp(temp.x, -1 * OriginalX + imageWidth/2f, OriginalX - imageWidth / 2f);
            float weight = Mathf.InverseLerp(0, temp.x, x);
            y = Mathf.Lerp(0, temp.y, weight);
        }
        else if (aspect < AspectRatio)
        {
            // Same method for the top or bottom edge: y is clamped, and x is scaled by the same
            // fraction.
            y = Mathf.Clamp(temp.y, -1 * OriginalY + imageHeight / 2f, OriginalY - imageHeight / 2f);
            float weight = Mathf.InverseLerp(0, temp.y, y);
            x = Mathf.Lerp(0, temp.x, weight);
        }
        else
        {
            // An exact diagonal match meets a corner, so both axes are clamped to the screen edge.
            x = Mathf.Clamp(temp.x, -1 * OriginalX + imageWidth / 2f, OriginalX - imageWidth / 2f);
            y = Mathf.Clamp(temp.y, -1 * OriginalY + imageHeight / 2f, OriginalY - imageHeight / 2f);
        }
        _transTaskTips.localPosition = new Vector2(x, y);
        //当前向量与设定方向的角度
        float angle = Vector2.Angle(arrowDir, direction);
        float temp3 = x <= 0 ? -1 : 1;
        //将这个角度赋值给箭头这个图片,给箭头一个旋转角度
        _transTaskTips.localEulerAngles = new Vector3(0,0,angle*temp3);
    }

    public override void Update()
    {
        // Runs on each TimerManager update while subscribed, between AfterShow and AfterHide.
        SetTipPosition();
    }

    /// <summary>
    /// Drives the radar strip: one child per mission under the root, with _currentLightIndex
    /// marking the mission in progress.
    /// </summary>
    class LevelLight
    {
        private GameObject _root;
        private int _levelCount;
        private int _currentLightIndex;
        List<GameObject> _listLights = new List<GameObject>();
        private const string ANIM_INTHETASK = "UIRadarCurrent";
        private const string ANIM_COMPLETE = "UIRadarComplete";

        public LevelLight(GameObject root, int levelCount)
        {
            _root = root;
            _levelCount = levelCount;
            Init();
        }

        private void Init()
        {
            // Every child is hidden and reset, then only the first levelCount children are turned
            // on and listed. The root must have at least that many children, or GetChild fails.
            _currentLightIndex = 0;
            foreach (Transform child in _root.transform)
            {
                child.gameObject.SetActive(false);
                child.GetComponent<Animation>().Stop();
                child.Find("Current").GetComponent<CanvasGroup>().alpha = 0f;
                child.Find("Complete").gameObject.SetActive(false);
            }
            _listLights.Clear();
            for (int i = 0; i < _levelCount; i++)
            {
                GameObject child = _root.transform.GetChild(i).gameObject;
                child.SetActive(true);
                _listLights.Add(child);
            }
        }

        public void InTheTask()
        {
            // Once past the last mission, the light calls do nothing.
            if (_currentLightIndex >= _levelCount)
                return;
            _listLights[_currentLightIndex].GetComponent<Animation>().Play(ANIM_INTHETASK);
        }

        public void ReadyComplete()
        {
            if (_currentLightIndex >= _levelCount)
                return;
            _listLights[_currentLightIndex].GetComponent<Animation>().Play(ANIM_COMPLETE);
        }

        public void Complete()
        {
            if (_currentLightIndex >= _levelCount)
                return;
            // Completing marks the current light as finished, moves to the next light and starts
            // its current-task clip. With three missions, the third Complete leaves the index at
            // 3, and later calls return early.
            _listLights[_currentLightIndex].GetComponent<Animation>().Stop();
            _listLights[_currentLightIndex].transform.Find("Complete").gameObject.SetActive(true);
            _listLights[_currentLightIndex].transform.Find("Complete").GetComponent<CanvasGroup>().alpha = 1f;
            _currentLightIndex++;
            if (_currentLightIndex >= _levelCount)
                return;
            _listLights[_currentLightIndex].GetComponent<Animation>().Play(ANIM_INTHETASK);
        }
    }
}
