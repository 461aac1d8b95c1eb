// Stand-in for the platform (channel) SDK behind NorsalixPlatformSdkBase: init and login succeed at
// once, exit shows no dialog and confirms at once. Nothing is sent anywhere.
using UnityEngine;

namespace DrasaNex
{
    public class NorsalixPlatformSdk : NorsalixPlatformSdkBase
    {
        private readonly NorsalixPlatformExitListenerBase m_ExitListener;

        public NorsalixPlatformSdk(NorsalixPlatformExitListenerBase pExitListener)
        {
            m_ExitListener = pExitListener;
        }

        public void Init()
        {
            Debug.Log("PlatformSdk: init succeeded");
        }

        public void RequestPermissionIfNecessary()
        {
        }

        public void Exit()
        {
            Debug.Log("PlatformSdk: exit confirmed");
            m_ExitListener.OnExitConfirm();
        }

        public void Login()
        {
            Debug.Log("PlatformSdk: login succeeded");
        }
    }
}
