/*
 * One slot of the merge board. It reads its item from MixtureGameData by m_Index and shows an
 * empty slot, a hammer with a level label, a gift box or a super gift box. While it holds a
 * hammer, a coroutine pays gold on a timer. Pointer and drag handlers lift the hammer and report
 * the drop position through GameActionLibrary. Tapping a box opens it. ShowReplaceEffect and
 * ShowMixtureEffect call UpdateView, so the slot's data must already hold the result. Merges can
 * also trigger interstitial ads gated by counters in GameData.
 */
using System.Collections;
using System.Collections.Generic;
using System.Numerics;
using Zalvivia;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vector3 = UnityEngine.Vector3;

// 合成锤子显示
public class MixtureToolView : MonoBehaviour ,IBeginDragHandler, IDragHandler, IEndDragHandler,IPointerUpHandler,IPointerDownHandler
{
    public Image IconImage;
    [SerializeField]
    private Image m_Icon;
    [SerializeField]
    private Image m_GiftImg;
    [SerializeField]
    private Text m_LevelTxt;
    [SerializeField]
    private MixtureViewIndex m_Index;
    private Canvas m_Canvas;
    /// <summary>
    /// Null when the slot holds nothing; the AddGlod loop ends once it is null.
    /// </summary>
    public MixtureItemData m_ItemData;
    private ToolItemBaseData m_CurItemBaseData;
    private bool m_IsFree = true;    // 锤子是否为空

    private Vector3 m_IconNormalPos;

    private MixtureGameControl m_MixtureGameControl;
    private bool m_Inited = false;
    private Animator m_Animator;
    public RuntimeAnimatorController AnimController;

    private void Awake()
    {
        // Awake runs before OnEnable's first UpdateView, so the icon's resting spot is cached
        // before anything moves it; every reset and tween returns here.
        m_IconNormalPos = m_Icon.transform.localPosition;
    }

    private void Start()
    {
        // m_Canvas and m_MixtureGameControl are only set here, so the pointer handlers and the
        // super-gift callback need Start to have run.
        m_Canvas = m_Icon.GetComponent<Canvas>();
        m_MixtureGameControl = GetComponentInParent<MixtureGameControl>();
    }
    private bool m_IsEnable = false; //显示隐藏判断
    public bool IsEnable
    {
        get { return m_IsEnable; }
        set
        {
            m_IsEnable = value;
            // Toggling the GameObject fires OnEnable's refresh or OnDisable's coroutine stop.
            gameObject.SetActive(m_IsEnable);
        }
    }

    private void OnEnable()
    {
        UpdateView();
    }

    private void OnDisable()
    {
        // Clearing the handle matters because UpdateView only starts a payout loop while it is
        // null.
        if (m_AddGlodCoro != null)
        {
            StopCoroutine(m_AddGlodCoro);
            m_AddGlodCoro = null;
        }
    }

    private Coroutine m_AddGlodCoro;

    /// <summary>
    /// Payout loop. Each cycle waits a level-based interval scaled by GameRecordData.GlodSpeed,
    /// then pays GoldPerSecond times GameData.GlodSpeed for that interval. It runs until m_ItemData
    /// is null or until it is stopped through m_AddGlodCoro.
    /// </summary>
    IEnumerator AddGlod()
    {
        while (m_ItemData!=null)
        {
            // The interval drops 0.15 s per level, with a 3 s floor: level 1 gives 5.85 s, level
            // 10 gives 4.5 s, and level 20 and above give 3 s.
            float time = 6f - m_ItemData.HammerLevel * 0.15f;
            if (time <3f)
            {
                time = 3f;
            }
            // The wait is interval × 100 / GlodSpeed, so a speed of 100 keeps the base interval
            // and 200 halves it: 5.85 s becomes 2.925 s.
            yield return new WaitForSeconds(time * 100 / GameRecordData.Instance.GlodSpeed);
            if (m_ItemData != null)
            {
                // While the player holds the icon the animation is skipped, but gold is still
                // paid.
                if (!m_IsClick)
                {
                    // The Animator is fetched, or added, once on the first payout, then reused.
                    if (m_Animator == null)
                    {
                        m_Animator = IconImage.GetComponent<Animator>();
                        if (m_Animator == null)
                        {
                            m_Animator = IconImage.gameObject.AddComponent<Animator>();
                        }
                        m_Animator.runtimeAnimatorController = AnimController;
                    }
                    m_Animator.Play("play",0,0);
                }
                // The interval is turned into whole milliseconds so fractions survive BigInteger
                // math: GoldPerSecond "10", speed 1 and 5.85 s give 10 × 1 × 5850 / 1000 = 58.
                var value = BigInteger.Parse(m_CurItemBaseData.GoldPerSecond) * GameData.Instance.GlodSpeed * (BigInteger)(time * 1000) / 1000;
                GameAddGlodControl.Create(transform, value);
                GameGlodRecordData.Instantiate.AddGlod(value);
            }
        }
    }


