/*
 * Shows the gold speed percentage from GameRecordData and redraws it on Start and whenever the
 * object becomes enabled.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameGlodSpeedView : MonoBehaviour
{
    [SerializeField]
    private Text m_Speed;
    // Use this for initialization
    void Start()
    {
        UpdateSpeed();
    }
    void OnEnable()
    {
        UpdateSpeed();
    }
    public void UpdateSpeed()
    {
        m_Speed.text = string.Format("速度x{0}%",GameRecordData.Instance.GlodSpeed);
    }
}
