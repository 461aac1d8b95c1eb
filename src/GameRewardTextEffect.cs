using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Praise text for a run of breaks without hitting an obstacle: every ComboStep-th break in a row
/// pops a word over the broken item. An obstacle hit or a new level starts the run again.
/// </summary>
public class GameRewardTextEffect : MonoBehaviour
{
    [SerializeField]
    private Text m_RewardTxt;

    private const int ComboStep = 10;
    private readonly string[] m_RewardWords = { "Good!", "Great!", "Excellent!", "Perfect!" };
    private int m_ComboCount;
    private Camera m_UiCam;

    private void Awake()
    {
        m_UiCam = GetComponentInParent<Camera>();
        m_RewardTxt.gameObject.SetActive(false);
    }

    /// <summary>
    /// Counts a break; the 10th, 20th, ... break in a row shows the next word, e.g. "Great!" on the
    /// 20th. The last word repeats after that.
    /// </summary>
    public void TryShowEffect(GameObject go)
    {
        m_ComboCount++;
        if (m_ComboCount % ComboStep != 0)
        {
            return;
        }
        int tIndex = m_ComboCount / ComboStep - 1;
        m_RewardTxt.text = m_RewardWords[tIndex < m_RewardWords.Length ? tIndex : m_RewardWords.Length - 1];

        // Places the word over the item on screen, as GameItemsControl does for the flying gems.
        Camera tMainCam = Camera.main;
        if (tMainCam != null && m_UiCam != null)
        {
            Vector3 tPos = tMainCam.WorldToScreenPoint(go.transform.position);
            tPos.z = 0;
            m_RewardTxt.transform.position = m_UiCam.ScreenToWorldPoint(tPos);
        }

        GameObject tTxtObj = m_RewardTxt.gameObject;
        LeanTween.cancel(tTxtObj);
        tTxtObj.SetActive(true);
        tTxtObj.transform.localScale = Vector3.one * 0.5f;
        LeanTween.scale(tTxtObj, Vector3.one, 0.2f).setEaseOutBack();
        LeanTween.delayedCall(tTxtObj, 0.8f, () => tTxtObj.SetActive(false));
    }

    /// <summary>
    /// Ends the run of breaks and hides the word.
    /// </summary>
    public void ShowFailed(GameObject go)
    {
        m_ComboCount = 0;
        LeanTween.cancel(m_RewardTxt.gameObject);
        m_RewardTxt.gameObject.SetActive(false);
    }
}