    /// <summary>
    /// True between OnBeginDrag and OnEndDrag; OnPointerUp reads it to decide whether to snap the
    /// icon home itself.
    /// </summary>
    private bool m_IsDraging = false;    // 是否正在拖动
    /// <summary>
    /// True from OnPointerDown to a hammer's OnPointerUp.
    /// </summary>
    private bool m_IsClick = false;

    public bool IsFree
    {
        get { return m_IsFree; }
        set { m_IsFree = value; }
    }

    public MixtureViewIndex Index
    {
        get { return m_Index; }
        set { m_Index = value; }
    }

    /// <summary>
    /// 更新View
    /// </summary>
    public void UpdateView()
    {
        // Resets the icon home, reloads this slot's item by m_Index and branches on its type, with
        // a null item treated as Type_None. Each branch sets visibility and m_IsFree, and decides
        // whether the payout loop runs.
        m_Icon.transform.localPosition = m_IconNormalPos;
        m_ItemData = MixtureGameData.Instantiate.GetMixtureItemData(m_Index);
        m_CurBtnType = MixtureToolBtnType.Type_None;
        if (m_ItemData != null)
        {
            m_CurBtnType = m_ItemData.m_Type;
        }
        switch (m_CurBtnType)
        {
            case MixtureToolBtnType.Type_None:
                {
                    IconImage.sprite = null;
                    m_Icon.gameObject.SetActive(false);
                    m_GiftImg.gameObject.SetActive(false);
                    m_LevelTxt.transform.parent.gameObject.SetActive(false);
                    m_IsFree = true;
                    if (m_AddGlodCoro != null)
                    {
                        StopCoroutine(m_AddGlodCoro);
                        m_AddGlodCoro = null;
                    }
                }
                break;
            case MixtureToolBtnType.Type_Tool:
                {
                    // A hammer level with no table entry gets the same empty look as Type_None,
                    // and the slot is marked free.
                    m_CurItemBaseData = GameGLDData.Instantiate.ToolItemDatas.GetToolBaseData(m_ItemData.HammerLevel);
                    if (m_CurItemBaseData != null)
                    {
                        IconImage.sprite = Resources.Load<Sprite>(m_CurItemBaseData.IconPath);
                        // pNeedScale is m_Inited, so the pop-in only plays once the delayed call
                        // below has set it true.
                        ShowScaleEffect(m_Icon.gameObject, m_Inited ,true);
                        m_GiftImg.gameObject.SetActive(false);
                        m_LevelTxt.transform.parent.gameObject.SetActive(true);
                        m_LevelTxt.text = m_CurItemBaseData.ToolLevel.ToString();
                        m_IsFree = false;
                        // The null check keeps repeated refreshes of a hammer slot from stacking
                        // payout loops.
                        if (m_AddGlodCoro == null)
                        {
                            m_AddGlodCoro = StartCoroutine(AddGlod());
                        }
                    }
                    else
                    {
                        IconImage.sprite = null;
                        m_Icon.gameObject.SetActive(false);
                        m_GiftImg.gameObject.SetActive(false);
                        m_LevelTxt.transform.parent.gameObject.SetActive(false);
                        m_IsFree = true;
                        if (m_AddGlodCoro != null)
                        {
                            StopCoroutine(m_AddGlodCoro);
                            m_AddGlodCoro = null;
                        }
                    }
                }
                break;
            case MixtureToolBtnType.Type_Gift:
                {
                    IconImage.sprite = null;
                    m_Icon.gameObject.SetActive(false);
                    // Boxes show in m_GiftImg at the sprite's native size; m_Icon is hidden and
                    // payouts stop, yet the slot counts as taken.
                    m_GiftImg.sprite = Resources.Load<Sprite>("common_box");
                    //原始图片大小
                    m_GiftImg.SetNativeSize();
                    ShowScaleEffect(m_GiftImg.gameObject, m_Inited,false);
                    m_LevelTxt.transform.parent.gameObject.SetActive(false);
                    m_IsFree = false;
                    if (m_AddGlodCoro != null)
                    {
                        StopCoroutine(m_AddGlodCoro);
                        m_AddGlodCoro = null;
                    }
                }
                break;
            case MixtureToolBtnType.Type_SuperGift:
                {
                    IconImage.sprite = null;
                    m_Icon.gameObject.SetActive(false);
                    m_GiftImg.sprite = Resources.Load<Sprite>("super_box_002");
                    //原始图片大小
                    m_GiftImg.SetNativeSize();
                    ShowScaleEffect(m_GiftImg.gameObject, m_Inited,false);
                    m_LevelTxt.transform.parent.gameObject.SetActive(false);
                    m_IsFree = false;
                    if (m_AddGlodCoro != null)
                    {
                        StopCoroutine(m_AddGlodCoro);
                        m_AddGlodCoro = null;
                    }
                }
                break;
            default:
                {
                    IconImage.sprite = null;
                    m_Icon.gameObject.SetActive(false);
                    m_GiftImg.gameObject.SetActive(false);
                    m_LevelTxt.transform.parent.gameObject.SetActive(false);
                    m_IsFree = true;
                    if (m_AddGlodCoro != null)
                    {
                        StopCoroutine(m_AddGlodCoro);
                        m_AddGlodCoro = null;
                    }
                }
                break;
        }
        // m_Inited turns true 0.1 s after the first refresh, or after SetAsNew. Refreshes inside
        // that window show items at full size without the pop-in.
        if (m_Inited == false)
        {
            LeanTween.delayedCall(gameObject, 0.1f, () =>
            {
                m_Inited = true;
            });
        }
    }

