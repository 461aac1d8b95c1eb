/*
 * Shows the gem count from GameGemRecordData as formatted text and refreshes it on enable and on
 * each OnChangeGem event; a rise plays a short scale pulse that swaps the number in at its peak,
 * while a drop updates it at once.
 */
using System.Collections;
using System.Numerics;
using Vector3 = UnityEngine.Vector3;
using UnityEngine;
using UnityEngine.UI;

public class GameGemView : MonoBehaviour
{
    [SerializeField]
    Text m_GemTxt;
    [SerializeField]
    Transform m_IconTrans;
    Coroutine m_GemEffectCoro;
    // Use this for initialization
    void Start()
    {
        UpdateGem();
        // Subscribed in Start and removed in OnDestroy, so a destroyed view is not called.
        GameActionLibrary.OnChangeGem += ChangeGem;
    }
    private void OnDestroy()
    {
        GameActionLibrary.OnChangeGem -= ChangeGem;
    }
    private void OnEnable()
    {
        UpdateGem();
    }
    public Vector3 IconPos
    {
        get
        {
            return m_IconTrans.position;
        }
    }
    private void ChangeGem(bool isUp)
    {
        // Events that arrive while the object is switched off are dropped; OnEnable refreshes the
        // text when it comes back.
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (isUp)
        {
            // A new rise stops the running pulse before starting another.
            if (m_GemEffectCoro != null)
            {
                StopCoroutine(m_GemEffectCoro);
                m_GemEffectCoro = null;
            }
            // activeSelf can be true under an inactive parent, where a coroutine cannot start, so
            // the pulse and its text update are skipped.
            if (gameObject.activeInHierarchy)
            {
                m_GemEffectCoro = StartCoroutine(ShowGemEffect());
            }
        }
        else
        {
            UpdateGem();
        }


    }
    void UpdateGem()
    {
        m_GemTxt.text = GameData.Instance.GetNumStr(GameGemRecordData.Instantiate.Gem);
    }
    public IEnumerator ShowGemEffect()
    {
        LeanTween.scale(m_GemTxt.gameObject, Vector3.one * 1.2f, 0.1f);
        // The text changes 0.15 s in, just after the 0.1 s grow to 1.2x.
        yield return new WaitForSeconds(0.15f);
        UpdateGem();

        LeanTween.scale(m_GemTxt.gameObject, Vector3.one, 0.1f);
        yield return new WaitForSeconds(0.1f);
    }

}
