/*
 * Swaps the scene background at random: the chosen entry's material goes on the underside renderer
 * and its colour becomes the fog colour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BGData
{
    public Material mat;
    public Color color;
}

public class GameBGControl : MonoBehaviour
{
    [SerializeField]
    private MeshRenderer m_UnderSideRender;

    [SerializeField]
    private List<BGData> m_BGDatas;
    private int m_LastBGIndex = -1;
    public void ChangeGameBG()
    {
        int ran = UnityEngine.Random.Range(0, m_BGDatas.Count);
        // The Count check stops an endless reroll when only one entry exists.
        while (ran == m_LastBGIndex && m_BGDatas.Count > 1)
        {
            ran = UnityEngine.Random.Range(0, m_BGDatas.Count);
        }
        m_UnderSideRender.material = m_BGDatas[ran].mat;
        RenderSettings.fogColor = m_BGDatas[ran].color;
        m_LastBGIndex = ran;
    }
}
