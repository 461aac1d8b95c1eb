/*
 * Pays out offline gold when the player returns. The base amount is half the minimum gold rate per
 * offline second, capped at a maximum duration. Closing pays it once, the gem button pays double
 * for 100 gems, and a video reward runs a multiplier roll. Every payout goes through SetGlod,
 * which blocks input until the coin effect ends and then closes the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Numerics;
using DrasaNex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameOfflinePopup : GamePopupBase
{
    public NorsalixAdsBtnRv RvBtn;
    [SerializeField] private GameUINormalButton m_GemBtn;

    public Action OnOfflinePopupClose;

    private BigInteger m_Glod;

    [SerializeField] private Text m_GlodTxt;
    [SerializeField] private Text m_OfflineTime;

    public Text FinalMultipText;
    private readonly string m_RvKey = "看视频获得三倍离线收益";

    private EventSystem m_EventSystem;
    [SerializeField] private Transform m_GlodIconTran;

    public static GameOfflinePopup Create(Transform parent, TimeSpan time)
    {
        GameOfflinePopup tInst = GameLoadTool.Instantiate<GameOfflinePopup>("Offline/GameOfflinePopup", parent, GameLoadTool.TransStayOption.Non);
        tInst.Init(time);
        return tInst;
    }

    private int m_CurMultip = 1;

    protected void Init(TimeSpan time)
    {
        base.Init();
        m_EventSystem = EventSystem.current;
        // Two days or more shows days and hours. One hour or more shows total hours and minutes,
        // so 1 day 5 hours reads as 29 hours. Anything shorter shows minutes and seconds.
        if (time.TotalDays >= 2)
        {
            m_OfflineTime.text = string.Format("离线时间 {0:D2}天{1:D2}小时", (int)time.TotalDays, time.Hours);
        }
        else if (time.TotalHours >= 1)
        {
            m_OfflineTime.text = string.Format("离线时间 {0:D2}时{1:D2}分", (int)time.TotalHours, time.Minutes);
        }
        else
        {
            m_OfflineTime.text = string.Format("离线时间 {0:D2}分{1:D2}秒", (int)time.TotalMinutes, time.Seconds);
        }

        // Offline time counts up to SHOW_OFFLINE_LIMIT_MAX_TIME minutes; anything beyond is
        // ignored.
        int tDuration = time.TotalSeconds > (GameConfigData.SHOW_OFFLINE_LIMIT_MAX_TIME * 60) ? (GameConfigData.SHOW_OFFLINE_LIMIT_MAX_TIME * 60) : (int)time.TotalSeconds;
        // Base payout is seconds × MinSpeedGlod / 2. For example, 600 s at a rate of 10 gives
        // 3000.
        m_Glod = tDuration * GameGlodRecordData.Instantiate.MinSpeedGlod / 2;
        m_GlodTxt.text = GameData.Instance.GetNumStr(m_Glod);
        RvBtn.OnRewardAc += OnRvResultEvent;
        RvBtn.OnClickAc += OnRVBtnClick;
        m_GemBtn.OnUINormalBtnClick = OnGemBtnClick;
        // Hides the multiplier display until a video reward starts the roll.
        FinalMultipText.transform.parent.gameObject.SetActive(false);
    }

    

    private void OnRVBtnClick()
    {
        if (NorsalixAdsManager.Instance.IsRvReady)
        {
            GameAnalysisTool.TrackRVRequestEvent(m_RvKey);
        }
        else
        {
            GameTipManage.Instance.CreateTipPopup(GameLocalization.Get("txt_rv_tip_not_ready"));
        }
    }

    private void OnRvResultEvent(AdsItemData pData, bool pRes)
    {
        NorsalixEvents.rewardVideoResultEvent -= OnRvResultEvent;
        if (pData.rvItemId != m_RvKey) return;
        if (pRes)
        {
            SetGlod(3);
        }
        else
        {
            GameTipManage.Instance.CreateTipPopup(GameLocalization.Get("txt_rv_tip_play_failed"));
        }
    }

    private void OnGemBtnClick()
    {
        if (GameGemRecordData.Instantiate.Gem >= 100)
        {
            GameGemRecordData.Instantiate.RecordGem(100);
            SetGlod(2);
        }
        else
        {
            GameTipManage.Instance.CreateTipPopup("宝石不足");
        }

    }

    /// <summary>
    /// Disables the whole EventSystem so no further clicks land during the coin flight. Input is
    /// re-enabled, the close callback invoked and the popup closed only when the effect finishes.
    /// </summary>
    private void SetGlod(int multiple = 1)
    {
        m_EventSystem.enabled = false;
        GameGlodRecordData.Instantiate.AddGlod(m_Glod * multiple);
        GameGemMulitEffect.Create(transform, m_GlodIconTran.position, GamePopupParent.Instance.GlodView.IconPos, MoneyType.Glod, "").OnMulitEffectFinished = () =>
        {
            if (OnOfflinePopupClose != null)
            {
                OnOfflinePopupClose();
            }
            m_EventSystem.enabled = true;
            base.OnCloseButtonClick();
        };
    }

    private void OnRvResultEvent(bool pRes)
    {
        if (pRes)
        {
            StartCoroutine(ShowRandomEffect());
        }
        else
        {
            GameTipManage.Instance.CreateTipPopup(GameLocalization.Get("txt_rv_tip_play_failed"));
        }
    }

    /// <summary>
    /// Closing without a bonus still pays the 1× amount rather than discarding it.
    /// </summary>
    public override void OnCloseButtonClick()
    {
        SetGlod(1);
    }

    /// <summary>
    /// Picks the real multiplier (2–10, since the int upper bound is exclusive) up front. It then
    /// flickers random values every 0.1 s for about 1.5 s and lands on the chosen one.
    /// </summary>
    IEnumerator ShowRandomEffect()
    {
        m_EventSystem.enabled = false;
        RvBtn.gameObject.SetActive(false);
        FinalMultipText.transform.parent.gameObject.SetActive(true);

        int tMin = 2;
        int tMax = 11;
        m_CurMultip = UnityEngine.Random.Range(tMin, tMax);
        float tTotalTime = 1.5f;
        float tRate = 0.1f;
        List<int> tRandomList=new List<int>();
        while (tTotalTime > 0)
        {
            tTotalTime -= tRate;
            // Refills with 2..10 whenever empty and draws without replacement, so no value repeats
            // until all nine have shown.
            if (tRandomList.Count < 1)
            {
                for (int i = tMin; i < tMax; i++)
                {
                    tRandomList.Add(i);
                }
            }

            int tRandomIndex = UnityEngine.Random.Range(0, tRandomList.Count);
            int tRandomMultip = tRandomList[tRandomIndex];
            tRandomList.RemoveAt(tRandomIndex);

            FinalMultipText.text = string.Format("{0}", tRandomMultip);
            yield return new WaitForSeconds(tRate);
        }

        FinalMultipText.text = string.Format("{0}", m_CurMultip);
        yield return new WaitForSeconds(tRate + 0.2f);
        //金钱增加
        BigInteger tFinalCount = (m_Glod * m_CurMultip - m_Glod) / 100;
        LeanTween.value(gameObject,0,100,1).setOnUpdate((float f) =>
        {
            int tCurCount = (int)f;
            string tCurCountStr = GameData.Instance.GetNumStr(m_Glod + tFinalCount * tCurCount);
            m_GlodTxt.text = string.Format("{0}", tCurCountStr);
        });
        yield return new WaitForSeconds(1);
        // Runs after the one-second count-up, so the paid amount matches the final displayed
        // figure.
        SetGlod(m_CurMultip);
    }
}
