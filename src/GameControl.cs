using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the break-items mini-game: starts a level, turns touches into hammer swings and item hits
/// into gold and gems, and ends the level as won on the finish piece or as failed on a firm
/// obstacle. Its object is active only while a level is on, from Restart until the return to the
/// merge board.
/// </summary>
public class GameControl : MonoBehaviour
{
    [SerializeField]
    private GameItemsControl m_ItemsControl;
    [SerializeField]
    private GameToolControl m_ToolControl;
    [SerializeField]
    private GameCountDownControl m_CountDownControl;
    [SerializeField]
    private MixtureGameControl m_MixtureGameControl;
    [SerializeField]
    private GameBGControl m_BGControl;

    public GameControlUIControl m_UIControl;

    /// <summary>
    /// Wait after the finish piece or the firm obstacle before the win or failed popup opens, so
    /// the hammer's success or death animation can be seen.
    /// </summary>
    private const float LevelEndWaitTime = 1.5f;

    /// <summary>
    /// Items whose z is this close to the hammer head are removed on revival, so the obstacle that
    /// ended the level cannot end it again at the first swing.
    /// </summary>
    private const float RevivalClearDistance = 0.45f;

    /// <summary>
    /// True from the end of the countdown until the level is won or failed; hits and touches are
    /// ignored otherwise.
    /// </summary>
    private bool m_IsPlaying;
    private Coroutine m_StartCoro;

    /// <summary>
    /// The head of the hammer in use; broken items blast from its x and z.
    /// </summary>
    public Transform ExplosionPoint
    {
        get { return m_ToolControl.CurToolExplosionPoint(); }
    }

    private void Awake()
    {
        GameTouchEventControl.OnTouchStart += OnTouchStart;
        GameTouchEventControl.OnTouchEnd += OnTouchEnd;
    }

    private void OnDestroy()
    {
        GameTouchEventControl.OnTouchStart -= OnTouchStart;
        GameTouchEventControl.OnTouchEnd -= OnTouchEnd;
    }

