/*
 * Runs the game session. It holds the single instance, sets ad rules and platform SDKs at start,
 * and lets banners show only after the policy popup closes. Update drives timers for page ads,
 * play time and banner retries, plus a tappable airplane gift kept as a small state machine that
 * taps, popups, HideAirplane and StartAirplane move between states. Ad callbacks update the banner
 * flags and send analytics, while pause and resume record offline time and may show the offline
 * popup.
 */
using Zalvivia;
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using DrasaNex;
using UnityEngine.UI;

public class GameManager : MonoBehaviour, IBackEventLister
{
    [SerializeField]
    private MixtureGameControl m_MixtureGameControl;

    [SerializeField]
    private GameControl m_MiniGameControl;

    public Transform UiRootCanvas;

    private bool m_GameStart = false;

    public static GameManager Instance;

    private Camera m_UiCam;
    /// <summary>
    /// m_BannerShowed and m_BannerClosed are set by the banner callbacks and gate the timed retry
    /// in Update; BannerTimeCount reaches its first retry after 10 s, then every 20 s.
    /// </summary>
    public bool m_BannerShowed = false;
    public bool m_BannerClosed = false;
    public float BannerTimeCount = 10;
    /// <summary>
    /// Assigned only by the banner callbacks below; ShowBanner reads it to skip a request while one
    /// is loaded.
    /// </summary>
    private NorsalixAdsStatus m_BannerStatus;

    private float m_GameTimeCount = 1;
    private readonly float AchievementHideX = -100f;
    private readonly float AchievementShowX = 75;
    public Text AchievementText;

    public Animator AirplaneAnim;
    /// <summary>
    /// Airplane state: 0 arms the timer, 1 counts down, 2 is flying and tappable, 3 hides the plane
    /// and parks it in 4, and 5 hides it and rearms.
    /// </summary>
    public int AirplaneStatus = 0;
    /// <summary>
    /// Counts launches and taps; while it is 0, the first countdown is 20 s instead of
    /// AirplaneRate.
    /// </summary>
    private int m_StartCount = 0;
    public float AirplaneTime;
    public float AirplaneRate = 90;

    private void Awake()
    {
        // A later manager destroys only this component and returns, so Instance keeps the first
        // one.
        if(Instance != null)
        {
            Destroy(this);
            return;
        }
        Instance = this;

        Input.multiTouchEnabled = false;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        
    }

