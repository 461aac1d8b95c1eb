/*
 * Runs the hammer-merging mini game screen: a list of tool slots, a buy button, a recycle drop
 * zone and a select zone. Init rebuilds slot contents from saved records and wires the button and
 * drag callbacks. Each drop goes through OnDragEnd, which recycles, moves, merges or selects the
 * dragged item depending on where it lands and on the tutorial step. The tutorial step in
 * GameRecordData goes from 0 to 5 as the player buys, merges, recycles, selects and presses play.
 * ShowTutorial and HideTutorial lift and restore the sorting of the element each step points at.
 * From step 5 on, Update runs gift timers that fill free slots or save gifts for
 * TryToGenerateSavedHummer to place later.
 */
using System.Collections.Generic;
using BigInteger = System.Numerics.BigInteger;
using Zalvivia;
using DrasaNex;
using UnityEngine;
using UnityEngine.UI;

// 合成锤子游戏主控制器
public class MixtureGameControl : MonoBehaviour
{
    /// <summary>
    /// Its click buys a hammer. It is hidden while a drag is in progress, when the recycle zone
    /// takes its place.
    /// </summary>
    [SerializeField] private GameMixtureGenerateButton m_GenerateBtn;

    [SerializeField] private GameUINormalButton m_PlayBtn;
    [SerializeField] private GameUINormalButton m_SettingBtn;
    [SerializeField] private GameUINormalButton m_StoreBtn;
    [SerializeField] private GameUINormalButton m_TaskBtn;
    [SerializeField] private GameUINormalButton m_LotteryBtn;

    private readonly string m_BannerKey = "小游戏界面";

    public GameObject HandTipUi;
    public int m_TipType = -1;
    private float m_TipCount = 0;

    private float m_OldPosY;

    public Transform BottomTrans;

    private float m_OldPlatePosY;

    /// <summary>
    /// Countdowns in seconds until the next normal and super gift box. They only run once the
    /// tutorial step is 5 or more.
    /// </summary>
    private float m_NormalGiftTime = 40f;
    private float m_SuperGiftTime = 180f;

    private Camera m_UiCamera;
    private float m_CanvasHeight;
    /// <summary>
    /// Threshold for Screen.height / Screen.width in SetBannerStatus. Screens at or below it get
    /// the larger banner offsets.
    /// </summary>
    private const float SAFE_AREA_ASPECT = 1.7977529f;

    private GameTutorialTipPopup m_TutorialPopup;

    // 初始化
    public void Init()
    {
        // Both starting Y positions are read here, so BottomTrans and m_ToolShowView must be
        // assigned before Init runs.
        m_OldPosY = BottomTrans.localPosition.y;
        m_OldPlatePosY = m_ToolShowView.transform.localPosition.y;

        // The Auto and Debug buttons only get shown and wired in the editor or in debug mode.
        if (Application.isEditor || GlobalSettingData.Instance.isDebugMode)
        {
            InitDebug();
        }
    
        HandTipUi.SetActive(false);

        // The drag callbacks are plain assignments, so this controller replaces any handler that
        // was already on GameActionLibrary.
        m_GenerateBtn.OnUINormalBtnClick = OnGenerateBtnClick;

        GameActionLibrary.OnMixtureToolViewDragStart = OnDragStart;
        GameActionLibrary.OnMixtureToolViewDragEnd = OnDragEnd;
        GameActionLibrary.OnMixtureToolViewClickUp = OnViewClickUp;
        
        m_PlayBtn.OnUINormalBtnClick = OnPlayBtnClick;
        m_SettingBtn.OnUINormalBtnClick = OnSettingBtnClick;
        m_StoreBtn.OnUINormalBtnClick = OnStoreBtnClick;
        m_TaskBtn.OnUINormalBtnClick = OnTaskBtnClick;
        m_LotteryBtn.OnUINormalBtnClick = OnLotteryBtnClick;

        // This is the only event added with +=, and OnDestroy removes it again.
        GameActionLibrary.OnMaxLevelChange += OnMaxLevelChange;

        // A slot is enabled when its Index is below CurToolMaxLevel + 4. For example, a max level
        // of 3 enables indices 0 to 6. Enabled slots with a saved value are then restored.
        for (int i = 0; i < m_MixtureToolViews.Count; i++)
        {
            if ((int)m_MixtureToolViews[i].Index < GameToolRecordData.Instantiate.CurToolMaxLevel + 4)
            {
                m_MixtureToolViews[i].IsEnable = true;
                int level = GameToolRecordData.Instantiate.GetToolViewLevel((int)m_MixtureToolViews[i].Index);

                // The saved slot value encodes its contents: 0 is empty, -1 a gift box, -2 a super
                // gift box, and any other value a tool of that level.
                if (level != 0)
                {
                    MixtureToolBtnType type = MixtureToolBtnType.Type_Tool;

                    if (level == -1)
                    {
                        type = MixtureToolBtnType.Type_Gift;
                    }

                    if (level == -2)
                    {
                        type = MixtureToolBtnType.Type_SuperGift;
                    }

                    MixtureGameData.Instantiate.AddMixtureItemData(m_MixtureToolViews[i].Index, level, type);
                    m_MixtureToolViews[i].UpdateView();
                }
            }
            else
            {
                m_MixtureToolViews[i].IsEnable = false;
            }
        }
    }