    private void Update()
    {
        if (m_IsPlaying)
        {
            GameLevelData.Instantiate.m_MiniGamePlayTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Starts the current level from the beginning: a new floor, new track, the equipped hammer (the debug
    /// hammer on a test level), the HUD, then the countdown, after which touch is on.
    /// </summary>
    public void Restart()
    {
        gameObject.SetActive(true);
        if (m_StartCoro != null)
        {
            StopCoroutine(m_StartCoro);
        }
        m_StartCoro = StartCoroutine(StartLevel());
    }

    private IEnumerator StartLevel()
    {
        StopPlay();
        GameRecordData.Instance.MiniGamePlayTimes++;
        GameAnalysisTool.TrackPlayMiniGameEvent();

        m_BGControl.ChangeGameBG();
        m_ItemsControl.Init();
        // The track stands still until the countdown ends.
        m_ItemsControl.IsPlaying = false;
        InitHammer();

        GamePlayView tPlayView = m_UIControl.m_PlayView;
        tPlayView.Init(GameLevelData.Instantiate.CurLevelGameGld.type);
        GameActionLibrary.OnCompleteRateUpdate();
        yield return StartCoroutine(tPlayView.ShowPlayView());
        yield return StartCoroutine(m_CountDownControl.ShowCountDownEffect());
        StartPlay();
    }

    /// <summary>
    /// Continues a failed level: clears the items under the hammer, gives a fresh hammer and runs
    /// the countdown again; the rewards and progress of the level are kept.
    /// </summary>
    public void Revival()
    {
        if (m_StartCoro != null)
        {
            StopCoroutine(m_StartCoro);
        }
        m_StartCoro = StartCoroutine(RevivalLevel());
    }

    private IEnumerator RevivalLevel()
    {
        float tHeadZ = ExplosionPoint.position.z;
        foreach (var tItem in m_ItemsControl.gameObject.GetComponentsInChildren<GameItemBase>())
        {
            if (Mathf.Abs(tItem.transform.position.z - tHeadZ) < RevivalClearDistance)
            {
                tItem.DeleteObj();
            }
        }
        InitHammer();
        yield return StartCoroutine(m_CountDownControl.ShowCountDownEffect());
        StartPlay();
    }

    /// <summary>
    /// A fresh hammer at the lowest speed: the equipped one, or the debug hammer on a test level.
    /// </summary>
    private void InitHammer()
    {
        GameData.Instance.Speed = 1;
        GameData.Instance.IntervalSpeed = 0;
        m_ToolControl.Init(GameData.Instance.TestDebug ? GameData.Instance.DebugToolLevel : GameToolRecordData.Instantiate.CurSelectToolLevel);
    }

    /// <summary>
    /// Leaves the mini-game for the merge board.
    /// </summary>
    public void ReturnMixtureGame()
    {
        StopPlay();
        StartCoroutine(m_UIControl.m_PlayView.HidePlayView());
        m_MixtureGameControl.ShowMixtureGame();
        gameObject.SetActive(false);
    }

    private void StartPlay()
    {
        m_StartCoro = null;
        m_ItemsControl.IsPlaying = true;
        m_IsPlaying = true;
    }

    /// <summary>
    /// Stops the track, the hammer and touch input.
    /// </summary>
    private void StopPlay()
    {
        m_IsPlaying = false;
        GameTouchEventControl.m_CanTouch = false;
        GameTouchEventControl.m_IsTouching = false;
        m_ItemsControl.IsPlaying = false;
        m_ToolControl.IsPlaying = false;
    }

    /// <summary>
    /// A touch may be reported twice in a frame (touch and mouse); the click is counted once.
    /// </summary>
    private void OnTouchStart()
    {
        if (!m_IsPlaying)
        {
            return;
        }
        if (!GameTouchEventControl.m_IsTouching)
        {
            GameLevelData.Instantiate.m_PlayGameClickCount++;
        }
        m_ToolControl.TryToStartBreak();
    }

    private void OnTouchEnd()
    {
        if (!m_IsPlaying)
        {
            return;
        }
        m_ToolControl.TryToStopBreak();
    }

    public void BreakFragileItem()
    {
        if (!m_IsPlaying)
        {
            return;
        }
        GameLevelData.Instantiate.BreakCount++;
        m_UIControl.m_PlayView.AddGlod();
    }

    public void BreakTreasureItem()
    {
        if (!m_IsPlaying)
        {
            return;
        }
        GameLevelData.Instantiate.BreakCount++;
        m_UIControl.m_PlayView.AddGem();
        GameAddBreakGemControl.Create(m_UIControl.m_PlayView.GemToTrans, 1);
    }

    /// <summary>
    /// A reward chest pays the break gold and the one gem that flies to the gem counter; it counts
    /// as one break.
    /// </summary>
    public void BreakRewardItem()
    {
        if (!m_IsPlaying)
        {
            return;
        }
        GameLevelData.Instantiate.BreakCount++;
        m_UIControl.m_PlayView.AddGlod();
        m_UIControl.m_PlayView.UpdateBreakGem(1);
        GameAddBreakGemControl.Create(m_UIControl.m_PlayView.GemToTrans, 1);
    }

    /// <summary>
    /// A sturdy obstacle bounces the hammer back; breaking resumes after the shake if the finger is
    /// still down.
    /// </summary>
    public void BreakSturdyItem()
    {
        if (!m_IsPlaying)
        {
            return;
        }
        GameLevelData.Instantiate.BreakCount++;
        m_ToolControl.StartShake();
    }

    /// <summary>
    /// A firm obstacle ends the level as failed.
    /// </summary>
    public void BreakFirmItem()
    {
        if (!m_IsPlaying)
        {
            return;
        }
        GameLevelData.Instantiate.BreakCount++;
        StopPlay();
        StartCoroutine(ShowFailed());
    }

    /// <summary>
    /// The finish piece ends the level as won; the win popup raises CurLevel.
    /// </summary>
    public void BreakFinishItem()
    {
        if (!m_IsPlaying)
        {
            return;
        }
        GameLevelData.Instantiate.BreakCount++;
        StopPlay();
        StartCoroutine(ShowWin());
    }

    private IEnumerator ShowFailed()
    {
        // ShowFailueEffect plays the 1.5 s death animation.
        yield return StartCoroutine(m_ToolControl.ShowFailueEffect());
        GameFailedPopup.Create(GamePopupParent.Instance.transform);
    }

    private IEnumerator ShowWin()
    {
        m_ToolControl.ShowWinEffect();
        yield return new WaitForSeconds(LevelEndWaitTime);
        GameWinPopup.Create(GamePopupParent.Instance.transform);
    }
}
