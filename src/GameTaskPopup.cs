/*
 * Runs the task popup with three tabs, check-in, daily and achievement, each rebuilt from scratch
 * when it opens. Init wires the tab buttons, rolls the check-in day forward when a new day has
 * begun, caches the content layout parts and opens the first tab. Each switch first destroys the
 * check-in view and every task row, then creates new ones, and the list tabs resize the content to
 * fit their rows. Closing animates the panel away before raising OnTaskPopupClose and the base
 * close.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

/// <summary>
/// 任务界面
/// </summary>
public class GameTaskPopup : GamePopupBase
{
    /// <summary>
    /// 任务子物体容器
    /// </summary>
    readonly List<GameObject> m_TaskViews = new List<GameObject>();

    /// <summary>
    /// 内容父节点
    /// </summary>
    [SerializeField] Transform m_ContentTrans;

    /// <summary>
    /// 标签按钮
    /// </summary>
    [SerializeField] List<GameLabelButton> m_LabelBtns;

    /// <summary>
    /// 内容父节点RectTransform
    /// </summary>
    RectTransform m_ContentRectTrans;

    /// <summary>
    /// 内容父节点布局组件
    /// </summary>
    GridLayoutGroup m_ContentLayoutGroup;

    /// <summary>
    /// 当前标签类型
    /// </summary>
    LabelType m_CurLabelType;

    /// <summary>
    /// 任务Popup关闭事件
    /// </summary>
    public Action OnTaskPopupClose;

    /// <summary>
    /// 签到池子父节点
    /// </summary>
    [SerializeField] Transform m_CheckInParent;

    /// <summary>
    /// 签到预制体
    /// </summary>
    GameDialyTaskView m_DialyTaskView;

    /// <summary>
    /// 滚动组件
    /// </summary>
    [SerializeField] ScrollRect m_ScrollRect;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="parent">父节点</param>
    /// <returns></returns>
    public static GameTaskPopup Create(Transform parent)
    {
        GameTaskPopup popup = GameLoadTool.Instantiate<GameTaskPopup>("Task/GameTaskPopup", parent, GameLoadTool.TransStayOption.Non);
        popup.Init();
        return popup;
    }

    protected override void Init()
    {
        base.Init();
        foreach (var item in m_LabelBtns)
        {
            item.OnLabelBtnClick = OnLabelBtnClick;
        }
        // The day check runs before the first tab is built, so a check-in view created below
        // already sees the new day's count.
        CheckTaskStatus();
        // These are cached before OnLabelBtnClick because the list tabs use them to size the
        // content.
        m_ContentRectTrans = m_ContentTrans.GetComponent<RectTransform>();
        m_ContentLayoutGroup = m_ContentTrans.GetComponent<GridLayoutGroup>();
        OnLabelBtnClick(m_LabelBtns[0].LabelType);
    }

    /// <summary>
    /// 检测任务状态
    /// </summary>
    void CheckTaskStatus()
    {
        // On the first open of a new day, the count moves on only if the previous day was claimed;
        // e.g. day 2 claimed yesterday makes today day 3, while an unclaimed day 2 stays day 2.
        // Several skipped days still move it by at most one.
        if (GameTaskRecordData.Instance.CurDialyTime < DateTime.Today)
        {
            //可以领取
            if (GameTaskRecordData.Instance.CurDialyGot == 1)
                GameTaskRecordData.Instance.CurDialyCount++;
            GameTaskRecordData.Instance.CurDialyTime = DateTime.Today;
        }
    }

    /// <summary>
    /// 标签按钮点击事件
    /// </summary>
    /// <param name="type">按钮类型</param>
    void OnLabelBtnClick(LabelType type)
    {
        // Clicking the tab that is already open does nothing, so its contents are not rebuilt.
        if (m_CurLabelType == type)
            return;
        m_CurLabelType = type;
        foreach (var item in m_LabelBtns)
        {
            item.ChangeStatus(item.LabelType == m_CurLabelType);
        }
        switch (m_CurLabelType)
        {
            case LabelType.Task_CheckIn:
                SwitchCheckIn();
                break;
            case LabelType.Task_Daily:
                SwitchDaily();
                break;
            case LabelType.Task_Achievement:
                SwitchAchievement();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 切换每日奖励
    /// </summary>
    void SwitchCheckIn()
    {
        // Both kinds of content are cleared so only one tab's content exists at a time.
        DestroyDialyTaskObj();
        DestroyTaskObj();
        m_DialyTaskView = GameDialyTaskView.Create(m_CheckInParent, GameGLDData.Instantiate.DialyDatas);
    }

    /// <summary>
    /// 销毁每日任务对象
    /// </summary>
    void DestroyDialyTaskObj()
    {
        if (m_DialyTaskView != null)
        {
            Destroy(m_DialyTaskView.gameObject);
            m_DialyTaskView = null;
        }
    }

    /// <summary>
    /// 销毁任务容器的所有子物体
    /// </summary>
    void DestroyTaskObj()
    {
        if (m_TaskViews.Count > 0)
        {
            for (int i = 0; i < m_TaskViews.Count; i++)
            {
                Destroy(m_TaskViews[i]);
            }
            m_TaskViews.Clear();
        }
    }

    /// <summary>
    /// 切换至每日任务
    /// </summary>
    void SwitchDaily()
    {
        DestroyDialyTaskObj();
        // The scroll rect stays off while rows are rebuilt and the content is resized and moved,
        // then it is turned back on.
        m_ScrollRect.enabled = false;
        DestroyTaskObj();
        foreach (var item in GameGLDData.Instantiate.TaskDatas.m_TaskDatas)
        {
            GameTaskItemView view = GameTaskItemView.Create(m_ContentTrans, item, this);
            m_TaskViews.Add(view.gameObject);
        }

        //修改高度
        m_ContentRectTrans.sizeDelta = new Vector2(m_ContentRectTrans.sizeDelta.x, m_ContentLayoutGroup.cellSize.y * m_TaskViews.Count + m_ContentLayoutGroup.spacing.y * (m_TaskViews.Count - 1));
        // Height is rows times cell height plus the spacing between rows, e.g. 5 rows of 120 with
        // spacing 10 gives 640; local y is then reset to 0.
        m_ContentTrans.localPosition = new Vector3(m_ContentTrans.localPosition.x, 0, m_ContentTrans.localPosition.z);
        m_ScrollRect.enabled = true;
    }

    /// <summary>
    /// 切换至成就
    /// </summary>
    void SwitchAchievement()
    {
        DestroyDialyTaskObj();
        m_ScrollRect.enabled = false;
        DestroyTaskObj();
        var achievementList = GameGLDData.Instantiate.AchievementDatas.m_AchievementDatas;
        foreach (var item in achievementList)
        {
            // Rows are added in three passes, so statuses 0 and 1 come first, then 3, then 2; each
            // pass reads the status again.
            int status = GameTaskRecordData.Instance.GetAchievementStatus(item.ID);
            if (status == 0 || status == 1)
            {
                GameAchievenmentItemView view = GameAchievenmentItemView.Create(m_ContentTrans, item, this);
                m_TaskViews.Add(view.gameObject);
            }
        }
        foreach (var item in achievementList)
        {
            int status = GameTaskRecordData.Instance.GetAchievementStatus(item.ID);
            if (status == 3)
            {
                GameAchievenmentItemView view = GameAchievenmentItemView.Create(m_ContentTrans, item, this);
                m_TaskViews.Add(view.gameObject);
            }
        }
        foreach (var item in achievementList)
        {
            int status = GameTaskRecordData.Instance.GetAchievementStatus(item.ID);
            if (status == 2)
            {
                GameAchievenmentItemView view = GameAchievenmentItemView.Create(m_ContentTrans, item, this);
                m_TaskViews.Add(view.gameObject);
            }
        }
        //修改高度
        m_ContentRectTrans.sizeDelta = new Vector2(m_ContentRectTrans.sizeDelta.x, m_ContentLayoutGroup.cellSize.y * m_TaskViews.Count + m_ContentLayoutGroup.spacing.y * (m_TaskViews.Count - 1));
        m_ContentTrans.localPosition = new Vector3(m_ContentTrans.localPosition.x, 0, m_ContentTrans.localPosition.z);
        m_ScrollRect.enabled = true;
    }

    /// <summary>
    /// 关闭任务界面
    /// </summary>
    /// <param name="type">任务类型</param>
    public void CloseTaskPopup(TaskCategoryType type)
    {
        // Hands off to the animated close below.
        OnCloseButtonClick();
    }

    public override void OnCloseButtonClick()
    {
        // Hiding the gray background at once lets the 0.15 s shrink and move play without it.
        if (GrayBgCanvas != null)
        {
            GrayBgCanvas.alpha = 0;
        }

        if (ScaleTrans != null)
        {
            LeanTween.scale(ScaleTrans.gameObject, Vector3.zero, 0.15f);
            // The event and base close run only when the move tween completes, so listeners see
            // the popup close after its animation; without a scale target both run at once.
            LeanTween.move(ScaleTrans.gameObject, MoveToTrans.position, 0.15f).setOnComplete(() =>
            {
                OnTaskPopupClose?.Invoke();
                base.OnCloseButtonClick();
            });
        }
        else
        {
            OnTaskPopupClose?.Invoke();
            base.OnCloseButtonClick();
        }
    }
}
