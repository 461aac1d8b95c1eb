using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the mini-game level that the board's play button starts.
/// </summary>
public class GameStartButton : MonoBehaviour
{
    [SerializeField]
    private Text m_LevelTxt;

    private void OnEnable()
    {
        UpdateUI();
    }

    public void UpdateUI()
    {
        m_LevelTxt.text = string.Format("第 {0} 关", GameRecordData.Instance.CurLevel);
    }
}
