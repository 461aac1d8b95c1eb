/*
 * Gathers game tuning values as public static fields without readonly, so other code reads them
 * directly and can overwrite them at runtime; the arrays are shared instances, so changing one
 * element changes it for every reader.
 */
using UnityEngine;

public class GameConfigData
{
    public static int SHOW_OFFLINE_LIMIT_MIN_TIME = 1;    //距离上次离线的时间少于多少分钟才会弹出离线徽章奖励界面（如果达到离线最大时间则不限制）
    public static int SHOW_OFFLINE_LIMIT_MAX_TIME = 120;  //距离上次离线的时间达到多少分钟弹出离线徽章奖励界面
    public static int NEW_SESSION_TIME = 2;         //回到游戏来的时候，离开的时间超过这个时长，则进入新会话
    public static int SHOW_INTERSITITIAL_AFTER_LEVEL = 5;   //当前关卡大于这关的时候，轮回后，(mode为0的话不受这个值影响)
    /// <summary>
    /// The current value 5 meets both conditions in the note: it is at least 4 and it is odd.
    /// </summary>
    public static int UNLOCK_ITEM_RV_LIMIT_MIN = 5; //大于这个等级会出现解锁道具，必须大于等于4，必须是奇数（被开出来的概率是第三方通过反射判断，暴露在客户端修改配置，然后完整测试）
    public static float INTERSITITIAL_TIME = 1.5f;

    public static int InitToolLevelBuyMaxCount = 8; // 多少等级之前可以购买锤子
    public static int HigherLevelHummerProbability = 15;    // 高等级锤子掉落概率
    /// <summary>
    /// The six weights sum to 100 (20+20+20+15+15+10).
    /// </summary>
    public static int[] HummerLevelProbability = new int[] { 20, 20, 20, 15, 15, 10 };  // 各个等级的锤子掉落概率（越高等级越少）
    /// <summary>
    /// Four weights, also summing to 100 (50+25+20+5).
    /// </summary>
    public static int[] GetHigherLevelHummerProbability = new int[] { 50, 25, 20, 5 };  // 抽到高等级锤子的概率

    /// <summary>
    /// Six weights summing to 100 (10+15+20+25+15+15).
    /// </summary>
    public static int[] GiftBoxGenerateHummerProbability = new int[] { 10, 15, 20, 25, 15, 15 };  // 各个等级的锤子掉落概率（越高等级越少,且最低为3级锤）

    public static int InitScore = 0;
    public static int InitLevel = 1;
    public static float LevelHitMaxCount = 160;  //一关的最大点击次数
    public static int DeathRate = 100;  //一关死亡率
    public static int[] ObstacleIntervals = new int[6] { 4, 5, 7, 5, 4, 3 }; //每关之间的障碍间隔
    public static int OnceMinScore = 20;    //单次点击最小分数
    public static int OnceMaxScore = 45;    //单次点击最大分数
    public static int InitCoin = 10000;    //初始金币

    public static int BaseWinCoin = 25;   //基础奖励金币

    /// <summary>
    /// Five entries, the same count as the five speeds in ItemGlobalGearsSpeed.
    /// </summary>
    public static float[] ToolBreakGearsTime = new float[] { 0.08f, 0.07f, 0.06f, 0.05f, 0.045f, }; //各级别游戏全局倍速

    public static float ToolShakeBaseTime = 0.1f; //工具震动单次时长

    public static float ToolShakeWaitTime = 1f; //工具震动之间的等待时间间隔


    public static float[] ItemGlobalGearsSpeed = new float[] { 1f, 1.25f, 1.5f, 1.75f, 2f, };//各级游戏全局倍速
    public static float ItemBlastRadius = 0.15f; //存在爆破时爆炸范围
    public static float ItemBlastPower = 200; //存在爆破时爆炸力度
}
