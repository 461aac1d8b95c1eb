using UnityEngine;
using UnityEngine.UI;
using BigInteger = System.Numerics.BigInteger;

/// <summary>
/// "+amount" label over a hammer slot for each payout; it rises and fades over 0.8 s, then
/// destroys itself.
/// </summary>
public class GameAddGlodControl : MonoBehaviour
{
    [SerializeField]
    private Text m_GlodTxt;

    public static GameAddGlodControl Create(Transform parent, BigInteger glod)
    {
        GameAddGlodControl addGlodEffect = GameLoadTool.Instantiate<GameAddGlodControl>("AddGlodEffect", parent, GameLoadTool.TransStayOption.Local);
        addGlodEffect.Init(glod);
        return addGlodEffect;
    }

    private void Init(BigInteger glod)
    {
        m_GlodTxt.text = "+" + GameData.Instance.GetNumStr(glod);
        Color tColor = m_GlodTxt.color;
        LeanTween.value(gameObject, 1, 0, 0.8f).setOnUpdate((float value) =>
        {
            m_GlodTxt.color = new Color(tColor.r, tColor.g, tColor.b, value);
        });
        // Ends on a tween rather than a coroutine, so a slot hidden mid-effect still clears it.
        LeanTween.moveLocalY(gameObject, transform.localPosition.y + 150, 0.8f).setOnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}
