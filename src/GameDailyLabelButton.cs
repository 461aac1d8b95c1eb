/// <summary>
/// 日常标签按钮
/// </summary>
public class GameDailyLabelButton : GameLabelButton
{
    protected override void Init()
    {
        base.Init();
        OnRedPointChange();
        GameActionLibrary.OnChangeDailyLabelRedPoint += OnRedPointChange;
    }

    private void OnDestroy()
    {
        GameActionLibrary.OnChangeDailyLabelRedPoint -= OnRedPointChange;
    }

    private void OnRedPointChange()
    {
        // The red point shows whenever the daily task data reports a task ready to receive, and is
        // refreshed on each change event until the button is destroyed.
        SetRedPoint(GameGLDData.Instantiate.TaskDatas.HaveDialyTaskReceive);
    }
}
