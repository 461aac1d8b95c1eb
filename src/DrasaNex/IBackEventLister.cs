/*
 * Implemented by a UI that may handle the back key; takes no arguments.
 */
namespace DrasaNex
{
    public interface IBackEventLister
    {
        //输入一个key event，如果当前ui处理了键，需要返回true并拦截该事件，否则返回false 
        bool ProcessBackKeyEvent();
    }
}
