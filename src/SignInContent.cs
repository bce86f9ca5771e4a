using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
/// <summary>
/// 签到系统
/// </summary>
public class SignInContent : BaseContent
{
    
    /// <summary>
    /// Values after Money continue implicitly: Vehicle 2, Interior 3, Energy 4, Ticket 5.
    /// </summary>
    public enum AwardTypeEnum
    {
        None=0,
        Money = 1,
        Vehicle,
        Interior ,
        Energy,
        Ticket //车掷
    }
    /// <summary>
    /// 签到的天数
    /// </summary>
    public int Day;
    /// <summary>
    /// 奖励的类型
    /// </summary>
    public AwardTypeEnum AwardType ;
    /// <summary>
    /// 类型对应的数量或者id
    /// </summary>
    public int AmounOrId;
    /// <summary>
    /// 描述
    /// </summary>
    public string AmountDes;
    /// <summary>
    /// 图片（金钱需要加/1000格式化下）
    /// </summary>
    public string ImgPath;
    /// <summary>
    /// 详细描述
    /// </summary>
    public int DetailDes;



    /// <summary>
    /// Reads six columns, indices 0 to 5.
    /// </summary>
    public override void FormatTxtData(List<string> rowData)
    {
        int j = -1;//j 从 0开始遍历数值,rowData参数中是在xml表格中获取的数据
        Id = int.Parse(rowData[++j]);//Id
        // j is not advanced here, so Day is parsed from the same column as Id and always equals
        // it.
        Day = int.Parse(rowData[j]);
        AwardType = GetAwardType(rowData[  ++j]);
        AmounOrId = int.Parse(rowData[++j]);
        AmountDes = rowData[++j];
        ImgPath = rowData[++j];
        DetailDes = int.Parse(rowData[++j]);
          
    }
    /// <summary>
    /// 类型强转
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    private AwardTypeEnum GetAwardType( string str)
    {
        // Exact, case-sensitive name match. An unknown name or a numeric cell such as "1" yields
        // None instead of throwing.
        string[] names = System.Enum.GetNames(typeof(AwardTypeEnum));
        foreach (var item in names)
        {
            if (item.Equals(str))
            {
                return (AwardTypeEnum)System.Enum.Parse(typeof(AwardTypeEnum), item);
            }
        }
        return AwardTypeEnum.None;
    }
}
