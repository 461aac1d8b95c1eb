/*
 * Holds the popup root: a lazily created instance under the object tagged PopupParent, a mask that
 * blocks touches while active, the top HUD toggle and the money views. PopCount is a shared static
 * that GameManager reads to tell whether popups are open.
 */
using Zalvivia;
using DrasaNex;
using UnityEngine;

public class GamePopupParent : MonoBehaviour
{
    public static int PopCount;
    private static GamePopupParent _gamePopupParent;

    [SerializeField]
    private GameObject m_Mask;

    [SerializeField]
    private GameObject m_TopHUDObj;

    [SerializeField]
    private GameGlodView m_GlodView;

    [SerializeField]
    private GameGemView m_GemView;

    public static GamePopupParent Instance
    {
        get
        {
            if (_gamePopupParent == null)
            {
                // The first access instantiates the prefab; FindWithTag returns null when no
                // object has the tag, so the scene needs one.
                _gamePopupParent =  GameLoadTool.Instantiate<GamePopupParent>("GamePopupParent", GameObject.FindWithTag("PopupParent").transform, GameLoadTool.TransStayOption.Local);
            }
            return _gamePopupParent;
        }
    }

    public void Init()
    {
        
    }

    public bool OnTouchEnable
    {
        get { return !m_Mask.activeSelf; }
        set { m_Mask.SetActive(!value); }
    }

    public bool TopHud
    {
        get { return m_TopHUDObj.activeSelf; }
        set { m_TopHUDObj.SetActive(value); }
    }

    public GameGlodView GlodView
    {
        get
        {
            return m_GlodView;
        }
    }
    public GameGemView GemView
    {
        get
        {
            return m_GemView;
        }
    }
    
}
