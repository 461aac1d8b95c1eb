using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the gold speed boost on the merge board while GameRecordData.GlodSpeedTime counts down,
/// one second at a time. The saved time survives a restart; at 0 the boost ends and GlodSpeed
/// goes back to 100.
/// </summary>
public class GameMixtureSpeedButton : MonoBehaviour
{
    private static GameMixtureSpeedButton _Instance;

    /// <summary>
    /// The boost mark and the time left are shown only while the boost runs.
    /// </summary>
    [SerializeField]
    private GameObject m_SpeedObj;

    [SerializeField]
    private Text m_TimeTxt;

    private bool m_IsSpeed;
    private float m_TimeCount;

    public static GameMixtureSpeedButton Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<GameMixtureSpeedButton>();
            }
            return _Instance;
        }
    }

    private void Awake()
    {
        _Instance = this;
    }

    private void Start()
    {
        ChangeStatus(GameRecordData.Instance.GlodSpeedTime > 0);
    }

    public void ChangeStatus(bool status)
    {
        m_IsSpeed = status;
        m_TimeCount = 0;
        // Writing 0 to GlodSpeedTime also resets GlodSpeed to 100.
        if (!status && GameRecordData.Instance.GlodSpeedTime != 0)
        {
            GameRecordData.Instance.GlodSpeedTime = 0;
        }
        m_SpeedObj.SetActive(status);
        m_TimeTxt.gameObject.SetActive(status);
        UpdateTime();
        if (GameActionLibrary.OnChangeMinSpeedGlod != null)
        {
            GameActionLibrary.OnChangeMinSpeedGlod();
        }
    }

    private void Update()
    {
        if (!m_IsSpeed)
        {
            return;
        }
        m_TimeCount += Time.deltaTime;
        if (m_TimeCount < 1f)
        {
            return;
        }
        m_TimeCount -= 1f;
        float tTime = GameRecordData.Instance.GlodSpeedTime - 1f;
        if (tTime <= 0)
        {
            ChangeStatus(false);
            return;
        }
        GameRecordData.Instance.GlodSpeedTime = tTime;
        UpdateTime();
    }

    private void UpdateTime()
    {
        int tSeconds = (int)System.Math.Ceiling(GameRecordData.Instance.GlodSpeedTime);
        m_TimeTxt.text = string.Format("{0:D2}:{1:D2}", tSeconds / 60, tSeconds % 60);
    }
}
