/// <summary>
/// Tutorial step numbers as saved in GameRecordData.CurTutorialStep (-1 not started, 0..4 the steps, 5 done).
/// </summary>
public static class TUTORIAL_STEP
{
    /// <summary>
    /// Last tutorial step; a saved step above it means the tutorial is finished.
    /// </summary>
    public const int TUTORIAL_CHECK = 4;
}
