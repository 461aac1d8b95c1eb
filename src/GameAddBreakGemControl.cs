/*
 * Spawns a floating gem-gain label under a parent. Create loads the prefab and calls Init, which
 * writes the formatted amount and starts a coroutine that raises, enlarges and fades the label
 * before destroying it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameAddBreakGemControl : MonoBehaviour
{
    [SerializeField]
    private Text m_GemTxt;
    private Image m_Icon;

    public static GameAddBreakGemControl Create(Transform parent, int gem)
    {
        GameAddBreakGemControl addGemEffect = GameLoadTool.Instantiate<GameAddBreakGemControl>("AddBreakGemEffect",
            parent, GameLoadTool.TransStayOption.Local);
        addGemEffect.Init(gem);
        return addGemEffect;
    }

    void Init(int gem)
    {
        // Init sets m_Icon before the coroutine starts, so the fade callback has an image to tint.
        m_Icon = GetComponent<Image>();
        m_GemTxt.text = GameData.Instance.GetNumStr((System.Numerics.BigInteger)gem);
        StartCoroutine(ShowEffect());
    }

    private IEnumerator ShowEffect()
    {
        LeanTween.moveLocalY(gameObject, 260, 0.8f);
        LeanTween.scale(gameObject, Vector3.one * 1.5f, 0.8f);
        LeanTween.value(1, 0, 0.8f).setOnUpdate((float value) =>
        {
            m_Icon.color = new Color(1, 1, 1, value);
            m_GemTxt.color = new Color(1, 1, 1, value);
        });
        // The 0.9 s wait outlasts the 0.8 s tweens, so they finish before the object is destroyed.
        yield return new WaitForSeconds(0.9f);
        Destroy(gameObject);
    }
}
