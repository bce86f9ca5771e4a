/*
 * Holds one vehicle row of the content table and turns its text columns into fields and value
 * lists. FormatTxtData reads the columns strictly in order through a pre-incremented index. Raw
 * speed and control ratings are turned into normal and off-road values by fixed formulas. Upgrade
 * amounts and costs are copied from |-separated columns, one list entry per value.
 */
using System;
using System.Collections.Generic;

public class VehicleContent : BaseContent
{

    public enum VehicleLevels
    {
        E,
        D,
        C,
        B,
        A,
        S,
        Especial,
        None,
        SemiTrailerTruck,
    }

    public enum VehicleTypes
    {
        OFV,
        ORV,
        SSV,
        SV,
        NOLIMIT
    }

    public enum VehicleGetWay
    {
        money = 0, //可购买获取
        ticket,    //活动获取
        signin,    //签到
        level,     //十字路口排行
        other,     //其他方式

    }

    /// <summary>
    /// 载具名称
    /// </summary>
    public string Name;

    public bool IsLoad;

    /// <summary>
    /// 模型路径
    /// </summary>
    public string Path;

    /// <summary>
    /// 展览model路径
    /// </summary>
    public string ExhibitionPath;

    /// <summary>
    /// 展览排序
    /// </summary>
    public int Sort;

    /// <summary>
    /// 等级列表
    /// </summary>
    public List<float> MaxForward = new List<float>();

    public List<float> MaxBack = new List<float>();
    public List<float> Force = new List<float>();
    public List<float> BrakeForce = new List<float>();
    public List<int> ImpactTimes = new List<int>();
    public List<float> IncreaseGameTimes = new List<float>();
    public List<int> SpeedLevelShow = new List<int>();
    public List<int> ControlLevelShow = new List<int>();

    public List<int> UpgradeImpactTimesCostMoney = new List<int>();
    public List<int> UpgradeImpactTimesCostTicket = new List<int>();

    public List<int> UpgradeIncreaseTimesCostMoney = new List<int>();
    public List<int> UpgradeIncreaseTimesCostTicket = new List<int>();

    //越野模式
    public List<float> OffRoadMaxForward = new List<float>();

    public List<float> OffRoadMaxBack = new List<float>();

    public List<float> OffRoadForce = new List<float>();
    public List<float> OffRoadBrakeForce = new List<float>();


    /// <summary>
    /// 类型
    /// </summary>
    public VehicleTypes VehicleType;

    /// <summary>
    /// 级别
    /// </summary>
    public VehicleLevels VehicleLevel;

    /// <summary>
    /// 展览区是否要放上该载具
    /// </summary>
    public bool IsExhiInStart;

    /// <summary>
    /// 是否在常规载具中使用
    /// </summary>
    public bool IsUse;

    public VehicleGetWay GetWay;

    public int BuyCost;


