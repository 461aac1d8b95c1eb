/*
 * Keeps the player's saved progress, currency, settings, usage counters and two queues of saved
 * gift entries in Unity PlayerPrefs, all reached through one lazily created shared instance. Every
 * property except GameScore and Instance reads its key again on each get and writes through on
 * each set. The private fields therefore only mirror the last value, and some getters also use
 * them as the fallback when the key is missing. GameScore lives only in memory, and raising it
 * past the saved best writes a new BestScore. The gift hammer and gift box lists are loaded from
 * JSON on first use, read from the front, appended at the back, and saved whole after each change.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections.Generic;
using LitJson;

public class GameRecordData  {

    //-------------------------------------------- 声明变量 ----------------------------------------------
    private static GameRecordData _GameRecordData;

    private const string LevelKey = "CurLevelKey";                  //存档的Key 记录当前的等级
    /// <summary>
    /// Mirror of the saved level. The getter overwrites it from PlayerPrefs on every read, so
    /// assigning the field directly does not survive the next get.
    /// </summary>
    private int m_CurLevel = GameConfigData.InitLevel;


    private const string CoinKey = "CoinRecordKey";                 //记录个当前的Coin存档
    private int m_Coin = GameConfigData.InitCoin;


    private const string BestScoreSaveKey = "GameBastScoreKey";     //历史最高分数的存档key
    private int _BestScore = 0;


    /// <summary>
    /// Not persisted: the current round's score exists only in memory and starts from
    /// GameConfigData.InitScore.
    /// </summary>
    private int _GameScore = GameConfigData.InitScore;             //当局游戏的分数记录


    private const string CurItemIdSaveKey = "GameCurItemIdSaveKey";     //当前使用的Item的Id的存档key
    /// <summary>
    /// This initializer is replaced on the first CurItemId read, whose fallback for a missing key
    /// is the integer 3 cast to ItemId, not this value.
    /// </summary>
    private ItemId _CurItemId = ItemId.item_004;    //当前历史的ItemId  

    private const string CurItemLevelCountKey = "GameCurItemLevelCountKey";//当前已解锁物品的数量
    private int _CurUnlockItemLevelCount = 0;                            //当前已解锁物品的数量

    public const string CurItemCategoryKey = "GameCurItemCategoryKey";//当前物品类型
    /// <summary>
    /// Overwritten on first read by the saved category, or by the integer 1 cast to ItemCategoryId
    /// when nothing is saved.
    /// </summary>
    private ItemCategoryId _CurItemCategory = ItemCategoryId.Category_001;

    private const string CurGlodCountSaveKey = "GameCurGlodCountSaveKey";     //当前磨刀石数量的存档key
    /// <summary>
    /// Kept within 0 to 3 by both the getter and the setter of CurGlodCount.
    /// </summary>
    private int _CurGlodCount = 0;    //当前磨刀石数量


    /// <summary>
    /// The three on/off settings are stored as the integers 1 and 0 rather than as booleans.
    /// </summary>
    private bool _HapticOn = true;    //震动是否打开         
    private const string HapticOnKey = "GameHapticOnKey";     //震动是否打开的存档key

    private bool _SoundOn = true;    //音效是否打开
    private const string SoundOnKey = "GameSoundOnKey";     //音效是否打开的存档key

    private bool _MusicOn = true;    //背景音效是否打开
    private const string MusicOnKey = "GameMusicOnKey";     //背景音效是否打开的存档key

    private int m_GlodSpeed = 100;    //金币products速度
    private const string GlodSpeedSaveKey = "GlodSpeedSaveKey"; //金币products速度的存档key

    private const string GlodSpeedTimeSaveKey = "GlodSpeedTimeSaveKey";//金币products速度倒计时的存档key
    /// <summary>
    /// Writing 0 through GlodSpeedTime also puts GlodSpeed back to 100.
    /// </summary>
    private float m_GlodSpeedTime = 0f;    //金币products速度倒计时

    private int m_GlodIncome = 100;    //金币的收入    用于产出金币的时候进行计算
    private const string GlodIncomeSaveKey = "GlodIncomeSaveKey"; //金币收入的存档key

    private const string OfflineTimeSaveKey = "OfflineTimeSaveKey"; //离线时间的存档key
    /// <summary>
    /// DateTime.MinValue, written as invariant-culture text, is the fallback when no offline time
    /// has been saved.
    /// </summary>
    private System.DateTime m_OfflineTime = DateTime.MinValue;

    //-------------------------------------------------------------
    private const string CurFreeLotteryDateKey = "CurFreeLotteryDateKey";//当前免费抽取的时间的存档key
    private System.DateTime m_CurFreeLotteryDate = DateTime.MinValue;

    private const string CurDateTicketCountKey = "CurDateTicketCountKey";//当日通过甜甜圈获得的钻石的存档key
    private int m_CurDateTicketCount = 0;

    //-------------------------------部分玩法引导保存
    private const string CurTutorialStepKey = "CurTutorialStepKey";//当前教学保存

    /// <summary>
    /// CurTutorialStep returns -1 until a step has been saved, because its getter uses this field
    /// as the default.
    /// </summary>
    private int m_CurTutorialStep = -1;



    //-------------游戏的数据统计
    private const string OpenGameTimesSaveKey = "OpenGameTimesSaveKey";//游戏打开次数的存档key
    private int m_OpenGameTimes = 0;

    private const string MiniGameEnterTimeSaveKey = "MiniGameEnterTimeSaveKey";//进入小游戏界面的次数
    private int m_MiniGameEnterTimes = 0;


    private const string MiniGamePlayTimeSaveKey = "MiniGamePlayTimeSaveKey";//实际玩小游戏的次数
    private int m_MiniGamePlayTimes = 0;


    private const string GameTimeMinSaveKey = "GameTimeMinSaveKey";//游戏时长（min）
    private int m_GameTimeMin = 0;



    private const string GameMixHummerCountSaveKey = "GameMixHummerCountSaveKey";//混合使用锤子的总次数
    private int m_GameMixHummerCount = 0;


    private readonly string m_SavedGiftHummerKey = "SavedGiftHummerKey";
    /// <summary>
    /// Null means not yet loaded from PlayerPrefs. Once loaded, it holds the saved entries in
    /// insertion order, and index 0 is the current one.
    /// </summary>
    private List<int> m_SavedGiftHummers = null;

    private readonly string m_SavedGiftBoxsKey = "SavedGiftBoxsKey";
    /// <summary>
    /// Same lazy-load and front-first rules as the hammer list, under its own key.
    /// </summary>
    private List<int> m_SavedGiftBoxs = null;



    /// <summary>
    /// Key for CurRemainCount, which keeps no cached field and always reads PlayerPrefs directly.
    /// </summary>
    private readonly string m_CoinFreeRemainCountKey = "CoinFreeRemainCountKey";


    //------------------- 属性 -----------------


    public static GameRecordData  Instance
    {
        get
        {
            // Created on first access, and later calls return the same object, so every caller
            // shares the cached fields and loaded lists.
            if (null == _GameRecordData)
            {
                _GameRecordData = new GameRecordData ();
            }
            return _GameRecordData;
        }
    }

    /// <summary>
    /// 当前等级
    /// </summary>
	public   int  CurLevel
    {
        get
        {
            m_CurLevel = PlayerPrefs.GetInt(LevelKey, GameConfigData.InitLevel);
            return  m_CurLevel;
        }
        set
        {
            m_CurLevel = value;
            PlayerPrefs.SetInt(LevelKey, m_CurLevel);
        }
    }


    /// <summary>
    /// 当前金币数量
    /// </summary>
	public   int  Coin
    {
        get
        {
            m_Coin = PlayerPrefs.GetInt(CoinKey, GameConfigData.InitCoin);
            return  m_Coin;
        }
        set
        {
            m_Coin = value;
            PlayerPrefs.SetInt(CoinKey, m_Coin);
        }
    }

    /// <summary>
    /// 游戏历史最高的分数
    /// </summary>
	public   int  BestScore
    {
        get
        {
            _BestScore = PlayerPrefs.GetInt(BestScoreSaveKey, 0);
            return  _BestScore;
        }
        set
        {
            _BestScore = value;
            PlayerPrefs.SetInt(BestScoreSaveKey, _BestScore);
        }
    }


    /// <summary>
    /// 游戏当前玩的分数
    /// </summary>
    public int GameScore
    {
        get
        {
            return _GameScore;
        }
        set
        {
            _GameScore = value;
            // BestScore is read from PlayerPrefs here, so the comparison is against the saved
            // best. For example, a saved best of 120 and a new score of 150 writes 150, while a
            // score of 100 leaves 120.
            if (_GameScore>BestScore)
            {
                BestScore = _GameScore;
            }
        }
    }

    /// <summary>
    /// 当前ItemId
    /// 此为外部调用接口
    /// 运行时可以直接返回已经应用的id的值
    /// </summary>
	public ItemId   CurItemId
    {
        get
        {
            // With nothing saved, 3 is returned as the id; the field's initializer plays no part
            // in the default.
            _CurItemId = (ItemId)PlayerPrefs.GetInt(CurItemIdSaveKey, 3);
            return  _CurItemId;
        }
        set
        {
            _CurItemId = value;
            PlayerPrefs.SetInt(CurItemIdSaveKey, (int)_CurItemId);
        }
    }


    /// <summary>
    /// 当前解锁Item的数量 
    /// </summary>
    public int CurUnlockItemLevelCount
    {
        get
        {
            _CurUnlockItemLevelCount = PlayerPrefs.GetInt(CurItemLevelCountKey, 0);
            return _CurUnlockItemLevelCount;
        }
        set
        {
            _CurUnlockItemLevelCount = value;
            PlayerPrefs.SetInt(CurItemLevelCountKey, _CurUnlockItemLevelCount);
        }
    }

    public ItemCategoryId CurItemCategory
    {
        get
        {
            _CurItemCategory = (ItemCategoryId)PlayerPrefs.GetInt(CurItemCategoryKey, 1);
            return _CurItemCategory;
        }
        set
        {
            _CurItemCategory = value;
            PlayerPrefs.SetInt(CurItemCategoryKey, (int)_CurItemCategory);
        }
    }


    /// <summary>
    /// 当前玩家拥有的剑的磨刀石数量
    /// </summary>
    public int  CurGlodCount
    {
        get
        {
            _CurGlodCount = PlayerPrefs.GetInt(CurGlodCountSaveKey, 0);
            // Clamping on read as well as on write means an out-of-range stored value still comes
            // back within 0 to 3.
            if (_CurGlodCount >= 3)
            {
                _CurGlodCount = 3;
            }
            if (_CurGlodCount<=0)
            {
                _CurGlodCount = 0;
            }
            return  _CurGlodCount;
        }
        set
        {
            _CurGlodCount = value;
            // Example: setting 5 saves 3, and setting -2 saves 0.
            if (_CurGlodCount >=3)
            {
                _CurGlodCount = 3;
            }
            if (_CurGlodCount <= 0)
            {
                _CurGlodCount = 0;
            }

            PlayerPrefs.SetInt(CurGlodCountSaveKey, _CurGlodCount);
        }
    }



    public bool HapticOn
    {
        get
        {
            // A missing key reads as 1, so the setting starts on. Any stored number other than 1
            // reads as off.
            _HapticOn = PlayerPrefs.GetInt(HapticOnKey, 1) == 1;
            return _HapticOn;
        }
        set
        {
            _HapticOn = value;
            PlayerPrefs.SetInt(HapticOnKey, _HapticOn ? 1 : 0);
        }
    }

    public bool SoundOn
    {
        get
        {
            // Same 1/0 encoding and default-on rule as HapticOn.
            _SoundOn = PlayerPrefs.GetInt(SoundOnKey, 1) == 1;
            return _SoundOn;
        }
        set
        {
            _SoundOn = value;
            PlayerPrefs.SetInt(SoundOnKey, _SoundOn ? 1 : 0);
        }
    }


    public bool MusicOn
    {
        get
        {
            // Same 1/0 encoding and default-on rule as HapticOn.
            _MusicOn = PlayerPrefs.GetInt(MusicOnKey, 1) == 1;
            return _MusicOn;
        }
        set
        {
            _MusicOn = value;
            PlayerPrefs.SetInt(MusicOnKey, _MusicOn ? 1 : 0);
        }
    }
    /// <summary>
    /// 每秒掉落的金币
    /// </summary>
    public int GlodSpeed
    {
        get
        {
            // 100 is the fallback speed when nothing is saved, and it is the same value
            // GlodSpeedTime restores on a write of 0.
            m_GlodSpeed = PlayerPrefs.GetInt(GlodSpeedSaveKey, 100);
            return m_GlodSpeed;
        }
        set
        {
            m_GlodSpeed = value;
            PlayerPrefs.SetInt(GlodSpeedSaveKey, m_GlodSpeed);
        }
    }

    /// <summary>
    /// 这个值用于比较时间，来获得该值的倒计时
    /// </summary>
    public float GlodSpeedTime
    {
        get
        {
            m_GlodSpeedTime = PlayerPrefs.GetFloat(GlodSpeedTimeSaveKey, 0f);
            return m_GlodSpeedTime;
        }
        set
        {
            m_GlodSpeedTime = value;
            // Only an exact 0 triggers the reset, and the speed is saved before the time itself.
            if (m_GlodSpeedTime == 0)
            {
                GlodSpeed = 100;
            }
            PlayerPrefs.SetFloat(GlodSpeedTimeSaveKey, m_GlodSpeedTime);
        }
    }
    /// <summary>
    /// 当前的每秒的收入
    /// </summary>
    public int GlodIncome
    {
        get
        {
            // Falls back to 100 when no income has been saved.
            m_GlodIncome = PlayerPrefs.GetInt(GlodIncomeSaveKey, 100);
            return m_GlodIncome;
        }
        set
        {

            m_GlodIncome = value;
            PlayerPrefs.SetInt(GlodIncomeSaveKey, m_GlodIncome);
        }
    }
    /// <summary>
    /// 记录用户离线时间
    /// </summary>
    public DateTime OfflineTime
    {
        get
        {
            // Dates round-trip through DateTime.ToString and DateTime.Parse with the invariant
            // culture. With no saved string, the default is the in-memory field, which starts as
            // DateTime.MinValue.
            m_OfflineTime = DateTime.Parse(PlayerPrefs.GetString(OfflineTimeSaveKey, m_OfflineTime.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
            return m_OfflineTime;
        }
        set
        {
            m_OfflineTime = value;
            PlayerPrefs.SetString(OfflineTimeSaveKey, m_OfflineTime.ToString(CultureInfo.InvariantCulture));
        }
    }
    /// <summary>
    /// 当前免費抽取時間
    /// </summary>
    public DateTime CurFreeLotteryDate
    {
        get
        {
            // This uses the same invariant-culture string round-trip as OfflineTime, and it starts
            // from DateTime.MinValue when nothing is saved.
            m_CurFreeLotteryDate = DateTime.Parse(PlayerPrefs.GetString(CurFreeLotteryDateKey, m_CurFreeLotteryDate.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
            return m_CurFreeLotteryDate;
        }
        set
        {
            m_CurFreeLotteryDate = value;
            PlayerPrefs.SetString(CurFreeLotteryDateKey, m_CurFreeLotteryDate.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// 当日免费宝箱次数
    /// </summary>
    public int CurDateFreeTicketCount
    {
        get
        {
            // Uses a literal key and no cached field, and returns 0 when nothing is saved.
            return PlayerPrefs.GetInt("CurDateFreeTicketCount", 0);
        }
        set
        {
            PlayerPrefs.SetInt("CurDateFreeTicketCount", value);
        }
    }

    /// <summary>
    /// 当日本获得的钻石数量
    /// </summary>
    public int CurDateTicketCount
    {
        get
        {
            // Falls back to the cached field, so a missing key returns the last value held in
            // memory this session, starting at 0.
            m_CurDateTicketCount = PlayerPrefs.GetInt(CurDateTicketCountKey, m_CurDateTicketCount);
            return m_CurDateTicketCount;
        }
        set
        {
            m_CurDateTicketCount = value;
            PlayerPrefs.SetInt(CurDateTicketCountKey, m_CurDateTicketCount);
        }
    }

    /// <summary>
    /// 当前新手引导步骤
    /// </summary>
    public int CurTutorialStep
    {
        get
        {
            // With nothing saved, this returns -1 from the field's initializer.
            m_CurTutorialStep = PlayerPrefs.GetInt(CurTutorialStepKey, m_CurTutorialStep);
            return m_CurTutorialStep;
        }
        set
        {
            m_CurTutorialStep = value;
            PlayerPrefs.SetInt(CurTutorialStepKey, m_CurTutorialStep);
        }

    }

    /// <summary>
    /// 打开游戏的总次数
    /// </summary>
    public int OpenGameTimes
    {
        get
        {
            // Same cached-field fallback as CurDateTicketCount. The count only changes when a
            // caller writes it, for example with OpenGameTimes++.
            m_OpenGameTimes = PlayerPrefs.GetInt(OpenGameTimesSaveKey, m_OpenGameTimes);
            return m_OpenGameTimes;
        }
        set
        {
            m_OpenGameTimes = value;
            PlayerPrefs.SetInt(OpenGameTimesSaveKey, m_OpenGameTimes);
        }

    }

    /// <summary>
    /// 进入小游戏的次数
    /// </summary>
    public int MiniGameEnterTimes
    {
        get
        {
            // Same cached-field fallback, starting at 0.
            m_MiniGameEnterTimes = PlayerPrefs.GetInt(MiniGameEnterTimeSaveKey, m_MiniGameEnterTimes);
            return m_MiniGameEnterTimes;
        }
        set
        {
            m_MiniGameEnterTimes = value;
            PlayerPrefs.SetInt(MiniGameEnterTimeSaveKey, m_MiniGameEnterTimes);
        }

    }

    /// <summary>
    /// 实际玩小游戏的次数
    /// </summary>
    public int MiniGamePlayTimes
    {
        get
        {
            // Same cached-field fallback, starting at 0.
            m_MiniGamePlayTimes = PlayerPrefs.GetInt(MiniGamePlayTimeSaveKey, m_MiniGamePlayTimes);
            return m_MiniGamePlayTimes;
        }
        set
        {
            m_MiniGamePlayTimes = value;
            PlayerPrefs.SetInt(MiniGamePlayTimeSaveKey, m_MiniGamePlayTimes);
        }

    }

    /// <summary>
    /// 游戏总时长（min）——暂时是使用玩 游戏界面的时间
    /// </summary>
    public int GameTimeMin
    {
        get
        {
            // Same cached-field fallback. The unit is whatever callers add, and nothing here
            // converts time.
            m_GameTimeMin = PlayerPrefs.GetInt(GameTimeMinSaveKey, m_GameTimeMin);
            return m_GameTimeMin;
        }
        set
        {
            m_GameTimeMin = value;
            PlayerPrefs.SetInt(GameTimeMinSaveKey, m_GameTimeMin);
        }

    }


    /// <summary>
    /// 游戏混合使用锤子的总次数
    /// </summary>
    public int GameMixHummerCount
    {
        get
        {
            // Same cached-field fallback, starting at 0.
            m_GameMixHummerCount = PlayerPrefs.GetInt(GameMixHummerCountSaveKey, m_GameMixHummerCount);
            return m_GameMixHummerCount;
        }
        set
        {
            m_GameMixHummerCount = value;
            PlayerPrefs.SetInt(GameMixHummerCountSaveKey, m_GameMixHummerCount);
        }

    }

    /// <summary>
    /// 获取已保存的锤子
    /// </summary>
    /// <returns></returns>
    public int GetCurSavedGiftHummer()
    {
        // -1 is returned when the list holds no entries.
        int hummerId = -1;

        // 当集合为空时，反序化一次
        if (m_SavedGiftHummers == null)
        {
            // The whole list lives under one key as JSON text, and "{}" is the text used when the
            // key is missing.
            string jsondata = PlayerPrefs.GetString(m_SavedGiftHummerKey, "{}");

            m_SavedGiftHummers = JsonMapper.ToObject<List<int>>(jsondata);
        }

        // 取出第一个
        if (m_SavedGiftHummers.Count > 0)
        {
            // Peeks at the front entry without removing it. RemoveCurGiftHummer is the call that
            // consumes it, so the same id comes back until then.
            hummerId = m_SavedGiftHummers[0];

            Debug.LogError("拿到存储的锤子：" + hummerId);
        }


        return hummerId;
    }
    /// <summary>
    /// 尝试保存锤子
    /// </summary>
    /// <param name="pLevel"></param>
    public void AddSavedGiftHummer(int pLevel)
    {
        // If the list has not been loaded yet, the stored list is read first, so nothing saved is lost.
        if (m_SavedGiftHummers == null)
        {
            GetCurSavedGiftHummer();
        }

        // New entries go to the back, so entries are handed out first in, first out.
        m_SavedGiftHummers.Add(pLevel);

        // The entire list is serialized again and saved on each add, so PlayerPrefs stays in step
        // with memory.
        string jsonStr = JsonMapper.ToJson(m_SavedGiftHummers);
        PlayerPrefs.SetString(m_SavedGiftHummerKey, jsonStr);

        Debug.LogError("新存储的锤子：" + pLevel + "  " + jsonStr);
    }
    /// <summary>
    /// 移除已保存的锤子
    /// </summary>
    public void RemoveCurGiftHummer()
    {
        // A list not yet loaded this session is left untouched. Callers load it first through
        // GetCurSavedGiftHummer, which also returns the entry about to be removed.
        if (m_SavedGiftHummers == null)
        {
            return;
        }

        // Expects at least one entry; index 0 is the same entry GetCurSavedGiftHummer returned.
        int hummerId = m_SavedGiftHummers[0];
        m_SavedGiftHummers.RemoveAt(0);

        // Saving the shortened list right away keeps a removed hammer from reappearing after a
        // restart.
        string jsonStr = JsonMapper.ToJson(m_SavedGiftHummers);

        PlayerPrefs.SetString(m_SavedGiftHummerKey, jsonStr);


        Debug.LogError("移除存储的锤子：" + hummerId + "  " + jsonStr);

    }


    /// <summary>
    /// 当获得已存储的礼物盒之后，必须第一时间刷新该集合，并将剩余的内容同步的存储
    /// </summary>
    public int GetTotalSavedGiftCount()
    {
        if (m_SavedGiftBoxs == null)
        {
            // Shares the lazy load with GetCurSavedGiftBox, so either call can be the first one.
            string jsondata = PlayerPrefs.GetString(m_SavedGiftBoxsKey, "{}");
            m_SavedGiftBoxs = JsonMapper.ToObject<List<int>>(jsondata);
        }

        // Counts every saved gift box, not just the front one.
        return m_SavedGiftBoxs.Count;
    }
    /// <summary>
    /// 获取已保存的礼物盒
    /// </summary>
    /// <returns></returns>
    public int GetCurSavedGiftBox()
    {
        int giftBoxId = -1;

        // 当集合为空时，反序化一次
        if (m_SavedGiftBoxs == null)
        {
            // Same single-key JSON storage and "{}" fallback as the hammer list.
            string jsondata = PlayerPrefs.GetString(m_SavedGiftBoxsKey, "{}");
            m_SavedGiftBoxs = JsonMapper.ToObject<List<int>>(jsondata);
        }

        // 取出第一个
        if (m_SavedGiftBoxs.Count > 0)
        {
            // Peek only; RemoveCurGiftBox consumes this entry.
            giftBoxId = m_SavedGiftBoxs[0];

            Debug.LogError("拿到存储的礼物盒：" + giftBoxId);
        }


        return giftBoxId;
    }
    /// <summary>
    /// 尝试保存礼物盒（map）
    /// </summary>
    /// <param name="pLevel"></param>
    public void AddSavedGiftBox(int pLevel)
    {
        // As with the hammer list, an unloaded list is read from the save first.
        if (m_SavedGiftBoxs == null)
        {
            GetCurSavedGiftBox();
        }

        // Appended at the back, keeping first-in, first-out order.
        m_SavedGiftBoxs.Add(pLevel);

        string jsonStr = JsonMapper.ToJson(m_SavedGiftBoxs);
        PlayerPrefs.SetString(m_SavedGiftBoxsKey, jsonStr);

        Debug.LogError("新存储的礼物盒：" + pLevel + "  " + jsonStr);
    }
    /// <summary>
    /// 移除已保存的礼物盒（map）
    /// </summary>
    public void RemoveCurGiftBox()
    {
        // Does nothing until the list has been loaded by GetTotalSavedGiftCount,
        // GetCurSavedGiftBox or AddSavedGiftBox.
        if (m_SavedGiftBoxs == null)
        {
            return;
        }

        // Expects at least one entry, namely the one GetCurSavedGiftBox returned.
        int giftBoxId = m_SavedGiftBoxs[0];
        m_SavedGiftBoxs.RemoveAt(0);

        string jsonStr = JsonMapper.ToJson(m_SavedGiftBoxs);
        // Saved immediately so the removal persists across restarts.
        PlayerPrefs.SetString(m_SavedGiftBoxsKey, jsonStr);

        Debug.LogError("移除存储的礼物盒：" + giftBoxId + "  " + jsonStr);

    }



    /// <summary>
    /// 选宝箱免费次数
    /// </summary>
    public int CurRemainCount
    {
        get
        {
            return PlayerPrefs.GetInt(m_CoinFreeRemainCountKey, 0);

        }
        set
        {
            // Any nonzero write, including a negative one, raises OnChangeDailyRvCount with false
            // before the value is saved. Writing 0 raises nothing.
            if (value != 0)
            {
                GameActionLibrary.OnChangeDailyRvCount(false);
            }


            // Negative values are stored as 0. For example, writing -3 saves 0, but the
            // notification above has already fired.
            PlayerPrefs.SetInt(m_CoinFreeRemainCountKey, Mathf.Clamp(value, 0, int.MaxValue));
        }
    }


    //------------- 方法 ----------------
}
