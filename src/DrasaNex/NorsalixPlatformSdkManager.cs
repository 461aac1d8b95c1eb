/*
 * A lazily built singleton that owns one NorsalixPlatformSdk and passes itself to it as the exit
 * listener. Init, Login and Exit only forward to that SDK object, which can report the player's
 * exit choice back through OnExitConfirm or OnExitCancel.
 */
using UnityEngine;

namespace DrasaNex
{
    /// <summary>
    /// 平台SDK管理
    /// Passes init, login and exit to the platform SDK and quits the game once the player confirms
    /// leaving.
    /// </summary>
    public class NorsalixPlatformSdkManager : NorsalixPlatformExitListenerBase
    {
        private static NorsalixPlatformSdkManager m_Instance;

        public static NorsalixPlatformSdkManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new NorsalixPlatformSdkManager();
                }
                return m_Instance;
            }
        }

        private readonly NorsalixPlatformSdkBase m_Sdk;

        private NorsalixPlatformSdkManager()
        {
            m_Sdk = new NorsalixPlatformSdk(this);
        }

        #region SDK操作
        public void Init()
        {
            m_Sdk.Init();
        }

        public void Login()
        {
            m_Sdk.Login();
        }

        public void Exit()
        {
            m_Sdk.Exit();
        }
        #endregion

        #region 退出回调
        /// <summary>
        /// Cancelling leaves the game running, so nothing needs undoing.
        /// </summary>
        public void OnExitCancel()
        {
        }

        public void OnExitConfirm()
        {
            // In the Unity editor Application.Quit does nothing, so a confirmed exit only closes a
            // built player.
            Application.Quit();
        }
        #endregion
    }
}