    // Start is called before the first frame update
    private void Start()
    {

        // The group is fixed to 1 here, so the case 1 values are the ones applied: page ads from
        // level 3, no time limit, and a hummer level of 5.
        GameData.Instance.ABTestGroup = 1;

        switch (GameData.Instance.ABTestGroup)
        {
            //间隔版本
            case 0:
                GameData.Instance.ShowPageAdsLevel = 3;
                GameData.Instance.ShowPageAdsTimeLimit = 30;
                GameData.Instance.ShowPageAdsTimeCount = GameData.Instance.ShowPageAdsTimeLimit;
                GameData.Instance.ShowPageAdsHummerLevel = 3;
                break;
            //极限版本1
            case 1:
                GameData.Instance.ShowPageAdsLevel = 3;
                GameData.Instance.ShowPageAdsTimeLimit = 0;
                GameData.Instance.ShowPageAdsTimeCount = 0;
                GameData.Instance.ShowPageAdsHummerLevel = 5;
                break;

            //极限版本2
            case 2:
                GameData.Instance.ShowPageAdsLevel = 5;
                GameData.Instance.ShowPageAdsTimeLimit = 0;
                GameData.Instance.ShowPageAdsTimeCount = 0;
                GameData.Instance.ShowPageAdsHummerLevel = 3;
                break;
        }

        GameData.Instance.UseFuScOrPageAds = true;

        if (GlobalSettingData.Instance.CurPlatform.curPlatform == MultiPlatformType.IBigHero || GlobalSettingData.Instance.CurPlatform.curPlatform == MultiPlatformType.IHuzjPGame || GlobalSettingData.Instance.CurPlatform.curPlatform == MultiPlatformType.IOppoGame)
        {
            GameData.Instance.UseFuScOrPageAds = false;
        }

        // Banners stay off until PrepareStartGame sees the policy popup close.
        NorsalixAdsManager.Instance.ShouldShowBanner = false;
        m_BannerClosed = false;
        GameRecordData.Instance.OpenGameTimes++;
        GameAudioManager.Instantiate.MusicIsOn = GameRecordData.Instance.MusicOn;
        GameAudioManager.Instantiate.SoundIsOn = GameRecordData.Instance.SoundOn;
        m_UiCam = m_MixtureGameControl.GetComponentInParent<Camera>();
        
        NorsalixBackEventService.Instance.AddListener(this);
        
        NorsalixPlatformSdkManager.Instance.Init();
        NorsalixPlatformSdkManager.Instance.Login();
        
        NorsalixAdsManager.Instance.EnableRv = true;
        NorsalixAdsManager.Instance.EnableFullScreenAd = true;
        // Every handler added here is removed in OnDestroy, so the two lists must be kept in step.
        NorsalixEvents.rewardVideoResultEvent += OnRvResultEvent;
        NorsalixEvents.RvShowedEvent += OnRvShowedEvent;
        NorsalixEvents.RvClickEvent += OnRvClickedEvent;
        NorsalixEvents.BannerShowEvent += OnBannerShowedEvent;
        NorsalixEvents.BannerClickEvent += OnBannerClickedEvent;
        NorsalixEvents.BannerClosedEvent += OnBannerClosedEvent;
        NorsalixEvents.BannerFailedEvent += OnBannerFailedEvent;
        NorsalixEvents.PageAdsShowedEvent += OnPageAdsShowedEvent;
        NorsalixEvents.PageAdsClickdEvent += OnPageAdsClickedEvent;

        NorsalixEvents.fullScreenAdsResultAc += OnFuScAdsResultEvent;
        NorsalixEvents.FullScreenAdsShowedEvent += OnFuScAdsShowedEvent;
        NorsalixEvents.FullScreenAdsClickdEvent += OnFuScAdsClickedEvent;
        NorsalixEvents.FullScreenAdsSkipEvent += OnFuScAdsSkipedEvent;

        StartCoroutine(PrepareStartGame());
    }

    private IEnumerator PrepareStartGame()
    {
        GameAnalysisTool.TrackGameStartEvent();
        GameAnalysisTool.TrackGameStartTimeEvent();
        // Level 1 keeps the mixture game hidden; later levels offer the offline reward popup and
        // show the game.
        m_MixtureGameControl.Init();
        if (GameRecordData.Instance.CurLevel == 1)
        {
            m_MixtureGameControl.HideMixtureGame();
        }
        else
        {
            m_MixtureGameControl.ShowGameStartOfflinePopup();
            m_MixtureGameControl.ShowMixtureGame();
        }
        
        yield return new WaitForEndOfFrame();
        // From here on, OnApplicationPause records and checks offline time.
        m_GameStart = true;
        GamePolicyPopup tPolicyPop = GamePolicyPopup.Create();
        // Polls once per frame until the reference compares equal to null, which for a Unity
        // object happens once it is destroyed; if Create returns null, the wait is skipped.
        while (tPolicyPop != null)
        {
            yield return new WaitForEndOfFrame();
        }
        NorsalixAdsManager.Instance.ShouldShowBanner = true;
    }

    public void ShowBanner()
    {

        // Banners are requested only after the tutorial passes TUTORIAL_CHECK, and
        // ShouldShowBanner is turned on even when the status check skips the request.
        if (GameRecordData.Instance.CurTutorialStep > TUTORIAL_STEP.TUTORIAL_CHECK)
        {
            Debug.LogError("XXXXXX ShowBanner " + m_BannerStatus);

            NorsalixAdsManager.Instance.ShouldShowBanner = true;
            if (m_BannerStatus != NorsalixAdsStatus.InRequest && m_BannerStatus != NorsalixAdsStatus.Loaded)
            {
                GameAnalysisTool.TrackBannerRequestEvent("游戏全程展示Banner");
                NorsalixAdsManager.Instance.ShowBanner();
            }
        }
        
    }

