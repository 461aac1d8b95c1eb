/*
 * Runs the post-level prize screen. Each gift click spends one of the saved picks and adds coins.
 * The last pick switches to the watch-ad panel. The no-thanks button returns to the main game.
 */
using System.Collections.Generic;
using UnityEngine;

public class GamePrizePopup : MonoBehaviour
{
    [SerializeField] private GameObject NormalParentObj;
    [SerializeField] private GameObject WatchADParentObj;
    [SerializeField] private GameUINormalButton m_NoThanksBtn;
    [SerializeField] private List<GameGiftButton> m_GiftBtns;
    [SerializeField] private GameCoinControll m_CoinControll;
    [SerializeField] private List<GameObject> m_GlodObjs;
    [SerializeField] private GameControl m_GameControl;

    private bool m_PopupClose;

    public void ShowPopup()
    {
        Init();
        gameObject.SetActive(true);
    }

    private void Init()
    {
        // Resets the close guard and the gift buttons so the popup can be reused after each level.
        m_PopupClose = false;
        m_NoThanksBtn.OnUINormalBtnClick = CloseBtnClick;
        foreach (var tGift in m_GiftBtns)
        {
            tGift.Reset();
        }
        ChangeToNormal();
        UpdateGlod();
    }

    private void CloseBtnClick()
    {
        // The guard makes repeated close clicks return to the game only once.
        if (m_PopupClose) return;
        m_PopupClose = true;
        gameObject.SetActive(false);
        m_GameControl.ReturnMixtureGame();
    }

    public void ClickGiftBtn(Vector3 pos, int coinCount)
    {
        GameRecordData.Instance.CurGlodCount--;
        if (GameRecordData.Instance.CurGlodCount <= 0)
        {
            // Reaching zero picks swaps the normal panel for the ad panel, while the coins for
            // this click are still added.
            ChangeToWatchAd();
        }

        m_CoinControll.AddCoin(pos, coinCount);
        UpdateGlod();
    }

    /// <summary>
    /// Shows the first CurGlodCount markers and hides the rest. For example, 2 picks with 3 markers
    /// shows markers 0 and 1.
    /// </summary>
    private void UpdateGlod()
    {
        for (int i = 0; i < m_GlodObjs.Count; i++)
        {
            if (i < GameRecordData.Instance.CurGlodCount)
            {
                m_GlodObjs[i].SetActive(true);
            }
            else
            {
                m_GlodObjs[i].SetActive(false);
            }
        }
    }

    private void ChangeToWatchAd()
    {
        NormalParentObj.SetActive(false);
        WatchADParentObj.SetActive(true);
    }

    private void ChangeToNormal()
    {
        NormalParentObj.SetActive(true);
        WatchADParentObj.SetActive(false);
    }
}
