/*
 * Platform SDK contract for setup, an iOS permission request, exit and login; all return void.
 */
namespace DrasaNex
{
    public interface NorsalixPlatformSdkBase
    {
	    //初始化sdk
        void Init();
        //ios新特性，请求获取必要的权限
        void RequestPermissionIfNecessary();

        //退出游戏sdk
        void Exit();

        /// 执行登陆操作
        void Login();
    }
}
