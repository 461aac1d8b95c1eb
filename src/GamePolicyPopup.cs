/*
 * Shows a one-time consent dialog that pauses the game until the player accepts. Acceptance is
 * stored in PlayerPrefs, so Create returns null on later launches. Button clicks go through
 * ClickChildBtn: two buttons open external pages, cancel defers to GameManager's back-key
 * handling, and agree records consent and closes. ProcessStart sets time scale to zero and
 * ClosePopup sets it back to one. Helper methods copy an HTML file from streaming assets into
 * persistent storage and open a local file in the browser.
 */
using UnityEngine;
using System.Collections;
using DrasaNex;
using System.IO;
using System.Collections.Generic;
using UnityEngine.UI;

public class GamePolicyPopup : NorsalixPopupBase
{
    const string m_PolicyFileName = "PolicyFile.html";
    const string m_ServiceFileName = "ServiceFile.html";

    /// <summary>
    /// Stored as the int 1 or 0 under a fixed PlayerPrefs key; a missing key reads as 0, so it
    /// counts as not agreed.
    /// </summary>
    static bool m_PolicyAgreed
    {
        get { return PlayerPrefs.GetInt("GamePolicyAgreed", 0) == 1; }
        set { PlayerPrefs.SetInt("GamePolicyAgreed", value ? 1 : 0); }
    }

    public static GamePolicyPopup Create()
    {
        // Callers must handle a null result, because once consent is saved the popup is never
        // built again unless the key is cleared.
        if (m_PolicyAgreed)
            return null;

        return NorsalixDialogManager.Instance.CreateNewDialog("GamePolicyPopup", false).GetComponent<GamePolicyPopup>();
    }

    static string GetPersisFilePath(string pFileName)
    {
        return string.Format("{0}/{1}", Application.persistentDataPath, pFileName);
    }

    static string GetStreamFilePath(string pFileName)
    {
        return string.Format("{0}/{1}", Application.streamingAssetsPath, pFileName);
    }

    static string GetFilePrefix()
    {
        string tPrefix = "file://";
        if (Application.platform == RuntimePlatform.Android)
            tPrefix = "";

        return tPrefix;
    }

    public override void ProcessStart()
    {
        base.ProcessStart();

        // Freezes time-scaled gameplay while the dialog is open; ClosePopup is where it is set
        // back to 1.
        Time.timeScale = 0;
    }

    public override void ClosePopup()
    {
        // Resets to a fixed 1 rather than to any value saved before the pause.
        Time.timeScale = 1;
        base.ClosePopup();
    }

    IEnumerator LoadHtmls(string pFile)
    {
        string tPrefix = GetFilePrefix();
        string tPath = tPrefix + GetStreamFilePath(pFile);

        WWW tWww = new WWW(tPath);
        // Suspends the coroutine until the request finishes, so this must run through
        // StartCoroutine.
        yield return tWww;

        if (string.IsNullOrEmpty(tWww.error))
        {
            // Overwrites any earlier copy of the same file in persistent data.
            File.WriteAllBytes(GetPersisFilePath(pFile), tWww.bytes);
        }
        else
        {
            Debug.LogError("LoadHtmls Error: " + tPath + "  " + tWww.error + "  " + Application.platform);
        }
        tWww.Dispose();
    }

    public override bool ProcessBackKeyEvent()
    {
        return false;
    }

    public override void ClickChildBtn(string pName)
    {
        switch (pName)
        {
            case "PolicyBtn":
                OpenPolicyPage();
                break;
            case "ServiceBtn":
                OpenServicePage();
                break;
            case "CancelBtn":
                // Cancel records nothing, so the next Create call shows the popup again.
                GameManager.Instance.ProcessBackKeyEvent();
                break;
            case "AgreeBtn":
                // Saved before closing so consent persists even if the dialog teardown fails.
                m_PolicyAgreed = true;
                ClosePopup();
                break;
            default:
                base.ClickChildBtn(pName);
                break;
        }
    }

    public static void OpenPolicyPage()
    {
        Application.OpenURL("https://docs.example/doc/privacy-policy");
    }

    public static void OpenServicePage()
    {
        Application.OpenURL("https://docs.example/doc/terms-of-service");
    }

    static void ProcessOpenHtml(string pPath)
    {
        // A missing file is only logged and nothing opens.
        if(!File.Exists(pPath))
        {
            Debug.LogError("File Not Exist: " + pPath);
            return;
        }

        string tPath = "file://" + pPath;
        // Only spaces are escaped, for example "a b" becomes "a%20b"; other characters pass
        // through unchanged.
        tPath = tPath.Replace(" ", "%20");
        Debug.LogError("ProcessOpenHtml: " + pPath + "  " + tPath);

        Application.OpenURL(tPath);
    }
}
