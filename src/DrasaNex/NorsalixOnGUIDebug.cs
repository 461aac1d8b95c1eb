/*
 * Adds a "GUIDebug: " prefix to messages and writes them to the Unity console, checking the
 * setting on every call.
 */
using UnityEngine;

namespace DrasaNex
{
    /// <summary>
    /// 屏幕调试日志，仅在GlobalSettingData.EnableGUIDebug打开时输出
    /// </summary>
    public static class NorsalixOnGUIDebug
    {
        public static void Log(string pMsg)
        {
            if (GlobalSettingData.Instance.EnableGUIDebug)
            {
                Debug.Log("GUIDebug: " + pMsg);
            }
        }
    }
}
