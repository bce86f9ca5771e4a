/*
 * Holds the game's tuning constants and the mutable static state the rest of the game shares:
 * vehicle upgrade values, energy and reward amounts, on-screen control offsets, and counters for
 * ads and free rewards. Many static fields are filled from SaveDataManager, ContentManager and
 * PlayerPrefsTools when the class is first touched, so those singletons must be ready before any
 * GameConfig member is read. Three pass and unlock counts load lazily on their first get instead.
 * Level failure counts sit in a dictionary that is filled with a zero for every level on first
 * access.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using CitySimulation;

public class GameConfig {
	//游戏是不是测试用版本
	public const bool TestMode = false;
    //设计PPI
    public const int DESGIN_PPI = 350;
    //设计宽高比 9/16
    public const float DESGIN_WIDTN_HEIGHT_RATIO = 9f / 16f;

	/// <summary>
	/// This is static rather than const, so code can change it at runtime.
	/// </summary>
	public static string CurrencySign = "$";

	//章节总数
	public const int TotalChapterNums = 2;
	//每章节的关数
    public const int LevelNumsPerChapter = 20;
    //主车ID
    public const VehicleManager.Vehicles FirstVehicleId = VehicleManager.Vehicles.FreeLife;
    //主车ID（越野关卡）
    public const VehicleManager.Vehicles FirstOffRoadVehicleId = VehicleManager.Vehicles.HeavyKnight;

	//车库里摄像机的初始位置（仅供参考，其他关卡也会用到，所以设成常量，以防修改引用不到）
	public static Vector3 GarageCameraInitPos = new Vector3(13.19f, 1.17f, 18.12f);
	//车库里摄像机的初始角度（仅供参考，其他关卡也会用到，所以设成常量，以防修改引用不到）
	public static Vector3 GarageCameraInitAngle = new Vector3(2.2f, 83.04f, 0);

    //复活弹框存在时间
    public const float ResurrectionDialogExistTime = 8f;

    //AI车辆开始行驶前的等待时间
    public static float AICarInitialTime = 2f;
    //AI车辆换向后松开刹车的间隔时间
    public static float AICarIntervalTime = 1f;

	//关卡文件路径
	public const string LevelObjFilePath = "Assets\\Resources\\LevelItem";

	//普通模式第一个片段序列Id
	public const int NormalLevelFirstLevelId = 1001;

	//车辆属性
	#region 车辆属性

	//基础最大速度（升级的基础速度）
	public const float VehicleBaseMaxSpeed = 2f;
	//强化速度升级递增值
	public const float VehicleSpeedUpdateRate = 0.2f;
	//基础制动力关卡（升级的基础力）
	public const float VehicleBaseForceLevel = 3f;
	//基础制动力
	public const float VehicleBaseForce = 1000f;
	//强化制动力升级递增值
	public const float VehicleForceUpdateRate = 200f;

	//基础牵引力关卡（升级的基础力）
	public const float VehicleOffRoadBaseLevel = 3f;
	//基础最大速度（等级基础值，升级使用）
	public const float VehicleOffRoadBaseSpeed = 30f;
	//强化速度升级递增值
	public const float VehicleOffRoadSpeedUpdateRate = 5f;
	//基础制动力关卡（升级的基础值）
	public const float VehicleOffRoadForceLevel = 3f;
	//基础制动力
	public const float VehicleOffRoadForce = 6000f;
	//强化制动力升级递增值
	public const float VehicleOffRoadForceUpdateRate = 1000f;
	#endregion

	//观察室默认关次数
	public const int FirstInteriorSeriousNumber = 1;

	#region 操作时机

	//默认开启操作 0 右向控制  1 左向控制
	//开启第一人称后 无论哪个都默认右向控制方向盘
	public static NoviceGuideType NoviceGuideType = NoviceGuideType.ControlGuide;
	//关卡地图版本的新手引导步骤
	public static NewNoviceGuideType NewNoviceGuideType;

	/// <summary>
	/// These switches are floats rather than bools. They start at 1 for sound, music and left
	/// steering, and at 0 for left view.
	/// </summary>
	public static float IsSoundOn = 1;
	public static float IsBgmOn = 1;
	public static float IsViewLeft = 0;
	public static float IsSteerLeft = 1;

	#endregion

	//右方控制器X坐标，根据方向左右切换
	//注：为了不影响其他取值，方向盘偏移量在选关界面默认为400.在游戏里OnGet里改变偏移量为420，否则轮子会移位
	public const float SteerLeftPosX = 400;
	/// <summary>
	/// The gas and brake positions are negative X offsets, while the steering position is positive.
	/// </summary>
	public const float GasRightPosX = -543;
	public const float BrakeRightPosX = -243;

    //恢复体力的时间
    public const int RECOVERY_ENERGY_TIME = 300;
    //最大体力数量
    public const int MAX_ENERGY_COUNT = 10;
    //初始体力数量
    public const int INIT_ENERGY_COUNT = 30;

    //最多的每日任务数
    public const int MaxDailyTasks = 3;

    //每日任务奖励倍率
    public const float DailyTasksRewardCoe = 1.2f;

    //最先解开的无限制模式车辆
    public const VehicleManager.Vehicles FirstNolimitVehicle = VehicleManager.Vehicles.FreeLife;
    //最先解开的越野模式车辆
    public const VehicleManager.Vehicles FirstOffRoadVehicle = VehicleManager.Vehicles.HeavyKnight;

    //驾照奖励金币
    public const int DriveLicenseReward = 1500;
    //驾照奖励钥匙
    public const int DriveLicenseRewardTicket = 20;

	//无限制模式已解锁车辆
	public static VehicleManager.Vehicles DefaultNoLimitVehicle = VehicleManager.Vehicles.None;
	//越野模式已解锁车辆
	public static VehicleManager.Vehicles DefaultOffRoadVehicle = VehicleManager.Vehicles.None;

    /// <summary>
    /// These three lists start empty and are not filled in this class.
    /// </summary>
    public static List<int> PointerGearDLevel = new List<int>();
    public static List<int> PointerGearRLevel = new List<int>();
    public static List<int> PointerGearPLevel = new List<int>();

    /// <summary>
    /// PackageType is a const set to Inland, so any check against Overseas is fixed at compile time
    /// in this build.
    /// </summary>
    public enum Package
    {
        Inland,
        Overseas,
    }
    //打包类型
    public const Package PackageType = Package.Inland;

	#region AD
    public static bool IsShowStartGameAd = false;
    /// <summary>
    /// A value of -1 means "not loaded yet". A real count of -1 from the save data would look the
    /// same, so it would trigger another load on the next read.
    /// </summary>
    private static int normalPassLevelCounts = -1;
	private static int offRoadPassLevelCounts = -1;
    private static int normalUnlockLevelCounts = -1;

    /// <summary>
    /// The first get asks SaveDataManager for the count and caches it. For example, if the save
    /// returns 5, later gets return 5 without another save lookup until the setter changes it.
    /// </summary>
    public static int NormalPassLevelCounts
    {
        get
        {
            if (normalPassLevelCounts == -1)
            {
                normalPassLevelCounts = SaveDataManager.Instance.GetPassLevelCounts(LevelContent.LevelTypes.Normal);
                return normalPassLevelCounts;
            }
            else
                return normalPassLevelCounts;
        }
        // The setter only replaces the cached value. The getter then trusts that value and never
        // reloads it.
        set { normalPassLevelCounts = value; }
    }

	public static int OffRoadPassLevelCounts
	{
		get
		{
			if (offRoadPassLevelCounts == -1)
			{
				offRoadPassLevelCounts = SaveDataManager.Instance.GetPassLevelCounts(LevelContent.LevelTypes.OffRoad);
				return offRoadPassLevelCounts;
			}
			else
				return offRoadPassLevelCounts;
		}
		set { offRoadPassLevelCounts = value; }
	}

	/// <summary>
	/// Same lazy caching as the pass counts, but it uses the unlock count from the save data.
	/// </summary>
	public static int NormalUnlockLevelCounts
	{
		get
		{
			if (normalUnlockLevelCounts == -1)
			{
				normalUnlockLevelCounts = SaveDataManager.Instance.GetUnlockLevelCounts(LevelContent.LevelTypes.Normal);
				return normalUnlockLevelCounts;
			}
			else
				return normalUnlockLevelCounts;
		}
		set { normalUnlockLevelCounts = value; }
	}

    /// <summary>
    /// Unlike the normal unlock count, this is a plain field filled once when the type initialises,
    /// so it reflects the save data at that moment.
    /// </summary>
    public static int OffRoadUnlockLevelCounts = SaveDataManager.Instance.GetUnlockLevelCounts(LevelContent.LevelTypes.OffRoad);

    public static bool IsFirstIn = false;

    /// <summary>
    /// These flags are read from PlayerPrefsTools once, at type initialisation. Later changes to
    /// the stored prefs only show up here if the fields are assigned again.
    /// </summary>
    public static bool IsFirstInToday = PlayerPrefsTools.IsFirstInToday;

    public static bool IsShowNextLevelAd = PlayerPrefsTools.IsShowNextLevelAd;
    /// <summary>
    /// Level ids here use the same numbering as NormalLevelFirstLevelId, which is 1001.
    /// </summary>
    public static int SuccessAdConditionLevel = 1007;
    public static int FailedAdConditionLevel = 1007;

    public static bool IsOpenSignIn = PlayerPrefsTools.IsOpenSignIn;
    public static int OpenSignInLevel = 1003;

	//普通关卡总数
	public static int TotalNormalLevelCount = ContentManager.Instance.DicLevelContents.Where(x => x.Value.LevelType == LevelContent.LevelTypes.Normal).Count();

	//越野普通关卡总数
	public static int TotalOffRoadLevelCount = ContentManager.Instance.DicLevelContents.Where(x => x.Value.LevelType == LevelContent.LevelTypes.OffRoad).Count();

    private static Dictionary<int, int> _dicLevelFailedTimes = new Dictionary<int, int>();
    /// <summary>
    /// On the first read, it adds a zero entry for every level key in ContentManager. Keys come
    /// from a dictionary, so Add never sees a duplicate. If there are no level contents, it stays
    /// empty and repeats the check on every read.
    /// </summary>
    public static Dictionary<int, int> DicLevelFailedTimes
    {
        get
        {
            if (_dicLevelFailedTimes.Count == 0)
            {
                foreach (var i in ContentManager.Instance.DicLevelContents)
                {
                    _dicLevelFailedTimes.Add(i.Key, 0);
                }
                return _dicLevelFailedTimes;
            }
            else
                return _dicLevelFailedTimes;
        }
    }
    //每关允许失败的次数
    public static int FailedTimes = 2;

    /// <summary>
    /// Like the other Times_ counters, this is loaded from prefs once. The Max constants below are
    /// the limits these counters are compared against.
    /// </summary>
    public static int Times_FailRestart = PlayerPrefsTools.TimesFailRestart; 

    public static int SuccessTimes = 1;

    public static int Times_FreeMoney = PlayerPrefsTools.TimesFreeMoney;
    public static int Times_FreeTicket = PlayerPrefsTools.TimesFreeTicket;
    public static int Times_FreeEnergy = PlayerPrefsTools.TimesFreeEnergy;
    public static int Times_FreeMoneyAndTicket = PlayerPrefsTools.TimesFreeMoneyAndTicket;

    //最大次数
    public const int MaxLevelFailedTimes = 2;
    /// <summary>
    /// MaxFailedTimes matches the default of FailedTimes, which is 2.
    /// </summary>
    public const int MaxFailedTimes = 2;
    public const int MaxFailRestartTimes = 5;
    public const int MaxSuccessTimes = 2;

    //最大看广告次数
    //免广告金币次数
    public const int MaxFreeMoney = 1;

    //免广告钥匙次数
    public const int MaxFreeTicket = 1;

    //每日免视频钥匙
    public const int MaxFreeEnergy = 2;

    /// <summary>
    /// This is the combined limit for free money and ticket claims. It is separate from the
    /// single-reward limits above.
    /// </summary>
    public const int MaxFreeMoneyAndTicket = 4;


    //结算面板基础金币
    //免视频领取金币数
    public const int FreeMoneyReward = 500;
    //免视频领取钥匙数
    public const int FreeTicketReward = 20;
    /// <summary>
    /// Energy granted per free claim. With MaxFreeEnergy at 2, the most is 2 × 5 = 10 energy per
    /// day.
    /// </summary>
    public const int FreeEnergyReward = 5;

    //彩蛋免视频领取金币数
    public const int FreeMoneyReward2 = 300;
    //彩蛋免视频领取钥匙数
    public const int FreeTicketReward2 = 5;

    //广告位置
    //任务完成界面复活
    public const int ResurrectionConsumeTicket = 50;
    //时间耗尽界面额外时间
    public const int ExtraTimeConsumeTicket = 35;

    //无限复活
    public const int MaxFreeResurrectionTimes = 9999;
    //无限额外时间
    public const int MaxFreeExtraTimeCounts = 9999;

    //广告免费次数
    //复活免费次数
    public static int Times_FreeResurrection = PlayerPrefsTools.TimesFreeResurrection;

    //额外时间免费次数
    public static int Times_FreeExtraTime = PlayerPrefsTools.TimesExtraTime;
	#endregion

	#region StartScene
    /// <summary>
    /// Off by default, and not loaded from prefs the way the view and steering settings are.
    /// </summary>
    public static bool IsFirstPersonPerspective = false;
    #endregion

    /// <summary>
    /// This takes the opposite of the stored cab-side setting. It is read once at type
    /// initialisation, so it is true when CabLeftOrRight returns false.
    /// </summary>
    public static bool IsRightView = !PlayerPrefsTools.CabLeftOrRight(false, true);
}
