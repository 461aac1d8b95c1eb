/*
 * Builds one slice of the lottery wheel from its data. Create instantiates the prefab and calls
 * Init, which rotates the slice to its place and picks its icon and label.
 */
using Zalvivia;
using UnityEngine;
using UnityEngine.UI;

public class GameLotteryItem : MonoBehaviour
{
    private LotteryGLDData m_LotteryData;
    [SerializeField]
    private Image m_IconImg;
    [SerializeField]
    private Text m_ContentTxt;

    public static GameLotteryItem Create(Transform parent, LotteryGLDData lotteryGldData)
    {
        GameLotteryItem gameLotteryItem = GameLoadTool.Instantiate<GameLotteryItem>("Lottery/GameLotteryItem", parent);

        gameLotteryItem.Init(lotteryGldData);

        return gameLotteryItem;
    }

    private void Init(LotteryGLDData lotteryData)
    {
        m_LotteryData = lotteryData;

        // Rotates each slice 36 degrees per Id, so Id 3 sits at 108 degrees.
        transform.eulerAngles = new Vector3(0, 0, 36 * m_LotteryData.Id);

        if (m_LotteryData.Type == LotteryType.ToolLevel)
        {
            // A ToolLevel prize shows the tool this many levels above the current maximum. For
            // example, with a maximum of 4 and a count of 2, the slice shows tool 6's "_btn" icon.
            int toolLevel = GameToolRecordData.Instantiate.CurToolMaxLevel + m_LotteryData.count;
            var toolData = GameGLDData.Instantiate.ToolItemDatas.GetToolBaseData(toolLevel);

            m_IconImg.sprite = Resources.Load<Sprite>(toolData.IconPath + "_btn");
        }
        else
        {
            m_IconImg.sprite = Resources.Load<Sprite>(lotteryData.IconPath + "_01");
        }

        m_IconImg.SetNativeSize();
        m_ContentTxt.text = lotteryData.Description;
    }
}
