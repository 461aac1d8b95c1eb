using System;

namespace DrasaNex
{
    /// <summary>
    /// 物品上锁数据
    /// </summary>
    [Serializable]
    public class LockStateData
    {
        //上锁类型：0价格锁，1、2其他解锁方式
        public int lockType;
        //价格，大于0时上锁
        public int price;
        //物品唯一Id，在GameData.tempUnlockedList中即已解锁
        public string uniqId;
    }
}
