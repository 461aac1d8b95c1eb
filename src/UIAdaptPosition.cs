/*
 * Moves a target to a local position chosen for the current screen ratio.
 */
using UnityEngine;

[System.Serializable]
public class UIRatioPosition
{
    public Game.ScreenRatio ratio;
    public Vector3 postion;
}

public class UIAdaptPosition : IUIAdaptItem
{
    public GameObject target;

    public UIRatioPosition[] Positions;

    public override void UpdateUI(Game.ScreenRatio ratio)
    {
        if (target == null)
        {
            return;
        }

        // The first matching entry wins. If no entry matches, the position is left unchanged.
        foreach (var item in Positions)
        {

            if (item.ratio == ratio)
            {
                target.transform.localPosition = item.postion;
                return;
            }
        }
    }
}