    // 设置 Banner条状态
    public void SetBannerStatus(bool pEnable)
    {
        // Offsets in local units for the bottom bar and the select zone while a banner is shown.
        // Both go back to 0 when the banner is hidden.
        float bottomDis = 50f;
        float tipDis = 25f;

        // Example: 1920x1080 gives 1.777, which is below the threshold and uses 110/40. 2340x1080
        // gives about 2.17 and keeps 50/25.
        float screenAspect = (float)Screen.height / (float)Screen.width;

        if (screenAspect <= SAFE_AREA_ASPECT)
        {
            bottomDis = 110f;
            tipDis = 40f;
        }

        NorsalixOnGUIDebug.Log("SetBannerStatus " + Screen.dpi);

        Vector3 t_Pos = BottomTrans.localPosition;
        t_Pos.y = pEnable ? bottomDis : 0f;
        BottomTrans.localPosition = t_Pos;

        t_Pos = m_ToolShowView.transform.localPosition;
        t_Pos.y = pEnable ? tipDis : 0f;
        m_ToolShowView.transform.localPosition = t_Pos;
    }

    // 打开免费领锤子弹窗
    private void OnLotteryBtnClick()
    {
        GameLotteryPopup.Create(GamePopupParent.Instance.transform);
    }

    // 最大锤子等级提升
    private void OnMaxLevelChange()
    {
        // Remembered until the next merge, which passes it to ShowMixtureEffect and then clears
        // it.
        m_IsMaxLevelChange = true;

        for (int i = 0; i < m_MixtureToolViews.Count; i++)
        {
            // Same enable rule as in Init, run again because a higher max level unlocks more
            // slots.
            if ((int)m_MixtureToolViews[i].Index < GameToolRecordData.Instantiate.CurToolMaxLevel + 4)
            {
                m_MixtureToolViews[i].IsEnable = true;
            }
            else
            {
                m_MixtureToolViews[i].IsEnable = false;
            }
        }
    }

    // 打开 商店弹窗
    private void OnStoreBtnClick()
    {
        GameStorePopup.Create(GamePopupParent.Instance.transform);
    }

    // 打开任务弹窗
    private void OnTaskBtnClick()
    {
        GameTaskPopup.Create(GamePopupParent.Instance.transform);
    }

    // 打开设置弹窗
    private void OnSettingBtnClick()
    {
        Debug.LogError("Setting Button Click !");
        ShowSettingPopup();
    }

    // 打开设置弹窗
    public void ShowSettingPopup()
    {
        NorsalixDialogManager.Instance.CreateNewDialog("Setting/GameSettingPopup");
    }

    // 点击小游戏开始按钮，开始小游戏
    private void OnPlayBtnClick()
    {
        // Pressing play during step 4 ends the tutorial, the same way a tap in Update does.
        if (GameRecordData.Instance.CurTutorialStep == 4)
        {
            GameRecordData.Instance.CurTutorialStep = 5;
            NorsalixAdsManager.Instance.ShouldShowBanner = true;
            GameManager.Instance.BannerTimeCount = 0;

            // HideTutorial must run after the step is set to 5: its case 5 resets the play
            // button's sorting and starts the airplane.
            HideTutorial();
        }

        HideMixtureGame();
    }

    // 隐藏合成锤子小游戏
    public void HideMixtureGame()
    {
        // 隐藏合成页面的飞机
        GameManager.Instance.HideAirplane();

        // Resets the banner state in GameManager both when the game is left and when it is shown.
        GameManager.Instance.m_BannerClosed = false;
        GameManager.Instance.BannerTimeCount = 0;

        // Leaving this screen counts as entering the mini game. The entry is tracked, GameControl
        // is restarted and this object is deactivated.
        GameRecordData.Instance.MiniGameEnterTimes++;
        GameAnalysisTool.TrackEnterMiniGameEvent();
        m_GameControl.Restart();
        gameObject.SetActive(false);

        // 将弹窗层级恢复
        GamePopupParent.Instance.TopHud = false;
    }

