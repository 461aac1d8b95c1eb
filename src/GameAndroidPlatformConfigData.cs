/*
 * Holds Android settings as public static, writable fields: a channel string, an app key string
 * and three integer ids.
 */
using UnityEngine;

/// <summary>
/// Android
/// 指划棍棒
/// </summary>
public class GameAndroidPlatformConfigData
{
    public static string TalkingDataChannel = "瞬玩";
    public static string RYun_AppKey = "YOUR_RYUN_APP_KEY";
    public static int FullScreenSid = 12874;
    public static int RewardSid = 12869;
    public static int BannerSid = 12868;
}
