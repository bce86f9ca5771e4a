using System.Collections.Generic;

/// <summary>
/// 充值表
/// </summary>
public class RechargeContent : BaseContent
{
    /// <summary>
    /// None means no shop tab is chosen yet.
    /// </summary>
    public enum RechargeType
    {
        None,
        Money,
        Energy,
        Ticket,
    }

    /// <summary>
    /// 商品图片（S、M、L对应图片1、2、3）
    /// </summary>
    public enum RechargeImgType
    {
        MoneyS,
        MoneyM,
        MoneyL,
        EnergyS,
        EnergyM,
        EnergyL,
        TicketS,
        TicketM,
        TicketL,
    }

    /// <summary>
    /// 名称（语言表Id）
    /// </summary>
    public int Name;

    /// <summary>
    /// 充值类型
    /// </summary>
    public RechargeType Type;

    /// <summary>
    /// 获得数量
    /// </summary>
    public int GetNums;

    /// <summary>
    /// Price in the shop's currency. 0 marks a free pack that is had by watching a video.
    /// </summary>
    public float Cost;

    /// <summary>
    /// 商店的商品Id
    /// </summary>
    public string ProductId;

    /// <summary>
    /// 图片类型
    /// </summary>
    public RechargeImgType ImgType;

    /// <summary>
    /// Reads seven columns, indices 0 to 6.
    /// </summary>
    public override void FormatTxtData(List<string> rowData)
    {
        int index = -1;
        Id = int.Parse(rowData[++index]);
        Name = int.Parse(rowData[++index]);
        Type = UtilsTools.ReturnEnumType<RechargeType>(rowData[++index]);
        GetNums = int.Parse(rowData[++index]);
        Cost = float.Parse(rowData[++index], System.Globalization.CultureInfo.InvariantCulture);
        ProductId = rowData[++index];
        ImgType = UtilsTools.ReturnEnumType<RechargeImgType>(rowData[++index]);
    }
}