    // 显示合成锤子小游戏
    public void ShowMixtureGame()
    {
        GameAudioManager.Instantiate.PlayMusic(GameSoundData.Instantiate.MixtureGame_BG, false);

        GameManager.Instance.m_BannerClosed = false;
        GameManager.Instance.BannerTimeCount = 0;

        gameObject.SetActive(true);
        GameData.Instance.TestDebug = false;

        // 将弹窗层级提升
        GamePopupParent.Instance.TopHud = true;

        // m_OfflinePopup is only set by ShowGameStartOfflinePopup, so that must run first for the
        // task popup to wait until the offline popup closes.
        if (m_OfflinePopup == null)
        {
            ShowGameStartTaskPopup();
        }
        else
        {
            m_OfflinePopup.OnOfflinePopupClose = () =>
            {
                // 游戏开始显示任务弹窗，教程窗体
                ShowGameStartTaskPopup();
            };
        }
    }

    //显示游戏开始离线收益弹窗
    public void ShowGameStartOfflinePopup()
    {
        // DateTime.MinValue means no offline time has been recorded, so no popup is shown.
        if (GameRecordData.Instance.OfflineTime != System.DateTime.MinValue)
        {
            System.TimeSpan t_OfflineDeltaTime = System.DateTime.UtcNow.Subtract(GameRecordData.Instance.OfflineTime);

            // The offline popup only appears if at least SHOW_OFFLINE_LIMIT_MIN_TIME minutes have
            // passed.
            if (t_OfflineDeltaTime.TotalMinutes >= GameConfigData.SHOW_OFFLINE_LIMIT_MIN_TIME)
            {
                m_OfflinePopup = GameOfflinePopup.Create(GamePopupParent.Instance.transform, t_OfflineDeltaTime);
            }
        }
    }

    //显示游戏开始任务弹窗
    private void ShowGameStartTaskPopup()
    {
        // True once per calendar day. The date is then stamped, so the task popup opens on the
        // first show of each day.
        if (GameTaskRecordData.Instance.CurDialyTime < System.DateTime.Today)
        {
            // The daily count only grows if the reward was claimed (CurDialyGot == 1).
            if (GameTaskRecordData.Instance.CurDialyGot == 1)
            {
                GameTaskRecordData.Instance.CurDialyCount++;
            }

            GameTaskRecordData.Instance.CurDialyTime = System.DateTime.Today;

            // On a new day the tutorial waits until the task popup closes. Otherwise it starts at
            // once.
            GameTaskPopup taskPanel = GameTaskPopup.Create(GamePopupParent.Instance.transform);

            taskPanel.OnTaskPopupClose = () =>
            {
                OpenGameShowTutorial();
            };
        }
        else
        {
            OpenGameShowTutorial();
        }
    }

    // 打开游戏显示新手引导
    private void OpenGameShowTutorial()
    {
        // 激活新手引导
        if (GameRecordData.Instance.CurTutorialStep == -1)
        {
            // 发送事件，新手引导-快捷买锤
            GameAnalysisTool.TrackTutorialEvent("新手引导-快捷买锤");
           
            // Step -1 means the tutorial has not started yet. It moves to step 0, which points at
            // the buy button.
            GameRecordData.Instance.CurTutorialStep = 0;
        }

        // Called at every step. ShowTutorial does nothing visible once the step is 5 or more.
        ShowTutorial();
    }

    // 初始化 Debug 显示
    private void InitDebug()
    {
        m_DebugBtn.gameObject.SetActive(true);
        m_AutoBtn.gameObject.SetActive(true);

        m_AutoBtn.OnUINormalBtnClick = OnAutoBtnClick;

        m_DebugBtn.OnUINormalBtnClick = OnDebugBtnClick;
    }

    // 点击了 Debug 模式下 Auto Button
    private bool m_Auto;
    [SerializeField]
    private GameUINormalButton m_AutoBtn;
    [SerializeField]
    private Text m_AutoTxt;

    private void OnAutoBtnClick()
    {
        m_Auto = !m_Auto;

        // 开始自动合成
        if (m_Auto == true)
        {
            // Runs by method name every 0.4 s, starting after 0.4 s. Renaming AutoCheckLevelUp
            // would break it silently.
            InvokeRepeating("AutoCheckLevelUp", 0.4f, 0.4f);
            m_AutoTxt.text = "AUTO : ON";
        }
        else
        {
            CancelInvoke("AutoCheckLevelUp");
            m_AutoTxt.text = "AUTO : OFF";
        }
    }

