/*
 * Shows one day of the check-in reward. Init fills the day and gem labels once from its data.
 * UpdateStatus, which the owning check-in view calls again after each claim, picks the current-day
 * or claimed marker from the shared task record.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每日任务item
/// </summary>
public class GameDialyView : MonoBehaviour
{
    /// <summary>
    /// 每日任务数据
    /// </summary>
    GameDialyData m_DialyData;

    /// <summary>
    /// 日期文本
    /// </summary>
    [SerializeField] Text m_DayTxt;

    /// <summary>
    /// 红宝石文本
    /// </summary>
    [SerializeField] Text m_GemTxt;

    /// <summary>
    /// 当前显示对象
    /// </summary>
    [SerializeField] GameObject m_CurDayObj;

    /// <summary>
    /// 领取显示对象
    /// </summary>
    [SerializeField] GameObject m_ReceivedObj;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="data"></param>
    public void Init(GameDialyData data)
    {
        m_DialyData = data;
        m_DayTxt.text = string.Format("第 {0} 天", m_DialyData.Day);

        m_GemTxt.text = string.Format("x {0}", m_DialyData.Gem);
        UpdateStatus();
    }

    /// <summary>
    /// 更新状态
    /// </summary>
    public void UpdateStatus()
    {
        // Days before the current count read as claimed; e.g. with count 3 and today unclaimed,
        // day 3 shows current, days 1 and 2 show claimed, and day 4 shows neither.
        if (GameTaskRecordData.Instance.CurDialyCount == m_DialyData.Day && GameTaskRecordData.Instance.CurDialyGot == 0)
        {
            m_CurDayObj.SetActive(true);
            m_ReceivedObj.SetActive(false);
        }
        else if (GameTaskRecordData.Instance.CurDialyCount >= m_DialyData.Day)
        {
            m_CurDayObj.SetActive(false);
            m_ReceivedObj.SetActive(true);
        }
        else
        {
            m_CurDayObj.SetActive(false);
            m_ReceivedObj.SetActive(false);
        }
    }
}
