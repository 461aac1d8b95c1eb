/*
 * A ScriptableObject asset holding a global sync switch and a list of entries, each pairing a URL
 * with a local file path plus its own switch, note and fold-out state. The single instance is
 * loaded lazily from Resources.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FileSyncTool
{
    public class ComFileSyncTool : ScriptableObject
    {
        public const string CREATE_ASSET_PATH = "Assets/_Game/Resources/_GLD/_ComFileSyncTool.asset";
        public const string CREATE_ASSET_Folder = "/_Game/Resources/_GLD";

        private static ComFileSyncTool m_Instance;

        public static ComFileSyncTool Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    // The path is relative to a Resources folder, without extension, matching
                    // CREATE_ASSET_PATH; if the asset is missing, m_Instance stays null and
                    // loading is retried on the next access.
                    m_Instance = Resources.Load<ScriptableObject>("_GLD/_ComFileSyncTool") as ComFileSyncTool;
                }

                return m_Instance;
            }
        }

        public bool EnableSync;

        public List<SyncFileItem> FileItems = new List<SyncFileItem>();
    }

    [Serializable]
    public class SyncFileItem
    {
        public string UpdateTime;
        public bool FoldOut = true;
        public bool EnableSync = true;
        public string Note = "";
        public string Url = "";
        public string LocalFilePath = "";
    }
}
