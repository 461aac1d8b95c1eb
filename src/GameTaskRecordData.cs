/*
 * Tracks the daily check-in cycle, per-day task counters and lifetime achievement counters in
 * Unity PlayerPrefs through one lazily created shared instance. Each counter setter saves its
 * value and compares it with the Condition of the active task or achievement of its category,
 * marking it with status 1 once reached. Marking shows the achievement UI and fires the matching
 * red-point callback. The daily level, mix and break setters also add one to their lifetime
 * counterparts on any positive write, which can in turn complete an achievement. Setting a new
 * CurDialyTime can clear the daily counters and task statuses, and it always resets the day's
 * claimed count.
 */
using UnityEngine;
using System;
using System.Globalization;
using LitJson;

public class GameTaskRecordData  {


    //-------------------------------------------- 声明变量 ----------------------------------------------
    private static GameTaskRecordData _GameTaskRecordData;

    //--------现在新的任务系统的参数
    /// <summary>
    /// 开始天数
    /// </summary>
    private const string CurDialyTimeStrSaveKey = "CurDialyTimeStrSaveKey";
    /// <summary>
    /// Cached day start. CurDialyTime's setter tests this in-memory value to decide whether to
    /// reset, so the cached value matters as well as the saved one.
    /// </summary>
    private System.DateTime _CurDialyTime=DateTime.MinValue;

    /// <summary>
    /// 连续天数
    /// </summary>
    private const string CurDialyCountStrSaveKey = "CurDialyCountStrSaveKey";
    /// <summary>
    /// Starts at 1 and wraps back to 1 after 7.
    /// </summary>
    private int _CurDialyCount=1;
    /// <summary>
    /// 今日领取的数量
    /// </summary>
    private const string CurDialyGotStrSaveKey = "CurDialyGotStrSaveKey";
    private int _CurDialyGot=0;

    /// <summary>
    /// 每日已完成的数量
    /// </summary>
    private const string DialyLevelCountSaveKey = "DialyLevelCountSaveKey";
    /// <summary>
    /// Each daily counter has a lifetime counterpart further down; only level, mix and break daily
    /// writes feed theirs.
    /// </summary>
    private int _DialyLevelCount =0;

    private const string DialyMixCountSaveKey = "DialyMixCountSaveKey";
    private int _DialyMixCount = 0;

    private const string DialyRVCountSaveKey = "DialyRVCountSaveKey";
    private int _DialyRVCount = 0;

    private const string DialyBreakCountSaveKey = "DialyBreakCountSaveKey";
    private int _DialyBreakCount = 0;

    private const string DialyGemCountSaveKey = "DialyGemCountSaveKey";
    private int _DialyGemCount = 0;

    //--------成就系统的参数

    /// <summary>
    /// 累计已完成的数量
    /// </summary>
    private const string GameLevelCountSaveKey = "GameLevelCountSaveKey";
    private int _GameLevelCount = 0;

    private const string GameMixCountSaveKey = "GameMixCountSaveKey";
    private int _GameMixCount = 0;

    private const string GameRVCountSaveKey = "GameRVCountSaveKey";
    private int _GameRVCount = 0;

    private const string GameBreakCountSaveKey = "GameBreakCountSaveKey";
    private int _GameBreakCount = 0;

    private const string GameGemCountSaveKey = "GameGemCountSaveKey";
    private int _GameGemCount = 0;


    //------------------- 属性 -----------------
    public static GameTaskRecordData Instance
    {
        get
        {
            if (null == _GameTaskRecordData)
            {
                // Created on first access, and every caller then shares this object and its cached
                // fields.
                _GameTaskRecordData = new GameTaskRecordData();
            }
            return _GameTaskRecordData;
        }
    }


