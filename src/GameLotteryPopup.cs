/*
 * Runs the daily lottery wheel popup. Init builds one item per configured prize and refreshes the
 * buttons. Update repeats that refresh every second, which also catches the day rollover. Each
 * spin button charges its cost and starts ShowLotteryEffect. That coroutine picks a weighted prize
 * with Lottery, spins the wheel to it, then opens a result popup. Closing the result popup calls
 * OnGiftPopupClose, which grants the prize stored in m_GiftData. Daily counters live in
 * GameRecordData and persist across openings.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Numerics;
using Vector3 = UnityEngine.Vector3;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameLotteryPopup : GamePopupBase
{
    [SerializeField] private Transform m_ItemParentTrans;
    private List<LotteryGLDData> m_LotteryDatas;

    public Text RemainRvCountText;

    private GameUINormalButton m_CurLeftBtn;
    private GameUINormalButton m_CurRVBtn;
    private GameObject m_CurNoRVBtnObj;

    /// <summary>
    /// Starts at 2 so the first timed refresh runs two seconds after opening; Update resets it to 1
    /// after each refresh.
    /// </summary>
    private float m_TimeCount = 2;

    /// <summary>
    /// Daily video-ad cap: 8 views at 2 tickets each, so the daily ticket counter tops out at 16.
    /// </summary>
    private readonly int m_MaxRvCount = 8;
    private readonly int m_RvRewardTicketCount = 2;
    private readonly string m_RvKey = "看视频获得抽奖券";

    /// <summary>
    /// Instantiates the prefab under parent and runs Init right away, so callers get a popup whose
    /// items and buttons are already built.
    /// </summary>
    public static GameLotteryPopup Create(Transform parent)
    {
        GameLotteryPopup tInst = GameLoadTool.Instantiate<GameLotteryPopup>("Lottery/GameLotteryPopup", parent, GameLoadTool.TransStayOption.Non);
        tInst.Init();
        return tInst;
    }

    protected override void Init()
    {
        base.Init();
        GameAnalysisTool.TrackEvent("打开转盘界面");
        m_LotteryDatas = GameGLDData.Instantiate.LotteryItemDatas.m_LotteryGLDDatas;
        InitDatas();
    }

    /// <summary>
    /// Creates one GameLotteryItem per configured prize, in list order, then builds the buttons for
    /// the first time.
    /// </summary>
    private void InitDatas()
    {
        foreach (var data in m_LotteryDatas)
        {
            GameLotteryItem.Create(m_ItemParentTrans, data);
        }

        UpdateDateDatas();
    }

    /// <summary>
    /// Checks the date and rebuilds both buttons about once a second, so a popup left open across
    /// midnight still gets the new day's free spin.
    /// </summary>
    private void Update()
    {
        m_TimeCount -= Time.deltaTime;
        if (m_TimeCount < 0)
        {
            m_TimeCount = 1;
            UpdateDateDatas();
        }
    }

    /// <summary>
    /// On the first refresh of a new day this grants one free spin and zeroes the ad-ticket
    /// counter. The buttons are then always rebuilt from the current counts.
    /// </summary>
    private void UpdateDateDatas()
    {
        if (GameRecordData.Instance.CurFreeLotteryDate < System.DateTime.Today)
        {
            GameRecordData.Instance.CurFreeLotteryDate = System.DateTime.Today;
            GameRecordData.Instance.CurDateFreeTicketCount = 1;
            GameRecordData.Instance.CurDateTicketCount = 0;
        }
        UpdateLeftBtnStatus();
        UpdateRightBtnStatus();
    }

    /// <summary>
    /// Destroys the old button and creates a new one each time, so there is never more than one
    /// left button. Priority is free spin first, then a held ticket, then the gem-paid spin.
    /// </summary>
    private void UpdateLeftBtnStatus()
    {
        if (m_CurLeftBtn != null)
        {
            Destroy(m_CurLeftBtn.gameObject);
            m_CurLeftBtn = null;
        }

        if (GameRecordData.Instance.CurDateFreeTicketCount > 0)
        {
            m_CurLeftBtn = GameLoadTool.Instantiate<GameUINormalButton>("Lottery/FreeBtn", transform, GameLoadTool.TransStayOption.Local);
            m_CurLeftBtn.OnUINormalBtnClick = FreeBtnClick;
        }
        else if (GameTicketRecordData.Instance.Ticket>0)
        {
            m_CurLeftBtn = GameLoadTool.Instantiate<GameUINormalButton>("Lottery/TicketBtn", transform, GameLoadTool.TransStayOption.Local);
            m_CurLeftBtn.OnUINormalBtnClick = TicketBtnClick;
        }
        else
        {
            m_CurLeftBtn = GameLoadTool.Instantiate<GameUINormalButton>("Lottery/GemBtn", transform, GameLoadTool.TransStayOption.Local);
            m_CurLeftBtn.OnUINormalBtnClick = GemBtnClick;
        }
    }

    private void UpdateRightBtnStatus()
    {
        if (m_CurRVBtn != null)
        {
            Destroy(m_CurRVBtn.gameObject);
            m_CurRVBtn = null;
        }
        if (m_CurNoRVBtnObj != null)
        {
            Destroy(m_CurNoRVBtnObj);
            m_CurNoRVBtnObj = null;
        }

        // Remaining views are 8 minus (tickets earned today / 2), clamped to 0..8. For example, 6
        // tickets earned gives 8 - 3 = 5 remaining.
        RemainRvCountText.text = string.Format(GameLocalization.Get("txt_lottery_rv_remain"), Mathf.Clamp(m_MaxRvCount - GameRecordData.Instance.CurDateTicketCount / m_RvRewardTicketCount, 0, m_MaxRvCount), m_MaxRvCount);

        // Once 16 tickets have been earned today, a plain non-clickable object replaces the ad
        // button.
        if (GameRecordData.Instance.CurDateTicketCount >= m_RvRewardTicketCount * m_MaxRvCount)
        {
            m_CurNoRVBtnObj = GameLoadTool.Instantiate("Lottery/NoRVBtn", transform, GameLoadTool.TransStayOption.Local);
        }
        else
        {
            m_CurRVBtn = GameLoadTool.Instantiate<GameUINormalButton>("Lottery/RVBtn", transform, GameLoadTool.TransStayOption.Local);
            m_CurRVBtn.OnUINormalBtnClick = RVBtnClick;
        }
    }
    private void RVBtnClick()
    {
        if (DrasaNex.NorsalixAdsManager.Instance.IsRvReady)
        {
            GameAnalysisTool.TrackRVRequestEvent(m_RvKey);
            // Removing the handler before adding it keeps repeated clicks from registering it more
            // than once.
            NorsalixEvents.rewardVideoResultEvent -= OnRvResultEvent;
            NorsalixEvents.rewardVideoResultEvent += OnRvResultEvent;
            DrasaNex.NorsalixAdsManager.Instance.ShowRewardVideo(new AdsItemData(m_RvKey, 1));
        }
        else
        {
            GameTipManage.Instance.CreateTipPopup(GameLocalization.Get("txt_rv_tip_not_ready"));
        }
    }

    /// <summary>
    /// Unsubscribes first, so each shown video is handled once. Results for other reward keys are
    /// ignored.
    /// </summary>
    private void OnRvResultEvent(AdsItemData pData, bool pRes)
    {
        NorsalixEvents.rewardVideoResultEvent -= OnRvResultEvent;
        if (pData.rvItemId != m_RvKey) return;
        if (pRes)
        {
            // Adds the tickets to the wallet and to today's counter. The counter drives the
            // remaining-view text and the cap.
            GameTicketRecordData.Instance.AddTicket(m_RvRewardTicketCount);
            GameRecordData.Instance.CurDateTicketCount += m_RvRewardTicketCount;
            UpdateDateDatas();
            Debug.LogError("购买成功！！！");
        }
        else
        {
            GameTipManage.Instance.CreateTipPopup(GameLocalization.Get("txt_rv_tip_play_failed"));
        }
    }

    /// <summary>
    /// Spends today's free spin, then notifies ticket listeners before spinning.
    /// </summary>
    private void FreeBtnClick()
    {
        GameAnalysisTool.TrackEvent("每日免费抽取");

        GameRecordData.Instance.CurDateFreeTicketCount--;
        GameActionLibrary.OnChangeTicket?.Invoke(false);

        StartCoroutine(ShowLotteryEffect());
    }

    private void TicketBtnClick()
    {
        GameAnalysisTool.TrackEvent("使用抽奖券");
        GameTicketRecordData.Instance.RecordTicket(1);

        StartCoroutine(ShowLotteryEffect());
    }

    /// <summary>
    /// Gem spins cost 70 gems. When the balance is short, only a tip is shown and no spin starts.
    /// </summary>
    private void GemBtnClick()
    {
        if (GameGemRecordData.Instantiate.Gem >= 70)
        {
            GameAnalysisTool.TrackEvent("使用钻石抽奖成功");
            GameGemRecordData.Instantiate.RecordGem(70);
            StartCoroutine(ShowLotteryEffect());
        }
        else
        {
            GameAnalysisTool.TrackEvent("使用钻石抽奖不足");
            GameTipManage.Instance.CreateTipPopup("宝石不足！");
        }

    }

    [SerializeField] private Transform spinUITransform;
    [SerializeField] private List<AnimationCurve> animationCurves;
    public int CurCurveIndex = 2;

    /// <summary>
    /// Rotates the wheel about z for |maxAngle| / speed seconds. An animation curve maps elapsed
    /// fraction to a rotation fraction, advancing by fixedDeltaTime per fixed update. Subtracting
    /// the start angle makes the final absolute angle equal the requested maxAngle whatever the
    /// current rotation.
    /// </summary>
    IEnumerator SpinTheWheel(float speed, float maxAngle)
    {
        float time = Mathf.Abs(maxAngle) / speed;
        float timer = 0.0f;
        float startAngleSpinUI = spinUITransform.transform.eulerAngles.z;
        maxAngle -= startAngleSpinUI;
        yield return new WaitForEndOfFrame();
        WaitForFixedUpdate tFixedUpdate = new WaitForFixedUpdate();
        // The curve index is captured once, so changing CurCurveIndex mid-spin does not alter the
        // running spin.
        int tCurveIndex = CurCurveIndex;
        while (timer < time)
        {
            float tPosInCurveProcess = timer / time;
            float ratio = animationCurves[tCurveIndex].Evaluate(tPosInCurveProcess);
            float angle = maxAngle * ratio;
            spinUITransform.transform.eulerAngles = new Vector3(0, 0, angle + startAngleSpinUI);
            timer += Time.fixedDeltaTime;
            yield return tFixedUpdate;
        }
        // Snaps to the exact target, since the stepped loop stops short of ratio 1.
        spinUITransform.eulerAngles = new Vector3(0, 0, maxAngle + startAngleSpinUI);
    }

    private LotteryGLDData m_GiftData;

    /// <summary>
    /// Blocks popup touches until the wheel stops, then shows the prize popup. The reward itself is
    /// granted only when that popup closes.
    /// </summary>
    IEnumerator ShowLotteryEffect()
    {
        GamePopupParent.Instance.OnTouchEnable = false;

        int tGiftIndex = Lottery();
        // Fourteen full turns plus 36 degrees per index (-360 / 10 is integer -36). Index 3 gives
        // -5040 - 108 = -5148 degrees, a 10.296 s spin at speed 500.
        float tMaxAngle = -360 * 14 + tGiftIndex * (-360 / 10);
        yield return StartCoroutine(SpinTheWheel(500, tMaxAngle));

        yield return new WaitForSeconds(0.2f);
        GamePopupParent.Instance.OnTouchEnable = true;

        m_GiftData = GameGLDData.Instantiate.LotteryItemDatas.GetLotteryGldData(tGiftIndex);

        if (m_GiftData != null)
        {
            if (m_GiftData.Type == LotteryType.Hummer)
            {
                GameLotteryToolPopup.Create(GamePopupParent.Instance.transform, m_GiftData).OnPopupClose = OnGiftPopupClose;
            }
            else
            {
                GameLotteryItemPopup.Create(GamePopupParent.Instance.transform, m_GiftData).OnPopupClose = OnGiftPopupClose;
            }
        }


        UpdateDateDatas();
    }

    /// <summary>
    /// Grants the prize kept in m_GiftData, because the close callback carries no arguments. The
    /// prize types are coin, gem, speed and tool.
    /// </summary>
    private void OnGiftPopupClose()
    {
        switch (m_GiftData.Type)
        {
            case LotteryType.Coin:

                // The coin prize is count times MinSpeedGlod.
                BigInteger tAddGlod = GameGlodRecordData.Instantiate.MinSpeedGlod * m_GiftData.count;
                GameGlodRecordData.Instantiate.AddGlod(tAddGlod);
                break;
            case LotteryType.Gem:
                GameGemRecordData.Instantiate.AddGem(m_GiftData.count);
                break;

            // Sets the speed multiplier to 200 and extends its remaining time by count, then
            // switches the speed button on.
            case LotteryType.Speed:
                GameRecordData.Instance.GlodSpeed = 200;
                GameRecordData.Instance.GlodSpeedTime += m_GiftData.count;
                FindObjectOfType<GameMixtureSpeedButton>().ChangeStatus(true);
                break;
            case LotteryType.Hummer:
                // The clamp keeps the generated tool level between 1 and the current max tool
                // level.
                int tToolLevel = Mathf.Clamp(GameToolRecordData.Instantiate.CurToolMaxLevel + m_GiftData.count, 1, GameToolRecordData.Instantiate.CurToolMaxLevel);
                FindObjectOfType<MixtureGameControl>().GenerateToolView(tToolLevel, MixtureToolBtnType.Type_Tool,true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Weighted pick. It rolls in [0, total weight) and returns the Id of the first entry whose
    /// running sum exceeds the roll. With weights 10, 30 and 60, a roll of 35 passes 10 and stops
    /// at 40, giving the second entry. Zero-weight entries are never picked. An empty list or zero
    /// total returns 1.
    /// </summary>
    private int Lottery()
    {
        int giftId = 1;

        int tTotalProbability = 0;
        foreach (var data in m_LotteryDatas)
        {
            tTotalProbability += data.Probability;
        }

        int curProbability = UnityEngine.Random.Range(0, tTotalProbability);

        int hasProbability = 0;
        for (int i = 0; i < m_LotteryDatas.Count; i++)
        {
            hasProbability += m_LotteryDatas[i].Probability;
            if (hasProbability > curProbability)
            {
                giftId = m_LotteryDatas[i].Id;
                break;
            }
        }

        return giftId;
    }
}
