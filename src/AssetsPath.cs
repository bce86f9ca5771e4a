/*
 * Holds Resources paths under UISprites for the sprites the UI shows: money, energy and ticket
 * images, language icons, item icons, vehicle level badges, sign-in gifts and level gifts. Keeping
 * them here gives every caller one shared string per image instead of repeated literals.
 */
using UnityEngine;

public class AssetsPath
{
    /// <summary>
    /// The money, energy and ticket groups each have three numbered variants. No method here maps a
    /// number to a path, so callers pick the constant themselves.
    /// </summary>
    public const string IMG_MONEY1 = "UISprites/Image_Money_1";
    public const string IMG_MONEY2 = "UISprites/Image_Money_2";
    public const string IMG_MONEY3 = "UISprites/Image_Money_3";
    public const string IMG_ENERGY1 = "UISprites/Image_Energy_1";
    public const string IMG_ENERGY2 = "UISprites/Image_Energy_2";
    public const string IMG_ENERGY3 = "UISprites/Image_Energy_3";
    public const string IMG_TICKET1 = "UISprites/Image_Ticket_1";
    public const string IMG_TICKET2 = "UISprites/Image_Ticket_2";
    public const string IMG_TICKET3 = "UISprites/Image_Ticket_3";
    /// <summary>
    /// The language icon paths end in culture-style codes: simplified Chinese, US English and Hong
    /// Kong traditional Chinese.
    /// </summary>
    public const string IMG_CHINESE = "UISprites/Icon_Language_ZH-CN";
    public const string IMG_ENGLISH = "UISprites/Icon_Language_EN-US";
    public const string IMG_TraditionalChinese = "UISprites/Icon_Language_ZH-HK";
    public const string IMG_DURABLE = "UISprites/Image_Icon_Durable";
    public const string IMG_TIMEADDTION = "UISprites/Image_Icon_TimeAddition";
    public const string IMG_ICON_MONEY = "UISprites/Image_Icon_Money";
    public const string IMG_ICON_TICKET = "UISprites/Image_Icon_Ticket";

    //车辆级别
    public static string IMG_VEHICLE_LEVEL_A = "UISprites/Image_VehicleLevel_A";
    /// <summary>
    /// Unlike the const paths around them, the vehicle level paths are static fields. They can be
    /// reassigned at run time, and callers read them at run time rather than having the literal
    /// compiled in.
    /// </summary>
    public static string IMG_VEHICLE_LEVEL_B = "UISprites/Image_VehicleLevel_B";
    public static string IMG_VEHICLE_LEVEL_C = "UISprites/Image_VehicleLevel_C";
    public static string IMG_VEHICLE_LEVEL_D = "UISprites/Image_VehicleLevel_D";
    public static string IMG_VEHICLE_LEVEL_E = "UISprites/Image_VehicleLevel_E";
    public static string IMG_VEHICLE_LEVEL_S = "UISprites/Image_VehicleLevel_S";

    public const string IMG_SIGNIN_VEHICLE = "UISprites/Image_Sign-In_Gift_1";
    public const string IMG_SIGNIN_DASHBOARD = "UISprites/Image_Sign-In_Gift_2";
    public const string IMG_SIGNIN_STEER = "UISprites/Image_Sign-In_Gift_3";
    public const string IMG_SIGNIN_GEAR = "UISprites/Image_Sign-In_Gift_4";
    //新手关卡、小镇第几节点奖励图
    public const string IMG_GIFT_OFFROAD2 = "UISprites/Image_Level_Gift_2";
    public const string IMG_GIFT_OFFROAD3 = "UISprites/Image_Level_Gift_3";
    public const string IMG_GIFT_NORMAL2 = "UISprites/Image_Level_Gift_C2";
    public const string IMG_GIFT_NORMAL3 = "UISprites/Image_Level_Gift_C3";
    public const string IMG_GIFT_NORMAL4 = "UISprites/Image_Level_Gift_C4";
}
