/*
 * Runs the garage screen, where the player browses exhibition vehicles, buys or unlocks them,
 * upgrades durability and time, and starts a level. Show builds one GarageVehicleInfo per vehicle
 * the first time it is called. AfterShow then fills _listLimitVehicles for the current origin,
 * picks the starting index and selects that vehicle. Every selection change goes through
 * ChangeExhibitionVehicle, which writes GameManager.CurVehicle; buying, upgrading and starting all
 * read that shared value back. Leaving the screen sets _endType and plays the out animation, whose
 * end event AnimOutEnd hides the dialog and routes on to the level, main menu or game build.
 */
using CitySimulation;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

using UnityEngine.UI;
using Sound;

/// <summary>
/// Singleton dialog through UIDialog&lt;GarageDialog&gt;; Init must have run before any other
/// member, because every UI reference used later is assigned there.
/// </summary>
public class GarageDialog : UIDialog<GarageDialog>
{
    /// <summary>
    /// Clip names on the panel's Animation; ANIM_UI_OUT also carries the event that calls
    /// AnimOutEnd, so both exits from the screen depend on that clip playing to its end.
    /// </summary>
    private const string ANIM_UI_IN = "UIGarageIn";
    private const string ANIM_UI_OUT = "UIGarageOut";
    private const string ANIM_CHECK_IN = "UIGarageCheckIn";
    private const string ANIM_CHECK_OUT = "UIGarageCheckOut";

    /// <summary>
    /// 进度数值的格式串
    /// </summary>
    public const string UPGRADE_STRING_FORMAT = "<color=#A9EB10FF>{0}</color>/{1}";

    #region 游戏对象
    /// <summary>
    /// 购买文本
    /// </summary>
    private Text _txtBuy;
    /// <summary>
    /// 购买金钱文本
    /// </summary>
    private Text _txtBuyMoney;
    /// <summary>
    /// 获得信息文本1
    /// </summary>
    private Text _txtObtainInfo1;
    /// <summary>
    /// 获得信息文本2
    /// </summary>
    private Text _txtObtainInfo2;
    /// <summary>
    /// 车辆名字文本
    /// </summary>
    private Text _txtVehicleName;
    /// <summary>
    /// 试驾文本
    /// </summary>
    private Text _txtPlay;
    /// <summary>
    /// 耐久值文本
    /// </summary>
    private Text _txtAttributeImpact;
    /// <summary>
    /// 时长文本
    /// </summary>
    private Text _txtAttributeTime;
    /// <summary>
    /// 内饰文本
    /// </summary>
    private Text _txtInerior;
    /// <summary>
    /// 耐久值文本描述
    /// </summary>
    private Text _txtImpactDescript;
    /// <summary>
    /// 时长文本描述
    /// </summary>
    private Text _txtTimeDescript;
    /// <summary>
    /// 最大升级文本耐久值
    /// </summary>
    private Text _txtUpgradeMax1;
    /// <summary>
    /// 最大升级文本时长
    /// </summary>
    private Text _txtUpgradeMax2;
    private Image _imgUIBlack;
    /// <summary>
    /// 耐久值升级图标
    /// </summary>
    private Image _imgMaxUpgradeImpact;
    /// <summary>
    /// 时长升级图片
    /// </summary>
    private Image _imgMaxUpgradeTime;
    /// <summary>
    /// 内饰新图标
    /// </summary>
    private Image _imgInteriorNew;
    /// <summary>
    /// 等级E
    /// </summary>
    private Image _imgLevelE;
    /// <summary>
    /// 等级D
    /// </summary>
    private Image _imgLevelD;
    /// <summary>
    /// 等级C
    /// </summary>
    private Image _imgLevelC;
    /// <summary>
    /// 等级B
    /// </summary>
    private Image _imgLevelB;
    /// <summary>
    /// 等级A
    /// </summary>
    private Image _imgLevelA;
    /// <summary>
    /// 等级S
    /// </summary>
    private Image _imgLevelS;

    /// <summary>
    /// Shows the selected vehicle's level badge; ShowVehicleInfo sets its sprite each time the
    /// selection changes.
    /// </summary>
    private Image _imgVehicleLevel;
    /// <summary>
    /// Icon beside the buy price; ShowIsVehicleOwn swaps it between the money and ticket sprites
    /// according to the vehicle's get way.
    /// </summary>
    private Image _imgGetWayIcon;
    /// <summary>
    /// 根据等级索引显示UI节点
    /// </summary>
    private Transform _transVehicleLevelNode;

    /// <summary>
    /// 新手引导_购买车
    /// </summary>
    private Transform _imgGuideBuy;
    /// <summary>
    /// 新手引导_试驾
    /// </summary>
    private Transform _imgGuidePlay;

    /// <summary>
    /// 向左切换
    /// </summary>
    private MultiImageButton _btnLeftTurn;
    /// <summary>
    /// 向右切换
    /// </summary>
    private MultiImageButton _btnRightTurn;
    /// <summary>
    /// 开始按钮
    /// </summary>
    private MultiImageButton _btnStart;
    /// <summary>
    /// 返回
    /// </summary>
    private MultiImageButton _btnBack;
    /// <summary>
    /// 检查
    /// </summary>
    private MultiImageButton _btnCheckIn;
    /// <summary>
    /// 取消
    /// </summary>
    private MultiImageButton _btnCheckOut;
    /// <summary>
    /// 耐久度升级
    /// </summary>
    private MultiImageButton _btnImpactTimesUpgrade;
    /// <summary>
    /// 时长升级
    /// </summary>
    private MultiImageButton _btnGameTimeUpgrade;
    /// <summary>
    /// 内饰按钮
    /// </summary>
    private MultiImageButton _btnInterior;
    /// <summary>
    /// 购买
    /// </summary>
    private MultiImageButton _btnBuy;
    /// <summary>
    /// 获取途径
    /// </summary>
    private GameObject _btnObtainInfo;
    /// <summary>
    /// 试驾
    /// </summary>
    private MultiImageButton _btnTry;

    /// <summary>
    /// 等级按钮E
    /// </summary>
    private MultiImageButton _btnLevelE;
    /// <summary>
    /// 等级按钮D
    /// </summary>
    private MultiImageButton _btnLevelD;
    /// <summary>
    /// 等级按钮C
    /// </summary>
    private MultiImageButton _btnLevelC;
    /// <summary>
    /// 等级按钮B
    /// </summary>
    private MultiImageButton _btnLevelB;
    /// <summary>
    /// 等级按钮A
    /// </summary>
    private MultiImageButton _btnLevelA;
    /// <summary>
    /// 等级按钮S
    /// </summary>
    private MultiImageButton _btnLevelS;
    
    /// <summary>
    /// 拖动区域
    /// </summary>
    private PointerHandleEvent _pointerSlideArea;
    /// <summary>
    /// UI动画
    /// </summary>
    private Animation _anim;
	/// <summary>
	/// 车辆类型节点
	/// </summary>
	private Transform _dotItemNode;
    /// <summary>
    /// 速度格子节点
    /// </summary>
    private Transform _latticeSpeedItemNode;
    /// <summary>
    /// 操控格子节点
    /// </summary>
    private Transform _latticeControlItemNode;
    /// <summary>
    /// 车库顶部item
    /// </summary>
    private TopPartItem _itemTopPart;
    /// <summary>
    /// 特效
    /// </summary>
    private ParticleSystem _effectUpgradeImpact;
    /// <summary>
    /// Played by ShowUpgradetValue only when the upgrade window's callback asks for the effect.
    /// </summary>
    private ParticleSystem _effectUpgradeTime; 
    
