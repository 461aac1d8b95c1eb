/*
 * Drives the red dot on one of three menu buttons, chosen by the serialized type. Init subscribes
 * only that type's handlers to the shared GameActionLibrary events and computes the dot once, and
 * OnDestroy removes every subscription. The coin-free type also replays a shake animation every
 * five seconds after a one-second delay.
 */
using System;
using System.Numerics;
using UnityEngine;

/// <summary>
/// 任务按钮
/// </summary>
public class GameTaskButton : GameUINormalButton
{
    /// <summary>
    /// 按钮类型
    /// </summary>
    private enum ButtonType
    {
        Task,//任务按钮
        SpinWheel,//转盘按钮
        CoinFree,//金币免费
    }

    /// <summary>
    /// 红点对象
    /// </summary>
    [SerializeField] GameObject m_RedPointObj;

    /// <summary>
    /// 当前按钮类型
    /// </summary>
    [SerializeField] private ButtonType m_CurBtnBype;

   

    protected override void Init()
    {
        base.Init();
        switch (m_CurBtnBype)
        {
            case ButtonType.Task:
                GameActionLibrary.OnChangeCheckInLabelRedPoint += UpdateRedPointStatus;
                GameActionLibrary.OnChangeDailyLabelRedPoint += UpdateRedPointStatus;
                GameActionLibrary.OnChangeAchievementLabelRedPoint += UpdateRedPointStatus;
                UpdateRedPointStatus();
                break;
            case ButtonType.SpinWheel:
                GameActionLibrary.OnChangeTicket += OnChangeTicketEvent;
                // The handlers ignore their bool argument, so false here only fills the signature.
                OnChangeTicketEvent(false);
                break;
            case ButtonType.CoinFree:
                // InvokeRepeating finds the method by its name string, so renaming PlayShakeAnim
                // stops the shake without any error.
                InvokeRepeating("PlayShakeAnim", 1, 5);
                GameActionLibrary.OnChangeDailyRvCount += UpdateCoinFreeBtn;
                GameActionLibrary.OnChangeGlod += UpdateCoinFreeBtn;
                UpdateCoinFreeBtn(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Removes what Init subscribed, so a destroyed button is not called.
    /// </summary>
    void OnDestroy()
    {
        // Removing a handler that was never added leaves a C# event unchanged, so all six removals
        // can run whatever the button type.
        GameActionLibrary.OnChangeCheckInLabelRedPoint -= UpdateRedPointStatus;
        GameActionLibrary.OnChangeDailyLabelRedPoint -= UpdateRedPointStatus;
        GameActionLibrary.OnChangeAchievementLabelRedPoint -= UpdateRedPointStatus;
        GameActionLibrary.OnChangeTicket -= OnChangeTicketEvent;
        GameActionLibrary.OnChangeDailyRvCount -= UpdateCoinFreeBtn;
        GameActionLibrary.OnChangeGlod -= UpdateCoinFreeBtn;
    }

    /// <summary>
    /// 修改礼券事件
    /// </summary>
    /// <param name="pStatus">显示状态</param>
    void OnChangeTicketEvent(bool pStatus)
    {
        // The dot shows when any ticket is held or the free spin was last taken before today.
        m_RedPointObj.SetActive(GameTicketRecordData.Instance.Ticket > 0 || GameRecordData.Instance.CurFreeLotteryDate < DateTime.Today);
    }

    /// <summary>
    /// 修改红点状态
    /// </summary>
    void UpdateRedPointStatus()
    {
        // The dot shows if today's check-in is unclaimed or the task or achievement data reports a
        // reward waiting.
        m_RedPointObj.SetActive(GameTaskRecordData.Instance.CurDialyGot == 0 || GameGLDData.Instantiate.TaskDatas.HaveDialyTaskReceive || GameGLDData.Instantiate.AchievementDatas.HaveAchievementReceive);
    }

    /// <summary>
    /// 修改金币免费信号量
    /// </summary>
    /// <param name="pStatus">运行状态</param>
    void UpdateCoinFreeBtn(bool pStatus)
    {
        int level = GameToolRecordData.Instantiate.CurGenerateLevel;
        ToolItemBaseData data = GameGLDData.Instantiate.ToolItemDatas.GetToolBaseData(level);
        BigInteger needGlod = GameGlodRecordData.Instantiate.GetLevelCurGlod(data.ToolLevel);
        bool moneyNotEnough = GameGlodRecordData.Instantiate.Glod < needGlod;
        // The dot shows only while free uses remain and gold is below the price at the current
        // generate level.
        m_RedPointObj.SetActive(GameRecordData.Instance.CurRemainCount > 0 & moneyNotEnough);
    }

    /// <summary>
    /// 执行抖动动画
    /// </summary>
    void PlayShakeAnim()
    {
        // Skips while the button is hidden, since the repeating invoke keeps firing.
        if (!gameObject.activeInHierarchy)
        { return; }
        GetComponentInChildren<Animator>().Play("play", 0, 0f);
    }
}
