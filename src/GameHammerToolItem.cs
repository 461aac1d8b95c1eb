/*
 * Swings a hammer between 45 and -5 degrees while breaking is on, timing each swing from a
 * per-speed config table and setting the shared CanBreakObstacle flag around it. StartBreak
 * restarts the Breaking coroutine. StopBreak without finished lets the loop end after its current
 * pass; with finished it stops at once and resets the angle. StartShake replaces breaking with a
 * short bounce and an animator clip.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 锤子
/// </summary>
public class GameHammerToolItem : GameToolItemBase
{
    /// <summary>
    /// 击碎协程容器
    /// </summary>
    private Coroutine m_BreakingCoro;

    /// <summary>
    /// 经过了首次击碎,为了让最后一次停顿
    /// </summary>
    private bool m_FirstBreak;

    /// <summary>
    /// 运行状态
    /// </summary>
    private bool m_IsBreaking;

    /// <summary>
    /// 是否挖完了
    /// </summary>
    private bool isFinished;

    protected override void Init()
    {
        base.Init();
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = new Vector3(0, 0, 45f);
    }

    /// <summary>
    /// 执行开始击碎
    /// </summary>
    public override void StartBreak()
    {
        base.StartBreak();

        // Cancelling the old coroutine and its tweens first keeps two loops from driving the same
        // rotation.
        if (m_BreakingCoro != null)
        {
            StopCoroutine(m_BreakingCoro);
            m_BreakingCoro = null;
            LeanTween.cancel(gameObject);
        }
        m_FirstBreak = false;
        GameData.Instance.CanBreakObstacle = true;
        m_BreakingCoro = StartCoroutine(Breaking());
    }

    /// <summary>
    /// 击碎执行方法
    /// </summary>
    private IEnumerator Breaking()
    {
        m_IsBreaking = true;

        isFinished = false;

        while (m_IsBreaking)
        {
            // Speed counts from 1, so speed 1 reads entry 0; each pass takes aniSpeed seconds down
            // and the same time back up.
            float aniSpeed = GameConfigData.ToolBreakGearsTime[GameData.Instance.Speed - 1];
            LeanTween.rotateZ(gameObject, -5, aniSpeed).setEase(LeanTweenType.easeInQuad);
            yield return new WaitForSeconds(aniSpeed);
            if (!isFinished)
            {
                //如果挖完了，停一下
                LeanTween.rotateZ(gameObject, 45f, aniSpeed).setEase(LeanTweenType.easeOutQuad);
                yield return new WaitForSeconds(aniSpeed);
            }
            // Runs only when StopBreak arrived during the first pass: two extra half-length swings
            // play with CanBreakObstacle off, then the flag is set back on; e.g. a 0.4 s step
            // becomes four 0.2 s moves.
            if (!m_FirstBreak && !m_IsBreaking)
            {
                GameData.Instance.CanBreakObstacle = false;
                aniSpeed /= 2;
                LeanTween.rotateZ(gameObject, -5, aniSpeed).setEase(LeanTweenType.easeInQuad);
                yield return new WaitForSeconds(aniSpeed);
                LeanTween.rotateZ(gameObject, 45f, aniSpeed).setEase(LeanTweenType.easeOutQuad);
                yield return new WaitForSeconds(aniSpeed);
                LeanTween.rotateZ(gameObject, -5, aniSpeed).setEase(LeanTweenType.easeInQuad);
                yield return new WaitForSeconds(aniSpeed);
                LeanTween.rotateZ(gameObject, 45f, aniSpeed).setEase(LeanTweenType.easeOutQuad);
                yield return new WaitForSeconds(aniSpeed);
                GameData.Instance.CanBreakObstacle = true;
            }
            m_FirstBreak = true;
        }
    }

    /// <summary>
    /// 执行停止击碎
    /// </summary>
    /// <param name="finished">是否击碎完成,完成的话需要停在当前,不用回到0度,不完成要回到1的角度</param>
    public override void StopBreak(bool finished)
    {
        base.StopBreak(finished);
        // With finished false the coroutine keeps running so its current swing completes, and the
        // while test then ends it.
        isFinished = finished;
        m_IsBreaking = false;
        if (isFinished)
        {
            if (m_BreakingCoro != null)
            {
                StopCoroutine(m_BreakingCoro);
                m_BreakingCoro = null;
                LeanTween.cancel(gameObject);
            }
            transform.localEulerAngles = new Vector3(0, 0, 45f);
        }
    }
    /// <summary>
    /// Bounces back to 45 degrees while the parent animator plays its block clip for half the wait,
    /// then disables the animator and waits the other half before StopShake.
    /// </summary>
    IEnumerator shake()
    {
        LeanTween.rotateZ(gameObject, 45f, GameConfigData.ToolShakeBaseTime).setEase(LeanTweenType.easeOutBounce);
        var animator = GetComponentInParent<Animator>();
        animator.enabled = true;
        animator.Play("block");
        yield return new WaitForSeconds(GameConfigData.ToolShakeWaitTime / 2f);
        animator.enabled = false;
        yield return new WaitForSeconds(GameConfigData.ToolShakeWaitTime / 2f);
        StopShake();
    }

    public override void StartShake()
    {
        base.StartShake();
        if (m_BreakingCoro != null)
        {
            StopCoroutine(m_BreakingCoro);
            m_BreakingCoro = null;
            LeanTween.cancel(gameObject);
        }
        StartCoroutine(shake());
    }
}
