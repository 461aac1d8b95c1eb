// 游戏道具基类
using System.Collections;
using UnityEngine;

public class GameToolItemBase : MonoBehaviour
{
    protected bool m_ItemShakeing = false;
    // 抖动结束事件
    public System.Action OnEndShakeEvent;
    [SerializeField]
    private Transform m_ExplosionPoint;

    /// <summary>
    /// Start calls the virtual Init, so a subclass can set itself up without overriding Start.
    /// </summary>
    private void Start()
    {
        Init();
    }
    protected virtual void Init()
    {
    }
    // 开始拆迁
    public virtual void StartBreak()
    {
    }
    // 停止拆迁
    public virtual void StopBreak(bool finished)
    {

    }
    // 开始抖动
    public virtual void StartShake()
    {

    }
    // 停止抖动回调
    protected void StopShake()
    {
        // Subclasses call this when their shake finishes; it forwards to OnEndShakeEvent, which
        // GameToolControl assigns in ChangeTool.
        if (OnEndShakeEvent != null)
        {
            OnEndShakeEvent();
        }
    }

    // 完成关卡
    public IEnumerator FinishedLevel()
    {
        // Rotates the tool back to zero on Z over 0.3 seconds and waits the same time, so the
        // caller resumes once the tween is done.
        LeanTween.rotateZ(gameObject, 0, 0.3f).setEase(LeanTweenType.easeInQuad);
        yield return new WaitForSeconds(0.3f);
    }

    public Transform ExplosionPoint
    { get { return m_ExplosionPoint; } }
}
