using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Revive button of the failed popup: pays with a heart while any are left, otherwise with a
/// rewarded video; the popup handles the click.
/// </summary>
public class GameRevivalButton : GameUINormalButton
{
    [SerializeField]
    private GameObject m_HeartObj;
    [SerializeField]
    private Text m_HeartTxt;
    [SerializeField]
    private GameObject m_RVObj;

    /// <summary>
    /// Shows the heart and the hearts left, or the video mark.
    /// </summary>
    public void SetStatus(bool isHeart)
    {
        m_HeartObj.SetActive(isHeart);
        m_RVObj.SetActive(!isHeart);
        m_HeartTxt.text = GameHeartRecordData.Instantiate.Heart.ToString();
    }
}
