using UnityEngine;

/// <summary>
/// The mini-game's screen side, reached through GameControl.m_UIControl.
/// </summary>
public class GameControlUIControl : MonoBehaviour
{
    public GamePlayView m_PlayView;
}
