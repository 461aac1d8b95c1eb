using UnityEngine;

/// <summary>
/// Base of the game's popups, which their Create methods instantiate under
/// GamePopupParent.Instance. Each live popup is counted in GamePopupParent.PopCount, which pauses
/// the airplane gift. Init pops the panel in; OnCloseButtonClick destroys the popup.
/// </summary>
public abstract class GamePopupBase : MonoBehaviour
{
    /// <summary>
    /// Dimmed background; subclasses clear its alpha when their close animation starts.
    /// </summary>
    [SerializeField]
    protected CanvasGroup GrayBgCanvas;

    /// <summary>
    /// Panel that pops in on Init and that subclasses shrink on close.
    /// </summary>
    [SerializeField]
    protected Transform ScaleTrans;

    /// <summary>
    /// Where a closing panel flies to, e.g. the button that opened it.
    /// </summary>
    [SerializeField]
    protected Transform MoveToTrans;

    protected virtual void Awake()
    {
        GamePopupParent.PopCount++;
    }

    protected virtual void OnDestroy()
    {
        GamePopupParent.PopCount = Mathf.Clamp(GamePopupParent.PopCount - 1, 0, int.MaxValue);
    }

    protected virtual void Init()
    {
        if (ScaleTrans != null)
        {
            // Ignores time scale so a popup opened while the game is paused still opens.
            Vector3 tScale = ScaleTrans.localScale;
            ScaleTrans.localScale = Vector3.zero;
            LeanTween.scale(ScaleTrans.gameObject, tScale, 0.3f).setEase(LeanTweenType.easeOutBack).setIgnoreTimeScale(true);
        }
    }

    public virtual void OnCloseButtonClick()
    {
        Destroy(gameObject);
    }
}