    // 自动合成方法
    private void AutoCheckLevelUp()
    {
        // Looks for the first pair of occupied slots (i before j) with equal HammerLevel and
        // passes them to ReplaceMixtureItemData.
        for (int i = 0; i < m_MixtureToolViews.Count; i++)
        {
            if (m_MixtureToolViews[i].IsFree == false)
            {
                for (int j = i + 1; j < m_MixtureToolViews.Count; j++)
                { 
                    if (m_MixtureToolViews[j].IsFree == false &&
                        m_MixtureToolViews[i].m_ItemData.HammerLevel == m_MixtureToolViews[j].m_ItemData.HammerLevel)
                    {
                        MixtureGameData.Instantiate.ReplaceMixtureItemData(m_MixtureToolViews[i].m_ItemData, m_MixtureToolViews[j].m_ItemData);
                        m_MixtureToolViews[i].UpdateView();
                        m_MixtureToolViews[j].UpdateView();
                        // Only one pair is handled per tick, so a long chain of merges takes
                        // several 0.4 s ticks.
                        return;
                    }
                }
            }
        }
    }

    // 点击了 Debug 模式下 Debug Button
    [SerializeField]
    private GameUINormalButton m_DebugBtn;
    private void OnDebugBtnClick()
    {
        GameDebugPopup.Create(GamePopupParent.Instance.transform);
    }

    // 合成锤子回收按钮点击
    [SerializeField]
    private MixtureRecoverView m_RecoverView;
    private void OnRecoverClick(MixtureToolView toolView)
    {
        // The slot's data is removed before the refund is added and the view is refreshed to
        // empty.
        MixtureGameData.Instantiate.RemoveMixtureItemData(toolView.m_ItemData);
        // RecycleGlod is stored as a string and parsed into a BigInteger, because gold amounts can
        // exceed the range of long.
        BigInteger glod = BigInteger.Parse(GameGLDData.Instantiate.ToolItemDatas.GetToolBaseData(toolView.m_ItemData.HammerLevel).RecycleGlod);
        GameGlodRecordData.Instantiate.AddGlod(glod);
        toolView.UpdateView();

        // Plays a flying "+amount" effect from the recycle zone to the gold icon.
        GameGemMulitEffect.Create(GamePopupParent.Instance.transform, m_RecoverView.transform.position, GamePopupParent.Instance.GlodView.IconPos, MoneyType.Glod, "+"+GameData.Instance.GetNumStr(glod));
        // Recycling frees a slot, so a saved gift or hammer may be placed there now.
        TryToGenerateSavedHummer();
    }

    // 替换被占据的新手教程延迟弹锤子
    private void TryToGenerateSavedHummer()
    {
        // Saved gift boxes come first: 1 is a normal gift and 2 a super gift.
        int t_GiftIndex = GameRecordData.Instance.GetCurSavedGiftBox();

        if (t_GiftIndex > 0)
        {
            bool t_Result = false;

            switch (t_GiftIndex)
            {
                case 1:
                    t_Result = GenerateToolView(-1, MixtureToolBtnType.Type_Gift);
                break;

                case 2:
                    t_Result = GenerateToolView(-2, MixtureToolBtnType.Type_SuperGift);
                break;
            }

            // The saved entry is only removed if a free slot took it. The early return places at
            // most one item per call.
            if (t_Result)
            {
                GameRecordData.Instance.RemoveCurGiftBox();
                return;
            }
        }

        // A saved hammer level only counts when it is 1 or more. It is also removed only if it was
        // placed.
        int t_SavedLevel = GameRecordData.Instance.GetCurSavedGiftHummer();

        if ((t_SavedLevel >= 1) && GenerateToolView(t_SavedLevel, MixtureToolBtnType.Type_Tool))
        {
            GameRecordData.Instance.RemoveCurGiftHummer();
        }
    }

    // 合成锤子头像点击
    [SerializeField]
    private List<MixtureToolView> m_MixtureToolViews;
    [SerializeField]
    private MixtureToolShowView m_ToolShowView;
    private void OnChangeToolClick(MixtureToolView toolView)
    {
        // Selecting a tool only sets CurSelectToolLevel. Its data stays in the slot.
        GameToolRecordData.Instantiate.CurSelectToolLevel = toolView.m_ItemData.HammerLevel;
        toolView.UpdateView();
    }

    private void OnViewClickUp()
    {
        // On release every merge hint is hidden and the buy button replaces the recycle zone.
        for(int i = 0;i < m_MixtureToolViews.Count;i++)
        {
            m_MixtureToolViews[i].ShowOrHideTray(false);
        }

        m_RecoverView.gameObject.SetActive(false);
        m_GenerateBtn.gameObject.SetActive(true);
    }

    // 开始拖拽
    private void OnDragStart(MixtureToolView selectView)
    {
        // While dragging, the recycle zone takes the buy button's place.
        m_RecoverView.gameObject.SetActive(true);
        m_GenerateBtn.gameObject.SetActive(false);

        for(int i = 0;i < m_MixtureToolViews.Count;i++)
        {
            // Shows the tray on every other occupied slot with the same HammerLevel, so the player
            // can see where a merge is possible. selectView must hold item data.
            if (m_MixtureToolViews[i].m_ItemData != null && m_MixtureToolViews[i] != selectView && 
                m_MixtureToolViews[i].m_ItemData.HammerLevel == selectView.m_ItemData.HammerLevel)
            {
                m_MixtureToolViews[i].ShowOrHideTray(true);
            }
        }
    }

