/*
 * Shows the minimum gold per second, scaled by the GlodSpeed percentage and formatted through
 * GameData.GetNumStr.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameGlodMinSpeedView : MonoBehaviour
{
    [SerializeField]
    private Text m_MinSpeedTxt;
    // Use this for initialization
    void Start()
    {
        // Plain assignment replaces any handler that OnChangeMinSpeedGlod already held.
        GameActionLibrary.OnChangeMinSpeedGlod = UpdateUI;
        UpdateUI();
    }
    void OnEnable()
    {
        UpdateUI();
    }
    private void UpdateUI()
    {
        m_MinSpeedTxt.text = string.Format("{0}/秒",GameData.Instance.GetNumStr(GameGlodRecordData.Instantiate.MinSpeedGlod * (GameRecordData.Instance.GlodSpeed / 100)));
    }
}