    private void OnDestroy()
    {
        GameAnalysisTool.EndTalkingData();

        // Releases the ad events Start subscribed, so a destroyed manager gets no more callbacks;
        // the back key service drops destroyed listeners itself.
        NorsalixEvents.rewardVideoResultEvent -= OnRvResultEvent;
        NorsalixEvents.RvShowedEvent -= OnRvShowedEvent;
        NorsalixEvents.RvClickEvent -= OnRvClickedEvent;
        NorsalixEvents.BannerShowEvent -= OnBannerShowedEvent;
        NorsalixEvents.BannerClickEvent -= OnBannerClickedEvent;
        NorsalixEvents.BannerClosedEvent -= OnBannerClosedEvent;
        NorsalixEvents.BannerFailedEvent -= OnBannerFailedEvent;
        NorsalixEvents.PageAdsShowedEvent -= OnPageAdsShowedEvent;
        NorsalixEvents.PageAdsClickdEvent -= OnPageAdsClickedEvent;
        NorsalixEvents.fullScreenAdsResultAc -= OnFuScAdsResultEvent;
        NorsalixEvents.FullScreenAdsShowedEvent -= OnFuScAdsShowedEvent;
        NorsalixEvents.FullScreenAdsClickdEvent -= OnFuScAdsClickedEvent;
        NorsalixEvents.FullScreenAdsSkipEvent -= OnFuScAdsSkipedEvent;
    }

    void Update()
    {
        // Counts down every frame with no floor, so after case 1 sets it to 0 it goes negative at
        // once.
        GameData.Instance.ShowPageAdsTimeCount -= Time.deltaTime;

        m_GameTimeCount -= Time.deltaTime;
        // Each time the one-second countdown runs out, GameTimeMin goes up by one and the
        // countdown restarts.
        if (m_GameTimeCount < 0)
        {
            m_GameTimeCount = 1;
            GameRecordData.Instance.GameTimeMin++;
        }

        BannerTimeCount -= Time.deltaTime;
        // A request is tried only if no banner is showing, none was closed, and banners are
        // allowed.
        if (BannerTimeCount < 0)
        {
            BannerTimeCount = 20;
            if (!m_BannerClosed && NorsalixAdsManager.Instance.ShouldShowBanner && !m_BannerShowed)
            {
                ShowBanner();
            }
        }

        switch (AirplaneStatus)
        {
            // Arms the timer and shows the plane; the first launch waits 20 s and later ones wait
            // AirplaneRate, which is 90 s by default.
            case 0:
                AirplaneTime = AirplaneRate;
                AirplaneStatus = 1;
                AirplaneAnim.gameObject.SetActive(true);
                if(m_StartCount == 0)
                {
                    AirplaneTime = 20;
                }
                break;
            case 1:
                // Any open popup pauses the countdown; the return leaves all of Update, so
                // anything added after the switch would also be skipped while popups are open.
                if (NorsalixDialogManager.Instance.hasPopup || GamePopupParent.PopCount > 0) return;
                AirplaneTime -= Time.deltaTime;
                // When the timer runs out, the fly animation restarts from its first frame.
                if(AirplaneTime < 0)
                {
                    AirplaneStatus = 2;
                    AirplaneAnim.Play("play", 0, 0);
                }
                break;
            case 2:
                // In the editor a mouse press counts, and on devices the start of the first touch;
                // either one reaches ProcessPressEvent as a press.
                if (Application.isEditor)
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        ProcessPressEvent(true, Input.mousePosition);
                    }
                }
                else
                {
                    if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
                    {
                        ProcessPressEvent(true, Input.mousePosition);
                    }
                }

                // A popup opening mid-flight resets to state 1 with zero time, so the plane
                // relaunches next frame once the popups close; a tapped plane keeps its hide state.
                if (AirplaneStatus == 2 && (NorsalixDialogManager.Instance.hasPopup || GamePopupParent.PopCount > 0))
                {
                    AirplaneTime = 0;
                    AirplaneStatus = 1;
                    AirplaneAnim.Play("idle", 0, 0);
                    return;
                }

