using System;
using UnityEngine;

/// <summary>
/// Static game events. Each starts with an empty handler, so raising one with no listener is safe.
/// The bool of the OnChange* events is true for an increase and false for a decrease.
/// </summary>
public static class GameActionLibrary
{
    public static Action<bool> OnChangeGlod = delegate { };
    public static Action<bool> OnChangeGem = delegate { };
    public static Action<bool> OnChangeHeart = delegate { };
    public static Action<bool> OnChangeTicket = delegate { };
    public static Action<bool> OnChangeDailyRvCount = delegate { };
    public static Action OnChangeMinSpeedGlod = delegate { };

    public static Action OnChangeDailyLabelRedPoint = delegate { };
    public static Action OnChangeCheckInLabelRedPoint = delegate { };
    public static Action OnChangeAchievementLabelRedPoint = delegate { };
    public static Action OnChangeBreakItemLabelBtnRedPoint = delegate { };
    public static Action<int> OnUnlockItem = delegate { };

    public static Action OnMaxLevelChange = delegate { };
    public static Action OnSelectToolChange = delegate { };
    public static Action OnCompleteRateUpdate = delegate { };

    public static Action<MixtureToolView> OnMixtureToolViewDragStart = delegate { };
    public static Action<MixtureToolView, Vector3> OnMixtureToolViewDragEnd = delegate { };
    public static Action OnMixtureToolViewClickUp = delegate { };
}
