/*
 * Pushes the current screen ratio to every listed adapt item on demand.
 */
using UnityEngine;

public class UIAdapterControl : MonoBehaviour
{
    public IUIAdaptItem[] m_AdaptItems;

    public void UpdateUI()
    {
        // The ratio is read once and shared across all items.
        Game.ScreenRatio tCurRatio = Game.GameScreen.Ratio;
        foreach (var item in m_AdaptItems)
        {
            item.UpdateUI(tCurRatio);
        }
    }
}
