using System.Collections.Generic;

/// <summary>
/// 特效表
/// </summary>
public class FxConfigContent : BaseContent
{
    /// <summary>
    /// 特效预设在Resources下的路径
    /// </summary>
    public string Path;

    /// <summary>
    /// 对象池最大数量
    /// </summary>
    public int MaxCount;

    /// <summary>
    /// 超出最大数量时是否可以拓展
    /// </summary>
    public bool CanExpand;

    /// <summary>
    /// 是否循环
    /// </summary>
    public bool IsLoop;

    /// <summary>
    /// Reads five columns, indices 0 to 4.
    /// </summary>
    public override void FormatTxtData(List<string> rowData)
    {
        int index = -1;
        Id = int.Parse(rowData[++index]);
        Path = rowData[++index];
        MaxCount = int.Parse(rowData[++index]);
        CanExpand = ContentTools.FormatStringToBool(rowData[++index]);
        IsLoop = ContentTools.FormatStringToBool(rowData[++index]);
    }
}
