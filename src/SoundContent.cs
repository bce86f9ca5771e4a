using System.Collections.Generic;

public class SoundContent : BaseContent
{
    /// <summary>
    /// 音频在Resources下的路径
    /// </summary>
    public string AudioPath;

    /// <summary>
    /// 声音类型
    /// </summary>
    public SoundType SoundType;

    /// <summary>
    /// 是否觉醒时播放
    /// </summary>
    public bool IsPlayAwake;

    /// <summary>
    /// 是否循环
    /// </summary>
    public bool IsLoop;

    /// <summary>
    /// 音量(0~1)
    /// </summary>
    public float Volume;

    /// <summary>
    /// 混音等级(0正常 1全空间)
    /// </summary>
    public float SpatialBlend;

    /// <summary>
    /// 最小衰减范围
    /// </summary>
    public float MinDis;

    /// <summary>
    /// 最大衰减范围
    /// </summary>
    public float MaxDis;

    /// <summary>
    /// Column 1 is skipped. The parses throw on empty or malformed cells, and float.Parse reads a
    /// point as the decimal separator whatever the device's region.
    /// </summary>
    public override void FormatTxtData(List<string> rowData)
    {
        Id = int.Parse(rowData[0]);
        AudioPath = rowData[2];
        // The cast accepts any integer, even one with no matching SoundType value.
        SoundType = (SoundType)int.Parse(rowData[3]);
        IsPlayAwake = ContentTools.FormatStringToBool(rowData[4]);
        IsLoop = ContentTools.FormatStringToBool(rowData[5]);
        Volume = float.Parse(rowData[6], System.Globalization.CultureInfo.InvariantCulture);
        SpatialBlend = float.Parse(rowData[7], System.Globalization.CultureInfo.InvariantCulture);
        MinDis = float.Parse(rowData[8], System.Globalization.CultureInfo.InvariantCulture);
        MaxDis = float.Parse(rowData[9], System.Globalization.CultureInfo.InvariantCulture);
    }
}
