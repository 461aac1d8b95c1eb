/*
 * A gift button that hides its gift image and reveals a random coin reward. It ignores clicks
 * while the gold count is zero or below. A click shrinks the gift horizontally over 0.5 s, then
 * shows the coins and passes the button position and coin count to the prize popup. Reset restores
 * the gift so the button can be used again.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalvivia;

public class GameGiftButton : GameUINormalButton
{
    [SerializeField]
    private Text m_CoinTxt;

    [SerializeField]
    private GameObject m_CoinObj;

    [SerializeField]
    private GameObject m_GiftObj;

    [SerializeField]
    private GamePrizePopup m_PrizePopup;

    private int m_CoinCount;

    protected override void Init()
    {
        base.Init();

        // The integer overload excludes the upper bound, so the count is between 5 and 29.
        m_CoinCount = Random.Range(5, 30);

        m_CoinTxt.text = m_CoinCount.ToString();
        // Undoes the scaleX collapse left by a previous click.
        m_GiftObj.transform.localScale = Vector3.one;
    }

    public void Reset()
    {
        m_GiftObj.SetActive(true);
        m_CoinObj.SetActive(false);

        Init();
    }

    protected override void OnClick()
    {
        if (GameRecordData.Instance.CurGlodCount <= 0)
        {
            return;
        }

        base.OnClick();

        LeanTween.scaleX(m_GiftObj, 0, 0.5f).setOnComplete(() =>
                 {
                     m_CoinObj.SetActive(true);
                     m_PrizePopup.ClickGiftBtn(transform.position, m_CoinCount);
                 });
    }
}
