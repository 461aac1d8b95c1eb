/*
 * Holds the lottery reward table as a list of LotteryGLDData rows. Each row has a weight, a type
 * and a count whose meaning depends on that type. Lookups by Id use a dictionary that is filled
 * from the list on first access and then cached, so list edits made after that point are not
 * reflected.
 */
using DrasaNex;
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class LotteryGLDData
{
    public int Id; ///Id
    public int Probability;  //概率		1/10000
    public LotteryType Type; //工具或者物品
    public int count;        //物体的数量或者是工具的等级
    public string IconPath;
    public string Description_001;
    public string Description_002;
    public string Description;
}
public class LotteryData : ScriptableObject
{
    public List<LotteryGLDData> m_LotteryGLDDatas = new List<LotteryGLDData>();

    private Dictionary<int, LotteryGLDData> m_LotteryGLDDatasDic;
    /// <summary>
    /// The lottery data dic.
    /// </summary>
    public Dictionary<int, LotteryGLDData> LotteryGLDDatasDic
    {
        get
        {
            if (m_LotteryGLDDatasDic == null)
            {
                m_LotteryGLDDatasDic = new Dictionary<int, LotteryGLDData>();
                for (int i = 0; i < m_LotteryGLDDatas.Count; i++)
                {
                    var itemBase = m_LotteryGLDDatas[i];
                    // When an Id repeats, its first row is kept and later rows with that Id cannot
                    // be fetched by id.
                    if (!m_LotteryGLDDatasDic.ContainsKey(itemBase.Id))
                    {
                        m_LotteryGLDDatasDic.Add(itemBase.Id, itemBase);
                    }
                }
            }
            return m_LotteryGLDDatasDic;
        }
    }

    /// <summary>
    /// 获取id物体的数据
    /// </summary>
    /// <returns>The item base data.</returns>
    /// <param name="id">Identifier.</param>
    public LotteryGLDData GetLotteryGldData(int id)
    {
        // An unknown id gives null, so callers must check the result before reading its fields.
        if (LotteryGLDDatasDic.ContainsKey(id))
        {
            return LotteryGLDDatasDic[id];
        }
        return null;
    }
}