    public DateTime CurDialyTime
    {
        get
        {
            // Persisted as an invariant-culture string, and it defaults to the cached field, which
            // starts as DateTime.MinValue.
            _CurDialyTime = DateTime.Parse(PlayerPrefs.GetString(CurDialyTimeStrSaveKey, _CurDialyTime.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
            return _CurDialyTime;
        }
        set
        {
            // The check reads the in-memory field, which stays DateTime.MinValue until
            // CurDialyTime is read or written in this session. A first write with no prior read
            // therefore skips ResetDialy.
            if (_CurDialyTime!=DateTime.MinValue)
            {
                ResetDialy();
            }

            _CurDialyTime = value;
            // Setting through the property saves 0 and fires the check-in red-point callback
            // before the new time is saved.
            CurDialyGot = 0;
            PlayerPrefs.SetString(CurDialyTimeStrSaveKey, _CurDialyTime.ToString(CultureInfo.InvariantCulture));
        }
    }

    public int CurDialyCount
    {
        get
        {
            _CurDialyCount = PlayerPrefs.GetInt(CurDialyCountStrSaveKey, _CurDialyCount);
            return _CurDialyCount;
        }
        set
        {
            _CurDialyCount = value;
            // Example: a write of 8 saves 1. Values of 7 or less, including 0 or negatives, are
            // saved as given.
            if (_CurDialyCount>7)
            {
                _CurDialyCount = 1;
            }
            PlayerPrefs.SetInt(CurDialyCountStrSaveKey, _CurDialyCount);
            
        }
    }
    /// <summary>
    /// 每日当前领节的新手奖励
    /// </summary>
    public int CurDialyGot
    {
        get
        {
            _CurDialyGot = PlayerPrefs.GetInt(CurDialyGotStrSaveKey, _CurDialyGot);
            return _CurDialyGot;
        }
        set
        {
            _CurDialyGot = value;
            PlayerPrefs.SetInt(CurDialyGotStrSaveKey, _CurDialyGot);

            // The callback runs only when it is non-null, that is, when something has subscribed.
            if (GameActionLibrary.OnChangeCheckInLabelRedPoint!=null)
            {
                GameActionLibrary.OnChangeCheckInLabelRedPoint();
            }
        }
    }

    public void ResetDialy()
    {
        // Each of these setters runs its full logic. Writing 0 leaves the lifetime counters as they are.
        DialyLevelCount = 0;
        DialyMixCount = 0;
        DialyRVCount = 0;
        DialyBreakCount = 0;
        DialyGemCount = 0;

        // The five task categories whose statuses are cleared, matching the five daily counters
        // reset above.
        TaskCategoryType[] targetTypes = new TaskCategoryType[]
        {
            TaskCategoryType.Task_Level,
            TaskCategoryType.Task_Mix,
            TaskCategoryType.Task_RV,
            TaskCategoryType.Task_Break,
            TaskCategoryType.Task_Gem
        };

        // Statuses are cleared after the counters are written, so each listed task ends at 0 even
        // if a counter setter above marked it.
        for (int i = 0; i < targetTypes.Length; i++)
        {
            // FindAll runs at once over the full task table and returns every task of the current
            // category.
            foreach (GameTaskData tTaskData in GameGLDData.Instantiate.TaskDatas.m_TaskDatas.FindAll(t => t.Type == targetTypes[i]))
            {
                // Every task of the type has its saved status set back to 0, meaning not complete.
                SetDialyTaskStatus(tTaskData.ID, 0);
            }
        }
    }
    /// <summary>
    /// 普通関卡數量
    /// </summary>
    public int DialyLevelCount
    {
        get
        {
            _DialyLevelCount = PlayerPrefs.GetInt(DialyLevelCountSaveKey, _DialyLevelCount);
            return _DialyLevelCount;
        }
        set
        {         
            _DialyLevelCount = value;

            // GetActivityTask may return null, and then no status changes. Otherwise, reaching
            // Condition marks the task, and every later write at or above it marks it again and
            // shows the UI again.
            GameTaskData tTask = GameGLDData.Instantiate.TaskDatas.GetActivityTask(TaskCategoryType.Task_Level);
            if (tTask!=null&&tTask.Condition <= _DialyLevelCount)
            {
                SetDialyTaskStatus(tTask.ID, 1);
            }

            // Each write of a count above 0 adds exactly one to the lifetime total, whatever amount
            // the daily count changed by.
            if (value > 0) GameLevelCount++;
            PlayerPrefs.SetInt(DialyLevelCountSaveKey, _DialyLevelCount);

        }
    }
    /// <summary>
    /// 合并使用锤子的數量
    /// </summary>
    public int DialyMixCount
    {
        get
        {
            _DialyMixCount = PlayerPrefs.GetInt(DialyMixCountSaveKey, _DialyMixCount);
            return _DialyMixCount;
        }
        set
        {
            _DialyMixCount = value;

            GameTaskData tTask = GameGLDData.Instantiate.TaskDatas.GetActivityTask(TaskCategoryType.Task_Mix);
            if (tTask != null && tTask.Condition <= _DialyMixCount)
            {
                SetDialyTaskStatus(tTask.ID, 1);
            }

            // Like the level counter, each write above 0 adds one to the lifetime mix total.
            if (value > 0) GameMixCount++;
            PlayerPrefs.SetInt(DialyMixCountSaveKey, _DialyMixCount);

        }
    }
    /// <summary>
    /// 看廣告的數量
    /// </summary>
    public int DialyRVCount
    {
        get
        {
            _DialyRVCount = PlayerPrefs.GetInt(DialyRVCountSaveKey, _DialyRVCount);
            return _DialyRVCount;
        }
        set
        {
            _DialyRVCount = value;

            GameTaskData tTask = GameGLDData.Instantiate.TaskDatas.GetActivityTask(TaskCategoryType.Task_RV);
            if (tTask != null && tTask.Condition <= _DialyRVCount)
            {
                SetDialyTaskStatus(tTask.ID, 1);
            }

            // Unlike level, mix and break, RV writes do not touch GameRVCount.
            PlayerPrefs.SetInt(DialyRVCountSaveKey, _DialyRVCount);

        }
    }
    /// <summary>
    /// 打破記錄的數量
    /// </summary>
    public int DialyBreakCount
    {
        get
        {
            _DialyBreakCount = PlayerPrefs.GetInt(DialyBreakCountSaveKey, _DialyBreakCount);
            return _DialyBreakCount;
        }

        set
        {
            _DialyBreakCount = value;

            GameTaskData tTask = GameGLDData.Instantiate.TaskDatas.GetActivityTask(TaskCategoryType.Task_Break);
            if (tTask != null && tTask.Condition <= _DialyBreakCount)
            {
                SetDialyTaskStatus(tTask.ID, 1);
            }

            // Each write above 0 adds one to the lifetime break total.
            if (value > 0) GameBreakCount++;

            PlayerPrefs.SetInt(DialyBreakCountSaveKey, _DialyBreakCount);
        }
    }
    /// <summary>
    /// 彙合項鍊的數量
    /// </summary>
    public int DialyGemCount
    {
        get
        {
            _DialyGemCount = PlayerPrefs.GetInt(DialyGemCountSaveKey, _DialyGemCount);
            return _DialyGemCount;
        }
        set
        {
            _DialyGemCount = value;

            GameTaskData tTask = GameGLDData.Instantiate.TaskDatas.GetActivityTask(TaskCategoryType.Task_Gem);
            if (tTask != null && tTask.Condition <= _DialyGemCount)
            {
                SetDialyTaskStatus(tTask.ID, 1);
            }

            // Gem writes, like RV writes, do not touch GameGemCount.
            PlayerPrefs.SetInt(DialyGemCountSaveKey, _DialyGemCount);
        }
    }


    private string GetDialyTaskSaveKey(int id)
    {
        // Example: id 12 gives the key CurDialyTaskId12SaveKey.
        return string.Format("CurDialyTaskId{0}SaveKey", id);
    }
    public int GetDialyTaskStatus(int id)
    {
        // 0 when nothing is saved for that id.
        return PlayerPrefs.GetInt(GetDialyTaskSaveKey(id), 0);
    }
    public void SetDialyTaskStatus(int id, int status)
    {

        // Only status 1 shows the UI, with argument 0 for tasks. The zero writes from ResetDialy
        // save without it but still fire the red-point callback.
        if (status==1)
        {
            GameManager.Instance.ShowAchievementUi(0);
        }

        PlayerPrefs.SetInt(GetDialyTaskSaveKey(id),status);

        // Runs after the save, so a listener that calls GetDialyTaskStatus sees the new value.
        if (GameActionLibrary.OnChangeDailyLabelRedPoint!=null)
        {
            GameActionLibrary.OnChangeDailyLabelRedPoint();
        }
    }



    /// <summary>
    /// 普通関卡數量
    /// </summary>
    public int GameLevelCount
    {
        get
        {
            _GameLevelCount = PlayerPrefs.GetInt(GameLevelCountSaveKey, _GameLevelCount);
            return _GameLevelCount;
        }
        set
        {
            _GameLevelCount = value;
            // Lifetime setters check only the active achievement of their own category and feed no
            // other counter.
            GameAchievementData tAchievement = GameGLDData.Instantiate.AchievementDatas.GetActivityAchievement(TaskCategoryType.Task_Level);
            if (tAchievement != null && tAchievement.Condition <= _GameLevelCount)
            {
                SetAchievementStatus(tAchievement.ID, 1);
            }

            PlayerPrefs.SetInt(GameLevelCountSaveKey, _GameLevelCount);

        }
    }
    /// <summary>
    /// 合并使用锤子的數量
    /// </summary>
    public int GameMixCount
    {
        get
        {
            _GameMixCount = PlayerPrefs.GetInt(GameMixCountSaveKey, _GameMixCount);
            return _GameMixCount;
        }
        set
        {
            _GameMixCount = value;
            GameAchievementData tAchievement = GameGLDData.Instantiate.AchievementDatas.GetActivityAchievement(TaskCategoryType.Task_Mix);
            if (tAchievement != null && tAchievement.Condition <= _GameMixCount)
            {
                SetAchievementStatus(tAchievement.ID, 1);
            }

            PlayerPrefs.SetInt(GameMixCountSaveKey, _GameMixCount);

        }
    }
    /// <summary>
    /// 看廣告的數量
    /// </summary>
    public int GameRVCount
    {
        get
        {
            _GameRVCount = PlayerPrefs.GetInt(GameRVCountSaveKey, _GameRVCount);
            return _GameRVCount;
        }
        set
        {
            _GameRVCount = value;
            GameAchievementData tAchievement = GameGLDData.Instantiate.AchievementDatas.GetActivityAchievement(TaskCategoryType.Task_RV);
            if (tAchievement != null && tAchievement.Condition <= _GameRVCount)
            {
                SetAchievementStatus(tAchievement.ID, 1);
            }
            PlayerPrefs.SetInt(GameRVCountSaveKey, _GameRVCount);

        }
    }
    /// <summary>
    /// 打破記錄的數量
    /// </summary>
    public int GameBreakCount
    {
        get
        {
            _GameBreakCount = PlayerPrefs.GetInt(GameBreakCountSaveKey, _GameBreakCount);
            return _GameBreakCount;
        }

        set
        {
            _GameBreakCount = value;
            GameAchievementData tAchievement = GameGLDData.Instantiate.AchievementDatas.GetActivityAchievement(TaskCategoryType.Task_Break);
            if (tAchievement != null && tAchievement.Condition <= _GameBreakCount)
            {
                SetAchievementStatus(tAchievement.ID, 1);
            }

            PlayerPrefs.SetInt(GameBreakCountSaveKey, _GameBreakCount);
        }
    }
    /// <summary>
    /// 彙合項鍊的數量
    /// </summary>
    public int GameGemCount
    {
        get
        {
            _GameGemCount = PlayerPrefs.GetInt(GameGemCountSaveKey, _GameGemCount);
            return _GameGemCount;
        }
        set
        {
            _GameGemCount = value;

            GameAchievementData tAchievement = GameGLDData.Instantiate.AchievementDatas.GetActivityAchievement(TaskCategoryType.Task_Gem);
            if (tAchievement != null && tAchievement.Condition <= _GameGemCount)
            {
                SetAchievementStatus(tAchievement.ID, 1);
            }


            PlayerPrefs.SetInt(GameGemCountSaveKey, _GameGemCount);
        }
    }



    private string GetAchievementSaveKey(int id)
    {
        // Example: id 7 gives the key CurAchievementId7SaveKey.
        return string.Format("CurAchievementId{0}SaveKey", id);
    }
    public int GetAchievementStatus(int id)
    {
        // With nothing saved, ids where id % 5 is 1 default to 0 and all others to 3. For example,
        // ids 1 and 6 give 0, and ids 2 and 7 give 3.
        return PlayerPrefs.GetInt(GetAchievementSaveKey(id), id%5==1?0:3);
    }
    public void SetAchievementStatus(int id, int status)
    {
        // Status 1 shows the UI with argument 1, the achievement counterpart of the 0 passed by
        // SetDialyTaskStatus.
        if (status==1)
        {
            GameManager.Instance.ShowAchievementUi(1);
        }


        PlayerPrefs.SetInt(GetAchievementSaveKey(id), status);

        // Fired after the save, so listeners read the updated status.
        if (GameActionLibrary.OnChangeAchievementLabelRedPoint != null)
        {
            GameActionLibrary.OnChangeAchievementLabelRedPoint();
        }
    }


}
