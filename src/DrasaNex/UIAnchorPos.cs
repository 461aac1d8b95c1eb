namespace DrasaNex
{
    /// <summary>
    /// 界面锚点位置
    /// </summary>
    public enum UIAnchorPos
    {
        Middle
    }
}
