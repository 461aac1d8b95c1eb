/// <summary>
/// 一次广告请求的数据；播放结果带回同一份数据，按rvItemId区分请求者
/// </summary>
public class AdsItemData
{
    //广告位标识
    public string rvItemId;

    /// <summary>
    /// pRewardCount: the reward is given by the requester itself, so the request does not keep it.
    /// </summary>
    public AdsItemData(string pRvItemId, int pRewardCount = 1)
    {
        rvItemId = pRvItemId;
    }
}
