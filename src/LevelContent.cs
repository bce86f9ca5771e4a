using System.Collections.Generic;
using Sirenix.OdinInspector;
/// <summary>
/// 关卡表
/// </summary>
public class LevelContent : BaseContent
{
    /// <summary>
    /// 关卡类型
    /// </summary>
    public enum LevelTypes
    {
        None = 0,
        Normal = 1, //普通关卡
        OffRoad = 2, //越野关卡
        Guide = 3,  //新手教学
        /// <summary>
        /// Implicitly 4, following Guide = 3.
        /// </summary>
        Chanllenge, //车库挑战关
    }
    /// <summary>
    /// 关卡排序ID
    /// </summary>
    public int Sort;
    /// <summary>
    /// 关卡类型
    /// </summary>
    public LevelTypes LevelType;
    /// <summary>
    /// 解锁Id
    /// </summary>
    public List<int> ListUnlockId = new List<int>();
    /// <summary>
    /// 地图路径
    /// </summary>
    public string Path;
    /// <summary>
    /// 是否是夜景
    /// </summary>
    public GamingSceneType GamingScene;
    /// <summary>
    /// 时间限制
    /// </summary>
    public float TimeLimit;
    /// <summary>
    /// 任务数量
    /// </summary>
    public int TaskNums;
    /// <summary>
    /// 玩家驾驶车辆
    /// </summary>
    public VehicleContent.VehicleTypes VehicleTypeLimit;
    public VehicleContent.VehicleTypes BonusVehicleType;

    /// <summary>
    /// 车辆等级(阶级)限制
    /// </summary>
    public List<VehicleContent.VehicleLevels> VehicleLevelLimit = new List<VehicleContent.VehicleLevels>();
    /// <summary>
    /// 所属章节
    /// </summary>
    public int Chapter;
    /// <summary>
    /// 首次过关奖励
    /// </summary>
    public int FirstPassReward;
    /// <summary>
    /// 再次过关奖励
    /// </summary>
    public int RePassReward;
    /// <summary>
    /// 消耗能量值
    /// </summary>
    public int ConsumeEnergy;
    /// <summary>
    /// 指针引导的档位
    /// </summary>
    public string PointerGuideGear;

    /// <summary>
    /// 开始时人物响应Id
    /// </summary>
    public string StartPeopleEventId;
    /// <summary>
    /// 开始时汽车配件响应Id
    /// </summary>
    public string StartEquipEventId;
    /// <summary>
    /// 成功时人物响应Id
    /// </summary>
    public string SuccessPeopleEventId;
    /// <summary>
    /// 汽车配件响应Id
    /// </summary>
    public string SuccessEquipEventId;
    /// <summary>
    /// 失败是撞车提示响应Id
    /// </summary>
    public string FailureImpactPeopleEventId;
    /// <summary>
    /// 失败是时间用完提示响应id
    /// </summary>
    public string FailureTimeOutPeopleEventId;

    /// <summary>
    /// Columns are read strictly in order, since ++j advances one column per field. A row needs 22
    /// columns (indices 0 to 21), otherwise indexing throws. A non-numeric value in a number column
    /// makes Parse throw.
    /// </summary>
    public override void FormatTxtData(List<string> rowData)
    {
        int j = -1;
        Id = int.Parse(rowData[++j]);//Id
        Sort = int.Parse(rowData[++j]);
        LevelType = UtilsTools.ReturnEnumType<LevelTypes>(rowData[++j]);//关卡类型
        // Replaces ListUnlockId with the list parsed from a "|"-separated cell.
        PaddingUnlockId(ref ListUnlockId, rowData[++j]);
        Path = rowData[++j].ToString();//地图预设路径
        GamingScene = GamingSceneStringToEnum(rowData[++j]);//是否临时夜景模式
        TimeLimit = float.Parse(rowData[++j].ToString(), System.Globalization.CultureInfo.InvariantCulture);//时间限制
        TaskNums = int.Parse(rowData[++j]);//任务数量
        VehicleTypeLimit = VehicleContent.VehicleTypeStringToEnum(rowData[++j].ToString());
        BonusVehicleType = VehicleContent.VehicleTypeStringToEnum(rowData[++j].ToString());//奖励车
        // Appends to VehicleLevelLimit rather than replacing it, so entries already in the list
        // are kept.
        LevelStringToEnum(rowData[++j], VehicleLevelLimit);
        Chapter = int.Parse(rowData[++j].ToString());//所属章节
        FirstPassReward = int.Parse(rowData[++j]);//首次过关奖励
        RePassReward = int.Parse(rowData[++j]);//再次过关奖励
        ConsumeEnergy = int.Parse(rowData[++j]);//消耗能量
        PointerGuideGear = rowData[++j];//指针引导的档位

        StartPeopleEventId = rowData[++j];
        StartEquipEventId = rowData[++j];

        SuccessPeopleEventId = rowData[++j];
        SuccessEquipEventId = rowData[++j];

        FailureImpactPeopleEventId = rowData[++j];
        FailureTimeOutPeopleEventId = rowData[++j];

        //停放位置是否需要引导箭头指引
        if (PointerGuideGear.Contains("D"))
        {
            GameConfig.PointerGearDLevel.Add(Id);
        }
        if (PointerGuideGear.Contains("R"))
        {
            GameConfig.PointerGearRLevel.Add(Id);
        }
        if (PointerGuideGear.Contains("P"))
        {
            GameConfig.PointerGearPLevel.Add(Id);
        }
    }

    private void PaddingUnlockId(ref List<int> listUnlockId, string value)
    {
        listUnlockId = UtilsTools.GetIntDatasFromSign(value, "|");
    }
    /// <summary>
    /// 车辆阶级转换
    /// </summary>
    /// <param name="str"></param>
    /// <param name="listVehicleLevels"></param>
    void LevelStringToEnum(string str, List<VehicleContent.VehicleLevels> listVehicleLevels)
    {
        List<string> results = UtilsTools.GetDatasFromSign(str, "|");

        foreach (var item in results)
        {
            // Each "|"-separated part must be an exact enum name or a number. An unknown name
            // makes Enum.Parse throw.
            VehicleContent.VehicleLevels levelStrToEnum = (VehicleContent.VehicleLevels)System.Enum.Parse(typeof(VehicleContent.VehicleLevels), item);

            listVehicleLevels.Add(levelStrToEnum);
        }
    }
    GamingSceneType GamingSceneStringToEnum(string str)
    {
        GamingSceneType type = (GamingSceneType)System.Enum.Parse(typeof(GamingSceneType), str);
        return type;
    }
}