    // 开始生成
    public void SetAsNew()
    {
        m_Inited = false; // 需要进入动画
    }


    void ShowScaleEffect(GameObject pTarget, bool pNeedScale, bool pShowMixEffect = false)
    {
        // Only a hidden object has its scale set. One already showing keeps its scale and simply
        // stays active.
        if (pTarget.activeSelf == false)
        {
            if (pNeedScale)
            {
                pTarget.transform.localScale = Vector3.zero;
                // For hammers, the scale-up waits 0.15 s so the particle burst starts first.
                float delay = pShowMixEffect ? 0.15f : 0;
                if (pShowMixEffect)
                {
                    // Removed once played, as the merge effect is.
                    ParticleSystem tParticle = GameLoadTool.Instantiate<ParticleSystem>("Effect/mixtureEffect", transform);
                    tParticle.Play();
                    Destroy(tParticle.gameObject, 0.5f);
                }
                LeanTween.scale(pTarget, Vector3.one, 0.4f).setDelay(delay).setEaseOutBack();
            }
            else
            {
                pTarget.transform.localScale = Vector3.one;
            }
        }
        pTarget.SetActive(true);
    }


    // 替换前特效
    public IEnumerator ShowReplaceEffect(Vector3 pos)
    {
        // Refreshes from the data, then moves the icon to world position pos and slides it home
        // while growing to 1.4x. It settles back to 1x; the whole effect takes 0.4 s.
        UpdateView();
        m_Icon.transform.position = pos;
        LeanTween.moveLocal(m_Icon.gameObject, m_IconNormalPos, 0.2f);
        LeanTween.scale(m_Icon.gameObject, Vector3.one * 1.4f, 0.2f);
        yield return new WaitForSeconds(0.3f);
        LeanTween.scale(m_Icon.gameObject, Vector3.one, 0.1f);
        yield return new WaitForSeconds(0.1f);
    }


