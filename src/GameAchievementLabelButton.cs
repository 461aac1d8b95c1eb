/// <summary>
/// 活跃标签按钮
/// </summary>
public class GameAchievementLabelButton : GameLabelButton
{
    protected override void Init()
    {
        base.Init();
        // Sets the red point once from the claimable-achievement flag, so it is correct before the
        // first change event fires.
        OnRedPointChange();
        GameActionLibrary.OnChangeAchievementLabelRedPoint += OnRedPointChange;
    }

    private void OnDestroy()
    {
        // Detaches from the static event so it no longer calls this destroyed button.
        GameActionLibrary.OnChangeAchievementLabelRedPoint -= OnRedPointChange;
    }

    private void OnRedPointChange()
    {
        SetRedPoint(GameGLDData.Instantiate.AchievementDatas.HaveAchievementReceive);
    }
}
