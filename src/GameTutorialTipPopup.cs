using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Merge-board tutorial overlay for one step: the step's tip text beside the target and a hand
/// that taps the target or drags from a slot to where the hammer must go.
/// </summary>
public class GameTutorialTipPopup : MonoBehaviour
{
    [SerializeField]
    private Transform m_TipTrans;
    [SerializeField]
    private Text m_TipTxt;
    [SerializeField]
    private Transform m_HandTrans;

    /// <summary>
    /// Tip texts indexed by TutorialTipType, which follows the tutorial steps 0..4: buy, merge,
    /// recycle, equip, play.
    /// </summary>
    private static readonly string[] m_TipContents =
    {
        "点击购买一把锤子",
        "拖动锤子到相同等级的锤子上合成",
        "拖动锤子到这里回收换金币",
        "拖动锤子到这里装备",
        "点击开始砸东西吧",
    };

    /// <summary>
    /// The tip sits this far above its target, in the tip's local space.
    /// </summary>
    private readonly Vector3 m_TipOffset = new Vector3(0, 220, 0);

    public static GameTutorialTipPopup Create(TutorialTipType type, Transform parent)
    {
        GameTutorialTipPopup popup = GameLoadTool.Instantiate<GameTutorialTipPopup>("Tutorial/GameTutorialTipPopup", parent, GameLoadTool.TransStayOption.Non);
        popup.Init(type);
        return popup;
    }

    private void Init(TutorialTipType type)
    {
        m_TipTxt.text = m_TipContents[Mathf.Clamp((int)type, 0, m_TipContents.Length - 1)];
        m_TipTrans.gameObject.SetActive(false);
        m_HandTrans.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the tip above pos; with pShowHand a hand taps on pos as well.
    /// </summary>
    public void ShowTip(Vector3 pos, bool pShowHand = false)
    {
        SetTipPos(pos);
        if (pShowHand)
        {
            m_HandTrans.gameObject.SetActive(true);
            m_HandTrans.position = pos;
            LeanTween.scale(m_HandTrans.gameObject, Vector3.one * 1.2f, 0.5f).setLoopPingPong();
        }
    }

    /// <summary>
    /// Shows the tip above from and a hand that drags from from to to, again every 1.5 s.
    /// </summary>
    public void ShowHand(Vector3 from, Vector3 to)
    {
        SetTipPos(from);
        m_HandTrans.gameObject.SetActive(true);
        StartCoroutine(MoveHand(from, to));
    }

    public void CloseTutorialTipPopup()
    {
        LeanTween.cancel(m_HandTrans.gameObject);
        Destroy(gameObject);
    }

    private void SetTipPos(Vector3 pos)
    {
        m_TipTrans.gameObject.SetActive(true);
        m_TipTrans.position = pos;
        m_TipTrans.localPosition += m_TipOffset;
    }

    private IEnumerator MoveHand(Vector3 from, Vector3 to)
    {
        while (true)
        {
            m_HandTrans.position = from;
            LeanTween.move(m_HandTrans.gameObject, to, 1f).setEase(LeanTweenType.easeInQuad);
            yield return new WaitForSeconds(1.5f);
        }
    }
}
