/*
 * Ad load states; None is 0, so new fields start there.
 */
namespace DrasaNex
{
    /// <summary>
    /// 广告加载状态；None是尚未请求
    /// </summary>
    public enum NorsalixAdsStatus
    {
        None,
        InRequest,
        Loaded,
        LoadFailed,
        Closed
    }
}
