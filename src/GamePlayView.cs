/*
 * Drives the in-level HUD: level label, completion bar, and running gold and gem totals from
 * breaking objects. Init resets the break totals and parks the side panels off-screen.
 * ShowPlayView and HidePlayView slide those panels in and out. AddGlod and AddGem are the
 * per-break entry points.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Numerics;
using Vector3 = UnityEngine.Vector3;
using Zalvivia;
using UnityEngine;
using UnityEngine.UI;

public class GamePlayView : MonoBehaviour
{
    [SerializeField] private Transform m_LeftMoveRootTrans;
    [SerializeField] private Transform m_TopMoveRootTrans;

    private ToolItemBaseData m_CurToolBaseData;


    [SerializeField] private Text m_LevelTxt;
    [SerializeField] private Image m_CompleteFillImg;
    [SerializeField] private Text m_CompleteFillTxt;

    [SerializeField] private Text m_BreakGlodTxt;
    public Animator BreakGoldAnim;
    [SerializeField] private Transform m_GlodParent;
    public Text m_BreakGemTxt;
    public Animator BreakGemAnim;
    public Transform GemToTrans;

    public void Init(LevelType type=LevelType.Type_Normal)
    {
        // Caches the tool data for the current max level. AddGlod uses it for every break in this
        // level.
        m_CurToolBaseData = GameGLDData.Instantiate.ToolItemDatas.GetToolBaseData(GameToolRecordData.Instantiate.CurToolMaxLevel);
        GameGlodRecordData.Instantiate.BreakGlod = 0;
        UpdateBreakGlod(0);

        GameGemRecordData.Instantiate.BreakGem = 0;
        UpdateBreakGem(0);

        // These off-screen offsets match HidePlayView, so ShowPlayView must run before the panels
        // are visible.
        m_LeftMoveRootTrans.localPosition = new Vector3(-400, 0, 0);
        m_TopMoveRootTrans.localPosition = new Vector3(0, 200, 0);

        ShowLevelTxt(type);
        // Plain assignment replaces any previous completion handler with this view's.
        GameActionLibrary.OnCompleteRateUpdate = ShowCompleteProgress;
    }

    public IEnumerator ShowPlayView()
    {
        LeanTween.moveLocalX(m_LeftMoveRootTrans.gameObject, 0, 0.1f);
        LeanTween.moveLocalY(m_TopMoveRootTrans.gameObject, 0, 0.1f);
        yield return new WaitForSeconds(0.1f);
    }

    public IEnumerator HidePlayView()
    {
        LeanTween.moveLocalX(m_LeftMoveRootTrans.gameObject, -400, 0.1f);
        LeanTween.moveLocalY(m_TopMoveRootTrans.gameObject, 200, 0.1f);
        yield return new WaitForSeconds(0.1f);
    }

    private void ShowLevelTxt(LevelType type= LevelType.Type_Normal)
    {
        switch (type)
        {
            case LevelType.Type_Normal:
                m_LevelTxt.text = string.Format("第 {0} 关", GameRecordData.Instance.CurLevel);
                break;
            case LevelType.Type_Reward:
                m_LevelTxt.text = "LEVEL Coin";
                break;
            default:
                break;
        }
        
    }

    private void ShowCompleteProgress()
    {
        m_CompleteFillImg.fillAmount = GameLevelData.Instantiate.CompleteRate;
        m_CompleteFillTxt.text = string.Format("{0}%", (int)(m_CompleteFillImg.fillAmount * 100));
    }

    public void AddGlod()
    {
        if (m_CurToolBaseData != null)
        {
            // Per-break gold is the tool's BreakOnceGlod × speed, scaled by 85–114 percent. At
            // 1000 × 2 and a roll of 100, that gives 2000.
            BigInteger tGlod = BigInteger.Parse(m_CurToolBaseData.BreakOnceGlod) * GameData.Instance.Speed;
            int tMin = 85;
            int tMax = 115;
            tGlod = (tGlod * UnityEngine.Random.Range(tMin, tMax)) / 100;
            UpdateBreakGlod(tGlod);
            GameTaskRecordData.Instance.DialyBreakCount++;
        }
    }

    public void UpdateBreakGlod(BigInteger glod)
    {
        GameGlodRecordData.Instantiate.BreakGlod += glod;
        m_BreakGlodTxt.text = GameData.Instance.GetNumStr(GameGlodRecordData.Instantiate.BreakGlod);
        BreakGoldAnim.Play("play", 0, 0);
    }

    public void AddGem()
    {
        int rate = 1;
        
        UpdateBreakGem(rate);
        GameTaskRecordData.Instance.DialyBreakCount++;
    }

    /// <summary>
    /// The total changes immediately, but the text and animation update after 0.5 s and read the
    /// total at that moment.
    /// </summary>
    public void UpdateBreakGem(int gem)
    {
        GameGemRecordData.Instantiate.BreakGem += gem;
        LeanTween.delayedCall(m_BreakGemTxt.gameObject, 0.5f, () => {
            m_BreakGemTxt.text = GameData.Instance.GetNumStr(GameGemRecordData.Instantiate.BreakGem);
            BreakGemAnim.Play("play", 0, 0);
        }
        );
    }
}
