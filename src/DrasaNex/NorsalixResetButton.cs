/*
 * A button shown only in debug mode. Clicking it erases all PlayerPrefs, deletes files matching
 * *.rec, *.gif, *.set and *.png in the persistent data folder, and then sets
 * NorsalixEvents.enableUiTouch to false.
 */
using UnityEngine;


namespace DrasaNex
{
    /// <summary>
    /// 重置
    /// </summary>
    public class NorsalixResetButton : NorsalixCommButtonView
    {

        #region 启动
        /// <summary>
        /// 仅调试模式下显示
        /// </summary>
        void Start()
        {
            // Visibility is decided once, at start.
            this.gameObject.SetActive(GlobalSettingData.Instance.isDebugMode);
        }
        #endregion

        #region 按钮事件
        /// <summary>
        /// 子类重载，处理点击后的逻辑
        /// </summary>
        public override void OnBtnClickEvent()
        {
            base.OnBtnClickEvent();
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
            string[] exts = new string[] { "*.rec", "*.gif", "*.set", "*.png" };
            string filePath = Application.persistentDataPath;
            for (int i = 0; i < exts.Length; ++i)
            {
                // GetFiles searches only the top level of the folder, not its subfolders.
                string[] files = System.IO.Directory.GetFiles(filePath, exts[i]);
                Debug.LogError("File [" + exts[i] + "] count " + files.Length);
                for (int j = 0; j < files.Length; ++j)
                {
                    if (System.IO.File.Exists(files[j]))
                        System.IO.File.Delete(files[j]);
                }
            }
            NorsalixEvents.enableUiTouch = false;
        }
        #endregion
    }
}
