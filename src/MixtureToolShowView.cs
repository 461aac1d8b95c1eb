/*
 * Reports whether a screen position, such as the end of a drag, falls inside this rect, projected
 * through m_Camera.
 */
using UnityEngine;

// 透明框类脚本
public class MixtureToolShowView : MonoBehaviour
{
    // 检查是否拖拽到这个位置上
    public bool CheckReplaceItem(Vector3 pos)
    {
        if (RectTransformUtility.RectangleContainsScreenPoint(this.transform.GetComponent<RectTransform>(), pos, m_Camera))
        {
            return true;
        }

        return false;
    }

    [SerializeField]
    private Camera m_Camera;
}
