using UnityEngine;

/// <summary>
/// Icon that flies from StartPos (local to its parent) to EndPos (world) and then removes itself.
/// The flight takes as long as GamePlayView waits before it shows the new gem total.
/// </summary>
public class ComFlyIconTool : MonoBehaviour
{
    public Vector3 StartPos;
    public Vector3 EndPos;

    private const float FlyTime = 0.5f;

    public static ComFlyIconTool Create(Transform parent)
    {
        return GameLoadTool.Instantiate<ComFlyIconTool>("Effect/ComFlyIconTool", parent, GameLoadTool.TransStayOption.Local);
    }

    public void StartFly()
    {
        transform.localPosition = StartPos;
        LeanTween.move(gameObject, EndPos, FlyTime).setEase(LeanTweenType.easeInQuad).setOnComplete(() => Destroy(gameObject));
    }
}