    public override void FormatTxtData(List<string> rowData)
    {
        // Starting at -1 with ++index makes each read take the next column; the reads below follow
        // the column layout: Id, Name, IsLoad, two paths, Sort, type, level, speed, control,
        // impact times, game times, exhibition flag, IsUse, four cost columns, get-way and price,
        // twenty in all.
        int index = -1;
        Id = int.Parse(rowData[++index]);
        Name = rowData[++index].ToString();
        // Any nonzero integer means true; text that is not an integer throws FormatException.
        this.IsLoad = int.Parse(rowData[++index].ToString())==0?false:true;
        if (this.IsLoad)
        {
            Path = rowData[++index].ToString();
            ExhibitionPath = rowData[++index].ToString();
        }
        else
        {
            // Unloaded rows still carry the two path columns; skipping them keeps every later
            // column at its position, and both paths stay null.
            index++;
            index++;
        }

        Sort = int.Parse(rowData[++index].ToString());

        // Type names must match exactly; VehicleTypeStringToEnum falls back to NOLIMIT for
        // anything else.
        VehicleType = VehicleTypeStringToEnum(rowData[++index].ToString());

        // Enum.Parse is case-sensitive here and throws on a name that is not in VehicleLevels.
        VehicleLevel = (VehicleLevels)Enum.Parse(typeof(VehicleLevels), rowData[++index]);

      

        //最大速度，最小速度
        GetRealSpeedValues(rowData[++index].ToString(),
                              MaxForward,
                              MaxBack,
                              OffRoadMaxForward,
                              OffRoadMaxBack,
                              SpeedLevelShow);

        //力度 
        GetRealControlValues(rowData[++index].ToString(),
                             Force,
                             BrakeForce, 
                             OffRoadForce,
                             OffRoadBrakeForce,
                             ControlLevelShow);

        //升级撞击次数
        GetUpgradeImpactTimes(rowData[++index], ImpactTimes);

        //升级时间
        GetUpgradeIncreaseGameTime(rowData[++index], IncreaseGameTimes);

       
        // Parsed by ContentTools rather than by the nonzero-integer rule used for IsLoad and
        // IsUse, so the text it accepts may differ.
        IsExhiInStart = ContentTools.FormatStringToBool(rowData[++index].ToString());

       

        IsUse = int.Parse(rowData[++index].ToString())==0?false:true;




        // p1 is read into a local first, so the money column is taken before the ticket column
        // that is read inside the call.
        string p1 = rowData[++index];
        GetUpgradeImpactCost(p1, UpgradeImpactTimesCostMoney, rowData[++index], UpgradeImpactTimesCostTicket);

        string p2 = rowData[++index];
        GetUpgradeTimeCost(p2, UpgradeIncreaseTimesCostMoney, rowData[++index], UpgradeIncreaseTimesCostTicket);

        GetWay = UtilsTools.ReturnEnumType<VehicleGetWay>(rowData[++index]);
        // BuyCost is the last column read; any further columns in the row are ignored.
        BuyCost = int.Parse(rowData[++index].ToString());

    }

    public static VehicleTypes VehicleTypeStringToEnum(string strVehicle)
    {
        switch (strVehicle)
        {
            // Unknown or misspelled text falls back to NOLIMIT just as NoLimit does, so a wrong
            // type name goes unreported.
            case "NoLimit":

                return VehicleTypes.NOLIMIT;
            case "OFV":

                return VehicleTypes.OFV;

            case "ORV":

                return VehicleTypes.ORV;

            case "SSV":

                return VehicleTypes.SSV;

            case "SV":

                return VehicleTypes.SV;

            default:

                return VehicleTypes.NOLIMIT;

              
        }
    }

    /// <summary>
    /// 获取真实速度显示值
    /// </summary>
    /// <param name="strValue"></param>
    /// <param name="listMaxSpeed"></param>
    /// <param name="listMinSpeed"></param>
    /// <param name="listOffRoadMaxSpeed"></param>
    /// <param name="listOffRoadMinSpeed"></param>
    private void GetRealSpeedValues(string strValue, 
        List<float> listMaxSpeed, 
        List<float> listMinSpeed,
        List<float> listOffRoadMaxSpeed,
        List<float> listOffRoadMinSpeed,
        List<int> listSpeedLevel)
    {

        List<float> listOriValue = UtilsTools.GetFloatDatasFromSign(strValue, "|");
        // Example rating 5: forward (5-2)*0.2+2 = 2.6 and reverse 1.3; off-road (5-3)*5+30 = 40
        // and reverse 20; shown level 5.
        foreach (var item in listOriValue)
        {
            //移动速度普通模式值公式（a-2）*0.2+2  转换值a
            float floatRealSpeed = (item - 2) * 0.2f + 2;
            listMaxSpeed.Add(floatRealSpeed);
           

            //倒车速度值公式，直接除以2
            listMinSpeed.Add(floatRealSpeed/2);


            //越野模式值公式（a-3）*5+30 转换值a
            float floatRealOffRoadSpeed = (item - 3) * 5 + 30;
            listOffRoadMaxSpeed.Add(floatRealOffRoadSpeed);

            listOffRoadMinSpeed.Add(floatRealOffRoadSpeed / 2);

            // The shown level is truncated toward zero, so a rating of 4.5 shows as 4.
            int speedLevel = (int)item;
            listSpeedLevel.Add(speedLevel);

        }
        

    }



