using UnityEngine;

/// <summary>
/// None holds zero, the default for an unset field of this type.
/// </summary>
public enum GamingSceneType
{
    None,
    City_18x18, //子弹时间的城市
    Mall_18x18, //下雨的 商业区
    CityDusk_18X18, //黄昏 城市
    Dunes, //沙漠
}
