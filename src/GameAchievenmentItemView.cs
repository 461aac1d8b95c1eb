/*
 * Builds and drives one achievement row in the task popup. Create instantiates the prefab, and
 * Init reads the achievement's status and its type's progress counter from the task record. Init
 * then picks the sprites, fills the progress text and bar, wires both buttons and calls
 * UpdateStatus. UpdateStatus maps each status to a visible part: 0 shows the go button, 1 the
 * claim button, 2 the received mark and 3 the not-started mark. Claiming pays gems, advances the
 * chain of achievements of the same type and resets that type's counter, and the row refreshes
 * when the gem animation finishes.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

/// <summary>
/// 成就视图
/// </summary>
public class GameAchievenmentItemView : MonoBehaviour
{
    /// <summary>
    /// 成就数据
    /// </summary>
    private GameAchievementData m_AchievementData;

    /// <summary>
    /// 任务面板
    /// </summary>
    private GameTaskPopup m_TaskPopup;

    //ui控件
    [SerializeField]
    private Image m_IconImg;
    [SerializeField]
    private Image m_FillBGImg;
    [SerializeField]
    private Image m_GemBGImg;
    [SerializeField]
    private Image m_GemImg;
    [SerializeField]
    private Text m_DescriptionTxt;
    [SerializeField]
    private Text m_ConditionTxt;
    [SerializeField]
    private Text m_GemTxt;
    [SerializeField]
    private Image m_ConditionProgressImg;

    //按钮
    [SerializeField]
    private GameUINormalButton m_GoBtn;
    [SerializeField]
    private GameUINormalButton m_ReceiveBtn;
    [SerializeField]
    private GameObject m_ReceivedObj;
    [SerializeField]
    private GameObject m_NoStartObj;

    public static GameAchievenmentItemView Create(Transform parent, GameAchievementData data, GameTaskPopup popup)
    {
        var view = GameLoadTool.Instantiate<GameAchievenmentItemView>("Task/GameAchievenmentItemView", parent, GameLoadTool.TransStayOption.Non);
        view.Init(data, popup);
        return view;
    }

    private void Init(GameAchievementData data, GameTaskPopup popup)
    {
        m_AchievementData = data;
        m_TaskPopup = popup;

        int currentCount = 0;
        // Status is read once here for the sprites and the progress; after this only UpdateStatus
        // and the claim handler read it again.
        int status = GameTaskRecordData.Instance.GetAchievementStatus(m_AchievementData.ID);
        //设置底框
        if (status == 3)
        {
            // Status 3 (not started) gets the _03/_01 sprite set; every other status uses the
            // other set.
            m_FillBGImg.sprite = Resources.Load<Sprite>("Task/task_gem_03");
            m_GemBGImg.sprite = Resources.Load<Sprite>("Task/task_gem_01");
            m_GemImg.sprite = Resources.Load<Sprite>("Task/diamond_01");
        }
        else
        {
            m_FillBGImg.sprite = Resources.Load<Sprite>("Task/task_gem_003");
            m_GemBGImg.sprite = Resources.Load<Sprite>("Task/task_gem_001");
            m_GemImg.sprite = Resources.Load<Sprite>("Task/diamond");
        }
        // Each type selects its icon and its progress counter from the task record. Task_Level
        // sets only the counter, so its icon stays as the prefab holds it, and an unknown type
        // leaves the count at 0.
        switch (m_AchievementData.Type)
        {
            case TaskCategoryType.Task_Level:
                currentCount = GameTaskRecordData.Instance.GameLevelCount;
                break;
            case TaskCategoryType.Task_Break:
                if (status == 3)
                {
                    m_IconImg.sprite = Resources.Load<Sprite>("Task/achievement_03");
                }
                else
                {
                    m_IconImg.sprite = Resources.Load<Sprite>("Task/achievement_003");
                }
                currentCount = GameTaskRecordData.Instance.GameBreakCount;
                break;
            case TaskCategoryType.Task_Gem:
                if (status == 3)
                {
                    m_IconImg.sprite = Resources.Load<Sprite>("Task/diamond_01");
                }
                else
                {
                    m_IconImg.sprite = Resources.Load<Sprite>("Task/diamond");
                }
                currentCount = GameTaskRecordData.Instance.GameGemCount;
                break;
            case TaskCategoryType.Task_Mix:
                if (status == 3)
                {
                    m_IconImg.sprite = Resources.Load<Sprite>("Task/achievement_01");
                }
                else
                {
                    m_IconImg.sprite = Resources.Load<Sprite>("Task/achievement_001");
                }
                currentCount = GameTaskRecordData.Instance.GameMixCount;
                break;
            case TaskCategoryType.Task_RV:
                if (status == 3)
                {
                    m_IconImg.sprite = Resources.Load<Sprite>("Task/achievement_02");
                }
                else
                {
                    m_IconImg.sprite = Resources.Load<Sprite>("Task/achievement_002");
                }
                currentCount = GameTaskRecordData.Instance.GameRVCount;
                break;
            default:
                break;
        }
        // Resizes the image to the loaded sprite's own pixel size, because the icons differ by
        // type.
        m_IconImg.SetNativeSize();

        // Clamps progress to the goal: with GameBreakCount 12 and Condition 10, the row shows
        // 10/10 and a full bar.
        if (currentCount > m_AchievementData.Condition)
        {
            currentCount = m_AchievementData.Condition;
        }
        //设置已领取或者未开始的条件
        if (status == 3)
        {
            // A not-started achievement shows 0 progress whatever its type's counter holds.
            currentCount = 0;
        }
        else if (status == 2)
        {
            // A received achievement always shows as complete, even after the claim has reset its
            // type's counter.
            currentCount = m_AchievementData.Condition;
        }

        m_ConditionTxt.text = string.Format("{0}/{1}", currentCount, m_AchievementData.Condition);
        // The cast makes this a float ratio, so 3 of 10 gives 0.3 rather than integer 0.
        m_ConditionProgressImg.fillAmount = (float)currentCount / m_AchievementData.Condition;

        m_DescriptionTxt.text = m_AchievementData.Description;

        m_GemTxt.text = m_AchievementData.Gem.ToString();

        // The handlers are assigned rather than added, so this row owns the single click callback
        // of each button.
        m_GoBtn.OnUINormalBtnClick = OnGoBtnClick;
        m_ReceiveBtn.OnUINormalBtnClick = OnReceiveBtnClick;
        UpdateStatus();
    }

    /// <summary>
    /// 成就达成跳转
    /// </summary>
    private void OnGoBtnClick()
    {
        // Only rows with status 0 show this button; it passes the achievement type to the popup's
        // CloseTaskPopup.
        m_TaskPopup.CloseTaskPopup(m_AchievementData.Type);
    }
    /// <summary>
    /// 成就达成领取
    /// </summary>
    private void OnReceiveBtnClick()
    {
        // Only a claimable achievement pays, so a second tap before the row refreshes gives nothing.
        if (GameTaskRecordData.Instance.GetAchievementStatus(m_AchievementData.ID) != 1)
        {
            return;
        }
        // Pays the reward and then marks the achievement as received (2), so the status check
        // above rejects any further tap.
        GameGemRecordData.Instantiate.AddGem(m_AchievementData.Gem);
        GameTaskRecordData.Instance.SetAchievementStatus(m_AchievementData.ID, 2);
        //更新下颗成就为未开始
        GameAchievementData noStartAchievementData = GameGLDData.Instantiate.AchievementDatas.GetNoStartAchievement(m_AchievementData.Type);
        // Null means this type has no further not-started achievement. Otherwise that achievement
        // is set to 0, which makes its go button show.
        if (noStartAchievementData != null)
        {
            GameTaskRecordData.Instance.SetAchievementStatus(noStartAchievementData.ID, 0);
        }
        // Resets this type's counter so the next achievement in the chain counts from zero; for
        // example, claiming a break achievement leaves GameBreakCount at 0.
        switch (m_AchievementData.Type)
        {
            case TaskCategoryType.Task_Level:
                GameTaskRecordData.Instance.GameLevelCount = 0;
                break;
            case TaskCategoryType.Task_Break:
                GameTaskRecordData.Instance.GameBreakCount = 0;
                break;
            case TaskCategoryType.Task_Gem:
                GameTaskRecordData.Instance.GameGemCount = 0;
                break;
            case TaskCategoryType.Task_Mix:
                GameTaskRecordData.Instance.GameMixCount = 0;
                break;
            case TaskCategoryType.Task_RV:
                GameTaskRecordData.Instance.GameRVCount = 0;
                break;
            default:
                break;
        }
        // The gem effect flies from this row's gem image to the gem view icon under the popup
        // parent.
        GameGemMulitEffect.Create(GamePopupParent.Instance.transform, m_GemImg.transform.position, GamePopupParent.Instance.GemView.IconPos, MoneyType.Gem, "").OnMulitEffectFinished = () =>
        {
            // The row refreshes only after the gem animation ends, so the claim button stays
            // visible until then; the status check above keeps it from paying again.
            UpdateStatus();
        };
    }

    /// <summary>
    /// 更新状态
    /// </summary>
    public void UpdateStatus()
    {
        // For statuses 0 to 3, exactly one of the four objects is active; any other value leaves
        // them as they are.
        switch (GameTaskRecordData.Instance.GetAchievementStatus(m_AchievementData.ID))
        {
            case 0:
                m_GoBtn.gameObject.SetActive(true);
                m_ReceiveBtn.gameObject.SetActive(false);
                m_ReceivedObj.SetActive(false);
                m_NoStartObj.SetActive(false);
                break;
            case 1:
                m_GoBtn.gameObject.SetActive(false);
                m_ReceiveBtn.gameObject.SetActive(true);
                m_ReceivedObj.SetActive(false);
                m_NoStartObj.SetActive(false);
                break;
            case 2:
                m_GoBtn.gameObject.SetActive(false);
                m_ReceiveBtn.gameObject.SetActive(false);
                m_ReceivedObj.SetActive(true);
                m_NoStartObj.SetActive(false);
                break;
            case 3:
                m_GoBtn.gameObject.SetActive(false);
                m_ReceiveBtn.gameObject.SetActive(false);
                m_ReceivedObj.SetActive(false);
                m_NoStartObj.SetActive(true);
                break;
            default:
                break;
        }
    }
}
