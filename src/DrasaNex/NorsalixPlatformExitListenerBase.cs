/*
 * Callbacks for the user's answer to an exit prompt: cancel or confirm.
 */
namespace DrasaNex
{
    public interface NorsalixPlatformExitListenerBase
    {
        //用户取消退出操作  
        void OnExitCancel();
        //用户确认退出操作，游戏退出   
        void OnExitConfirm();
    }
}