                // Reaching the end state means the flight finished without a tap; state 0 rearms
                // the plane and the launch is counted.
                if (AirplaneAnim.GetCurrentAnimatorStateInfo(0).IsName("end"))
                {
                    AirplaneStatus = 0;
                    m_StartCount++;
                }
                break;
            case 3:
                // Hides the plane and parks it in state 4, where nothing runs until StartAirplane
                // sets state 0.
                AirplaneAnim.gameObject.SetActive(false);
                AirplaneStatus = 4;
                break;
            case 4:
                break;
            case 5:
                AirplaneAnim.gameObject.SetActive(false);
                AirplaneStatus = 0;
                break;
            default:

                break;
        }
    }


    private void OnBannerIsShow(bool pReady)
    {
        if (pReady)
        {
            Debug.LogError("banner 显示！！！");
        }
        else
        {
            Debug.LogError("banner 隐藏！！！");
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Pauses before the game has started are ignored.
        if (!m_GameStart)
        {
            return;
        }
        if (pauseStatus)
        {
            // A pause while an ad plays is not recorded as offline time.
            if (!GameData.Instance.IsPlayingAds)
            {
                GameRecordData.Instance.OfflineTime = DateTime.UtcNow;
                GameData.Instance.PauseGameDateTime = DateTime.UtcNow;
                GameAnalysisTool.TrackGameEndEvent();

            }
        }
        else
        {
            // The offline popup needs no ad playing, the mini game visible and a recorded offline
            // time; the gap is UTC now minus OfflineTime, so a 45 minute absence gives
            // TotalMinutes 45, which is compared against SHOW_OFFLINE_LIMIT_MIN_TIME.
            if (!GameData.Instance.IsPlayingAds &&
                m_MiniGameControl.gameObject.activeSelf &&
                GameRecordData.Instance.OfflineTime != DateTime.MinValue &&
                !NorsalixAdsManager.Instance.IsPlayingAds)
            {
                TimeSpan tResumeGapToPauseTs = DateTime.UtcNow.Subtract(GameRecordData.Instance.OfflineTime);
                if (tResumeGapToPauseTs.TotalMinutes >= GameConfigData.SHOW_OFFLINE_LIMIT_MIN_TIME)
                {
                    GameOfflinePopup.Create(GamePopupParent.Instance.transform, tResumeGapToPauseTs);
                }
            }
            // Cleared on every resume, so an ad's pause and resume pair is skipped only once.
            GameData.Instance.IsPlayingAds = false;
        }
    }

    void OnApplicationQuit()
    {
        GameRecordData.Instance.OfflineTime = DateTime.UtcNow;
    }

    public void ShowAchievementUi(int pType)
    {
        // pType 0 shows the task text; any other value shows the achievement text.
        string tShowText = (pType == 0) ? "txt_tip_content_task" : "txt_tip_content_achievement";
        AchievementText.text = GameLocalization.Get(tShowText);
        Transform tParent = AchievementText.transform.parent;
        // Cancelling first drops any running slide and pending hide on the panel, so a repeat call
        // restarts the show from the hidden x of -100.
        LeanTween.cancel(tParent.gameObject);
        Vector3 tPos = tParent.localPosition;
        tPos.x = AchievementHideX;
        tParent.localPosition = tPos;
        LeanTween.moveLocalX(tParent.gameObject, AchievementShowX, 0.2f);
        // The hide is timed from the start of the call, so after its 0.2 s slide to x 75 the panel
        // rests there for about 1 s.
        LeanTween.delayedCall(tParent.gameObject, 1.2f, () => 
        {
            LeanTween.moveLocalX(tParent.gameObject, AchievementHideX, 0.2f);
        });
    }

    public void StartAirplane()
    {
        // Leaves state 0 alone; from any other state, including parked state 4, the plane rearms.
        if (AirplaneStatus == 0) return;
        AirplaneStatus = 0;
    }

    public void HideAirplane()
    {
        AirplaneStatus = 3;
    }

    public void ProcessPressEvent(bool pDown, Vector3 pScreenPos)
    {
        if (pDown)
        {
            Vector3 tPos = m_UiCam.ScreenToWorldPoint(pScreenPos);
            RaycastHit tHit;
            // The point is pushed 50 units back and 50 forward along z so the line crosses the
            // canvas plane; mask 32 is 1 << 5, Unity's built-in UI layer, so only colliders on
            // that layer are hit.
            if (Physics.Linecast(tPos + Vector3.back * 50f, tPos + Vector3.forward * 50f, out tHit, 32))
            {
                if (tHit.transform == AirplaneAnim.transform)
                {
                    //这里是飞机

                    GameAnalysisTool.TrackEvent("点击飞机");
                    // A tap counts like a launch, parks the plane through state 3 and opens the
                    // gift popup; the plane returns only when the reward callback calls
                    // StartAirplane.
                    m_StartCount++;
                    HideAirplane(); 

                    GameObject tObj = NorsalixDialogManager.Instance.CreateNewDialog("Gift/GameAirplanePopup");
                    tObj.GetComponent<GameAirplaneGiftPopup>().RewardAc += OnAirplaneRewardEvent;
                }
            }
        }
    }

    private void OnAirplaneRewardEvent(int pRewardType)
    {
        switch (pRewardType)
        {
            case 0:
                // Tries five tools; any level that GenerateToolView refuses is stored as a saved
                // gift instead.
                for (int i = 0; i < 5; i++)
                {
                    int level = GenerateGiftToolLevel();
                    if (!m_MixtureGameControl.GenerateToolView(level, MixtureToolBtnType.Type_Tool, true))
                    {
                        GameRecordData.Instance.AddSavedGiftHummer(level);
                    }
                }
                break;
            case 1:
                // Pays 90 times MinSpeedGlod and flies gold icons from the canvas position to the
                // gold counter.
                System.Numerics.BigInteger tTmpGlod = GameGlodRecordData.Instantiate.MinSpeedGlod * 90;
                GameGlodRecordData.Instantiate.AddGlod(tTmpGlod);
                GameGemMulitEffect.Create(UiRootCanvas, UiRootCanvas.position, GamePopupParent.Instance.GlodView.IconPos, MoneyType.Glod);
                break;
            case 2:
                // Sets the speed to 200 and adds 180 to the remaining time, so repeated rewards
                // stack their time.
                GameRecordData.Instance.GlodSpeed = 200;
                GameRecordData.Instance.GlodSpeedTime += 180;
                GameMixtureSpeedButton.Instance.ChangeStatus(true);
                break;
        }
        // Rearms after every reward type; because m_StartCount is now above zero, the wait is
        // AirplaneRate.
        StartAirplane();
    }

    private int GenerateGiftToolLevel()
    {
        // The keys are offsets below the current max tool level and the values are weights of 10,
        // 20, 30 and 40, which add up to 100.
        System.Collections.Generic.Dictionary<int, int> tLrProbs = new System.Collections.Generic.Dictionary<int, int>();
        tLrProbs.Add(6, 10);
        tLrProbs.Add(7, 20);
        tLrProbs.Add(8, 30);
        tLrProbs.Add(9, 40);

        int tSetKey = 9;

        // The integer Range excludes its max, so tRan runs from 0 to 100: 0-9 picks 6, 10-29 picks
        // 7, 30-59 picks 8, 60-99 picks 9, and 100 falls through to the default 9.
        int tRan = UnityEngine.Random.Range(0, 101);

        int tWeightSum = 0;
        foreach (System.Collections.Generic.KeyValuePair<int, int> tPair in tLrProbs)
        {
            tWeightSum += tPair.Value;
            if (tRan < tWeightSum)
            {
                tSetKey = tPair.Key;
                break;
            }
        }

        // Clamped to the range 1 to max: with max 12 and tRan 25 the result is 12 - 7 = 5, and
        // with max 4 any offset gives 1.
        return Mathf.Clamp(GameToolRecordData.Instantiate.CurToolMaxLevel - tSetKey, 1, GameToolRecordData.Instantiate.CurToolMaxLevel);
    }

    public bool ProcessBackKeyEvent()
    {
        // Exit is requested only while the mini game is showing; the method returns true in both
        // cases.
        if (m_MiniGameControl.gameObject.activeSelf)
        {
            NorsalixPlatformSdkManager.Instance.Exit();
        }
        return true;
    }

    public void ClickChildBtn(string pName)
    {
        if (pName == "CoinFreeGetBtn")
        {
            NorsalixDialogManager.Instance.CreateNewDialog("Store/GameCoinFreeGetPopup");
        }
    }

    void OnRvResultEvent(AdsItemData pData, bool pRes)
    {
        if (pRes)
        {
            GameTaskRecordData.Instance.GameRVCount++;
            GameTaskRecordData.Instance.DialyRVCount++;
            GameAnalysisTool.TrackRVPlaySuccessEvent(NorsalixAnalysisManager.Instance.CurRvAdPlace);
        }
        else
        {
            GameAnalysisTool.TrackRVPlayFailueEvent(NorsalixAnalysisManager.Instance.CurRvAdPlace);
        }
    }

    void OnRvShowedEvent()
    {
        GameAnalysisTool.TrackRVShowEvent(NorsalixAnalysisManager.Instance.CurRvAdPlace);
    }

    void OnRvClickedEvent()
    {
        GameAnalysisTool.TrackRVClickEvent(NorsalixAnalysisManager.Instance.CurRvAdPlace);
    }

    void OnBannerShowedEvent()
    {
        // Marks the banner as shown and not closed, which stops Update's timed retries, and passes
        // the shown flag to the mixture game.
        m_BannerShowed = true;
        m_BannerClosed = false;
        m_BannerStatus = NorsalixAdsStatus.Loaded;
        GameAnalysisTool.TrackBannerShowEvent(NorsalixAnalysisManager.Instance.CurBannerAdPlace);
        m_MixtureGameControl.SetBannerStatus(m_BannerShowed);
    }

    void OnBannerFailedEvent()
    {
        // Leaves the shown and closed flags untouched, so Update's timer may request again.
        m_BannerStatus = NorsalixAdsStatus.LoadFailed;
    }

    void OnBannerClosedEvent()
    {
        // A close stops Update's timed retries until the next shown event clears m_BannerClosed;
        // direct ShowBanner calls are not gated by it.
        m_BannerStatus = NorsalixAdsStatus.Closed;
        m_BannerShowed = false;
        m_BannerClosed = true;
        GameAnalysisTool.TrackBannerCloseEvent(NorsalixAnalysisManager.Instance.CurBannerAdPlace);

        m_MixtureGameControl.SetBannerStatus(m_BannerShowed);
        
    }

    void OnBannerClickedEvent()
    {
        GameAnalysisTool.TrackBannerClickEvent(NorsalixAnalysisManager.Instance.CurBannerAdPlace);
    }

    /// <summary>
    /// Page ads and full screen ads share the interstitial tracking calls but pass different ad
    /// places.
    /// </summary>
    void OnPageAdsShowedEvent()
    {
        GameAnalysisTool.TrackIntersititialShowEvent(NorsalixAnalysisManager.Instance.CurPageAdPlace);
    }

    void OnPageAdsClickedEvent()
    {
        GameAnalysisTool.TrackIntersititialClickEvent(NorsalixAnalysisManager.Instance.CurPageAdPlace);
    }
    void OnFuScAdsResultEvent(AdsItemData pData, bool pRes)
    {
        if (pRes)
        {
            GameAnalysisTool.TrackIntersititialPlaySuccessEvent(NorsalixAnalysisManager.Instance.CurFullScreenAdPlace);
        }
        else
        {
            GameAnalysisTool.TrackIntersititialPlayFailueEvent(NorsalixAnalysisManager.Instance.CurFullScreenAdPlace);
        }
    }

    void OnFuScAdsShowedEvent()
    {
        GameAnalysisTool.TrackIntersititialShowEvent(NorsalixAnalysisManager.Instance.CurFullScreenAdPlace);
    }

    void OnFuScAdsSkipedEvent()
    {
        GameAnalysisTool.TrackIntersititialPlaySkipEvent(NorsalixAnalysisManager.Instance.CurFullScreenAdPlace);
    }

    void OnFuScAdsClickedEvent()
    {
        GameAnalysisTool.TrackIntersititialClickEvent(NorsalixAnalysisManager.Instance.CurFullScreenAdPlace);
    }
}
