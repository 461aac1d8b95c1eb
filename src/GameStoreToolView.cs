/*
 * One tool row in the hammer tab: it shows the icon, level, name and gold per second, then adds a
 * purchase button chosen by the tool's level relative to CurToolMaxLevel. Tools above that level
 * are tinted, and their name and rate are hidden.
 */
using System.Numerics;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

/// <summary>
/// 商店中的道具
/// </summary>
public class GameStoreToolView : MonoBehaviour
{
    /// <summary>
    /// 道具数据
    /// </summary>
    private ToolItemBaseData m_ItemData;

    //模板中的控件...................
    [SerializeField]
    private Image m_IconImg;
    [SerializeField]
    private Text m_LevelTxt;
    [SerializeField]
    private Text m_ItemNameTxt;
    [SerializeField]
    private Text m_ItemGoldPerSecondTxt;

    //预制体中按钮的父物体
    [SerializeField]
    private Transform m_BtnParent;

    public static GameStoreToolView Create(Transform parent, ToolItemBaseData ItemData)
    {
        var view = GameLoadTool.Instantiate<GameStoreToolView>("store/GameStoreToolView", parent, GameLoadTool.TransStayOption.Non);
        view.Init(ItemData);
        return view;
    }

    private void Init(ToolItemBaseData ItemData)
    {
        m_ItemData = ItemData;

        // Row icons use the tool's icon path with _btn appended.
        m_IconImg.sprite = Resources.Load<Sprite>(m_ItemData.IconPath+ "_btn");
        m_IconImg.SetNativeSize();
        m_LevelTxt.text = string.Format("Lv.{0}:", m_ItemData.ToolLevel);
        if (m_ItemData.ToolLevel > GameToolRecordData.Instantiate.CurToolMaxLevel)
        {
            m_IconImg.color = new Color(0f, 0f, 0f, 0.50980395f);
            m_ItemNameTxt.text = "???";
            m_ItemGoldPerSecondTxt.text = "???/秒";
        }
        else
        {
            m_IconImg.color = Color.white;
            m_ItemNameTxt.text = m_ItemData.ToolName;
            // GoldPerSecond is stored as a string, parsed to a BigInteger and multiplied by
            // GlodSpeed before GetNumStr formats it.
            m_ItemGoldPerSecondTxt.text = string.Format("{0}/秒", GameData.Instance.GetNumStr((BigInteger.Parse(m_ItemData.GoldPerSecond) * GameData.Instance.GlodSpeed)));
        }

        AddBtn();
    }

    /// <summary>
    /// 根据类型添加不同的购买按钮
    /// </summary>
    private void AddBtn()
    {
        int maxLevel = GameToolRecordData.Instantiate.CurToolMaxLevel;

        // Up to max level 5, only level 1 can be bought with gold; every other row gets a
        // placeholder.
        if (maxLevel <= 5)
        {
            if (m_ItemData.ToolLevel == 1)
            {
                GameStoreGlodButton.Create(m_BtnParent, m_ItemData);
            }
            else
            {
                GameStoreNoActiveButton.Create(m_BtnParent, m_ItemData);
            }
            return;
        }
        else
        {
            // Example with maxLevel 10: levels 10 and 9 get placeholders, 8 and 7 get gem buttons,
            // 5 gets a video button, 6 and 1 to 4 get gold buttons, and 11 and up get
            // placeholders.
            if (m_ItemData.ToolLevel == maxLevel || m_ItemData.ToolLevel == maxLevel - 1)
            {
                GameStoreNoActiveButton.Create(m_BtnParent, m_ItemData);
            }
            else if (m_ItemData.ToolLevel == maxLevel - 2 || m_ItemData.ToolLevel == maxLevel - 3)
            {
                GameStoreGemButton.Create(m_BtnParent, m_ItemData);
            }
            else if (m_ItemData.ToolLevel == maxLevel - 5)
            {
                GameStoreRVButton.Create(m_BtnParent, m_ItemData);
            }
            else
            {
                if (m_ItemData.ToolLevel > maxLevel)
                {
                    GameStoreNoActiveButton.Create(m_BtnParent, m_ItemData);
                }
                else
                {
                    GameStoreGlodButton.Create(m_BtnParent, m_ItemData);
                }
            }
        }
    }
}