    /// <summary>
    /// 获取真实力度
    /// </summary>
    /// <param name="strValue"></param>
    /// <param name="listForce"></param>
    /// <param name="listBrakeForce"></param>
    /// <param name="listOffRoadForce"></param>
    /// <param name="listOffRoadBrakeForce"></param>
    private void GetRealControlValues(string strValue,
        List<float> listForce,
        List<float> listBrakeForce,
        List<float> listOffRoadForce,
        List<float> listOffRoadBrakeForce,
        List<int> listControlSpeed)
    {
        List<float> listOriValue = UtilsTools.GetFloatDatasFromSign(strValue, "|");
        // Example rating 5: force (5-3)*200+1000 = 1400 and brake 1400*20 = 28000; off-road
        // (5-3)*1000+6000 = 8000 and brake 16000. A rating of 3 gives the base forces 1000 and
        // 6000.
        foreach (var item in listOriValue)
        {
            //普通模式 力度a数值公式（a-3）*200+1000
            float floatRealForce = (item - 3) * 200 + 1000;
            listForce.Add(floatRealForce);

            //普通模式刹车力度数值公式 a*20
            listBrakeForce.Add(floatRealForce*20);


            //越野模式力度数值公式 （a-3）*1000+6000
            float floatRealOffRoadForce = (item - 3) * 1000 + 6000;
            listOffRoadForce.Add(floatRealOffRoadForce);

            //越野模式刹车力度数值公式 A*2
            listOffRoadBrakeForce.Add(floatRealOffRoadForce * 2);

            int controlSpeed = (int)item;
            listControlSpeed.Add(controlSpeed);


        }
    }



    private void GetUpgradeImpactTimes(string strValue, List<int> listImpactTimes)
    {
        // Values are appended to lists that are never cleared, so calling FormatTxtData twice on
        // one object doubles every list.
        List<int> listValues = UtilsTools.GetIntDatasFromSign(strValue, "|");


        foreach (var item in listValues)
        {
            listImpactTimes.Add(item);
        }
    }




    private void GetUpgradeIncreaseGameTime(string strValue, List<float> listGameTimes)
    {

        List<float> listValues = UtilsTools.GetFloatDatasFromSign(strValue, "|");


        foreach (var item in listValues)
        {
            listGameTimes.Add(item);
        }
    }



    private void GetUpgradeImpactCost(string strValue1, List<int> listMoney1, string strValue2, List<int> listMoney2)
    {
        // The two columns are parsed on their own, so the money and ticket lists can end up with
        // different lengths.
        List<int> listValue1 = UtilsTools.GetIntDatasFromSign(strValue1, "|");

        foreach (var item in listValue1)
        {
            listMoney1.Add(item);
        }

        List<int> listValue2 = UtilsTools.GetIntDatasFromSign(strValue2, "|");

        foreach (var item in listValue2)
        {
            listMoney2.Add(item);
        }
    }



    private void GetUpgradeTimeCost(string strValue1, List<int> listMoney1, string strValue2, List<int> listMoney2)
    {
        List<int> listValue1 = UtilsTools.GetIntDatasFromSign(strValue1, "|");

        foreach (var item in listValue1)
        {
            listMoney1.Add(item);
        }

        List<int> listValue2 = UtilsTools.GetIntDatasFromSign(strValue2, "|");

        foreach (var item in listValue2)
        {
            listMoney2.Add(item);
        }


    }


}