    /// <summary>
    /// Set by OnMaxLevelChange and used by the next merge effect, then cleared.
    /// </summary>
    private bool m_IsMaxLevelChange;
    // 拖拽结束
    private void OnDragEnd(MixtureToolView toolView, Vector3 pos)
    {
        MixtureToolView replaceView = null;

        // In tutorial step 1 the only target accepted is slot 2, dragged from another slot; it must
        // merge for the step to advance.
        if (GameRecordData.Instance.CurTutorialStep == 1)
        {
            // In step 1 the target is always slot 2, the one the step-1 hand points to from slot
            // 1.
            replaceView = m_MixtureToolViews[2];
            // A drop on slot 2 that does not merge changes nothing on screen. Only
            // ReplaceResult.Mixture moves the tutorial on to step 2.
            if (replaceView != toolView && replaceView.CheckReplaceItem(pos) && replaceView.IsEnable)
            {
                var t_ReplaceResult = MixtureGameData.Instantiate.ReplaceMixtureItemData(toolView.m_ItemData, replaceView.m_ItemData);

                if (t_ReplaceResult == ReplaceResult.Mixture)
                {
                    GameRecordData.Instance.CurTutorialStep = 2;

                    // 发送事件，新手引导-回收
                    GameAnalysisTool.TrackTutorialEvent("新手引导-回收");

                    // The step is set to 2 first, so HideTutorial clears the highlight on slot 1
                    // that step 1 added.
                    HideTutorial();

                    toolView.UpdateView();
                    StartCoroutine(replaceView.ShowMixtureEffect(m_IsMaxLevelChange));
                    GameAudioManager.Instantiate.PlaySfx(GameSoundData.Instantiate.Common_Unlock);
                    m_IsMaxLevelChange = false;
                }
            }
            else
            {
                toolView.UpdateView();
            }

            m_RecoverView.gameObject.SetActive(false);
            m_GenerateBtn.gameObject.SetActive(true);

        }
        else if (GameRecordData.Instance.CurTutorialStep == 2)
        {
            // In step 2 only a drop on the recycle zone counts. Any other drop snaps the item
            // back.
            if (m_RecoverView.CheckReplaceItem(pos))
            {
                GameRecordData.Instance.CurTutorialStep = 3;

                // 发送事件，新手引导-替换锤子
                GameAnalysisTool.TrackTutorialEvent("新手引导-替换锤子");

                ShowTutorial();

                // ShowTutorial for step 3 runs before the recycle. The recycle may then place a
                // saved item in the freed slot.
                OnRecoverClick(toolView);
                m_RecoverView.gameObject.SetActive(false);
                m_GenerateBtn.gameObject.SetActive(true);
            }
            else
            {
                toolView.UpdateView();
            }
        }
        else if (GameRecordData.Instance.CurTutorialStep == 3)
        {
            // In step 3 only a drop on the select zone counts. It selects the tool and moves on to
            // step 4, the play button.
            if (m_ToolShowView.CheckReplaceItem(pos))
            {
                OnChangeToolClick(toolView);

                GameRecordData.Instance.CurTutorialStep = 4;

                // 发送事件，新手引导-开始小游戏
                GameAnalysisTool.TrackTutorialEvent("新手引导-开始小游戏");

                ShowTutorial();
            }
            else
            {
                toolView.UpdateView();
            }
        }
        else
        {
            // Outside the tutorial the recycle zone is checked before any slot, so a drop over
            // both recycles the item.
            if (m_RecoverView.CheckReplaceItem(pos))
            {
                OnRecoverClick(toolView);
                m_RecoverView.gameObject.SetActive(false);
                m_GenerateBtn.gameObject.SetActive(true);
            }
            else
            {
                // The target is the first other enabled slot whose rect holds the pointer.
                for (int i = 0; i < m_MixtureToolViews.Count; i++)
                {
                    if (m_MixtureToolViews[i] != toolView && m_MixtureToolViews[i].CheckReplaceItem(pos)
                        && m_MixtureToolViews[i].IsEnable)
                    {
                        replaceView = m_MixtureToolViews[i];
                        break;
                    }
                }

                if (replaceView != null)
                {
                    // 其余位置检测
                    if (replaceView.IsFree)
                    {
                        // On an empty target the item's data moves to the target's Index. The
                        // source refreshes as empty and the target is marked new.
                        MixtureGameData.Instantiate.ResetMixtureItemData(toolView.m_ItemData, replaceView.Index);
                        toolView.UpdateView();
                        replaceView.SetAsNew();
                        replaceView.UpdateView();
                    }
                    else
                    {
                        // On an occupied target the data layer chooses the outcome: Replace swaps
                        // the two, with an animation on both. Mixture merges into the target. Any
                        // other result refreshes both views unchanged.
                        var t_ReplaceResult = MixtureGameData.Instantiate.ReplaceMixtureItemData(toolView.m_ItemData, replaceView.m_ItemData);

                        if (t_ReplaceResult == ReplaceResult.Replace)
                        {
                            StartCoroutine(toolView.ShowReplaceEffect(replaceView.transform.position));
                            StartCoroutine(replaceView.ShowReplaceEffect(replaceView.transform.position));
                        }
                        else if (t_ReplaceResult == ReplaceResult.Mixture)
                        {
                            toolView.UpdateView();
                            StartCoroutine(replaceView.ShowMixtureEffect(m_IsMaxLevelChange));
                            GameAudioManager.Instantiate.PlaySfx(GameSoundData.Instantiate.Common_Unlock);
                            m_IsMaxLevelChange = false;
                        }
                        else 
                        {
                            toolView.UpdateView();
                            replaceView.UpdateView();
                        }
                    }
                    // The buy button's UI is refreshed. A move or merge may have freed a slot, so
                    // saved items get another try.
                    m_GenerateBtn.UpdateUI();
                    m_RecoverView.gameObject.SetActive(false);
                    m_GenerateBtn.gameObject.SetActive(true);
                    TryToGenerateSavedHummer();
                    return;
                }

                // A drop outside every slot falls through to the select zone.
                if (m_ToolShowView.CheckReplaceItem(pos))
                {
                    OnChangeToolClick(toolView);
                    return;
                }

                // No target matched, so the item snaps back to its slot.
                toolView.UpdateView();
            }
        }
    }
    
