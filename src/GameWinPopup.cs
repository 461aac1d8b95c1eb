/*
 * The popup shown after a level is won. Init advances the level counters, records analytics and
 * counts the level's gold and gem rewards up on screen. The player can claim at ×1 with the
 * receive button, or watch a rewarded video first. The video rolls a multiplier from 2 to 10 and
 * reveals the multiplied totals. Claiming adds BreakGlod and BreakGem times m_CurMultip, plays gem
 * and gold fly effects, and closes when the gold effect ends. Closing returns to the mixture game
 * through GameControl. m_PopupClose and m_Received decide which button presses take effect at each
 * step.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Numerics;
using Vector3 = UnityEngine.Vector3;
using System;

public class GameWinPopup : GamePopupBase
{
    [SerializeField]
    private GameUINormalButton m_RVBtn;
    [SerializeField]
    private GameUINormalButton m_ReceiveBtn;
    [SerializeField]
    private ParticleSystem m_ParticleSystem;
    [SerializeField]
    private Text m_GlodTxt;
    [SerializeField]
    private Text m_GemTxt;
    private GameControl m_GameControl;

    public Text FinalMultipText;
    public Text FinalGoldText;
    public Text FinalGemText;
    public GameObject FinalBgBtn;
    [SerializeField]
    private Transform m_GemIconTran;
    [SerializeField]
    private Transform m_GlodIconTran;
    private bool m_PopupClose;
    /// <summary>
    /// Set by the first claim, so the reward is paid once while its effect plays.
    /// </summary>
    private bool m_Received;
    private readonly string m_RvKey = "看视频加宝石";

    public static GameWinPopup Create(Transform parent)
    {
        GameWinPopup winPopup = GameLoadTool.Instantiate<GameWinPopup>("Win/GameWinPopup", parent);
        winPopup.Init();
        return winPopup;
    }

    protected override void Init()
    {
        base.Init();
        GamePopupParent.Instance.TopHud = true;

        // The check runs before the increment below, so the tutorial event fires on finishing
        // level 1.
        if (GameRecordData.Instance.CurLevel == 1)
        {
            GameAnalysisTool.TrackTutorialEvent("新手引导-完成第一关");
        }
        GameAnalysisTool.TrackPlayMiniGameSuccessEvent();
        
        // The counters advance on creation, so each win is counted whether or not the reward is
        // claimed.
        GameRecordData.Instance.CurLevel++;
        GameTaskRecordData.Instance.DialyLevelCount++;

        m_GameControl = FindObjectOfType<GameControl>();

        m_RVBtn.OnUINormalBtnClick = OnRVBtnClick;
        m_ReceiveBtn.OnUINormalBtnClick = OnReceiveBtnClick;

        m_ParticleSystem.Play();

        // Hides the multiplier panel, the totals and the background button until ShowRandomEffect
        // reveals them.
        FinalMultipText.transform.parent.localPosition = Vector3.zero;
        FinalMultipText.transform.parent.parent.gameObject.SetActive(false);
        FinalGoldText.transform.parent.gameObject.SetActive(false);
        FinalGemText.transform.parent.gameObject.SetActive(false);
        FinalBgBtn.gameObject.SetActive(false);

        StartCoroutine(ShowNumberEffect());
    }

    private IEnumerator ShowNumberEffect()
    {
        BigInteger tToGoldValue = GameGlodRecordData.Instantiate.BreakGlod;
        // f runs from 100 down to 1 over 2 seconds, and the text shows BreakGlod / (int)f, so gold
        // climbs toward its full value. For example, with 5000 gold, f=100 shows 50, f=10 shows
        // 500 and f=1 shows 5000.
        LeanTween.value(m_GlodTxt.gameObject, 100f, 1f, 2f).setOnUpdate((float f) =>
        {
            int rate = (int)f;
            BigInteger curGlodNum = tToGoldValue / rate;
            m_GlodTxt.text = GameData.Instance.GetNumStr(curGlodNum);
        });
        int tGemValue = GameGemRecordData.Instantiate.BreakGem;
        LeanTween.value(m_GemTxt.gameObject, 0f, (float)tGemValue, 2f).setOnUpdate((float f) =>
        {
            int curNum = (int)f;
            m_GemTxt.text = GameData.Instance.GetNumStr(curNum);
        });
        // The final gem value shows at once, and the tween then rewrites the text from 0 upward on
        // later frames.
        m_GemTxt.text = GameData.Instance.GetNumStr(tGemValue);
        // The coroutine ends immediately; the tweens update the text after that.
        yield break;
    }

    private void OnRVBtnClick()
    {
        // m_PopupClose blocks this button while the multiplier roll plays and once closing has
        // begun; m_Received once the reward is claimed.
        if(m_PopupClose || m_Received)
        {
            return;
        }
        if (DrasaNex.NorsalixAdsManager.Instance.IsRvReady)
        {
            GameAnalysisTool.TrackRVRequestEvent(m_RvKey);
            NorsalixEvents.rewardVideoResultEvent -= OnRvResultEvent;
            NorsalixEvents.rewardVideoResultEvent += OnRvResultEvent;
            DrasaNex.NorsalixAdsManager.Instance.ShowRewardVideo(new AdsItemData(m_RvKey));
        }
        else
        {
            GameTipManage.Instance.CreateTipPopup(GameLocalization.Get("txt_rv_tip_not_ready"));
        }
    }

    private void OnRvResultEvent(AdsItemData pData, bool pRes)
    {
        NorsalixEvents.rewardVideoResultEvent -= OnRvResultEvent;
        if (pData.rvItemId != m_RvKey)
        {
            return;
        }
        if (pRes)
        {
            StartCoroutine(ShowRandomEffect());
        }
        else
        {
            GameTipManage.Instance.CreateTipPopup(GameLocalization.Get("txt_rv_tip_play_failed"));
        }
    }

    private IEnumerator ShowRandomEffect()
    {
        m_RVBtn.gameObject.SetActive(false);
        m_ReceiveBtn.gameObject.SetActive(false);
        FinalMultipText.transform.parent.parent.gameObject.SetActive(true);
        // Blocks receive, video and close while the roll plays.
        m_PopupClose = true;

        int tMin = 2;
        int tMax = 11;
        // The integer Range excludes its maximum, so the result is 2–10. It is chosen before the
        // animation, so the flickering numbers below are for display only.
        m_CurMultip = UnityEngine.Random.Range(tMin, tMax);
        float tTotalTime = 1.5f;
        float tRate = 0.1f;

        System.Collections.Generic.List<int> tRandomList = new System.Collections.Generic.List<int>();
        // The loop runs about 15 ticks of 0.1 s each. Each tick draws without replacement from the
        // nine values 2–10 and refills the list when it is empty, so no value repeats until all
        // nine have been shown.
        while (tTotalTime > 0)
        {
            tTotalTime -= tRate;
            if(tRandomList.Count < 1)
            {
                for(int i = tMin; i < tMax; i++)
                {
                    tRandomList.Add(i);
                }
            }
            int tListIndex = UnityEngine.Random.Range(0, tRandomList.Count);
            int tCurNum = tRandomList[tListIndex];
            tRandomList.RemoveAt(tListIndex);
            FinalMultipText.text = string.Format("{0}", tCurNum);
            yield return new WaitForSeconds(tRate);
        }
        FinalMultipText.text = string.Format("{0}", m_CurMultip);
        yield return new WaitForSeconds(tRate + 0.2f);

        // For example, 5000 gold with a multiplier of 7 shows 35000; the same factor applies to
        // gems.
        string tFinalValue = GameData.Instance.GetNumStr(GameGlodRecordData.Instantiate.BreakGlod * m_CurMultip);
        FinalGoldText.text = string.Format("{0}", tFinalValue);
        tFinalValue = GameData.Instance.GetNumStr(GameGemRecordData.Instantiate.BreakGem * m_CurMultip);
        FinalGemText.text = string.Format("{0}", tFinalValue);

        // Moves the multiplier 35 units up to make room for the totals rows.
        FinalMultipText.transform.parent.localPosition = Vector3.up * 35;
        FinalGoldText.transform.parent.gameObject.SetActive(true);
        FinalGemText.transform.parent.gameObject.SetActive(true);
        FinalBgBtn.gameObject.SetActive(true);

        // Re-enables claiming and closing once the totals are visible.
        m_PopupClose = false;
    }

    /// <summary>
    /// Stays at 1 unless a video succeeded, so a plain claim pays the base values.
    /// </summary>
    private int m_CurMultip = 1;
    public void OnReceiveBtnClick()
    {
        if(m_PopupClose || m_Received)
        {
            return;
        }
        m_Received = true;
        SetGlodAndGem();
    }

    private void SetGlodAndGem()
    {
        GameGlodRecordData.Instantiate.AddGlod(GameGlodRecordData.Instantiate.BreakGlod * m_CurMultip);
        GameGemRecordData.Instantiate.AddGem(GameGemRecordData.Instantiate.BreakGem * m_CurMultip);

        // With a multiplier, the rewards fly from the revealed totals rows; otherwise they fly
        // from the popup's own icons.
        Vector3 tToEffectPos = m_CurMultip > 1 ? FinalGoldText.transform.parent.position : m_GlodIconTran.position;
        Vector3 gemToEffectPos = m_CurMultip > 1 ? FinalGemText.transform.parent.position : m_GemIconTran.position;
        // The gem effect is skipped when there are no gems. The gold effect is always created,
        // because its finish callback closes the popup.
        if (GameGemRecordData.Instantiate.BreakGem != 0)
        {
            GameGemMulitEffect.Create(transform, gemToEffectPos, GamePopupParent.Instance.GemView.IconPos, MoneyType.Gem);
        }        
        GameGemMulitEffect.Create(transform, tToEffectPos, GamePopupParent.Instance.GlodView.IconPos, MoneyType.Glod).OnMulitEffectFinished = () =>
        {
            OnCloseButtonClick();
        };
    }

    public override void OnCloseButtonClick()
    {
        // Ignores repeated closes. While the roll is playing, this guard also blocks closing.
        if(m_PopupClose)
        {
            return;
        }
        m_PopupClose = true;
        m_GameControl.ReturnMixtureGame();
        base.OnCloseButtonClick();
    }
}
