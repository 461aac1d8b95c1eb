using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Speed gauge of the mini-game. While the hammer breaks (SpeedUp) it raises GameData.IntervalSpeed
/// toward the next gear and then GameData.Speed, up to the top gear; otherwise it lowers them the
/// same way back to gear 1.
/// </summary>
public class GameSpeedView : MonoBehaviour
{
    [SerializeField]
    private Image m_SpeedFillImg;

    /// <summary>
    /// Seconds to climb one gear while breaking, and to drop one gear after the hammer stops.
    /// </summary>
    [SerializeField]
    private float m_SpeedUpTime = 1f;
    [SerializeField]
    private float m_SpeedDownTime = 0.5f;

    public bool SpeedUp { get; set; }

    void Update()
    {
        GameData tData = GameData.Instance;
        int tMaxSpeed = GameConfigData.ItemGlobalGearsSpeed.Length;
        if (SpeedUp)
        {
            tData.IntervalSpeed += Time.deltaTime / m_SpeedUpTime;
            if (tData.IntervalSpeed >= 1f)
            {
                // The top gear has no next gear to blend toward, so the blend stays at 0 there.
                if (tData.Speed < tMaxSpeed)
                {
                    tData.Speed++;
                }
                tData.IntervalSpeed = 0f;
            }
        }
        else
        {
            tData.IntervalSpeed -= Time.deltaTime / m_SpeedDownTime;
            if (tData.IntervalSpeed < 0f)
            {
                // Dropping a gear starts fully blended toward the gear just left, so the speed does
                // not jump.
                if (tData.Speed > 1)
                {
                    tData.Speed--;
                    tData.IntervalSpeed = 1f;
                }
                else
                {
                    tData.IntervalSpeed = 0f;
                }
            }
        }
        m_SpeedFillImg.fillAmount = (tData.Speed - 1 + tData.IntervalSpeed) / (tMaxSpeed - 1);
    }
}
