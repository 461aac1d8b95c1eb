using System.Collections.Generic;

namespace NorsalixAnalysis
{
    /// <summary>
    /// 统计SDK接口，pLog为是否打印统计日志
    /// </summary>
    public interface NorsalixAnalysisBase
    {
        void InitAnalysis();
        void SendEvent(string pKey, bool pLog);
        void SendEventByDic(string pKey, Dictionary<string, string> pDic, bool pLog);
        void EndAnalysis();
    }
}
