/*
 * While enabled, the object pulses endlessly between scale 1 and 1.2 with a bounce ease.
 */
using UnityEngine;

/// <summary>
/// 摆放改变速度特效
/// </summary>
public class GameTrayEffect : MonoBehaviour
{

    private void OnEnable()
    {
        ShowEffect();
    }
    private void ShowEffect()
    {
        // Scale is reset first, and OnDisable cancels the tween, so a re-enable starts one fresh
        // pulse from 1.
        transform.localScale = Vector3.one;  
        LeanTween.scale(gameObject, Vector3.one*1.2f, 1.0f).setEase(LeanTweenType.easeInBounce).setLoopPingPong();

    }
    private void OnDisable()
    {
        LeanTween.cancel(gameObject);
    }
}
