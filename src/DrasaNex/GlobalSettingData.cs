/*
 * A settings asset loaded from Resources and kept as a lazily created singleton. It parses a JSON
 * text asset, picks the block for the platform item flagged as selected, and answers per-key
 * lookups against that block. It also rolls a weighted channel id and keeps it in PlayerPrefs. The
 * platform, the parsed JSON and the platform block are each resolved on first read and cached.
 * InitForRunning clears these caches so the next read resolves them again.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

#region 选择平台

#endregion

namespace DrasaNex
{
    /// <summary>
    /// 全局设置信息
    /// </summary>
    public class GlobalSettingData : ScriptableObject
    {
        private static GlobalSettingData instance;
        public bool isDebugMode = false;
        public bool EnableGUIDebug = false;
        public bool IsEmptyPackage = false;
        public bool EnableAnalysisLog = true;    //调试状态下，界面LOG界面显示打包LOG
        

        public static GlobalSettingData Instance
        {
            get
            {
                // The caches are reset only when the asset is first fetched during play. Reads
                // outside play mode get the asset as stored.
                if (instance == null)
                {

                    instance = Resources.Load("GlobalSettingData") as GlobalSettingData;
                    if (Application.isPlaying)
                    {
                        instance.InitForRunning();
                    }
                }
                return instance;
            }
        }
        /// <summary>
        /// Clears the three caches so they are resolved afresh on the next read. In the editor, if
        /// the selected platform differs from the one recorded last time, it blanks the stored
        /// channel id so CurChanelId rolls a new one.
        /// </summary>
        public void InitForRunning()
        {
            m_AppInfoData = null;
            m_CurPlatform = null;
            m_CurPlatformData = null;

            // The cached platform was cleared just above, so CurPlatform here re-scans the list
            // and reflects the current selection.
            if (Application.isEditor)
            {
                string tCurPlatform = CurPlatform.curPlatform.ToString();

                if (LastSelectPlatform != tCurPlatform)
                {
                    PlayerPrefs.SetString("GameCurChanelId", "");
                    LastSelectPlatform = tCurPlatform;
                }
            }
            Debug.LogError("GlobalSettingData -> InitForRunning ");
        }
        //各平台数据
        public List<MultiPlatformItem> allPlatformItems = new List<MultiPlatformItem>() { 
            new MultiPlatformItem(MultiPlatformType.iOS, false)
            , new MultiPlatformItem(MultiPlatformType.GooglePlay, true)
        };


        /// <summary>
        /// Name of the JSON text asset, which is loaded through Resources.
        /// </summary>
        public readonly string AppInfoTxt = "appInfo";
        JsonData m_AppInfoData;
        JsonData m_CurPlatformData;
        //获取当前平台的key
        public JsonData HasDataByKey(string pKey)
        {
            if (CurPlatformData == null)
            {
                return null;
            }
            if (!CurPlatformData.ContainsKey(pKey))
            {
                string tCurPlatform = CurPlatform.curPlatform.ToString();
                Debug.LogError("当前平台[" + tCurPlatform + "]未配置 " + pKey + " 的key，功能未开启");
                return null;
            }
            else
            {
                return CurPlatformData[pKey];

            }
        }


        //获取AppInfo配置表
        public JsonData AppInfoData
        {
            get
            {
                // Parsed once with LitJson and kept until InitForRunning clears it.
                if (m_AppInfoData == null)
                {
                    TextAsset tAppinfoText = Resources.Load<TextAsset>(AppInfoTxt);
                    m_AppInfoData = JsonMapper.ToObject(tAppinfoText.text);
                }
                return m_AppInfoData;
            }
        }
        //获取当前平台的json数据
        public JsonData CurPlatformData
        {
            get
            {
                // The platform value's string form is the top-level key. When that key is missing
                // the cache stays null, so each later read looks it up and logs again.
                if (m_CurPlatformData == null)
                {
                    string tCurPlatform = CurPlatform.curPlatform.ToString();
                    if (AppInfoData.ContainsKey(tCurPlatform))
                    {
                        m_CurPlatformData = AppInfoData[tCurPlatform];
                    }
                    else
                    {
                        Debug.LogError("未发现平台[" + tCurPlatform + "]的配置，请检查appinfo文件！");
                    }

                }
                return m_CurPlatformData;
            }
        }

        //上次启动游戏时的平台
        private string LastSelectPlatform
        {
            get
            {
                return PlayerPrefs.GetString("LastSelectPlatform", "");
            }
            set
            {
                PlayerPrefs.SetString("LastSelectPlatform", value);
            }
        }
        //获取当前渠道Id
        public string CurChanelId
        {
            get
            {

                string tCurChanelId = PlayerPrefs.GetString("GameCurChanelId", "");
                // A stored id is returned as is. Only an empty one triggers the weighted roll.
                if (string.IsNullOrEmpty(tCurChanelId))
                {
                    if (CurPlatformData == null)
                    {
                        return "None_EmptyPlatform";
                    }

                    string tCurPlatform = CurPlatform.curPlatform.ToString();
                    string tChanelKey = "chanelIds";
                    if (CurPlatformData.ContainsKey(tChanelKey) == false)
                    {
                        Debug.LogError("未发现平台[" + tCurPlatform + "]的ChanelId配置，请检查appinfo文件！");
                        return "None_EmptyChanelKey";
                    }

                    JsonData tIdData = CurPlatformData["chanelIds"];
                    if (!tIdData.IsArray)
                    {
                        Debug.LogError("平台[" + tCurPlatform + "]的ChanelId配置不是数组，请检查appinfo文件！");
                        return "None_EmptyChanelArray";
                    }

                    //随机ChanelId
                    Dictionary<string, int> tRateDic = new Dictionary<string, int>();
                    // Each entry is read for its id and rate fields. A rate that does not parse
                    // counts as 0. When an id repeats, the first entry is kept and later ones are
                    // skipped.
                    for (int i = 0; i < tIdData.Count; i++)
                    {
                        string tId = tIdData[i]["id"].ToString();
                        int tRate = 0;
                        int.TryParse(tIdData[i]["rate"].ToString(), out tRate);
                        if (tRateDic.ContainsKey(tId))
                        {
                            Debug.LogError("Chanel Id 出现重复，检查appinfo文件");
                            continue;
                        }
                        tRateDic[tId] = tRate;
                    }

                    //进行随机Id
                    int tTempRate = UnityEngine.Random.Range(0, 101); ;  //随机数
                    // The roll runs from 0 to 100 inclusive. Rates are added up in the
                    // dictionary's enumeration order, and the first id whose running total reaches
                    // the roll wins. With A=30 and B=70, a roll of 45 passes A (30) and stops at B
                    // (100). If the rates sum to less than the roll, nothing is stored and the
                    // empty string is returned, so the next read rolls again.
                    int tStart = 0; //区间起点

                    foreach (KeyValuePair<string, int> kv in tRateDic)
                    {
                        tStart += kv.Value;
                        if (tTempRate <= tStart)
                        {
                            tCurChanelId = kv.Key;
                            Debug.LogError("随机到了 Chanel Id 为[" + tCurChanelId + "]");
                            // The id and the platform are stored together so InitForRunning can
                            // later detect a platform change and discard the id.
                            PlayerPrefs.SetString("GameCurChanelId", tCurChanelId);
                            LastSelectPlatform = tCurPlatform;
                            break;
                        }
                    }
                }
                else
                {
                    Debug.LogError("Chanel Id 已经存在 为[" + tCurChanelId + "]");
                    string tCurPlatform = CurPlatform.curPlatform.ToString();
                    LastSelectPlatform = tCurPlatform;
                }
                return tCurChanelId;
            }
        }

        MultiPlatformItem m_CurPlatform;
        public MultiPlatformItem CurPlatform
        {
            get
            {
                // Takes the first item flagged isSelected, in list order. If no item is flagged,
                // the cache stays null and the list is scanned again on every read.
                if (m_CurPlatform == null)
                {
                    //具体在平台
                    for (int i = 0; i < allPlatformItems.Count; i++)
                    {
                        if (allPlatformItems[i].isSelected)
                        {
                            m_CurPlatform = allPlatformItems[i];
                            break;
                        }
                    }
                }
                return m_CurPlatform;
            }
        }
    }
}
