/*
 * A popup that offers to raise a tool from m_ToolData to m_UpdateToolData in exchange for watching
 * a rewarded video. Create loads the prefab and calls InitData, which fills one icon-and-name row
 * for each tool and wires both buttons. The give-up button and a successful video both end in
 * OnCloseButtonClick, which passes m_Update to OnPopupClose, so the caller decides from that flag
 * whether to apply the upgrade.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GameUpdateToolPopup : GamePopupBase
{
    [SerializeField]
    private GameUINormalButton m_GiveUpBtn;
    [SerializeField]
    private GameUINormalButton m_RVBtn;
    // Old
    [SerializeField]
    private Image m_NormalIcon;
    [SerializeField]
    private Text m_NormalNameTxt;
    // New
    [SerializeField]
    private Image m_UpdateIcon;
    [SerializeField]
    private Text m_UpdateNameTxt;

    /// <summary>
    /// Receives true only after a video with this popup's key played successfully, and false when
    /// the player gives up.
    /// </summary>
    public Action<bool> OnPopupClose;

    private ToolItemBaseData m_ToolData;
    private ToolItemBaseData m_UpdateToolData;
    /// <summary>
    /// Serves as both the analytics key and the ad item id, and OnRvResultEvent matches results
    /// against it.
    /// </summary>
    private readonly string m_RvKey = "免费升级界面看视频升级购买锤子";

    public static GameUpdateToolPopup Create(Transform parent, ToolItemBaseData toolData ,ToolItemBaseData updateToolData)
    {
        GameUpdateToolPopup popup = GameLoadTool.Instantiate<GameUpdateToolPopup>("store/GameUpdateToolPopup", parent);
        popup.InitData(toolData, updateToolData);
        return popup;
    }

    private void InitData(ToolItemBaseData toolData, ToolItemBaseData updateToolData)
    {
        Init();
        m_ToolData = toolData;
        m_UpdateToolData = updateToolData;

        m_NormalIcon.sprite = Resources.Load<Sprite>(m_ToolData.IconPath);
        // For example, a level 2 tool named Hammer shows as "Lv.2 Hammer".
        m_NormalNameTxt.text = string.Format("Lv.{0} {1}", m_ToolData.ToolLevel, m_ToolData.ToolName);

        m_UpdateIcon.sprite = Resources.Load<Sprite>(m_UpdateToolData.IconPath);
        m_UpdateNameTxt.text = string.Format("Lv.{0} {1}", m_UpdateToolData.ToolLevel, m_UpdateToolData.ToolName);

        m_GiveUpBtn.OnUINormalBtnClick = OnCloseButtonClick;
        m_RVBtn.OnUINormalBtnClick = OnRVBtnClick;
    }

    private void OnRVBtnClick()
    {
        if (DrasaNex.NorsalixAdsManager.Instance.IsRvReady)
        {
            GameAnalysisTool.TrackRVRequestEvent(m_RvKey);
            // Removing before adding keeps exactly one subscription when the button is pressed
            // again before a result arrives.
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
        // Unsubscribes on any result, including one for another key, so a later result for this
        // key no longer reaches the popup.
        NorsalixEvents.rewardVideoResultEvent -= OnRvResultEvent;
        if (pData.rvItemId != m_RvKey)
        {
            return;
        }
        if (pRes)
        {
            m_Update = true;
            OnCloseButtonClick();
        }
        else
        {
            GameTipManage.Instance.CreateTipPopup(GameLocalization.Get("txt_rv_tip_play_failed"));
        }
    }

    private bool m_Update = false;
    public override void OnCloseButtonClick()
    {
        if (OnPopupClose != null)
        {
            // The callback runs before the base close, while the popup still exists.
            OnPopupClose(m_Update);
        }
        base.OnCloseButtonClick();
    }
}
