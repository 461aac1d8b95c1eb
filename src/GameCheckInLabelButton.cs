/// <summary>
/// 签到标签按钮
/// </summary>
public class GameCheckInLabelButton : GameLabelButton
{
    protected override void Init()
    {
        base.Init();
        OnRedPointChange();
        GameActionLibrary.OnChangeCheckInLabelRedPoint += OnRedPointChange;
    }

    private void OnDestroy()
    {
        GameActionLibrary.OnChangeCheckInLabelRedPoint -= OnRedPointChange;
    }

    private void OnRedPointChange()
    {
        // The red point shows only while CurDialyGot is 0. Init sets it once, and the static event
        // keeps it current until OnDestroy.
        SetRedPoint(GameTaskRecordData.Instance.CurDialyGot == 0);
    }
}