    #endregion

    /// <summary>
    /// 动画结束后类型
    /// </summary>
    private AnimEndType _endType;
    /// <summary>
    /// 是否为检查状态
    /// </summary>
    private bool _isCheckIn;
    /// <summary>
    /// 是否在放大
    /// </summary>
    private bool _isZooming;
    /// <summary>
    /// 当前关卡对应的可驾驶列表
    /// </summary>
    private List<VehicleContent.VehicleLevels> _curLimitLevel;

    /// <summary>
    /// 来自那个界面
    /// </summary>
    private GarageInFromTypes _garageInFrom;
    /// <summary>
    /// 车辆对应信息
    /// </summary>
    private Dictionary<VehicleManager.Vehicles, GarageVehicleInfo> _dicGarageVehicleInfo = new Dictionary<VehicleManager.Vehicles, GarageVehicleInfo>();

    /// <summary>
    /// Vehicles the player can step through on this visit, in display order; _currentVehicleIndex
    /// indexes into it. SetExhibitionVehicle rebuilds it from the entry origin and hides the dots
    /// of the previous list first.
    /// </summary>
    private List<VehicleManager.Vehicles> _listLimitVehicles = new List<VehicleManager.Vehicles>();

    /// <summary>
    /// 当前选择的车辆索引
    /// </summary>
    private int _currentVehicleIndex;
    /// <summary>
    /// 当前车辆控制器
    /// </summary>
    private GarageVehicleInfo _currentGarageVehicle;
    /// <summary>
    /// Resolves every child widget by a fixed hierarchy path, so renaming or moving a node in the
    /// prefab breaks the matching Find here. All buttons send their clicks to one OnBtnClick, which
    /// tells them apart by reference.
    /// </summary>
    public override void Init()
    {
        base.Init();
        _txtBuy = PanelTran.Find("BottomPart/ObtainCarPart/BtnBuy/Txt1").GetComponent<Text>();
        _txtBuyMoney = PanelTran.Find("BottomPart/ObtainCarPart/BtnBuy/TxtValue").GetComponent<Text>();
        _txtObtainInfo1 = PanelTran.Find("BottomPart/ObtainCarPart/ObtainInfo/Txt1").GetComponent<Text>();
        _txtObtainInfo2 = PanelTran.Find("BottomPart/ObtainCarPart/ObtainInfo/Txt2").GetComponent<Text>();
        _txtPlay = PanelTran.Find("BottomPart/ObtainCarPart/BtnPlay/Txt1").GetComponent<Text>();
        _txtVehicleName = PanelTran.Find("BottomPart/UITitle/TxtName").GetComponent<Text>();
        _txtAttributeImpact = PanelTran.Find("BottomPart/AttributeDurablePart/TxtValue").GetComponent<Text>();
        _txtAttributeTime = PanelTran.Find("BottomPart/AttributeTimePart/TxtValue").GetComponent<Text>();
        _txtInerior = PanelTran.Find("MiddlePart/BtnInterior/Txt1").GetComponent<Text>();
        _txtImpactDescript = PanelTran.Find("BottomPart/AttributeDurablePart/TxtName").GetComponent<Text>();
        _txtTimeDescript = PanelTran.Find("BottomPart/AttributeTimePart/TxtName").GetComponent<Text>();
        _txtUpgradeMax1 = PanelTran.Find("BottomPart/AttributeDurablePart/BtnUpgradeMax/Txt1").GetComponent<Text>();
        _txtUpgradeMax2 = PanelTran.Find("BottomPart/AttributeTimePart/BtnUpgradeMax/Txt1").GetComponent<Text>();
        _imgVehicleLevel = PanelTran.Find("BottomPart/UITitle/VehicleLevel").GetComponent<Image>();
        _imgUIBlack = PanelTran.Find("UIBlack").GetComponent<Image>();
        _imgMaxUpgradeImpact = PanelTran.Find("BottomPart/AttributeDurablePart/BtnUpgradeMax").GetComponent<Image>();
        _imgMaxUpgradeTime = PanelTran.Find("BottomPart/AttributeTimePart/BtnUpgradeMax").GetComponent<Image>();
        _imgGetWayIcon = PanelTran.Find("BottomPart/ObtainCarPart/BtnBuy/TxtValue/ImgIcon").GetComponent<Image>();
        _transVehicleLevelNode = PanelTran.Find("MiddlePart/VehicleLevel");
        _imgLevelE = PanelTran.Find("MiddlePart/VehicleLevel/LevelE").GetComponent<Image>();
        _imgLevelD = PanelTran.Find("MiddlePart/VehicleLevel/LevelD").GetComponent<Image>();
        _imgLevelC = PanelTran.Find("MiddlePart/VehicleLevel/LevelC").GetComponent<Image>();
        _imgLevelB = PanelTran.Find("MiddlePart/VehicleLevel/LevelB").GetComponent<Image>();
        _imgLevelA = PanelTran.Find("MiddlePart/VehicleLevel/LevelA").GetComponent<Image>();
        _imgLevelS = PanelTran.Find("MiddlePart/VehicleLevel/LevelS").GetComponent<Image>();
        _imgGuideBuy = PanelTran.Find("BottomPart/ObtainCarPart/BtnBuy/Guide");
        _imgGuidePlay = PanelTran.Find("BottomPart/ObtainCarPart/BtnPlay/Guide");
        _btnLevelE = PanelTran.Find("MiddlePart/VehicleLevel/LevelE").GetComponent<MultiImageButton>();
        _btnLevelD = PanelTran.Find("MiddlePart/VehicleLevel/LevelD").GetComponent<MultiImageButton>();
        _btnLevelC = PanelTran.Find("MiddlePart/VehicleLevel/LevelC").GetComponent<MultiImageButton>();
        _btnLevelB = PanelTran.Find("MiddlePart/VehicleLevel/LevelB").GetComponent<MultiImageButton>();
        _btnLevelA = PanelTran.Find("MiddlePart/VehicleLevel/LevelA").GetComponent<MultiImageButton>();
        _btnLevelS = PanelTran.Find("MiddlePart/VehicleLevel/LevelS").GetComponent<MultiImageButton>();
        _btnLeftTurn = PanelTran.Find("MiddlePart/BtnLeftTurn").GetComponent<MultiImageButton>();
        _btnRightTurn = PanelTran.Find("MiddlePart/BtnRightTurn").GetComponent<MultiImageButton>();
        _btnStart = PanelTran.Find("BottomPart/ObtainCarPart/BtnPlay").GetComponent<MultiImageButton>();
        _btnTry = PanelTran.Find("MiddlePart/BtnVideo").GetComponent<MultiImageButton>();
        _btnBack = PanelTran.Find("TopPart/BtnBack").GetComponent<MultiImageButton>();
        _btnCheckIn = PanelTran.Find("MiddlePart/BtnCheck").GetComponent<MultiImageButton>();
        _btnCheckOut = PanelTran.Find("MiddlePart/BtnBack").GetComponent<MultiImageButton>();
        _btnImpactTimesUpgrade = PanelTran.Find("BottomPart/AttributeDurablePart/BtnUpgrade").GetComponent<MultiImageButton>();
        _btnGameTimeUpgrade = PanelTran.Find("BottomPart/AttributeTimePart/BtnUpgrade").GetComponent<MultiImageButton>();
        _btnInterior = PanelTran.Find("MiddlePart/BtnInterior").GetComponent<MultiImageButton>();
        _btnBuy = PanelTran.Find("BottomPart/ObtainCarPart/BtnBuy").GetComponent<MultiImageButton>();
        _btnObtainInfo = PanelTran.Find("BottomPart/ObtainCarPart/ObtainInfo").gameObject;
        _pointerSlideArea = PanelTran.Find("SlideArea").GetComponent<PointerHandleEvent>();
        _anim = PanelTran.GetComponent<Animation>();
        _dotItemNode = PanelTran.Find("MiddlePart/VehicleList/Content");
        _latticeSpeedItemNode = PanelTran.Find("BottomPart/VehicleInfo/Attribute1/AttributeBar/AttributeBarList");
        _latticeControlItemNode = PanelTran.Find("BottomPart/VehicleInfo/Attribute2/AttributeBar/AttributeBarList");
        _effectUpgradeImpact = PanelTran.Find("BottomPart/AttributeDurablePart/UIUpgradeLight").GetComponent<ParticleSystem>();
        _effectUpgradeTime = PanelTran.Find("BottomPart/AttributeTimePart/UIUpgradeLight").GetComponent<ParticleSystem>();

        _btnLeftTurn.onClick.AddListener(() => OnBtnClick(_btnLeftTurn));
        _btnRightTurn.onClick.AddListener(() => OnBtnClick(_btnRightTurn));
        _btnStart.onClick.AddListener(() => OnBtnClick(_btnStart));
        _btnBack.onClick.AddListener(() => OnBtnClick(_btnBack));
        _btnCheckIn.onClick.AddListener(() => OnBtnClick(_btnCheckIn));
        _btnCheckOut.onClick.AddListener(() => OnBtnClick(_btnCheckOut));
        _btnImpactTimesUpgrade.onClick.AddListener(() => OnBtnClick(_btnImpactTimesUpgrade));
        _btnGameTimeUpgrade.onClick.AddListener(() => OnBtnClick(_btnGameTimeUpgrade));
        _btnInterior.onClick.AddListener(() => OnBtnClick(_btnInterior));
        _btnBuy.onClick.AddListener(() => OnBtnClick(_btnBuy));

        

        // The level filter buttons share the level images' GameObjects (same paths as
        // _imgLevelA..S), so SetExhibitionVehicle hiding an image also hides its button.
        _btnLevelA.onClick.AddListener(() => OnBtnClick(_btnLevelA));
        _btnLevelB.onClick.AddListener(() => OnBtnClick(_btnLevelB));
        _btnLevelC.onClick.AddListener(() => OnBtnClick(_btnLevelC));
        _btnLevelD.onClick.AddListener(() => OnBtnClick(_btnLevelD));
        _btnLevelE.onClick.AddListener(() => OnBtnClick(_btnLevelE));
        _btnLevelS.onClick.AddListener(() => OnBtnClick(_btnLevelS));
       

        // Press and release on the slide area add and remove that pointer id in GameManager's
        // shared touch list; see SlideAreaHandle.
        _pointerSlideArea.OnDown += (eventData => SlideAreaHandle(eventData, true));
        _pointerSlideArea.OnUp += (eventData => SlideAreaHandle(eventData, false));
        
        // AnimOutEnd fires at time 1.0 of the out clip; callers must set _endType before playing
        // ANIM_UI_OUT, or the previous value decides where the screen goes.
        AnimationEventLoader.BuildBind(_anim).AddEvent(_anim.GetClip(ANIM_UI_OUT), 1.0f, AnimOutEnd);

        _itemTopPart = new TopPartItem();
        // A money change from the top bar re-runs ShowIsVehicleOwn, so the buy and upgrade buttons
        // track the current balance.
        _itemTopPart.BuildBind(PanelTran, false);
        _itemTopPart.OnMoneyChangeHandle += ShowIsVehicleOwn;
    }

