using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Copy of a hammer icon that a merge slides against the slot's own icon; the caller destroys it.
/// </summary>
public class GameMoveToolIcon : MonoBehaviour
{
    [SerializeField]
    private Image m_Icon;

    public static GameMoveToolIcon Create(Transform parent, Vector3 localPos, string iconPath)
    {
        GameMoveToolIcon moveIcon = GameLoadTool.Instantiate<GameMoveToolIcon>("Mixture/GameMoveToolIcon", parent, GameLoadTool.TransStayOption.Local);
        moveIcon.transform.localPosition = localPos;
        moveIcon.m_Icon.sprite = Resources.Load<Sprite>(iconPath);
        return moveIcon;
    }
}
