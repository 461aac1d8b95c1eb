/*
 * Popup that grants gold for watching a rewarded video, limited to a daily number of claims.
 * ProcessStart subscribes to the ad button and sets the reward from the current hammer progress.
 * UpdateUis resets the claim count once the stored refresh time falls before today, and it saves
 * the new time in PlayerPrefs. Update repeats that day check about once a second while the popup
 * stays open.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class GameCoinFreeGetPopup : DrasaNex.NorsalixPopupBase
{
    public Image ImageRv;
    public DrasaNex.NorsalixAdsBtnRv RvBtn;
    public Text CoinText;
    public System.Numerics.BigInteger RewardCoins;
    public Text RemainCountText;
    public Material GrayMat;

    private readonly int m_MaxRemainCount = 20;
    private readonly string m_CoinFreeRefreshTimeKey = "CoinFreeRefreshTimeKey";
    
    private DateTime m_LastTime;
    private float m_TempTimeCount = 0f;
    public override void ProcessStart()
    {
        base.ProcessStart();
        
        RvBtn.OnRewardAc += OnRvResultEvent;
        
        // Uses the level four below the highest hammer, with a floor of 1. Max level 10 gives 6;
        // max level 3 gives 1.
        var tLevel = Mathf.Clamp(GameToolRecordData.Instantiate.CurToolMaxLevel - 4, 1, int.MaxValue);
        var tTooldata = GameGLDData.Instantiate.ToolItemDatas.GetToolBaseData(tLevel);
        // BigInteger division truncates before the multiply, and the int Random.Range excludes its
        // upper bound (80–119). A cost of 1000 gives 50, then 4000 to 5950. Any cost under 20
        // gives 0.
        RewardCoins = (GameGlodRecordData.Instantiate.GetLevelCurGlod(tTooldata.ToolLevel) * 5 / 100)
                      * UnityEngine.Random.Range(80, 120);
        CoinText.text = GameData.Instance.GetNumStr(RewardCoins);

        UpdateUis();
    }

    /// <summary>
    /// A false result leaves the count and gold untouched and keeps the popup open.
    /// </summary>
    private void OnRvResultEvent(bool pRes)
    {
        if (pRes)
        {
            GameRecordData.Instance.CurRemainCount--;
            GameGlodRecordData.Instantiate.AddGlod(RewardCoins);
            GameGemMulitEffect.Create(GamePopupParent.Instance.transform, GamePopupParent.Instance.transform.position,
                GamePopupParent.Instance.GlodView.IconPos, MoneyType.Glod, "");
            ClosePopup();
        }
    }

    private void Update()
    {
        // Time.deltaTime is scaled game time. Because the counter starts at 0, the first frame
        // checks right away.
        m_TempTimeCount -= Time.deltaTime;
        if (m_TempTimeCount < 0)
        {
            m_TempTimeCount = 1f;

            // m_LastTime is today's 01:00 after a reset, so this stays false until midnight passes
            // while the popup is open.
            if (m_LastTime < DateTime.Today)
            {
                UpdateUis();
            }
        }
    }

    private void UpdateUis()
    {
        m_LastTime = LastRefreshTime;
        // A stored yesterday 01:00 is before today's midnight, so the count resets to 20 and today
        // 01:00 is saved. A stored today 01:00 keeps the current count.
        if (m_LastTime < DateTime.Today)
        {
            m_LastTime = DateTime.Today.AddHours(1);
            GameRecordData.Instance.CurRemainCount = m_MaxRemainCount;

            LastRefreshTime = m_LastTime;
        }

        RemainCountText.text =
            $"{GameLocalization.Get("txt_coinfree_remain")} {GameRecordData.Instance.CurRemainCount}/{m_MaxRemainCount}";

        // With no claims left, the image stops catching raycasts and shows GrayMat.
        ImageRv.raycastTarget = GameRecordData.Instance.CurRemainCount > 0;
        ImageRv.material = GameRecordData.Instance.CurRemainCount > 0 ? null : GrayMat;
    }
    
    private DateTime LastRefreshTime
    {
        // Invariant culture keeps the saved text readable by the invariant Parse below whatever
        // the device locale.
        set { PlayerPrefs.SetString(m_CoinFreeRefreshTimeKey, value.ToString(CultureInfo.InvariantCulture)); }
        get
        {
            var tStr = PlayerPrefs.GetString(m_CoinFreeRefreshTimeKey, "");
            // On first run, today minus five hours is saved, which is always before today, so the
            // first UpdateUis resets the count.
            var tTime = DateTime.Today.AddHours(-5);
            if (string.IsNullOrEmpty(tStr))
            {
                PlayerPrefs.SetString(m_CoinFreeRefreshTimeKey, tTime.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                // DateTime.Parse throws if the stored text is not a valid invariant-culture date.
                tTime = DateTime.Parse(PlayerPrefs.GetString(m_CoinFreeRefreshTimeKey), CultureInfo.InvariantCulture);
            }

            return tTime;
        }
    }
}
