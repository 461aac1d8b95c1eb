/*
 * A store button that serves only as a placeholder: Create instantiates the prefab under the given
 * parent and stores the tool data, and this class overrides no click behaviour.
 */
using UnityEngine;


/// <summary>
/// 做等级填满界面目的的未激活按钮
/// </summary>
public class GameStoreNoActiveButton : GameStoreButtonBase
{
    /// <summary>
    /// 道具数据
    /// </summary>
    private ToolItemBaseData m_Data;

    public static GameStoreNoActiveButton Create(Transform parent, ToolItemBaseData data)
    {
        var consumeObj = GameLoadTool.Instantiate<GameStoreNoActiveButton>("Store/GameStoreNoActiveButton", parent, GameLoadTool.TransStayOption.Non);
        consumeObj.InitData(data);
        return consumeObj;
    }

    /// <summary>
    /// 初始化消费按钮数据
    /// </summary>
    private void InitData(ToolItemBaseData data)
    {
        m_Data = data;
    }
}