    // 点击补充锤子按钮
    [SerializeField]
    private GameControl m_GameControl;

    private GameOfflinePopup m_OfflinePopup;

    private void OnGenerateBtnClick()
    {
        // The buy button needs a free slot that is also enabled (see IsToolViewFree).
        if (!IsToolViewFree())
        {
            //发送事件，购买失败+无空余格子
            GameAnalysisTool.TrackBuyHummerFailueEvent("没有空余格子");
            GameTipManage.Instance.CreateTipPopup("没有空余格子！");
            return;
        }

        // The price comes from GetLevelCurGlod for the current buy level. The item is only placed
        // if Glod covers it.
        int t_GenerateLevel = GameToolRecordData.Instantiate.CurGenerateLevel;
        ToolItemBaseData t_ToolBaseData = GameGLDData.Instantiate.ToolItemDatas.GetToolBaseData(t_GenerateLevel);
        BigInteger t_GlodNum = GameGlodRecordData.Instantiate.GetLevelCurGlod(t_ToolBaseData.ToolLevel);

        if (GameGlodRecordData.Instantiate.Glod >= t_GlodNum)
        {
            GameAnalysisTool.TrackBuyHummerSuccessEvent();
            // After the gold is recorded, SetCurGlod and the button updates refresh the price and
            // level shown for the next buy.
            GameGlodRecordData.Instantiate.RecordGlod(t_GlodNum);
            GameGLDData.Instantiate.ToolItemDatas.SetCurGlod(t_ToolBaseData.ToolLevel);
            m_GenerateBtn.UpdateGlod();
            m_GenerateBtn.SetGenerateToolLevel();

            // The first buy in the tutorial always places a plain tool at the buy level, with no
            // upgrade roll.
            if (GameRecordData.Instance.CurTutorialStep == 0)
            {
                // 显示一级锤子
                GenerateToolView(t_GenerateLevel, MixtureToolBtnType.Type_Tool, false);
                GameRecordData.Instance.CurTutorialStep = 1;

                // 发送事件，新手引导-合成
                GameAnalysisTool.TrackTutorialEvent("新手引导-合成");

                ShowTutorial();
            }
            else
            {
                // Random.Range(int, int) excludes the upper end, so this is a roll from 0 to 99.
                // An upgrade happens with HigherLevelHummerProbability percent chance.
                bool t_IsGetHigher = Random.Range(0, 100) < GameConfigData.HigherLevelHummerProbability;
             
                if (t_IsGetHigher)
                {
                    // A second 0–99 roll picks how many levels to add from the cumulative
                    // GetHigherLevelHummerProbability table. Entry i means i + 1 extra levels.
                    int t_RanInt = Random.Range(0, 100);
                    int t_EndLevel = 0;
                    int t_RateSum = 0;
                    for (int i = 0; i < GameConfigData.GetHigherLevelHummerProbability.Length; i++)
                    {
                        t_RateSum += GameConfigData.GetHigherLevelHummerProbability[i];
                        // Example: with a table of {60, 30, 10} and a roll of 70, the sums are 60
                        // (no) and then 90 (yes), so 2 extra levels. The match is skipped if it
                        // would exceed CurToolMaxLevel. Later entries are higher still, so the
                        // result stays 0.
                        if (t_RanInt < t_RateSum && t_GenerateLevel + i + 1 <= GameToolRecordData.Instantiate.CurToolMaxLevel)
                        {
                            t_EndLevel = i + 1;
                            break;
                        }
                    }

                    if (t_EndLevel > 0)
                    {
                        ToolItemBaseData t_NewToolData = GameGLDData.Instantiate.ToolItemDatas.GetToolBaseData(t_GenerateLevel + t_EndLevel);
                        // The upgrade is offered in a popup. The lambda captures t_GenerateLevel
                        // and only adds t_EndLevel on success. A tool is placed either way.
                        GameUpdateToolPopup.Create(GamePopupParent.Instance.transform, t_ToolBaseData, t_NewToolData).OnPopupClose = (success) =>
                        {
                            if (success)
                            {
                                t_GenerateLevel += t_EndLevel;
                            }
                            GenerateToolView(t_GenerateLevel, MixtureToolBtnType.Type_Tool, false);
                        };
                    }
                    else
                    {
                        GenerateToolView(t_GenerateLevel, MixtureToolBtnType.Type_Tool, false);
                    }
                }
                else
                {
                    GenerateToolView(t_GenerateLevel, MixtureToolBtnType.Type_Tool, false);
                }
            }
        }
        else
        {
            //发送事件，购买失败+金币不足
            GameAnalysisTool.TrackBuyHummerFailueEvent("金币不足");

            // Not enough gold opens the free-coin popup instead.
            NorsalixDialogManager.Instance.CreateNewDialog("Store/GameCoinFreeGetPopup");
        }
    }