    public override void LoadStaticInfo()
    {
        base.LoadStaticInfo();

        // Static labels come from LanguageManager by numeric key; both "max" labels use the same
        // key.
        _txtBuy.text = LanguageManager.Instance.GetValue(1005004);//购买
        _txtPlay.text = LanguageManager.Instance.GetValue(1005003);//试驾
        _txtInerior.text = LanguageManager.Instance.GetValue(1005002);//内饰
        _txtImpactDescript.text = LanguageManager.Instance.GetValue(1005008);//耐久值
        _txtTimeDescript.text = LanguageManager.Instance.GetValue(1005009);//时长
        _txtUpgradeMax1.text = LanguageManager.Instance.GetValue(1005010);//修满
        _txtUpgradeMax2.text = LanguageManager.Instance.GetValue(1005010);//修满
        _txtObtainInfo1.text = LanguageManager.Instance.GetValue(1005014);//请在如下途径获得
    }

    /// <summary>
    /// The order matters: SetExhibitionVehicle must build the list before SetFirstShowVehicle
    /// searches it, and ChangeExhibitionVehicle indexes that list. AnimInEnd is registered as the
    /// camera's garage-in callback before the camera animation starts.
    /// </summary>
    public override void AfterShow()
    {
        base.AfterShow();
        SetExhibitionVehicle();
        SetFirstShowVehicle();
        ChangeExhibitionVehicle(_currentVehicleIndex);
        _itemTopPart.Show();
        // Subscribed on each show and removed in Hide; the two calls must stay paired, or Update
        // would run more than once per tick.
        TimerManager.Instance.UpdateEvent += Update;
        BaseSinglton<CameraManager>.Instance.CameraGarage.OnGarageInHandle = AnimInEnd;
        BaseSinglton<CameraManager>.Instance.CameraGarage.PlayGarageCameraIn();     

        // Both guide markers are reset first, so at most one of them is shown, chosen by the
        // current novice guide step.
        _imgGuideBuy.gameObject.SetActive(false);
        _imgGuidePlay.gameObject.SetActive(false);
        if (GameConfig.NoviceGuideType == NoviceGuideType.BuyVehicle2)
        {
            Debug.Log("guide");
            _imgGuideBuy.gameObject.SetActive(true);
        }
        else if (GameConfig.NoviceGuideType == NoviceGuideType.Start)
        {
            _imgGuidePlay.gameObject.SetActive(true);
        }
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        _anim.Play(ANIM_UI_IN);
    }

    /// <summary>
    /// The first call builds the dot and info object for each vehicle in
    /// VehicleManager.DicVehicleData, skipping the Especial level. Later calls reuse them, because
    /// the dictionary is then non-empty.
    /// </summary>
    public void Show(GarageInFromTypes garageInFrom)
    {
        // 是否初始化车库展厅
        if (_dicGarageVehicleInfo.Count == 0)
        {
            foreach (var df in VehicleManager.Instance.DicVehicleData)
            {
                if (df.Value.VehicleLevel == VehicleContent.VehicleLevels.Especial) continue;
                DotItem dotItem = UIComponet.CreateInstance<DotItem>(UIComType.DotItem, _dotItemNode);
                GarageVehicleInfo garageInfo = new GarageVehicleInfo(df.Value, dotItem, _imgLevelA, _imgLevelB, _imgLevelC, _imgLevelD, _imgLevelE, _imgLevelS);
                _dicGarageVehicleInfo.Add(df.Key, garageInfo);
            }

            // A default vehicle still at zero is filled from the saved best vehicle of that type,
            // so SetFirstShowVehicle has something to look for.
            if (GameConfig.DefaultNoLimitVehicle == 0)
            {
                GameConfig.DefaultNoLimitVehicle = SaveDataManager.Instance.GetBestVehicle(VehicleContent.VehicleTypes.NOLIMIT);
            }

            if (GameConfig.DefaultOffRoadVehicle == 0)
            {
                GameConfig.DefaultOffRoadVehicle = SaveDataManager.Instance.GetBestVehicle(VehicleContent.VehicleTypes.ORV);
            }
        }
        // For GetCar only the canvas animation and the camera's get-car animation replay;
        // _garageInFrom, the list and the selection stay as they were. Any other origin is stored
        // first, so the rest of the show flow builds the list for it.
        if (garageInFrom == GarageInFromTypes.GetCar)
        {
            CanvasShowLogic();
            BaseSinglton<CameraManager>.Instance.CameraGarage.PlayGetCarAnim(false);
            if (GameConfig.NoviceGuideType == NoviceGuideType.Start) { _imgGuidePlay.gameObject.SetActive(true); }
        }
        else
        {
            _garageInFrom = garageInFrom;
            Show(true);
        }
        
    }

