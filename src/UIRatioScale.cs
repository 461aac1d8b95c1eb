/*
 * Serializable pair of a screen ratio and a scale.
 */
using UnityEngine;

[System.Serializable]
public class UIRatioScale
{
    public Game.ScreenRatio ratio;
    public Vector3 scale;
}