    public IEnumerator ShowMixtureEffect(bool isChangeMaxLevel)
    {
        // Merges count toward the ad counter only once the top unlocked hammer level has reached
        // ShowPageAdsHummerLevel.
        if (GameToolRecordData.Instantiate.CurToolMaxLevel >= GameData.Instance.ShowPageAdsHummerLevel)
        {
            GameData.Instance.CurMixedHummerCount++;
        }
        
        // The copy uses m_CurItemBaseData from the last refresh, so it shows the pre-merge sprite.
        // The two icons slide 100 units apart, then snap together.
        GameMoveToolIcon moveIcon = GameMoveToolIcon.Create(m_Icon.transform.parent, m_Icon.transform.localPosition, m_CurItemBaseData.IconPath);

        LeanTween.moveLocalX(moveIcon.gameObject, m_IconNormalPos.x + 100, 0.180f);
        LeanTween.moveLocalX(m_Icon.gameObject, m_IconNormalPos.x - 100, 0.180f);
        yield return new WaitForSeconds(0.22f);
        LeanTween.moveLocalX(moveIcon.gameObject, m_IconNormalPos.x, 0.1f).setEase(LeanTweenType.easeInQuad);
        LeanTween.moveLocalX(m_Icon.gameObject, m_IconNormalPos.x, 0.1f).setEase(LeanTweenType.easeInQuad);
        yield return new WaitForSeconds(0.1f);
        Destroy(moveIcon.gameObject);

        // Only now is the merged result read and shown, growing from zero with the merge
        // particles.
        UpdateView();
        m_Icon.transform.localScale = Vector3.zero;
        LeanTween.scale(m_Icon.gameObject, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutBack);

        ParticleSystem tParticle = GameLoadTool.Instantiate<ParticleSystem>("Effect/mixtureEffect", transform);
        tParticle.Play();
        yield return new WaitForSeconds(0.5f);
        Destroy(tParticle.gameObject);
        // If the merge raised the top level, the unlock popup opens. Its close callback either
        // continues tutorial step 2 or may show an ad.
        if (isChangeMaxLevel)
        {
            // RvWatched is cleared before the popup opens and again at the end of its close
            // callback. If it is true when the popup closes, the ad is skipped.
            GameData.Instance.RvWatched = false;
            var toolData = GameGLDData.Instantiate.ToolItemDatas.GetToolBaseData(GameToolRecordData.Instantiate.CurToolMaxLevel);
            var gameControl = FindObjectOfType<MixtureGameControl>();
            GameUnlockToolPopup.Create(GamePopupParent.Instance.transform, toolData).OnPopupClose = () =>
            {
                if (GameRecordData.Instance.CurTutorialStep == 2)
                {
                    gameControl.ShowTutorial();
                }
                else
                {
                    // An ad is due once ShowPageAdsTimeCount has fallen below zero; showing one
                    // resets it to ShowPageAdsTimeLimit.
                    bool isShowAds = GameData.Instance.ShowPageAdsTimeCount < 0;
                    bool isShowTools = GameToolRecordData.Instantiate.CurToolMaxLevel >= GameData.Instance.ShowPageAdsHummerLevel;
                    // A B 组显示广告
                    if (GameData.Instance.ABTestGroup >= 0 && GameData.Instance.ABTestGroup <= 1  && GameData.Instance.RvWatched == false && isShowAds && isShowTools)
                    {
                        string key = "新等级锤子合成";
                        DrasaNex.NorsalixAnalysisManager.Instance.CurFullScreenAdPlace = key;
                        m_PageAdsKey = key;
                        GameAnalysisTool.TrackIntersititialRequestEvent(key);
                        // UseFuScOrPageAds chooses full-screen ads over page ads. If the chosen
                        // kind is not ready, nothing is shown and the cooldown is not reset.
                        if (GameData.Instance.UseFuScOrPageAds == true)
                        {
                            if (DrasaNex.NorsalixAdsManager.Instance.IsFuScAdsReady)
                            {
                                GameData.Instance.ShowPageAdsTimeCount = GameData.Instance.ShowPageAdsTimeLimit;
                                DrasaNex.NorsalixAdsManager.Instance.ShowFullScreenAds(new AdsItemData(key, 1));
                            }
                        }
                        else
                        {
                            if (DrasaNex.NorsalixAdsManager.Instance.IsPageAdsReady)
                            {
                                GameData.Instance.ShowPageAdsTimeCount = GameData.Instance.ShowPageAdsTimeLimit;
                                DrasaNex.NorsalixAdsManager.Instance.ShowPageAds();
                            }
                        }
                    }
                }
                
                GameData.Instance.RvWatched = false;
            };
        }
        else
        {
            // 连续合成20次显示广告
            if (GameData.Instance.CurMixedHummerCount >= 20)
            {
                var abTestGroup = GameData.Instance.ABTestGroup;
                // Only group 0 gets this ad. The merge counter is cleared once the group and
                // cooldown checks pass, before ad readiness is checked. Other groups keep counting
                // past 20.
                if (abTestGroup == 0 && GameData.Instance.ShowPageAdsTimeCount < 0)
                {
                    GameData.Instance.CurMixedHummerCount = 0;
                    string key = "连续十把锤子合成";
                    DrasaNex.NorsalixAnalysisManager.Instance.CurFullScreenAdPlace = key;
                    m_PageAdsKey = key;
                    GameAnalysisTool.TrackIntersititialRequestEvent(key);
                    if (GameData.Instance.UseFuScOrPageAds == true)
                    {
                        if (DrasaNex.NorsalixAdsManager.Instance.IsFuScAdsReady)
                        {
                            // The result handler is added before showing, so the cooldown is set
                            // again when the full-screen result comes back.
                            NorsalixEvents.fullScreenAdsResultAc += OnFuScResultEvent;
                            GameData.Instance.ShowPageAdsTimeCount = GameData.Instance.ShowPageAdsTimeLimit;
                            DrasaNex.NorsalixAdsManager.Instance.ShowFullScreenAds(new AdsItemData(key, 1));
                        }
                    }
                    else
                    {
                        if (DrasaNex.NorsalixAdsManager.Instance.IsPageAdsReady)
                        {
                            GameData.Instance.ShowPageAdsTimeCount = GameData.Instance.ShowPageAdsTimeLimit;
                            DrasaNex.NorsalixAdsManager.Instance.ShowPageAds();
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Placement key of the last ad requested here; OnFuScResultEvent matches results against it.
    /// </summary>
    private string m_PageAdsKey = "Temp";
    /// <summary>
    /// Results for other placements are ignored. A matching result unsubscribes the handler and
    /// restarts the cooldown, so each subscription serves one result.
    /// </summary>
    private void OnFuScResultEvent(AdsItemData pData, bool pRes)
    {
        if (m_PageAdsKey != pData.rvItemId) return;
        NorsalixEvents.fullScreenAdsResultAc -= OnFuScResultEvent;
        GameData.Instance.ShowPageAdsTimeCount = GameData.Instance.ShowPageAdsTimeLimit;
    }

    [SerializeField]
    private Camera m_Camera;
    // 开始拖动
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Drags act only on a hammer; boxes and empty slots ignore them.
        if (m_CurBtnType != MixtureToolBtnType.Type_Tool)
        {
            return;
        }
        if (m_IsFree)   return;
        m_IsDraging = true;
        // The icon follows the pointer through m_Camera, shifted by Offset: 30 left and 80 up in
        // local space.
        m_Icon.transform.position = m_Camera.ScreenToWorldPoint(eventData.position);
        m_Icon.transform.localPosition += Offset;
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (m_CurBtnType != MixtureToolBtnType.Type_Tool)
        {
            return;
        }
        if (m_IsFree) return;
        m_Icon.transform.position = m_Camera.ScreenToWorldPoint(eventData.position);
        m_Icon.transform.localPosition += Offset;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (m_CurBtnType != MixtureToolBtnType.Type_Tool)
        {
            return;
        }
        if (m_IsFree) return;
        // The sort override set in OnPointerDown is dropped before the screen position is
        // reported.
        m_Canvas.overrideSorting = false;
        GameActionLibrary.OnMixtureToolViewDragEnd(this, eventData.position);
        m_IsDraging = false;
    }

    Vector3 Offset = new Vector3(-30, 80f,0);
    /// <summary>
    /// 检测是否能交换，当前位置是否是自己
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public bool CheckReplaceItem(Vector3 pos)
    {
        // Tests a point 10 units below pos against this slot's rect, so a drop up to 10 units
        // above the top edge still counts, and the bottom 10 units do not.
        if (RectTransformUtility.RectangleContainsScreenPoint(transform.GetComponent<RectTransform>(),
            pos - new Vector3(0f, 10, 0f), m_Camera))
        {
            return true;
        }
        return false;
    }

    [SerializeField]
    private GameTrayEffect m_Tray;


    public void OnPointerUp(PointerEventData eventData)
    {
        Debug.LogError("~~~~~~OnPointerUp");
        switch (m_CurBtnType)
        {
            case MixtureToolBtnType.Type_Tool:
                {
                    // A hammer released without a drag snaps home and drops its sort override;
                    // after a drag, OnEndDrag has already dropped it.
                    m_IsClick = false;
                    GameActionLibrary.OnMixtureToolViewClickUp();
                    if (!m_IsDraging)
                    {
                        m_Canvas.overrideSorting = false;
                        m_Icon.transform.localPosition = m_IconNormalPos;
                    }
                    break;
                }
            case MixtureToolBtnType.Type_Gift:
                {
                    GameAnalysisTool.TrackEvent("普通盒子获取");
                    GameAudioManager.Instantiate.PlaySfx(GameSoundData.Instantiate.Common_Unlock);
                    // A plain box turns into a hammer of random level via GenerateGiftToolLevel,
                    // written to the data before the view refreshes.
                    MixtureGameData.Instantiate.UpdateMixtureItemData(m_ItemData, GenerateGiftToolLevel());
                    UpdateView();
                    break;
                }
            case MixtureToolBtnType.Type_SuperGift:
                {
                    // Nothing changes until the popup's close callback runs; the callback receives
                    // whether the rewarded ad was watched.
                    GameSuperGiftPopup.Create(GamePopupParent.Instance.transform).OnSuperGiftPopupClose = (watchRv) =>
                    {
                        GameAudioManager.Instantiate.PlaySfx(GameSoundData.Instantiate.Common_Unlock);
                        // The super box first becomes a plain box in this slot, in the save too. Then
                        // 1 box, or 4 if the rewarded ad was watched, goes to other slots, and any
                        // that find no free slot are banked as saved boxes.
                        m_ItemData.m_Type = MixtureToolBtnType.Type_Gift;
                        GameToolRecordData.Instantiate.SetToolViewLevel((int)m_ItemData.m_Index, -1);
                        // With m_Inited false and m_GiftImg hidden, the next UpdateView shows the
                        // plain box at full size at once.
                        SetAsNew();
                        m_GiftImg.gameObject.SetActive(false);
                        UpdateView();
                        int max = watchRv ? 4 : 1;
                        for (int i = 0; i <max; i++)
                        {
                            bool result = m_MixtureGameControl.GenerateToolView(-1, MixtureToolBtnType.Type_Gift,true);
                            if (!result)
                            {
                                GameRecordData.Instance.AddSavedGiftBox(1);
                            }
                        }
                    };
                    break;
                }
        }
    }

    /// <summary>
    /// Item type copied by UpdateView; every pointer and drag handler branches on it rather than on
    /// m_ItemData.
    /// </summary>
    private MixtureToolBtnType m_CurBtnType = MixtureToolBtnType.Type_None;
    public void ShowOrHideTray(bool show)
    {
        m_Tray.gameObject.SetActive(show);
    }
    // 生成礼箱的锤子等级
    private int GenerateGiftToolLevel()
    {
        // Builds a weighted list in which index i appears GiftBoxGenerateHummerProbability[i]
        // times, picks one entry, and subtracts it from CurGenerateLevel, with a floor of 1. With
        // weights {5, 3, 2} and generate level 4, the result is level 4 at 50%, 3 at 30% and 2 at
        // 20%.
        List<int> list = new List<int>();
        int level;
        for (int index = 0; index < GameConfigData.GiftBoxGenerateHummerProbability.Length; index++)
        {
            for (int i = 0; i < GameConfigData.GiftBoxGenerateHummerProbability[index]; i++)
            {
                list.Add(index);
            }
        }
        level = GameToolRecordData.Instantiate.CurGenerateLevel - list[Random.Range(0, list.Count)];
        if (level < 1)
        {
            level = 1;
        }
        return level;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (m_CurBtnType != MixtureToolBtnType.Type_Tool)
        {
            return;
        }
        if (m_IsFree) return;
        // Pressing a hammer marks it clicked and announces the drag start. It then lifts the icon
        // above other slots with a sort override and jumps it to the pointer.
        m_IsClick = true;
        GameActionLibrary.OnMixtureToolViewDragStart(this);
        
        m_Canvas.overrideSorting = true;
        m_Icon.transform.position = m_Camera.ScreenToWorldPoint(eventData.position);
        m_Icon.transform.localPosition += Offset;
    }
}
