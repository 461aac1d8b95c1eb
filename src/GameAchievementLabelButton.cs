/// <summary>
/// 活跃标签按钮
/// </summary>
public class GameAchievementLabelButton : GameLabelButton
{
    protected override void Init()
    {
        base.Init();
        // Sets the red dot once at start, then listens for changes; OnDestroy removes the handler.
        OnReadPointChange();
        GameActionLibrary.OnChangeAchievementLabelRedPoint += OnReadPointChange;
    }

    private void OnDestroy()
    {
        GameActionLibrary.OnChangeAchievementLabelRedPoint -= OnReadPointChange;
    }

    private void OnReadPointChange()
    {
        // The red dot shows while any achievement reward can be claimed.
        SetRedPoint(GameGLDData.Instantiate.AchievementDatas.HaveAchievementReceive);
    }
}
