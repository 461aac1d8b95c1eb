/*
 * Displays the heart count from GameHeartRecordData as text such as X3 and listens to
 * GameActionLibrary.OnChangeHeart between Start and OnDestroy. An increase plays a scale pulse
 * that writes the new count at its peak, while a decrease rewrites the text immediately.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class GameHeartView : MonoBehaviour {
    [SerializeField]
    private Text m_HeartTxt;
    private Coroutine m_HeartEffectCoro;
    // Use this for initialization
    void Start () {
        UpdateHeart();
        GameActionLibrary.OnChangeHeart += ChangeHeart;
    }
    private void OnDestroy()
    {
        GameActionLibrary.OnChangeHeart -= ChangeHeart;
    }
    void OnEnable()
    {
        UpdateHeart();
    }

    private void ChangeHeart(bool isUp)
    {
        if (isUp)
        {
            // Cancels a pulse that is still running, so a quick second increase restarts the
            // animation instead of overlapping it.
            if (m_HeartEffectCoro != null)
            {
                StopCoroutine(m_HeartEffectCoro);
                m_HeartEffectCoro = null;
            }
            // As in the gold view, StartCoroutine fails on an inactive object; OnEnable redraws
            // the count instead.
            if (gameObject.activeInHierarchy)
            {
                m_HeartEffectCoro = StartCoroutine(ShowHeartEffect());
            }

        }
        else
        {
			UpdateHeart();
        }
    }
	private void UpdateHeart()
	{
		m_HeartTxt.text = "X" + GameHeartRecordData.Instantiate.Heart.ToString();
	}
	public IEnumerator ShowHeartEffect()
	{
		LeanTween.scale(m_HeartTxt.gameObject, Vector3.one * 1.2f, 0.1f);
		// The text updates only after the 0.1 s grow tween has finished.
		yield return new WaitForSeconds(0.15f);
		UpdateHeart();
		LeanTween.scale(m_HeartTxt.gameObject, Vector3.one, 0.1f);
		yield return new WaitForSeconds(0.1f);
	}
}
