using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每日任务预制体
/// </summary>
public class GameDialyTaskView : MonoBehaviour
{
    /// <summary>
    /// Sent with the ad request and compared against each result, so results for other ad keys are
    /// ignored.
    /// </summary>
    readonly string m_RvKey = "胜利界面看视频双倍领取";  //视频广告ID

    /// <summary>
    /// 每日任务数据
    /// </summary>
    DialyData m_DialyData;

    /// <summary>
    /// 每日任务对象
    /// </summary>
    [SerializeField] List<GameDialyView> m_DialyViews;

    /// <summary>
    /// 领取按钮
    /// </summary>
    [SerializeField] GameUINormalButton m_ReceiveBtn;

    /// <summary>
    /// 领取过的显示对象
    /// </summary>
    [SerializeField] GameObject m_NoReceiveObj;

    /// <summary>
    /// 奖励视频按钮
    /// </summary>
    [SerializeField] GameUINormalButton m_RVBtn;

    /// <summary>
    /// 初始化预制体
    /// </summary>
    /// <param name="parent">父物体</param>
    /// <param name="datas">每日任务数据</param>
    public static GameDialyTaskView Create(Transform parent, DialyData datas)
    {
        GameDialyTaskView view = GameLoadTool.Instantiate<GameDialyTaskView>("Task/GameDialyTaskView", parent, GameLoadTool.TransStayOption.Non);
        view.Init(datas);
        return view;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="datas"></param>
    private void Init(DialyData datas)
    {
        m_DialyData = datas;
        m_ReceiveBtn.OnUINormalBtnClick = OnReceiveBtnClick;
        m_RVBtn.OnUINormalBtnClick = OnRVBtnClick;
        // m_DialyViews must hold at least as many entries as m_DialyDatas; the view at index i
        // shows day i+1.
        for (int i = 0; i < m_DialyData.m_DialyDatas.Count; i++)
        {
            m_DialyViews[i].Init(m_DialyData.m_DialyDatas[i]);
        }
        UpdateStatus();
    }

    /// <summary>
    /// 领取按钮点击事件
    /// </summary>
    void OnReceiveBtnClick()
    {
        // Today's reward pays once: a tap while the buttons still show after a claim does nothing.
        if (GameTaskRecordData.Instance.CurDialyGot != 0)
        {
            return;
        }
        // CurDialyCount is 1-based and selects both the reward row and the view at index
        // CurDialyCount - 1, so it must stay between 1 and the number of views.
        int gemCount = GameGLDData.Instantiate.DialyDatas.GetDialyData(GameTaskRecordData.Instance.CurDialyCount).Gem;
        GameGemRecordData.Instantiate.AddGem(gemCount);
        GameTaskRecordData.Instance.CurDialyGot = 1;
        // The buttons keep their state until the gem effect finishes, because UpdateStatus runs
        // only from this callback.
        GameGemMulitEffect.Create(GamePopupParent.Instance.transform, m_DialyViews[GameTaskRecordData.Instance.CurDialyCount - 1].transform.position, GamePopupParent.Instance.GemView.IconPos, MoneyType.Gem).OnMulitEffectFinished = () => { UpdateStatus(); };
    }

    /// <summary>
    /// 奖励视频按钮点击事件
    /// </summary>
    void OnRVBtnClick()
    {
        if (GameTaskRecordData.Instance.CurDialyGot != 0)
        {
            return;
        }
        if (DrasaNex.NorsalixAdsManager.Instance.IsRvReady)
        {
            GameAnalysisTool.TrackRVRequestEvent(m_RvKey);
            // Subscribed only after the ad is ready, so a click that shows the not-ready tip
            // leaves no handler attached; removed first, so a second tap keeps one subscription.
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
    /// 视频播放结果回调
    /// </summary>
    /// <param name="pData">视频数据</param>
    /// <param name="pRes">播放结果</param>
    void OnRvResultEvent(AdsItemData pData, bool pRes)
    {
        // Unsubscribes on the first result received, whatever its key, so each click handles at
        // most one result.
        NorsalixEvents.rewardVideoResultEvent -= OnRvResultEvent;
        if (pData.rvItemId != m_RvKey)
        { return; }
        if (pRes)
        {
            int gemCount = GameGLDData.Instantiate.DialyDatas.GetDialyData(GameTaskRecordData.Instance.CurDialyCount).Gem;
            // Same reward row as a plain claim, paid three times: a 20 gem day gives 60.
            GameGemRecordData.Instantiate.AddGem(gemCount * 3);
            GameTaskRecordData.Instance.CurDialyGot = 1;
            GameGemMulitEffect.Create(GamePopupParent.Instance.transform, m_DialyViews[GameTaskRecordData.Instance.CurDialyCount - 1].transform.position, GamePopupParent.Instance.GemView.IconPos, MoneyType.Gem).OnMulitEffectFinished = () => { UpdateStatus(); };
        }
        else
        {
            GameTipManage.Instance.CreateTipPopup(GameLocalization.Get("txt_rv_tip_play_failed"));
        }
    }

    /// <summary>
    /// 更新状态
    /// </summary>
    public void UpdateStatus()
    {
        // 0 means today's check-in is unclaimed; any other value hides both claim buttons.
        if (GameTaskRecordData.Instance.CurDialyGot == 0)
        {
            m_ReceiveBtn.gameObject.SetActive(true);
            m_RVBtn.gameObject.SetActive(true);
            m_NoReceiveObj.gameObject.SetActive(false);
        }
        else
        {
            m_ReceiveBtn.gameObject.SetActive(false);
            m_RVBtn.gameObject.SetActive(false);
            m_NoReceiveObj.gameObject.SetActive(true);
        }
        foreach (var item in m_DialyViews)
        {
            item.UpdateStatus();
        }
    }
}
