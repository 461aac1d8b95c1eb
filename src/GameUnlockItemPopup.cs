using UnityEngine;

/// <summary>
/// Announces a break item unlocked early in the store.
/// </summary>
public class GameUnlockItemPopup : GameUnlockPopupBase
{
    public static GameUnlockItemPopup Create(Transform parent, BreakItemBaseData data)
    {
        GameUnlockItemPopup popup = GameLoadTool.Instantiate<GameUnlockItemPopup>("Unlock/GameUnlockItemPopup", parent, GameLoadTool.TransStayOption.Non);
        popup.InitView(data.IconPath, data.ItemId, data.ItemName, data.Description);
        return popup;
    }
}
