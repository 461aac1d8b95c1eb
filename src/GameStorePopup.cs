/*
 * Store popup with two tabs, hammer tools and break items, that share one scroll view. Init wires
 * every label button to OnLabelBtnClick, caches the content's RectTransform and GridLayoutGroup,
 * and then opens the first label's tab. Switching tabs destroys the previous views, creates one
 * view per data entry, sizes the content height to fit them and sets the scroll position. Closing
 * plays a shrink-and-move tween before the base close runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

/// <summary>
/// 商店界面
/// </summary>
public class GameStorePopup : GamePopupBase
{
    /// <summary>
    /// 滑动视野的内容物
    /// </summary>
    [SerializeField]
    private Transform m_ContentTrans;

    private RectTransform m_ContentRectTrans;
    private GridLayoutGroup m_ContentLayoutGroup;

    [SerializeField]
    private List<GameLabelButton> m_LabelBtns;

    /// <summary>
    /// 当前标签
    /// </summary>
    private LabelType m_CurLabelType;

    /// <summary>
    /// 商店物体
    /// </summary>
    private List<GameObject> m_StoreViews = new List<GameObject>();

    [SerializeField]
    private ScrollRect m_ScrollRect;

    public static GameStorePopup Create(Transform parent)
    {
        var storePopup = GameLoadTool.Instantiate<GameStorePopup>("Store/GameStorePopup", parent, GameLoadTool.TransStayOption.Non);
        storePopup.Init();
        return storePopup;
    }

    protected override void Init()
    {
        base.Init();
        foreach (var item in m_LabelBtns)
        {
            item.OnLabelBtnClick = OnLabelBtnClick;
        }

        m_ContentRectTrans = m_ContentTrans.GetComponent<RectTransform>();
        m_ContentLayoutGroup = m_ContentTrans.GetComponent<GridLayoutGroup>();

        // Init must cache the layout components before this call, because both switch methods use
        // them.
        OnLabelBtnClick(m_LabelBtns[0].LabelType);
    }

    /// <summary>
    /// 商店标签点击相应
    /// </summary>
    /// <param name="type"></param>
    private void OnLabelBtnClick(LabelType type)
    {
        // Clicking the active tab again does nothing, so the list is not rebuilt.
        if (m_CurLabelType == type)
        {
            return;
        }

        m_CurLabelType = type;

        foreach (var item in m_LabelBtns)
        {
            // Only the button whose LabelType matches the current tab is shown as selected.
            item.ChangeStatus(item.LabelType == m_CurLabelType);
        }

        switch (m_CurLabelType)
        {
            case LabelType.Store_Hammer:
                SwitchHummer();
                break;
            case LabelType.Store_Shard:
                SwitchBreakItem();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 切换到锤子界面
    /// </summary>
    private void SwitchHummer()
    {
        // The ScrollRect stays disabled while the content is rebuilt and moved, and is enabled
        // again at the end.
        m_ScrollRect.enabled = false;
        //移除物品
        if (m_StoreViews.Count != 0)
        {
            foreach (var view in m_StoreViews)
            {
                Destroy(view);
            }
            m_StoreViews.Clear();
        }

        var storeToolDatas = GameGLDData.Instantiate.ToolItemDatas.m_ToolItemBaseDatas;
        foreach (var item in storeToolDatas)
        {
            var storeToolView = GameStoreToolView.Create(m_ContentTrans, item);
            m_StoreViews.Add(storeToolView.gameObject);
        }
        // The height fits n cells with n-1 gaps: 10 tools with a cell height of 200 and spacing of
        // 20 give 2180.
        m_ContentRectTrans.sizeDelta = new Vector2(m_ContentRectTrans.sizeDelta.x,m_ContentLayoutGroup.cellSize.y* storeToolDatas.Count +m_ContentLayoutGroup.spacing.y*(storeToolDatas.Count-1));

        float curPosY = 0;

        // With CurToolMaxLevel 8, viewCount is 2, so the content moves up by two cells and one gap
        // (420 with the figures above); at level 6 or below it stays at the top.
        int viewCount = GameToolRecordData.Instantiate.CurToolMaxLevel - 6;

        if (viewCount >= 1)
        {
            curPosY = m_ContentLayoutGroup.cellSize.y * viewCount + m_ContentLayoutGroup.spacing.y * (viewCount - 1);
        }

        m_ContentTrans.localPosition = new Vector3(m_ContentTrans.localPosition.x, curPosY, m_ContentTrans.localPosition.z);
        m_ScrollRect.enabled = true;
    }

    /// <summary>
    /// 切换到碎块界面
    /// </summary>
    public void SwitchBreakItem()
    {
        m_ScrollRect.enabled = false;
        //移除物品
        if (m_StoreViews.Count != 0)
        {
            foreach (var view in m_StoreViews)
            {
                Destroy(view);
            }
            m_StoreViews.Clear();
        }

        var BreakItemDatas = GameGLDData.Instantiate.BreakItemDatas.m_BreakItemBaseDatas;

        // Locked items are added first and unlocked ones after them, so the grid lists them in
        // that order, and each pass keeps the data order.
        foreach (var item in BreakItemDatas)
        {
            if (item.ItemId > GameItemRecordData.Instantiate.CurUnlockItemIds)
            {
                var storeItemView = GameStoreItemView.Create(m_ContentTrans, item, this);
                m_StoreViews.Add(storeItemView.gameObject);
            }
        }

        foreach (var item in BreakItemDatas)
        {
            if (item.ItemId <= GameItemRecordData.Instantiate.CurUnlockItemIds)
            {
                var storeItemView = GameStoreItemView.Create(m_ContentTrans, item, this);
                m_StoreViews.Add(storeItemView.gameObject);
            }
        }

        m_ContentRectTrans.sizeDelta = new Vector2(m_ContentRectTrans.sizeDelta.x, m_ContentLayoutGroup.cellSize.y * BreakItemDatas.Count + m_ContentLayoutGroup.spacing.y * (BreakItemDatas.Count - 1));
        // The break item list always opens at the top.
        m_ContentTrans.localPosition = new Vector3(m_ContentTrans.localPosition.x, 0.0f, m_ContentTrans.localPosition.z);
        
        m_ScrollRect.enabled = true;
    }
    public override void OnCloseButtonClick()
    {
        // Hides the gray background at once rather than fading it.
        if (GrayBgCanvas != null)
        {
            GrayBgCanvas.alpha = 0;
        }
        if (ScaleTrans != null)
        {
            // Shrinks and moves the panel toward MoveToTrans over 0.15 s. The base close runs only
            // when the move completes, or at once when ScaleTrans is null.
            LeanTween.scale(ScaleTrans.gameObject, Vector3.zero, 0.15f);
            LeanTween.move(ScaleTrans.gameObject, MoveToTrans.position, 0.15f).setOnComplete(() =>
            {
                base.OnCloseButtonClick();
            });
        }
        else
        {
            base.OnCloseButtonClick();
        }
    }
}
