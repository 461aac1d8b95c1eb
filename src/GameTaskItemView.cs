/*
 * Builds one row of the daily task list. Init reads today's progress counter for the task's
 * category, shows it capped at the goal, and wires the go and receive buttons. The stored status
 * picks the visible control: 0 shows go, 1 shows receive, 2 shows the claimed marker. Claiming
 * pays the gems, stores status 2 and refreshes the row when the gem fly effect ends; go asks the
 * owning popup to close.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 任务
/// </summary>
public class GameTaskItemView : MonoBehaviour
{
    /// <summary>
    /// 任务数据
    /// </summary>
    GameTaskData m_TaskData;

    /// <summary>
    /// 任务父节点
    /// </summary>
    GameTaskPopup m_TaskPopup;

    /// <summary>
    /// 描述文本
    /// </summary>
    [SerializeField] Text m_DescriptionTxt;

    /// <summary>
    /// 条件文本,如：完成15关
    /// </summary>
    [SerializeField] Text m_ConditionTxt;

    /// <summary>
    /// 红宝石文本
    /// </summary>
    [SerializeField] Text m_GemTxt;

    /// <summary>
    /// 进度条
    /// </summary>
    [SerializeField] Image m_ConditionProgressImg;

    /// <summary>
    /// 去按钮
    /// </summary>
    [SerializeField] GameUINormalButton m_GoBtn;

    /// <summary>
    /// 领取按钮
    /// </summary>
    [SerializeField] GameUINormalButton m_ReceiveBtn;

    /// <summary>
    /// 已领取显示对象
    /// </summary>
    [SerializeField] GameObject m_ReceivedObj;

    /// <summary>
    /// 红宝石位置
    /// </summary>
    [SerializeField] Transform m_GemIconTrans;
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="data"></param>
    /// <param name="popup"></param>
    /// <returns></returns>
    public static GameTaskItemView Create(Transform parent, GameTaskData data, GameTaskPopup popup)
    {
        GameTaskItemView view = GameLoadTool.Instantiate<GameTaskItemView>("Task/GameTaskItemView", parent, GameLoadTool.TransStayOption.Non);
        view.Init(data, popup);
        return view;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="data">任务数据</param>
    /// <param name="popup">父节点</param>
    void Init(GameTaskData data, GameTaskPopup popup)
    {
        // The popup is kept only so the go button can close it.
        m_TaskData = data;
        m_TaskPopup = popup;

        // An unknown category leaves the progress at 0.
        int currentCondition = 0;
        switch (m_TaskData.Type)
        {
            case TaskCategoryType.Task_Level:
                currentCondition = GameTaskRecordData.Instance.DialyLevelCount;
                break;
            case TaskCategoryType.Task_Break:
                currentCondition = GameTaskRecordData.Instance.DialyBreakCount;
                break;
            case TaskCategoryType.Task_Gem:
                currentCondition = GameTaskRecordData.Instance.DialyGemCount;
                break;
            case TaskCategoryType.Task_Mix:
                currentCondition = GameTaskRecordData.Instance.DialyMixCount;
                break;
            case TaskCategoryType.Task_RV:
                currentCondition = GameTaskRecordData.Instance.DialyRVCount;
                break;
            default:
                break;
        }
        // Capping keeps the text and bar from going past full; e.g. 20 levels against a goal of 15
        // shows 15/15 and a fill of 1.
        if (currentCondition > m_TaskData.Condition)
        { currentCondition = m_TaskData.Condition; }
        m_ConditionTxt.text = string.Format("{0}/{1}", currentCondition, m_TaskData.Condition);
        // The float cast avoids integer division, which would show 0 for any partial progress such
        // as 7/15; with a goal of 0 the fill becomes NaN.
        m_ConditionProgressImg.fillAmount = (float)currentCondition / m_TaskData.Condition;
        m_DescriptionTxt.text = m_TaskData.Description;
        m_GemTxt.text = m_TaskData.Gem.ToString();
        // Assigning rather than adding means running Init again would replace the callbacks
        // instead of stacking them.
        m_GoBtn.OnUINormalBtnClick = OnGoBtnClick;
        m_ReceiveBtn.OnUINormalBtnClick = OnReceiveBtnClick;
        UpdateStatus();
    }

    /// <summary>
    /// 去按钮点击事件
    /// </summary>
    void OnGoBtnClick()
    {
        m_TaskPopup.CloseTaskPopup(m_TaskData.Type);
    }

    /// <summary>
    /// 领取按钮点击事件
    /// </summary>
    void OnReceiveBtnClick()
    {
        // Only a completed, unclaimed task pays, so a second tap before the buttons switch gives nothing.
        if (GameTaskRecordData.Instance.GetDialyTaskStatus(m_TaskData.ID) != 1)
        {
            return;
        }
        // Status 2 is stored right away because the visible buttons only change when the effect's
        // callback calls UpdateStatus.
        GameGemRecordData.Instantiate.AddGem(m_TaskData.Gem);
        GameTaskRecordData.Instance.SetDialyTaskStatus(m_TaskData.ID, 2);
        GameGemMulitEffect.Create(GamePopupParent.Instance.transform, m_GemIconTrans.position, GamePopupParent.Instance.GemView.IconPos, MoneyType.Gem).OnMulitEffectFinished = () => { UpdateStatus(); };
    }

    /// <summary>
    /// 更新状态
    /// </summary>
    public void UpdateStatus()
    {
        // Values other than 0, 1 and 2 leave the controls as they were.
        var status = GameTaskRecordData.Instance.GetDialyTaskStatus(m_TaskData.ID);
        switch (status)
        {
            case 0:
                m_GoBtn.gameObject.SetActive(true);
                m_ReceiveBtn.gameObject.SetActive(false);
                m_ReceivedObj.SetActive(false);
                break;
            case 1:
                m_GoBtn.gameObject.SetActive(false);
                m_ReceiveBtn.gameObject.SetActive(true);
                m_ReceivedObj.SetActive(false);
                break;
            case 2:
                m_GoBtn.gameObject.SetActive(false);
                m_ReceiveBtn.gameObject.SetActive(false);
                m_ReceivedObj.SetActive(true);
                break;
            default:
                break;
        }
    }
}