    #region 地图切换

    /// <summary>
    /// 车辆展厅切换
    /// </summary>
    private void SetExhibitionVehicle()
    {
        // Hides the dots of the previous list before it is replaced, so switching between level
        // and garage entry leaves no stale dots visible.
        foreach (var temp in _listLimitVehicles) _dicGarageVehicleInfo[temp].Conceal();
        // 是否从关卡结算界面进入
        if (_garageInFrom == GarageInFromTypes.Level)
        {
            // For a level entry, the list is the union of VehicleManager's groups for each allowed
            // level in the level's VehicleLevelLimit. Union removes duplicates, and a level with
            // no group is skipped.
            List<VehicleContent.VehicleLevels> list = UtilsTools.FindLevelContent(BaseSinglton<GameManager>.Instance.CurLevel).VehicleLevelLimit;
            List<VehicleManager.Vehicles> temp = new List<VehicleManager.Vehicles>();
            foreach (var df in list)
            {
                if (VehicleManager.Instance.DicVehicleGroupByLevel.ContainsKey(df))
                {
                    temp = temp.Union(VehicleManager.Instance.DicVehicleGroupByLevel[df]).ToList();
                }
            }
            // Off-road levels keep only ORV vehicles from that union; the original order is kept.
            if (BaseSinglton<GameManager>.Instance.CurLevelContent.LevelType == LevelContent.LevelTypes.OffRoad)
            {
                List<VehicleManager.Vehicles> tempTwo = new List<VehicleManager.Vehicles>();
                for (int i = 0; i < temp.Count; i++)
                {
                    if (VehicleManager.Instance.DicVehicleData[temp[i]].VehicleType == VehicleContent.VehicleTypes.ORV) tempTwo.Add(temp[i]);
                }

                temp = tempTwo;
            }
            _listLimitVehicles = temp;
        }
        // 从大厅进入
        else if (_garageInFrom == GarageInFromTypes.Garage)
        {
            // Entered from the lobby: the globally sorted vehicle list minus Owl. Any other origin
            // leaves _listLimitVehicles as it was.
            List<VehicleManager.Vehicles> temp = VehicleManager.Instance.ListVehiclesSort.Where(x => x != VehicleManager.Vehicles.Owl).ToList();
            _listLimitVehicles = temp;
        }

        foreach (var df in _listLimitVehicles) _dicGarageVehicleInfo[df].Display();

        // Every level node is dimmed to 0.5 alpha and hidden. Only levels that appear in the list
        // are switched back on below, and the selected vehicle's level is brought to full alpha by
        // GarageVehicleInfo.Select.
        foreach (Transform tran in _transVehicleLevelNode)
        {
            tran.GetComponent<CanvasGroup>().alpha = 0.5f;
            tran.gameObject.SetActive(false);
        }

        foreach (var vehicle in _listLimitVehicles)
        {
            VehicleContent.VehicleLevels vehicleLevel = VehicleManager.Instance.DicVehicleData[vehicle].VehicleLevel;
            if (vehicleLevel == VehicleContent.VehicleLevels.A)
            {
                _imgLevelA.gameObject.SetActive(true);
            }
            else if (vehicleLevel == VehicleContent.VehicleLevels.B)
            {
                _imgLevelB.gameObject.SetActive(true);
            }
            else if (vehicleLevel == VehicleContent.VehicleLevels.C)
            {
                _imgLevelC.gameObject.SetActive(true);
            }
            else if (vehicleLevel == VehicleContent.VehicleLevels.D)
            {
                _imgLevelD.gameObject.SetActive(true);
            }
            else if (vehicleLevel == VehicleContent.VehicleLevels.E)
            {
                _imgLevelE.gameObject.SetActive(true);
            }
            else if (vehicleLevel == VehicleContent.VehicleLevels.S)
            {
                _imgLevelS.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 设置第一次进入车库显示的车辆位置
    /// </summary>
	private void SetFirstShowVehicle()
    {
        // A Normal level starts on the saved no-limit default and any other level type on the
        // off-road default. If that vehicle is not in the list, FindIndex gives -1, which
        // ChangeExhibitionVehicle turns into index 0.
        if (BaseSinglton<GameManager>.Instance.CurLevelContent.LevelType == LevelContent.LevelTypes.Normal)
        {
            _currentVehicleIndex = _listLimitVehicles.FindIndex(temp => temp == GameConfig.DefaultNoLimitVehicle);
        }
        else
        {
            _currentVehicleIndex = _listLimitVehicles.FindIndex(temp => temp == GameConfig.DefaultOffRoadVehicle);
        }
        
    }

    /// <summary>
    /// 设置默认车辆
    /// </summary>
    private void SetDefaultVehicle()
    {
        // Stores the current vehicle as the default for the level type, so the next visit starts
        // on it; level types other than Normal and OffRoad store nothing.
        if (BaseSinglton<GameManager>.Instance.CurLevelContent.LevelType == LevelContent.LevelTypes.Normal)
        {
            GameConfig.DefaultNoLimitVehicle = BaseSinglton<GameManager>.Instance.CurVehicle;
        }
        else if (BaseSinglton<GameManager>.Instance.CurLevelContent.LevelType == LevelContent.LevelTypes.OffRoad)
        {
            GameConfig.DefaultOffRoadVehicle = BaseSinglton<GameManager>.Instance.CurVehicle;
        }
    }
    
    /// <summary>
    /// Also detaches the keyboard Update hook added in AfterShow.
    /// </summary>
    public override void Hide() 
    {
        base.Hide();
        _itemTopPart.Hide();
        TimerManager.Instance.UpdateEvent -= Update;
    }

    /// <summary>
    /// Runs when the camera's garage-in animation finishes. Each vehicle flagged true in
    /// DicVehicleUnlockByPassLevel that is also in the current list is removed from the dictionary,
    /// selected, owned and announced with GetCarDialog; vehicles not in the list keep their flag
    /// for a later visit.
    /// </summary>
    private void AnimInEnd()
    {
        // 判断是否解锁车辆，播放获得车辆动画
        for (int i = 0; i < SaveDataManager.Instance.Data.DicVehicleUnlockByPassLevel.Count; i++)
        {
            var temp = SaveDataManager.Instance.Data.DicVehicleUnlockByPassLevel.ElementAt(i);
            if (!temp.Value) continue;
            if (!_listLimitVehicles.Contains(temp.Key)) continue;
            // Removing the entry shifts later entries down by one, so i-- makes the loop read the
            // same index again and no entry is skipped.
            SaveDataManager.Instance.Data.DicVehicleUnlockByPassLevel.Remove(temp.Key);
            i--;
            _currentVehicleIndex = _listLimitVehicles.FindIndex(x => x == temp.Key);
            ChangeExhibitionVehicle(_currentVehicleIndex);
            SaveDataManager.Instance.OwnVehicle(temp.Key);
            // CurVehicle was just set to temp.Key by ChangeExhibitionVehicle, so this recolours
            // the dot of the unlocked vehicle.
            _dicGarageVehicleInfo[BaseSinglton<GameManager>.Instance.CurVehicle].ChangeDotColor();
            ShowIsVehicleOwn();
            SetDefaultVehicle();
            CanvasHideLogic();
            UIDialog<GetCarDialog>.Instance.Show(true);
        }
    }

    /// <summary>
    /// Both branches start with Hide. Back hides the exhibition model and returns to the level
    /// dialog or the main dialog, depending on where the garage was entered from; Start shows the
    /// game scene with its camera disabled and asks GameManager to build the level.
    /// </summary>
    private void AnimOutEnd()
    {
        Hide();
        switch (_endType)
        {
            case AnimEndType.Back:

                _currentGarageVehicle.VehicleHide();

                if (_garageInFrom == GarageInFromTypes.Level)
                {
                    // 播放关卡UI_IN
                    UIDialog<LevelDialog>.Instance.Show(BaseSinglton<GameManager>.Instance.CurLevelContent.LevelType);
                    LoadGameData.ShowGameScene();
                }
                else if (_garageInFrom == GarageInFromTypes.Garage)
                {
                    UIDialog<MainDialog>.Instance.Show(true);
                }
                break;
            case AnimEndType.Start:
                LoadGameData.ShowGameScene();
                LoadGameData.GameCamera.enabled = false;
                BaseSinglton<GameManager>.Instance.Build();
               
                break;
        }
    }

    /// <summary>
    /// Clears the pointer ids gathered by SlideAreaHandle and restores the garage camera, so no
    /// stale touches outlive the screen.
    /// </summary>
    public override void AfterHide()
    {
        base.AfterHide();
        BaseSinglton<GameManager>.Instance.ListGarageTouchArea.Clear();
        BaseSinglton<CameraManager>.Instance.CameraGarage.Recover();
    }

    /// <summary>
    /// Energy is deducted here through EnergyPlusOrMinus, which also reports whether it succeeded.
    /// The check is repeated because the off-road tips callback and StartGuide reach PlayGame
    /// without OnBtnClick's check. On failure the recharge window opens and the screen stays.
    /// </summary>
    private void PlayGame()
    {
        int needEnergy = BaseSinglton<GameManager>.Instance.GetCurLevelConsumeEnergy();
        if (SaveDataManager.Instance.EnergyPlusOrMinus(- needEnergy))
        {
            // Finishing the Start guide step moves the guide to CompleteBaseGuide and stores that
            // in PlayerPrefs, so the play marker is not shown again.
            if (GameConfig.NoviceGuideType == NoviceGuideType.Start)
            {
                _imgGuidePlay.gameObject.SetActive(false);
                GameConfig.NoviceGuideType = NoviceGuideType.CompleteBaseGuide;
                PlayerPrefsTools.SetIsCompleteGuide(NoviceGuideType.CompleteBaseGuide);
                AlneNorAdManager.Instance.TrackEvent("cn4pwx", true);
            }
            // 播放音效
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_StartGame);
            // The start-game interstitial is shown only when this is not the first entry and it
            // has not been shown yet; the flag then blocks it for later starts.
            if (!GameConfig.IsFirstIn && !GameConfig.IsShowStartGameAd)
            {
                AlneNorAdManager.Instance.ShowInterstitial(AlneNorSdk.PAGE_MAIN, "vkzsoo");
                GameConfig.IsShowStartGameAd = true;
            }
            // The chosen vehicle becomes the default before the out animation, whose end event
            // builds the game with GameManager.CurVehicle.
            SetDefaultVehicle();
            _endType = AnimEndType.Start;
            _anim.Play(ANIM_UI_OUT);
        }
        else
        {
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_MenuIn);

            UIDialog<RechargeWindowDialog>.Instance.Show(RechargeWindowDialog.ShowType.EnergyNotEnough);
        }
    }
    #endregion

    #region 按钮事件

    protected override void OnBtnClick(Button btn)
    {
        if (btn == _btnStart)
        {
            int needEnergy = BaseSinglton<GameManager>.Instance.GetCurLevelConsumeEnergy();
            if (SaveDataManager.Instance.Energy - needEnergy >= 0)
            {
                // Only checks that energy suffices; PlayGame deducts it. Starting a Normal level
                // with an ORV vehicle first opens the off-road tips dialog, which gets PlayGame as
                // its confirm callback.
                if (BaseSinglton<GameManager>.Instance.CurLevelContent.LevelType == LevelContent.LevelTypes.Normal && VehicleManager.Instance.DicVehicleData[BaseSinglton<GameManager>.Instance.CurVehicle].VehicleType == VehicleContent.VehicleTypes.ORV)
                {
                    UIDialog<TipsWindowDialog>.Instance.Show(TipsWindowDialog.TipsType.OffRoadTips, () => { PlayGame(); });
                }
                else
                {
                    PlayGame();
                }
                
            }
            else
            {
                BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_MenuIn);

                UIDialog<RechargeWindowDialog>.Instance.Show(RechargeWindowDialog.ShowType.EnergyNotEnough);
            }
        }
        else if (btn == _btnBack)
        {
            // 播放音效
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_MenuOut);
            _endType = AnimEndType.Back;
            _anim.Play(ANIM_UI_OUT);
        }
        else if (btn == _btnLeftTurn)
        {
            // 播放音效
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Next);
            // The index is changed before the call, and ChangeExhibitionVehicle wraps out-of-range
            // values to 0. With 5 vehicles, the right arrow at index 4 gives 5, which becomes 0;
            // the left arrow key at index 0 gives -1, which also becomes 0.
            ChangeExhibitionVehicle(--_currentVehicleIndex);
        }
        else if (btn == _btnRightTurn)
        {
            // 播放音效
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Next);
            ChangeExhibitionVehicle(++_currentVehicleIndex);
        }
        else if (btn == _btnCheckIn)
        {
            // 播放音效
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Next);
            // _isCheckIn only records the state; the check-in and check-out buttons drive the UI
            // animation and the camera together.
            _isCheckIn = true;
            _anim.Play(ANIM_CHECK_IN);
            BaseSinglton<CameraManager>.Instance.CameraGarage.PlayCheckInAnim();
        }
        else if (btn == _btnCheckOut)
        {
            // 播放音效
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Back);
            _isCheckIn = false;
            _anim.Play(ANIM_CHECK_OUT);
            BaseSinglton<CameraManager>.Instance.CameraGarage.CheckOut();
        }
        else if (btn == _btnImpactTimesUpgrade)
        {
            // 播放音效
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Next);

            // The upgrade window reports back with the upgrade type and an effect flag;
            // UpdateAttribute then applies the upgrade and refreshes the row.
            UIDialog<UpgradeWindowDialog>.Instance.Show(UpgradeType.Impact, (type, flag) =>
            {
                UpdateAttribute(type, flag);
            });
        }
        else if (btn == _btnGameTimeUpgrade)
        {
            // 播放音效
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Next);
            UIDialog<UpgradeWindowDialog>.Instance.Show(UpgradeType.Time, (type, flag) =>
            {
                UpdateAttribute(type, flag);
            });
        }
        else if (btn == _btnInterior)
        {
            // 播放音效
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Next);
            UIDialog<InteriorWindowDialog>.Instance.Show(true);
        }
        else if (btn == _btnBuy)
        {
            // 播放音效
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Next);
            // BuyVehicle is passed the vehicle's cost and get way; the buy button is only shown
            // for money or ticket vehicles (see ShowIsVehicleOwn).
            VehicleData vehicleData = VehicleManager.Instance.DicVehicleData[BaseSinglton<GameManager>.Instance.CurVehicle];
            bool isBuySuccess = BuyVehicle(vehicleData.BuyCost, vehicleData.VehicleGetWay);
            if (!isBuySuccess)
            {
                // 播放音效
                BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Next);

                // On failure the recharge window opens on the currency that was short; other get
                // ways have no window.
                if (vehicleData.VehicleGetWay == VehicleContent.VehicleGetWay.money)
                {
                    UIDialog<RechargeWindowDialog>.Instance.Show(RechargeWindowDialog.ShowType.MoneyNotEnough);
                }
                else if (vehicleData.VehicleGetWay == VehicleContent.VehicleGetWay.ticket)
                {
                    UIDialog<RechargeWindowDialog>.Instance.Show(RechargeWindowDialog.ShowType.TicketNotEnough);
                }                
            }
            else
            {
                // A purchase during the BuyVehicle2 guide step moves the guide on to Start, which
                // AfterShow and Show(GetCar) use to show the play marker.
                if (GameConfig.NoviceGuideType == NoviceGuideType.BuyVehicle2)
                {
                    _imgGuideBuy.gameObject.SetActive(false);
                    GameConfig.NoviceGuideType = NoviceGuideType.Start;
                    PlayerPrefsTools.SetIsCompleteGuide(NoviceGuideType.Start);
                    AlneNorAdManager.Instance.TrackEvent("qv6dhi", true);
                }
                BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_GetCar);
                // The purchase is reported to the ad manager with the vehicle name, quantity 1 and
                // its cost.
                AlneNorAdManager.Instance.Buy(BaseSinglton<GameManager>.Instance.CurVehicle.ToString(), 1, vehicleData.BuyCost);
                SetDefaultVehicle();
                // Hides this canvas before the get-car dialog opens; Show with GetCar brings it
                // back without rebuilding the list.
                CanvasHideLogic();
                UIDialog<GetCarDialog>.Instance.Show(true);
            }
        }
        else if (btn == _btnLevelA)
        {
            // 播放音效
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Next);

            // Each level button jumps to the first listed vehicle of that level;
            // NavigateToLevelVehicle falls back to index 0.
            ChangeExhibitionVehicle(NavigateToLevelVehicle(VehicleContent.VehicleLevels.A));
        }
        else if (btn == _btnLevelB)
        {
            // 播放音效
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Next);

            ChangeExhibitionVehicle(NavigateToLevelVehicle(VehicleContent.VehicleLevels.B));
        }
        else if (btn == _btnLevelC)
        {
            // 播放音效
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Next);

            ChangeExhibitionVehicle(NavigateToLevelVehicle(VehicleContent.VehicleLevels.C));
        }
        else if (btn == _btnLevelD)
        {
            // 播放音效
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Next);

            ChangeExhibitionVehicle(NavigateToLevelVehicle(VehicleContent.VehicleLevels.D));
        }
        else if (btn == _btnLevelE)
        {
            // 播放音效
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Next);

            ChangeExhibitionVehicle(NavigateToLevelVehicle(VehicleContent.VehicleLevels.E));
        }
        else if(btn==_btnLevelS)
        {
            // 播放音效
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Next);

            ChangeExhibitionVehicle(NavigateToLevelVehicle(VehicleContent.VehicleLevels.S));
        }
        
    }
    #endregion

    private int NavigateToLevelVehicle(VehicleContent.VehicleLevels vehicleLevels)
    {
        // Jumps to the first vehicle of that level in the global grouping that the list shows; with
        // none shown (None), index 0 is used. A level with no group throws.
        VehicleManager.Vehicles vehicle = VehicleManager.Instance.DicVehicleGroupByLevel[vehicleLevels].Find(x => _listLimitVehicles.Contains(x));
        int index = _listLimitVehicles.FindIndex(x => x == vehicle);
        if (index < 0) return 0;
        return index;
    }

    /// <summary>
    /// Keeps GameManager.ListGarageTouchArea as a set of pointer ids currently pressed in the slide
    /// area: a press adds its id once, a release removes it, and a release whose id is not present
    /// changes nothing.
    /// </summary>
    private void SlideAreaHandle(PointerEventData eventData, bool isInArea)
    {
        if (isInArea)
        {
            if (!BaseSinglton<GameManager>.Instance.ListGarageTouchArea.Contains(eventData.pointerId))
            {
                BaseSinglton<GameManager>.Instance.ListGarageTouchArea.Add(eventData.pointerId);
            }
        }
        else
        {
            if (BaseSinglton<GameManager>.Instance.ListGarageTouchArea.Contains(eventData.pointerId))
            {
                BaseSinglton<GameManager>.Instance.ListGarageTouchArea.Remove(eventData.pointerId);
            }
        }
    }

    /// <summary>
    /// The single path for changing the selection. It deselects the old vehicle, which hides its
    /// model and dims its level, wraps the index, writes GameManager.CurVehicle and refreshes name,
    /// ownership and both upgrade rows. The list must hold at least one vehicle, because index 0 is
    /// read even after wrapping.
    /// </summary>
    private void ChangeExhibitionVehicle(int vehicleChange)
    {
        if (_currentGarageVehicle != null) _currentGarageVehicle.UnSelect();
        _currentVehicleIndex = vehicleChange;
        if (_currentVehicleIndex >= _listLimitVehicles.Count || _currentVehicleIndex < 0) _currentVehicleIndex = 0;
        BaseSinglton<GameManager>.Instance.CurVehicle = _listLimitVehicles[_currentVehicleIndex];
        _currentGarageVehicle = _dicGarageVehicleInfo[BaseSinglton<GameManager>.Instance.CurVehicle];
        _currentGarageVehicle.Select();
        ShowVehicleInfo();
        ShowIsVehicleOwn();
        ShowUpgradetValue(UpgradeType.Impact,false);
        ShowUpgradetValue(UpgradeType.Time, false);

        // The arrow buttons are hidden at the ends of the list; the keyboard arrows in Update
        // still reach OnBtnClick there, and the wrap above handles them.
        if (_currentVehicleIndex == 0)
            _btnLeftTurn.gameObject.SetActive(false);
        else
            _btnLeftTurn.gameObject.SetActive(true);
        if (_currentVehicleIndex == _listLimitVehicles.Count - 1)
            _btnRightTurn.gameObject.SetActive(false);
        else
            _btnRightTurn.gameObject.SetActive(true);
    }

    /// <summary>
    /// isMax takes the GarageVehicleInfo property, which is true while the value is still below its
    /// maximum. UpdateButtonControl therefore shows the upgrade button while upgrades remain and
    /// swaps in the max image once the maximum is reached. With ImpactTimes 3 and MaxImpactTimes 5
    /// the text reads "&lt;color=#A9EB10FF&gt;3&lt;/color&gt;/5".
    /// </summary>
    private void ShowUpgradetValue(UpgradeType upgradeType,bool isShowEffect)
    {
        var isMax = false;
        switch(upgradeType)
        {
            case UpgradeType.Impact:
                isMax = _currentGarageVehicle.IsImpactValueMax;
                UpdateButtonControl(isMax, _btnImpactTimesUpgrade, _imgMaxUpgradeImpact);
                _txtAttributeImpact.text = _currentGarageVehicle.RefreshImpactValue(UPGRADE_STRING_FORMAT);
                if(isShowEffect)
                {
                    _effectUpgradeImpact.Play();
                }
                
                break;
            case UpgradeType.Time:
                isMax = _currentGarageVehicle.IsTimeValueMax;
                UpdateButtonControl(isMax, _btnGameTimeUpgrade, _imgMaxUpgradeTime);
                _txtAttributeTime.text = _currentGarageVehicle.RefreshTimeValue(UPGRADE_STRING_FORMAT);
                if (isShowEffect)
                {
                    _effectUpgradeTime.Play();
                }
                break;
        }
    }

    /// <summary>
    /// Name and level badge come from VehicleManager's data for the current vehicle; the badge
    /// sprite path is chosen by UtilsTools from the level.
    /// </summary>
    private void ShowVehicleInfo()
    {
        VehicleData vehicleData = VehicleManager.Instance.DicVehicleData[BaseSinglton<GameManager>.Instance.CurVehicle];
        _txtVehicleName.text = vehicleData.VehicleName;
        _imgVehicleLevel.sprite = UtilsTools.LoadSprite( UtilsTools.SelectVehicleLevelImgPath(vehicleData.VehicleLevel));
    }

    /// <summary>
    /// All three action widgets are hidden first, and exactly one group is switched back on. An
    /// owned vehicle gets the start button, with each upgrade button made interactable only when
    /// VehicleCanUpdate allows it (true for impact, false for time). An unowned vehicle gets the
    /// buy button or the obtain info.
    /// </summary>
    private void ShowIsVehicleOwn()
    {
        bool isOwn = SaveDataManager.Instance.IsVehicleOwn(BaseSinglton<GameManager>.Instance.CurVehicle);
        _btnStart.gameObject.SetActive(false);
        _btnBuy.gameObject.SetActive(false);
        _btnObtainInfo.gameObject.SetActive(false);

        if (isOwn)
        {
            _btnStart.gameObject.SetActive(true);
            _btnGameTimeUpgrade.interactable = false;
            _btnImpactTimesUpgrade.interactable = false;
            if (SaveDataManager.Instance.VehicleCanUpdate(BaseSinglton<GameManager>.Instance.CurVehicle, true)) _btnImpactTimesUpgrade.interactable = true;
            else _btnImpactTimesUpgrade.interactable = false;
            if (SaveDataManager.Instance.VehicleCanUpdate(BaseSinglton<GameManager>.Instance.CurVehicle, false)) _btnGameTimeUpgrade.interactable = true;
            else _btnGameTimeUpgrade.interactable = false;

            // After a lobby entry the start and try buttons are hidden, because no level is
            // chosen. Other origins keep the start button shown above; _btnTry is never switched
            // back on here.
            if (_garageInFrom == GarageInFromTypes.Level)
            {
                _btnStart.gameObject.SetActive(true);
            }
            else if (_garageInFrom == GarageInFromTypes.Garage)
            {
                _btnStart.gameObject.SetActive(false);
                _btnTry.gameObject.SetActive(false);
            }
        }
        else
        {
            VehicleData vehicleData = VehicleManager.Instance.DicVehicleData[BaseSinglton<GameManager>.Instance.CurVehicle];
			
            VehicleContent.VehicleGetWay vehicleGetWay = vehicleData.VehicleGetWay;
            // Money and ticket vehicles can be bought and show the matching currency icon. Signin
            // and level vehicles show obtain info with their own text, and any other get way shows
            // obtain info with whatever _txtObtainInfo2 held before.
            if (vehicleGetWay == VehicleContent.VehicleGetWay.money || vehicleGetWay == VehicleContent.VehicleGetWay.ticket)
            {
                _btnBuy.gameObject.SetActive(true);
                if (vehicleGetWay == VehicleContent.VehicleGetWay.money) { _imgGetWayIcon.sprite = UtilsTools.LoadSprite("UISprites/Image_Icon_Money"); }
                else { _imgGetWayIcon.sprite = UtilsTools.LoadSprite("UISprites/Image_Icon_Ticket"); }
            }
            else if(vehicleGetWay==VehicleContent.VehicleGetWay.signin || vehicleGetWay==VehicleContent.VehicleGetWay.level)
            {
                _btnObtainInfo.gameObject.SetActive(true);
                if (vehicleGetWay == VehicleContent.VehicleGetWay.signin)
                {
                    _txtObtainInfo2.text = LanguageManager.Instance.GetValue(1005016);//连续签到领取
                }
                else 
                {
                    // The cost modulo 1000 is put into the localized text; for example, a BuyCost
                    // of 2003 gives "3".
                    _txtObtainInfo2.text = LanguageManager.Instance.GetValueToFormat(1005015,(vehicleData.BuyCost%1000).ToString()); ;//在关卡中获得XX星级                
                }
            }
            else
            {
                _btnObtainInfo.gameObject.SetActive(true);
            }

                // An unowned vehicle can never be upgraded, whatever VehicleCanUpdate would say.
                _btnGameTimeUpgrade.interactable = false;
            _btnImpactTimesUpgrade.interactable = false;
            // The price label reads ContentManager's table, indexed by the vehicle enum's integer
            // value, not VehicleManager's data.
            _txtBuyMoney.text = ContentManager.Instance.DicVehicleContents[(int)BaseSinglton<GameManager>.Instance.CurVehicle].BuyCost.ToString();


        }
    }

    /// <summary>
    /// Shows the buy marker only while the guide is at BuyVehicle2; other steps leave it as it is.
    /// </summary>
    public void ShowBuyGuide()
    {
        if(GameConfig.NoviceGuideType == NoviceGuideType.BuyVehicle2)
        {
            _imgGuideBuy.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Deducts the cost through PlayerPrefsTools first, and a failed deduction returns false with
    /// nothing changed. Only after payment succeeds is the current vehicle owned, its dot
    /// recoloured and the buttons refreshed; a get way other than money or ticket skips payment and
    /// owns the vehicle directly.
    /// </summary>
    private bool BuyVehicle(int cost,VehicleContent.VehicleGetWay getWay)
    {
        //如果购买方式为金钱
        if(getWay == VehicleContent.VehicleGetWay.money)
        {
            if (!PlayerPrefsTools.MoneyPlusOrMinus(-cost)) return false;
        }
        else if(getWay == VehicleContent.VehicleGetWay.ticket)
        {
            if (!PlayerPrefsTools.TicketPlusOrMinus(-cost)) return false;
        }
        SaveDataManager.Instance.OwnVehicle(BaseSinglton<GameManager>.Instance.CurVehicle);
        _dicGarageVehicleInfo[BaseSinglton<GameManager>.Instance.CurVehicle].ChangeDotColor();
        ShowIsVehicleOwn();
        return true;
    }

    /// <summary>
    /// Starts the level straight away, without OnBtnClick's off-road tips; PlayGame still checks
    /// and deducts energy.
    /// </summary>
    public void StartGuide()
    {
        PlayGame();
    }

    /// <summary>
    /// Grants the current vehicle free of charge, then follows the same steps as a successful
    /// purchase: refresh, sound, default vehicle, hidden canvas, get-car dialog. It does not move
    /// the guide step or report a purchase.
    /// </summary>
    public void BuyGuideVechcle()
    {
            SaveDataManager.Instance.OwnVehicle(BaseSinglton<GameManager>.Instance.CurVehicle);
            _dicGarageVehicleInfo[BaseSinglton<GameManager>.Instance.CurVehicle].ChangeDotColor();
            ShowIsVehicleOwn();
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_GetCar);
        
            SetDefaultVehicle();
            CanvasHideLogic();
            UIDialog<GetCarDialog>.Instance.Show(true);
        
    }

    /// <summary>
    /// VehicleManager carries out the upgrade and calls back when done; the row is refreshed only
    /// in that callback, so the text and button state reflect the upgraded values.
    /// </summary>
    private void UpdateAttribute(UpgradeType upgradeType, bool isShowEffect)
    {
        
        switch (upgradeType)
        {
            case UpgradeType.Impact:
                VehicleManager.Instance.UpgradeImpactTimes(BaseSinglton<GameManager>.Instance.CurVehicle, () =>
                {
                    ShowUpgradetValue(upgradeType, isShowEffect);
                });
               
                break;
            case UpgradeType.Time:
                VehicleManager.Instance.UpgradeIncreaseGameTimes(BaseSinglton<GameManager>.Instance.CurVehicle ,() =>
                {
                    ShowUpgradetValue(upgradeType,isShowEffect);
                });
                break;
        }
    }

    /// <summary>
    /// The parameter receives the "still below max" flag: true shows the upgrade button and hides
    /// the max image, false does the reverse.
    /// </summary>
    private void UpdateButtonControl(bool canUpdate,MultiImageButton button,Image imgMax)
    {
        button.gameObject.SetActive(canUpdate);
        imgMax.gameObject.SetActive(!canUpdate);
    }

    /// <summary>
    /// Runs through TimerManager.UpdateEvent while the dialog is shown. The arrow keys act like the
    /// turn buttons even when those buttons are hidden.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            OnBtnClick(_btnLeftTurn);
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            OnBtnClick(_btnRightTurn);
        }
    }

    /// <summary>
    /// 动画结束后类型
    /// </summary>
    private enum AnimEndType
    {
        /// <summary>
        /// Chosen before playing ANIM_UI_OUT and read by AnimOutEnd: Back leaves for the previous
        /// screen, Start builds the game.
        /// </summary>
        Back,
        Start
    }

    /// <summary>
    /// Passed to and returned by UpgradeWindowDialog, and picks which row ShowUpgradetValue and
    /// UpdateAttribute work on.
    /// </summary>
    public enum UpgradeType
    {
        Impact,
        Time
    }

    /// <summary>
    /// Pairs one vehicle's data with its dot in the vehicle list and with the CanvasGroup of its
    /// level image. The dialog uses it to show or hide the dot, show or hide the 3D model, and dim
    /// or light the level.
    /// </summary>
    public class GarageVehicleInfo
    {
        private DotItem dotItem;
        private VehicleData vehicleData;
        private GameObject objVehicleLevel;
        private bool isVehicleShow;

        private CanvasGroup cgLevel;
        /// <summary>
        /// The images must arrive in the order A, B, C, D, E, S, which is how Show passes them;
        /// SetLevelImg picks by that position. The dot starts hidden until SetExhibitionVehicle
        /// displays it.
        /// </summary>
        public GarageVehicleInfo(VehicleData vehicleData,DotItem dotItem, params Image[] images)
        {
            this.dotItem = dotItem;
            this.vehicleData = vehicleData;
            dotItem.SetCom((int)vehicleData.vehicleId);
            Conceal();
            SetLevelImg(images);
        }

        /// <summary>
        /// Levels outside A to S leave cgLevel null, and Select and UnSelect would then fail; Show
        /// skips Especial vehicles, so they never get an info object.
        /// </summary>
        private void SetLevelImg(params Image[] images)
        {
            // 设置等级
            switch (vehicleData.VehicleLevel)
            {
                case VehicleContent.VehicleLevels.A:
                    cgLevel = images[0].GetComponent<CanvasGroup>();
                    break;
                case VehicleContent.VehicleLevels.B:
                    cgLevel = images[1].GetComponent<CanvasGroup>();
                    break;
                case VehicleContent.VehicleLevels.C:
                    cgLevel = images[2].GetComponent<CanvasGroup>();
                    break;
                case VehicleContent.VehicleLevels.D:
                    cgLevel = images[3].GetComponent<CanvasGroup>();
                    break;
                case VehicleContent.VehicleLevels.E:
                    cgLevel = images[4].GetComponent<CanvasGroup>();
                    break;
                case VehicleContent.VehicleLevels.S:
                    cgLevel = images[5].GetComponent<CanvasGroup>();
                    break;
            }
            
        }

        public string RefreshImpactValue(string format)
        {
            string numFormat = string.Format(format, vehicleData.ImpactTimes, vehicleData.MaxImpactTimes);
            return numFormat;
        }
        /// <summary>
        /// True while ImpactTimes is still below MaxImpactTimes, so it means more upgrades remain
        /// despite its name.
        /// </summary>
        public bool IsImpactValueMax
        {
            get { return vehicleData.ImpactTimes < vehicleData.MaxImpactTimes ? true : false; }
        }

        public string RefreshTimeValue(string format)
        {          
            // Both numbers get a percent sign; for example, 20 and 50 give
            // "<color=#A9EB10FF>20%</color>/50%".
            string numFormat = string.Format(format, vehicleData.IncreaseGameTimes+"%", vehicleData.MaxIncreaseGameTimes + "%");
            return numFormat;
        }
        public bool IsTimeValueMax
        {
            get { return vehicleData.IncreaseGameTimes < vehicleData.MaxIncreaseGameTimes ? true : false; }
        }

        public void Display()
        {
            dotItem.ComGo.SetActive(true);
        }
        public void Conceal()
        {
            dotItem.ComGo.SetActive(false);
        }
        public void VehicleShow()
        {
            VehicleManager.Instance.ShowExhibitionVehicle(vehicleData);
        }
        public void VehicleHide()
        {
            VehicleManager.Instance.HideExhibitionVehicle(vehicleData);
        }

        /// <summary>
        /// Lights this vehicle's level to full alpha; UnSelect returns it to the 0.5 that
        /// SetExhibitionVehicle starts every level at.
        /// </summary>
        public void Select()
        {
            dotItem.Select();
            VehicleShow();
            cgLevel.alpha = 1;
        }

        public void UnSelect()
        {
            dotItem.Unselect();
            VehicleHide();
            cgLevel.alpha = 0.5f;
        }

        public void ChangeDotColor()
        {
            dotItem.ChangeDotColor();
        }

        public int SpeedCurrentValue()
        {
            // Speed starts at 100 for level 1 and adds 20 for each level: SpeedLevelShow 3 gives
            // (3 - 1) * 20 + 100 = 140.
            return (vehicleData.SpeedLevelShow - 1) * 20 + 100;
        }
        public int SpeedGrowthValue()
        {
            // Growth is the level difference times 20: NextSpeedShow 4 with SpeedLevelShow 3 gives
            // 20.
            return (vehicleData.NextSpeedShow - vehicleData.SpeedLevelShow) * 20;
        }
        public int ControlCurrentValue()
        {
            // Control has no minus one: ControlLevelShow 3 gives 3 * 20 + 100 = 160.
            return vehicleData.ControlLevelShow * 20 + 100;
        }
        public int ControlGrowthValue()
        {
            return (vehicleData.NextControlShow - vehicleData.ControlLevelShow) * 20;
        }
    }
}
