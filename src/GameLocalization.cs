using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Text lookup from the key/text table Resources/Localization/GameLocalization.json.
/// </summary>
public static class GameLocalization
{
    private const string TablePath = "Localization/GameLocalization";
    private static Dictionary<string, string> m_Texts;

    /// <summary>
    /// The text for key, or the key itself when the table has no such entry.
    /// </summary>
    public static string Get(string key)
    {
        if (m_Texts == null)
        {
            m_Texts = new Dictionary<string, string>();
            TextAsset tTable = Resources.Load<TextAsset>(TablePath);
            if (tTable != null)
            {
                JsonData tData = JsonMapper.ToObject(tTable.text);
                foreach (string tKey in tData.Keys)
                {
                    m_Texts[tKey] = tData[tKey].ToString();
                }
            }
        }
        string tText;
        return m_Texts.TryGetValue(key, out tText) ? tText : key;
    }
}
