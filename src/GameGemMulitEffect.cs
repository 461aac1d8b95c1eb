/*
 * Shows a reward burst of icons that spread out from a point and then fly to a target, with an
 * optional count label. Create instantiates the prefab and calls Init, which sets the sprites and
 * text and starts ShowEffect. That coroutine blocks touches, runs the tweens, invokes
 * OnMulitEffectFinished and destroys the object.
 */
using Zalvivia;
using UnityEngine;
using UnityEngine.UI;

public class GameGemMulitEffect : MonoBehaviour
{
    /// <summary>
    /// Spread offsets for the icons, indexed in step with m_Icons, so this array needs at least as
    /// many entries as there are icons.
    /// </summary>
    private Vector3[] m_IconsPos = {
        new Vector3(0,64,0),
        new Vector3(0,-64,0),
        new Vector3(64,0,0),
        new Vector3(-64,0,0),
        new Vector3(-42,42,0),
        new Vector3(-42,-42,0),
        new Vector3(42,-42,0),
        new Vector3(42,42,0),
    };

    public System.Action OnMulitEffectFinished;

    [SerializeField]
    private Image[] m_Icons;

    [SerializeField]
    private ParticleSystem[] m_Particle;

    [SerializeField]
    private Text m_CountTxt;

    public static GameGemMulitEffect Create(Transform parent, Vector3 start, Vector3 end, MoneyType type, string count = "")
    {
        GameGemMulitEffect effect = GameLoadTool.Instantiate<GameGemMulitEffect>("Effect/GameMulitEffect", parent, GameLoadTool.TransStayOption.Non);
        // A zero start leaves the effect where the prefab was instantiated.
        if(start != Vector3.zero)
        {
            effect.transform.position = start;
        }
        effect.Init(end, type, count);
        return effect;
    }

    private void Init(Vector3 end, MoneyType type, string count)
    {
        for (int i = 0; i < m_Icons.Length; i++)
        {
            // Only gold swaps the sprite; other types keep the prefab's icon.
            if (type == MoneyType.Glod)
            {
                m_Icons[i].sprite = Resources.Load<Sprite>("Task/gold");
                m_Icons[i].SetNativeSize();
            }
        }

        if (count != "")
        {
            m_CountTxt.text = count;
            // Starts at zero scale so the tween in ShowEffect grows it to full size.
            m_CountTxt.transform.localScale = Vector3.zero;
            m_CountTxt.gameObject.SetActive(true);
        }

        StartCoroutine(ShowEffect(end));
    }

    private System.Collections.IEnumerator ShowEffect(Vector3 end)
    {
        GamePopupParent.Instance.OnTouchEnable = false;
        GameAudioManager.Instantiate.PlaySfx(GameSoundData.Instantiate.Common_Reward, false, true);

        for (int i = 0; i < m_Icons.Length; i++)
        {
            LeanTween.moveLocal(m_Icons[i].gameObject, m_IconsPos[i], 0.15f);
        }

        LeanTween.scale(m_CountTxt.gameObject, Vector3.one, 0.15f);

        yield return new WaitForSeconds(0.3f);
        float time = 0;
        for (int i = 0; i < m_Icons.Length; i++)
        {
            // m_Particle is indexed with the icon index, so it needs at least as many entries as
            // m_Icons.
            m_Particle[i].Play();
            float delayTime = Random.Range(0.01f, 0.3f);
            // time keeps the largest delay so the wait below covers the last icon to land; with
            // delays of 0.05, 0.22 and 0.14 it waits 0.5 + 0.22 = 0.72 s.
            if (time < delayTime)
            {
                time = delayTime;
            }
            LeanTween.move(m_Icons[i].gameObject, end, 0.5f).setDelay(delayTime).setEase(LeanTweenType.easeInQuad);
        }

        LeanTween.move(m_CountTxt.gameObject, end, 0.5f).setEase(LeanTweenType.easeInQuad);

        yield return new WaitForSeconds(0.5f + time);

        if (OnMulitEffectFinished != null)
        {
            OnMulitEffectFinished();
        }

        GamePopupParent.Instance.OnTouchEnable = true;

        Destroy(gameObject);
    }
}
