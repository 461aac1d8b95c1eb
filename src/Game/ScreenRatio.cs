namespace Game
{
    /// <summary>
    /// Screen aspect classes (long side : short side) that UI layouts adapt to.
    /// </summary>
    public enum ScreenRatio
    {
        Ratio_4_3,
        Ratio_16_10,
        Ratio_16_9,
        Ratio_18_9,
        Ratio_19_5_9,
    }
}
