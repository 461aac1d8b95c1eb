/*
 * Offers one of three randomly chosen rewards that the player can claim either by paying gems or
 * by finishing a rewarded ad. ProcessStart picks the reward index and fills in the icon and tip
 * text. The buy button and the ad callback both copy that index into CurReward and close the
 * popup. DestroyPopup then reports CurReward through RewardAc, or -1 if nothing was claimed, and
 * clears the callback.
 */
using DrasaNex;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameAirplaneGiftPopup : NorsalixPopupBase
{
    public Image IconImage;
    public Text TipText;
    public Text GemCostText;
    public NorsalixAdsBtnRv RvBtn;

    //返回领取结果
    public Action<int> RewardAc;
    //获取的奖励下标（-1不领取）
    public int CurReward = -1;
    /// <summary>
    /// Holds 0, 1 or 2 from ProcessStart; it picks both the reward that is shown and the value that
    /// is handed back.
    /// </summary>
    private int RandomIndex;

    private readonly int GetCostGem = 70;

    public override void ProcessStart()
    {
        base.ProcessStart();

        // The int overload of Range excludes its upper bound, so the result is 0, 1 or 2, one for
        // each case below.
        RandomIndex = UnityEngine.Random.Range(0, 3);
        switch (RandomIndex)
        {
            case 0:
                IconImage.sprite = Resources.Load<Sprite>("super_box");
                IconImage.transform.localScale = Vector3.one;
                TipText.text = GameLocalization.Get("txt_gift_tip_box");
                break;
            case 1:
                IconImage.sprite = Resources.Load<Sprite>("offline_award");
                IconImage.transform.localScale = Vector3.one * 0.6f;
                // The coin amount shown is 90 times MinSpeedGlod; for example, 50 becomes 4500
                // before GetNumStr formats it.
                var num = GameGlodRecordData.Instantiate.MinSpeedGlod * 90;
                TipText.text = string.Format(GameLocalization.Get("txt_gift_tip_coin"), GameData.Instance.GetNumStr(num));
                break;
            case 2:
                IconImage.sprite = Resources.Load<Sprite>("accelerate_icon");
                IconImage.transform.localScale = Vector3.one * 0.75f;
                // The tip text receives 2 and 180 as its format arguments.
                TipText.text = string.Format(GameLocalization.Get("txt_gift_tip_rocket"), 2, 120 + 60);
                break;
        }
        GemCostText.text = $"{GetCostGem}";
        // SetNativeSize sizes the image to its sprite, and the scale set in the chosen case then
        // shrinks it for that reward.
        IconImage.SetNativeSize();
        // A successful ad claims the reward through OnRvResultEvent, while a failed one leaves the
        // popup open.
        RvBtn.OnRewardAc += OnRvResultEvent;
    }

    public override void ClickChildBtn(string pName)
    {
        if (pName == "BuyBtn")
        {
            // The purchase needs a balance of at least 70 gems; otherwise a tip is shown and the
            // popup stays open.
            if (GameGemRecordData.Instantiate.Gem >= GetCostGem)
            {
                GameAnalysisTool.TrackEvent("钻石购买飞机礼物");
                GameGemRecordData.Instantiate.RecordGem(GetCostGem);
                CurReward = RandomIndex;
                ClosePopup();
            }
            else
            {
                GameAnalysisTool.TrackEvent("钻石购买飞机礼物失败");
                GameTipManage.Instance.CreateTipPopup("宝石不足！");
            }
        }
        else
            base.ClickChildBtn(pName);
    }
    private void OnRvResultEvent(bool pRes)
    {
        if (pRes)
        {
            CurReward = RandomIndex;
            ClosePopup();
        }
    }
    public override void DestroyPopup()
    {
        // A negative value means the popup was closed without claiming anything.
        if (CurReward < 0)
        {
            GameAnalysisTool.TrackEvent("关闭飞机礼物窗口");
        }
        RewardAc?.Invoke(CurReward);
        // Clearing the callback stops a later DestroyPopup call from reporting the result again.
        RewardAc = null;
        base.DestroyPopup();
    }
}