    // 合成锤子列表是否有空余的
    public bool IsToolViewFree()
    {
        // Returns true if at least one slot is both enabled and empty.
        bool t_IsFree = false;

        for (int i = 0; i < m_MixtureToolViews.Count; i++)
        {
            if (m_MixtureToolViews[i].IsEnable && m_MixtureToolViews[i].IsFree)
            {
                t_IsFree = true;
                break;
            }
        }

        return t_IsFree;
    }

    // 随机生成一个免费的锤子升级按钮
    public bool GenerateToolView(int level, MixtureToolBtnType type = MixtureToolBtnType.Type_Tool, bool pEnableEffect = true)
    {
        MixtureToolView generateView = null;

        // Picks the first empty slot whose GameObject is active. It does not check IsEnable,
        // unlike IsToolViewFree.
        for (int i = 0; i < m_MixtureToolViews.Count; i++)
        {
            if (m_MixtureToolViews[i].gameObject.activeSelf && m_MixtureToolViews[i].IsFree)
            {
                generateView = m_MixtureToolViews[i];
                break;
            }
        }

        if (generateView != null)
        {
            MixtureGameData.Instantiate.AddMixtureItemData(generateView.Index, level, type);
            // With pEnableEffect false the slot is marked new before UpdateView. The buy and move
            // paths pass false.
            if(pEnableEffect == false)
            {
                generateView.SetAsNew();
            }
            generateView.UpdateView();
            return true;
        }

        return false;
    }

    // 检测点击关闭教程指引
    void Update()
    {
        // In step 4 any new touch or left mouse press ends the tutorial. The step is set to 5
        // before HideTutorial for the reason given at OnPlayBtnClick.
        if (GameRecordData.Instance.CurTutorialStep == 4)
        {
            if (Input.touchCount > 0)
            {
                Touch t_Touch = Input.GetTouch(0);

                if (t_Touch.phase == TouchPhase.Began)
                {
                    GameRecordData.Instance.CurTutorialStep = 5;
                    NorsalixAdsManager.Instance.ShouldShowBanner = true;
                    GameManager.Instance.BannerTimeCount = 0;

                    HideTutorial();
                }
            }

            // The mouse check runs as well, so editor and desktop clicks also end the tutorial.
            if (Input.GetMouseButtonDown(0))
            {
                GameRecordData.Instance.CurTutorialStep = 5;
                NorsalixAdsManager.Instance.ShouldShowBanner = true;
                GameManager.Instance.BannerTimeCount = 0;

                HideTutorial();
            }
        }

        // Runs every frame. It does nothing until the tutorial step reaches 5.
        ProcessGenerateGift();
    }

