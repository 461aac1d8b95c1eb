/*
 * Lists the distribution channels a build can target and adds two extension methods that turn a
 * channel into strings. One gives a display label and the other gives a version-platform tag, and
 * both fall back to the enum member name.
 */
using DrasaNex;
using UnityEngine;

#region 多平台

public enum MultiPlatformType
{
    /// <summary>
    /// With Undefined at -1, EmptyPack is 0 and the later members count up by one in order, so
    /// reordering them changes their int values.
    /// </summary>
    Undefined = -1,
    EmptyPack,          //空包
    JuLiang,            //巨量
    ShunWan,            //瞬玩
    YingYongBao,        //应用宝
    OPPO,
    P233,               //233小游戏
    P2345,              //2345
    HUAWEI,
    VIVO,
    XiaoMi,
    HonoraGames,        //荣耀
    UC,
    WECHAT,
    TAPTAP,
    SAMSUNG,
    _4399,
    iOS,
    GooglePlay,         //安卓
    IBigHero,
    IHuzjPGame,
    IOppoGame,

}

public static class ExtensionMethods
{

    /// <summary>
    /// Only EmptyPack, JuLiang, ShunWan, YingYongBao, P233 and P2345 get custom labels; OPPO falls
    /// through and returns "OPPO".
    /// </summary>
    public static string GetName(this MultiPlatformType pType)
    {
        switch (pType)
        {
            case MultiPlatformType.EmptyPack:
                return "白包";
            case MultiPlatformType.JuLiang:
                return "巨量";
            case MultiPlatformType.ShunWan:
                return "瞬玩";
            case MultiPlatformType.YingYongBao:
                return "应用宝";
            case MultiPlatformType.P233:
                return "233小游戏";
            case MultiPlatformType.P2345:
                return "2345";
        }

        return pType.ToString();
    }

    public static string GetVersionPlatform(this MultiPlatformType pType)
    {
        // Only EmptyPack is renamed; _4399 yields "_4399", underscore kept.
        if (pType == MultiPlatformType.EmptyPack)
        {
            return "Empty";
        }

        return pType.ToString();
    }

}
#endregion
