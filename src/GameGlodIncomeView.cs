/*
 * Shows the gold income percentage from GameRecordData and refreshes the label on Start and each
 * time the object is re-enabled.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameGlodIncomeView : MonoBehaviour
{
    [SerializeField]
    private Text m_Income;
    // Use this for initialization
    void Start()
    {
        UpdateIncome();
    }
    void OnEnable()
    {
        UpdateIncome();
    }
    public void UpdateIncome()
    {
        m_Income.text = string.Format("收益x{0}%", GameRecordData.Instance.GlodIncome);
    }
}