    public void ShowTutorial()
    {
        // Clears the previous step's popup and highlight first. Callers set the new step before
        // calling this.
        HideTutorial();

        if (GameRecordData.Instance.CurTutorialStep < 5)
        {
            // The tutorial step is cast straight to TutorialTipType, so those enum values must
            // line up with steps 0–4.
            m_TutorialPopup = GameTutorialTipPopup.Create((TutorialTipType)GameRecordData.Instance.CurTutorialStep, transform);
            switch (GameRecordData.Instance.CurTutorialStep)
            {
                case 0:
                    // overrideSorting lets the highlighted element's own Canvas set its sort order
                    // apart from its parent. Each target must have a Canvas component.
                    m_GenerateBtn.GetComponent<Canvas>().overrideSorting = true;
                    m_TutorialPopup.ShowTip(m_GenerateBtn.transform.position, true);
                    break;
                case 1:
                    m_MixtureToolViews[1].GetComponent<Canvas>().overrideSorting = true;
                    m_TutorialPopup.ShowHand(m_MixtureToolViews[1].transform.position, m_MixtureToolViews[2].transform.position);
                    break;
                case 2:
                    m_MixtureToolViews[2].GetComponent<Canvas>().overrideSorting = true;
                    m_TutorialPopup.ShowHand(m_MixtureToolViews[2].transform.position, m_GenerateBtn.transform.position);
                    break;
                case 3:
                    m_MixtureToolViews[0].GetComponent<Canvas>().overrideSorting = true;
                    m_TutorialPopup.ShowHand(m_MixtureToolViews[0].transform.position, m_ToolShowView.transform.position);
                    break;
                case 4:
                    m_PlayBtn.GetComponent<Canvas>().overrideSorting = true;
                    m_TutorialPopup.ShowTip(m_PlayBtn.transform.position);
                    break;
                default:
                    break;
            }
        }
    }

    private void HideTutorial()
    {
        if (m_TutorialPopup != null)
        {
            m_TutorialPopup.CloseTutorialTipPopup();
            m_TutorialPopup = null;
        }

        // Each case undoes the highlight of the step before it: case n resets what ShowTutorial
        // set in step n−1. That is why the step must be advanced before this is called.
        switch (GameRecordData.Instance.CurTutorialStep)
        {
            case 1:
                m_GenerateBtn.GetComponent<Canvas>().overrideSorting = false;
                break;
            case 2:
                m_MixtureToolViews[1].GetComponent<Canvas>().overrideSorting = false;
                break;
            case 3:
                m_MixtureToolViews[2].GetComponent<Canvas>().overrideSorting = false;
                break;
            case 4:
                m_MixtureToolViews[0].GetComponent<Canvas>().overrideSorting = false;
                break;
            // Reaching step 5 resets the play button and starts the airplane for the first time.
            case 5:
                m_PlayBtn.GetComponent<Canvas>().overrideSorting = false;
                GameManager.Instance.StartAirplane();
                break;
            default:
                break;
        }
    }

    private void OnDestroy()
    {
        // Removes the OnMaxLevelChange handler added in Init.
        GameActionLibrary.OnMaxLevelChange -= OnMaxLevelChange;
    }

    private void OnEnable()
    {
        // Once the tutorial is finished, each time the screen is enabled the airplane starts
        // again; HideMixtureGame hides it.
        if (GameRecordData.Instance.CurTutorialStep >= 5)
        {
            GameManager.Instance.StartAirplane();
        }
    }

    // 处理随机赠送礼物
    private void ProcessGenerateGift()
    {
        // Timers start at 40 s and 180 s and count down by frame time.
        if (GameRecordData.Instance.CurTutorialStep >= 5)
        {
            m_NormalGiftTime -= Time.deltaTime;
            m_SuperGiftTime -= Time.deltaTime;

            if (m_NormalGiftTime < 0)
            {
                // Each timer restarts at a random 40–46 s (normal) or 180–185 s (super) before a
                // gift is tried.
                m_NormalGiftTime = Random.Range(40f, 46f);

                if (!GenerateToolView(-1, MixtureToolBtnType.Type_Gift))
                {
                    // When no slot is free the gift is saved instead. Saving stops once 5 saved
                    // gifts are waiting.
                    if(GameRecordData.Instance.GetTotalSavedGiftCount() < 5)
                    {
                        GameRecordData.Instance.AddSavedGiftBox(1);
                    }
                }
            }

            if (m_SuperGiftTime < 0)
            {
                m_SuperGiftTime = Random.Range(180f, 185f);

                if (!GenerateToolView(-2, MixtureToolBtnType.Type_SuperGift))
                {
                    if(GameRecordData.Instance.GetTotalSavedGiftCount() < 5)
                    {
                        GameRecordData.Instance.AddSavedGiftBox(2);
                    }
                }
            }
        }
    }
}
