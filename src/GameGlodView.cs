/*
 * Displays the player's gold from GameGlodRecordData and reacts to GameActionLibrary.OnChangeGlod.
 * An increase plays a short scale pulse that swaps in the new number at its peak, while a decrease
 * redraws the number at once. The Canvas on the same object is cached in Start so that ShowOnPopup
 * can raise the view above popups by overriding sorting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameGlodView : MonoBehaviour {
	[SerializeField]
	private Text m_GlodTxt;
    [SerializeField]
    private Transform m_IconTrans;
    /// <summary>
    /// 金币显示图标位置
    /// </summary>
    public Vector3 IconPos
    {
        get { return m_IconTrans.position; }
    }
    private Coroutine m_GlodEffectCoro;
    // Use this for initialization
    void Start () {
        m_Canvas = this.GetComponent<Canvas>();
        UpdateGlod();
        // Removed again in OnDestroy, so a destroyed view is not called.
        GameActionLibrary.OnChangeGlod += ChangeGlod;
	}
    void OnDestroy()
    {
        GameActionLibrary.OnChangeGlod -= ChangeGlod;
    }
    void OnEnable()
    {
        UpdateGlod();
    }
    private Canvas m_Canvas;
    /// <summary>
    /// 显示在时代面板上
    /// </summary>
    /// <param name="show">If set to <c>true</c> override sorting.</param>
    public void ShowOnPopup(bool show)
    {
        // Relies on m_Canvas, which is cached in Start, so calling this before Start runs
        // dereferences null.
        m_Canvas.overrideSorting = show;
    }
    private void ChangeGlod(bool isUp)
    {
        if(isUp)
        {
            // Stopping the running pulse first keeps overlapping increases from running two scale
            // tweens on the same text.
            if(m_GlodEffectCoro != null)
            {
                StopCoroutine(m_GlodEffectCoro);
                m_GlodEffectCoro = null;
            }
			if (gameObject.activeInHierarchy)
			{
 			     m_GlodEffectCoro = StartCoroutine(ShowGlodEffect());
			}
        }
        else
        {
			UpdateGlod();
        }
    }
	private void UpdateGlod()
	{
		m_GlodTxt.text = GameData.Instance.GetNumStr(GameGlodRecordData.Instantiate.Glod);
	}
	public IEnumerator ShowGlodEffect()
	{
		LeanTween.scale(m_GlodTxt.gameObject, Vector3.one * 1.2f, 0.1f);
		// Waiting 0.15 s lets the 0.1 s scale-up finish before the number changes.
		yield return new WaitForSeconds(0.15f);
		UpdateGlod();
		LeanTween.scale(m_GlodTxt.gameObject, Vector3.one, 0.1f);
		yield return new WaitForSeconds(0.1f);
	}
}
