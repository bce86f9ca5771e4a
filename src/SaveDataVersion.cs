using UnityEngine;

/// <summary>
/// 存储数据版本，部分到手机后写入将以此为准
/// </summary>
public enum SaveDataVersion
{
    /// <summary>
    /// VersionNone is -1 so it stays below every real version number.
    /// </summary>
    VersionNone = -1,
    Version0 = 0,
    Version10 = 10,
}
