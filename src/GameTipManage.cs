using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short tip messages: a text that rises over the popups and goes away, also written to the log.
/// </summary>
public class GameTipManage
{
    private static GameTipManage _GameTipManage;
    private const float TipShowTime = 1.5f;
    private Text m_CurTip;

    public static GameTipManage Instance
    {
        get
        {
            if (_GameTipManage == null)
            {
                _GameTipManage = new GameTipManage();
            }
            return _GameTipManage;
        }
    }

    /// <summary>
    /// Shows content under the popup parent, replacing a tip still on screen.
    /// </summary>
    public void CreateTipPopup(string content)
    {
        Debug.Log("Tip: " + content);
        if (GameObject.FindWithTag("PopupParent") == null)
        {
            return;
        }
        if (m_CurTip != null)
        {
            Object.Destroy(m_CurTip.gameObject);
        }
        Text tTip = GameLoadTool.Instantiate<Text>("Tip/GameTipPopup", GamePopupParent.Instance.transform, GameLoadTool.TransStayOption.Local);
        tTip.text = content;
        m_CurTip = tTip;
        LeanTween.moveLocalY(tTip.gameObject, 200f, TipShowTime);
        LeanTween.delayedCall(tTip.gameObject, TipShowTime, () =>
        {
            Object.Destroy(tTip.gameObject);
        });
    }
}
