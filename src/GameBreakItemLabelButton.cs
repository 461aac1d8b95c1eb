using System;

/// <summary>
/// 碎块商店标签按钮
/// </summary>
public class GameBreakItemLabelButton : GameLabelButton
{
    protected override void Init()
    {
        base.Init();
        // Sets the dot now and again on each unlock change; the handler is removed on destroy.
        OnRedPointChange();
        GameActionLibrary.OnChangeBreakItemLabelBtnRedPoint += OnRedPointChange;
    }

    private void OnDestroy()
    {
        GameActionLibrary.OnChangeBreakItemLabelBtnRedPoint -= OnRedPointChange;
    }

    private void OnRedPointChange()
    {
        // The dot shows while the item tab offers its video: the cooldown is over and an item is left to unlock.
        SetRedPoint(GameItemRecordData.Instantiate.NextUnlockItemTime < DateTime.Now
            && GameGLDData.Instantiate.BreakItemDatas.GetItemBaseData(GameItemRecordData.Instantiate.CurUnlockItemIds + 1) != null);
    }
}
