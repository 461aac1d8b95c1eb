/*
 * Base for components that react to the screen ratio from Game.GameScreen, applied on Awake, on
 * Start, or both.
 */
using UnityEngine;

public abstract class IUIAdaptItem : MonoBehaviour
{
    public bool PlayOnStart = true;
    public bool PlayOnAwake = false;
    public abstract void UpdateUI(Game.ScreenRatio ratio);


    void Awake()
    {
        if (PlayOnAwake)
        {
            // If PlayOnAwake and PlayOnStart are both true, UpdateUI runs twice.
            UpdateUI(Game.GameScreen.Ratio);
        }
    }

    void Start()
    {
        if (PlayOnStart)
        {
            UpdateUI(Game.GameScreen.Ratio);
        }
    }
}
