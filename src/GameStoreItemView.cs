/*
 * Shows one break item in the store list and lets the player unlock the next item early by
 * watching a rewarded video. Only the item whose id is one past CurUnlockItemIds can be acted on;
 * it shows either the video button or a countdown to NextUnlockItemTime. A successful video sets a
 * new cooldown, records the item as unlocked and opens an unlock popup. Closing that popup raises
 * OnUnlockItem, which every live item view listens to, so all rows refresh; it also raises the
 * label red-point event.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

/// <summary>
/// 碎块商店中的碎块
/// </summary>
public class GameStoreItemView : MonoBehaviour
{
    /// <summary>
    /// 碎块数据
    /// </summary>
    private BreakItemBaseData m_ItemData;

    //模板中的控件...................
    [SerializeField]
    private Image m_IconImg;
    [SerializeField]
    private Text m_LevelTxt;
    [SerializeField]
    private Text m_ItemNameTxt;
    [SerializeField]
    private Text m_ContentTxt;
    [SerializeField]
    private Text m_LockTxt;

    [SerializeField]
    private GameUINormalButton m_RVBtn;
    [SerializeField]
    private Text m_UnlockTime;

    /// <summary>
    /// 上级物体
    /// </summary>
    private GameStorePopup m_StorePopup;

    public static GameStoreItemView Create(Transform parent, BreakItemBaseData ItemData, GameStorePopup storePopup)
    {
        var view = GameLoadTool.Instantiate<GameStoreItemView>("store/GameStoreItemView", parent, GameLoadTool.TransStayOption.Non);
        view.Init(ItemData, storePopup);
        return view;
    }

    /// <summary>
    /// This key is sent with the video request and compared in the result handler to pick out this
    /// request's result.
    /// </summary>
    private readonly string m_RvKey = "看视频解锁物品";

    private void Init(BreakItemBaseData ItemData, GameStorePopup storePopup)
    {
        m_ItemData = ItemData;

        m_StorePopup = storePopup;

        m_IconImg.sprite = Resources.Load<Sprite>(m_ItemData.IconPath);
        m_LevelTxt.text = string.Format("Lv.{0}:", m_ItemData.ItemId);
        m_ItemNameTxt.text = m_ItemData.ItemName;
        UpdateStatus();

        m_RVBtn.OnUINormalBtnClick = OnRvBtnClick;

        // Subscribes to the static unlock event; OnDestroy removes the subscription so destroyed
        // rows stop refreshing.
        GameActionLibrary.OnUnlockItem += OnUnlockItemEvent;
    }

    void OnDestroy()
    {
        GameActionLibrary.OnUnlockItem -= OnUnlockItemEvent;
    }

    private void OnUnlockItemEvent(int id)
    {
        UpdateStatus();
    }

    public void UpdateStatus()
    {
        // With CurUnlockItemIds at 4, only item 5 takes this branch; items 1 to 4 show as
        // unlocked, and items 6 and up show as locked.
        if (m_ItemData.ItemId == GameItemRecordData.Instantiate.CurUnlockItemIds + 1)
        {
            m_LockTxt.gameObject.SetActive(false);
            m_IconImg.color = new Color(1f, 1f, 1f, 1f);
            // The video button appears only after the cooldown time has passed; until then, the
            // countdown coroutine runs.
            if (GameItemRecordData.Instantiate.NextUnlockItemTime < DateTime.Now)
            {
                m_RVBtn.gameObject.SetActive(true);
                m_UnlockTime.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                m_RVBtn.gameObject.SetActive(false);
                m_UnlockTime.transform.parent.gameObject.SetActive(true);
                StartCoroutine(ShowUnlockTime());
            }
            m_ContentTxt.text = "点击按钮提前解锁";
        }
        else
        {
            m_RVBtn.gameObject.SetActive(false);
            m_UnlockTime.transform.parent.gameObject.SetActive(false);
            m_LockTxt.gameObject.SetActive(true);
            m_ContentTxt.text = string.Format("通关第{0}关解锁", m_ItemData.levelUnlock);
            if (m_ItemData.ItemId <= GameItemRecordData.Instantiate.CurUnlockItemIds)
            {
                m_IconImg.color = new Color(1f, 1f, 1f, 1f);
                m_LockTxt.text = "已 解 锁";
            }
            else
            {
                // Locked items get a dark translucent tint over the icon.
                m_IconImg.color = new Color(0f, 0f, 0f, 0.50980395f);
                m_LockTxt.text = "未 解 锁";
            }
        }
    }

    private void OnRvBtnClick()
    {
        if (DrasaNex.NorsalixAdsManager.Instance.IsRvReady)
        {
            GameAnalysisTool.TrackRVRequestEvent(m_RvKey);
            // Removing the handler before adding it keeps at most one subscription, even after
            // repeated taps.
            NorsalixEvents.rewardVideoResultEvent -= OnRvResultEvent;
            NorsalixEvents.rewardVideoResultEvent += OnRvResultEvent;
            DrasaNex.NorsalixAdsManager.Instance.ShowRewardVideo(new AdsItemData(m_RvKey, 1));
        }
        else
        {
            GameTipManage.Instance.CreateTipPopup(GameLocalization.Get("txt_rv_tip_not_ready"));
        }
    }

    private void OnRvResultEvent(AdsItemData pData, bool pRes)
    {
        // Detaches before the key check, so the handler runs once per request whatever the
        // outcome.
        NorsalixEvents.rewardVideoResultEvent -= OnRvResultEvent;
        if (pData.rvItemId != m_RvKey)
        {
            return;
        }
        if (pRes)
        {
            // Starts a cooldown of UNLOCK_ITEM_RV_LIMIT_MIN minutes from now and makes this item
            // the highest unlocked id.
            GameItemRecordData.Instantiate.NextUnlockItemTime = DateTime.Now.AddMinutes(GameConfigData.UNLOCK_ITEM_RV_LIMIT_MIN);
            GameItemRecordData.Instantiate.CurUnlockItemIds = m_ItemData.ItemId;
            // The popup is placed under the store popup's parent, and the list refreshes only when
            // the popup closes.
            var unlockPopup = GameUnlockItemPopup.Create(m_StorePopup.transform.parent, m_ItemData);
            unlockPopup.OnPopupClose = () =>
            {
                //更新碎块商店内容
                if (GameActionLibrary.OnUnlockItem != null)
                {
                    GameActionLibrary.OnUnlockItem(GameItemRecordData.Instantiate.CurUnlockItemIds);
                }
                //碎块商店按钮
                if (GameActionLibrary.OnChangeBreakItemLabelBtnRedPoint != null)
                {
                    GameActionLibrary.OnChangeBreakItemLabelBtnRedPoint();
                }
            };
        }
        else
        {
            GameTipManage.Instance.CreateTipPopup(GameLocalization.Get("txt_rv_tip_play_failed"));
        }
    }

    /// <summary>
    /// 启动倒计时更新界面
    /// </summary>
    /// <returns></returns>
    private System.Collections.IEnumerator ShowUnlockTime()
    {
        // Recomputes the remaining time each second and shows only Hours, Minutes and Seconds, so
        // 90 minutes left reads 01:30:00.
        while (GameItemRecordData.Instantiate.NextUnlockItemTime > DateTime.Now)
        {
            System.TimeSpan next = GameItemRecordData.Instantiate.NextUnlockItemTime - DateTime.Now;
            m_UnlockTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", next.Hours, next.Minutes, next.Seconds);
            yield return new WaitForSeconds(1.0f);
        }
        // When the cooldown ends, the video button returns without a full UpdateStatus call.
        m_RVBtn.gameObject.SetActive(true);
        m_UnlockTime.transform.parent.gameObject.SetActive(false);
        if (GameActionLibrary.OnChangeBreakItemLabelBtnRedPoint != null)
        {
            GameActionLibrary.OnChangeBreakItemLabelBtnRedPoint();
        }
    }
}
