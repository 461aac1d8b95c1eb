/*
 * Keeps a coin label in step with GameRecordData.Instance.Coin. A deduction refreshes the label at
 * once. An addition updates the stored total first and refreshes the label only after a coin
 * sprite flies to this object, then raises OnCoinAddFinished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
// 金币管理类
public class GameCoinControll : MonoBehaviour
{
    public System.Action OnCoinAddFinished;

    [SerializeField]
    private Text m_CoinTxt;

    private void Start()
    {
        UpdateCoinUI();
    }

    private void OnEnable()
    {
        UpdateCoinUI();
    }

    private void UpdateCoinUI()
    {
        m_CoinTxt.text = GameRecordData.Instance.Coin.ToString();
    }

    // 增加金币
    public void AddCoin(Vector3 startPos, int coinCount)
    {
        GameRecordData.Instance.Coin += coinCount;
        // The stored total changes now, and the text catches up 0.8 seconds later inside
        // ShowAddEffect.
        StartCoroutine(ShowAddEffect(startPos));
    }

    // 扣除金币
    public void RecordCoin(int coinCount)
    {
        GameRecordData.Instance.Coin -= coinCount;
        UpdateCoinUI();
    }

    // 增加金币特效
    IEnumerator ShowAddEffect(Vector3 startPos)
    {
        var coinWin = GameLoadTool.Instantiate("Coin", transform, GameLoadTool.TransStayOption.Non);
        coinWin.transform.position = startPos;

        // The coin is parented here, so moving it to local zero pulls it onto this object's
        // origin.
        LeanTween.moveLocal(coinWin, Vector3.zero, 0.8f).setEase(LeanTweenType.easeInQuad);
        yield return new WaitForSeconds(0.8f);
        UpdateCoinUI();
        yield return new WaitForSeconds(0.2f);
        Destroy(coinWin);

        if (OnCoinAddFinished != null)
        {
            OnCoinAddFinished();
        }
    }
}
