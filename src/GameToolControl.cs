/*
 * Holds the current tool object and moves it through the None, Breaking and Shakeing states. Init
 * restores the saved pose and loads the tool for a level. Callers then start and stop breaking,
 * and StartShake blocks breaking until the tool reports through OnEndShake that its shake has
 * ended. This class sets SpeedUp to true only when it enters Breaking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
// 游戏道具管理
public class GameToolControl : MonoBehaviour
{
    /// <summary>
    /// Start replaces these defaults with the pose set in the scene, and Init later restores that
    /// pose.
    /// </summary>
    private Vector3 m_NormalPos = new Vector3(0.56f, -2.24f, 0.72f);
    private Vector3 m_NormalRotation = new Vector3(0, 20, 0);
    private bool m_IsPlaying = true;
    private GameToolItemBase m_CurToolItem;
    private ToolStatus m_CurToolStatus;

    [SerializeField]
    private GameSpeedView m_SpeedView;

    public bool IsPlaying
    {
        get { return m_IsPlaying; }
        // Setting this to false also ends any break in progress, with finished passed as true.
        set
        {
            m_IsPlaying = value;
            if (!m_IsPlaying)
            {
                TryToStopBreak(true);
            }
        }
    }

    // 解锁新道具
    public void ChangeTool(string toolPath)
    {
        // 先把当前道具移除
        if (m_CurToolItem != null)
        {
            // Destroy takes effect at the end of the frame, but the field is cleared now so the
            // new tool takes its place at once.
            Destroy(m_CurToolItem.gameObject);
            m_CurToolItem = null;
        }

        m_CurToolItem = GameLoadTool.Instantiate<GameToolItemBase>(toolPath, transform, GameLoadTool.TransStayOption.Non);
        m_CurToolItem.transform.localPosition = Vector3.zero;
        m_CurToolItem.transform.localEulerAngles = new Vector3(0, 0, 45);
        // 抖动结束事件
        m_CurToolItem.OnEndShakeEvent = OnEndShake;
    }
    public Transform CurToolExplosionPoint()
    {
        // ChangeTool or Init must have run first, because this reads the current tool.
        return m_CurToolItem.ExplosionPoint;
    }

    // 成功动画
    public void ShowWinEffect()
    {
        Animator animator = GetComponent<Animator>();
        animator.enabled = true;
        m_CurToolItem.transform.localEulerAngles = new Vector3(0, 0, 30);
        animator.Play("success", 0, 0);
    }
    // 失败动画
    public IEnumerator ShowFailueEffect()
    {
        Animator animator = GetComponent<Animator>();
        animator.enabled = true;
        // The collider is turned off for the 1.5 second death animation and turned back on
        // afterwards.
        var toolCollider = m_CurToolItem.GetComponent<BoxCollider>();
        toolCollider.enabled = false;

        m_CurToolItem.transform.localEulerAngles = new Vector3(0, 0, 0);
        animator.Play("death", 0, 0);
        yield return new WaitForSeconds(1.5f);
        animator.enabled = false;
        toolCollider.enabled = true;
    }

    private void Start()
    {
        // Capturing the scene pose here lets Init reset the transform after the success or death
        // animation has moved it.
        m_NormalPos = transform.localPosition;
        m_NormalRotation = transform.localEulerAngles;
    }
    public void Init(int selectToolLevel)
    {
        IsPlaying = true;
        // The Animator stays off during play; only the win and failure effects turn it on.
        GetComponent<Animator>().enabled = false;
        transform.localPosition = m_NormalPos;
        transform.localEulerAngles = m_NormalRotation;

        var itemData = GameGLDData.Instantiate.ToolItemDatas.GetToolBaseData(selectToolLevel);
        ChangeTool(itemData.ItemPath);
    }
    // 尝试开始拆迁
    public void TryToStartBreak()
    {
        // Breaking starts only from None, so a tap during a shake or an active break is ignored.
        if (m_CurToolStatus == ToolStatus.None)
        {
            m_CurToolStatus = ToolStatus.Breaking;
            m_SpeedView.SpeedUp = true;
            m_CurToolItem.StartBreak();
        }
    }
    // 停止拆迁
    public void TryToStopBreak(bool finished = false)
    {
        // SpeedUp is cleared even when the tool is not breaking, so this can be called in any
        // state.
        m_SpeedView.SpeedUp = false;
        if (m_CurToolStatus == ToolStatus.Breaking)
        {
            m_CurToolStatus = ToolStatus.None;
            m_CurToolItem.StopBreak(finished);
        }
    }

    public void StartShake()
    {
        // A break in progress is overridden without calling StopBreak, and the state stays
        // Shakeing until OnEndShake runs.
        m_CurToolStatus = ToolStatus.Shakeing;
        m_SpeedView.SpeedUp = false;
        m_CurToolItem.StartShake();
    }
    private void OnEndShake()
    {
        m_CurToolStatus = ToolStatus.None;
        // 处于点击状态
        if (GameTouchEventControl.m_IsTouching && IsPlaying)
        {
            TryToStartBreak();
        }
    }
}
